using System;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;

namespace ParkingGame.Gameplay
{
    public class GameManager : MonoBehaviour
    {
        static GameManager _instance;
        public static GameManager Instance { get { if (_instance == null) _instance = FindObjectOfType<GameManager>(); return _instance; } }

        public event Action VehicleLoaded;
        public event Action LevelLoaded;
        public event Action GameStarted;
        public event Action GameRestart;
        public event Action GameFinished;
        public event Action EndGameAnimationStarted;
        public event Action<GameState> GameStateChanged;

        GameState gameState;
        EndGameAnimation endGameAnimation;

        public bool IsLevelLoaded { get; private set; }
        public bool IsGameStarted { get { return GameState == GameState.Playing || GameState == GameState.CheckingContinue; } }
        public bool IsPaused { get; set; }
        public Vehicle Vehicle { get; private set; }
        public float ElapsedTime { get; set; }
        public float PenaltyTime { get; set; }
        public GameFinishMonitor FinishMonitor { get; private set; }
        public LevelScoreData CurrentScoreData { get; private set; }
        public LevelEndStatus GameResult { get; private set; }
        public LevelSettings CurrentLevelSettings { get { return GameSettings.Instance.levelSettings; } }

        public GameState GameState
        {
            get { return gameState; }
            set
            {
                if (gameState != value)
                {
                    gameState = value;
                    if (GameStateChanged != null)
                        GameStateChanged(value);
                }
            }
        }

        public EndGameAnimation EndGameAnimation
        {
            get
            {
                if (endGameAnimation == null)
                    endGameAnimation = FindObjectOfType<EndGameAnimation>();
                return endGameAnimation;
            }
        }

        string BestTimeKey { get { return "TimeBest_" + CurrentLevelSettings.LevelName; } }

        void Update()
        {
            if (GameState == GameState.Playing && !IsPaused)
                ElapsedTime += Time.deltaTime;
        }

        public void LoadLevel()
        {
            FinishMonitor = FindObjectOfType<GameFinishMonitor>();
            CurrentScoreData = new LevelScoreData { TimeBest = PlayerPrefs.GetFloat(BestTimeKey) };
            Vehicle = FindObjectOfType<Vehicle>();
            PlaceVehicle();
            ElapsedTime = PenaltyTime = 0;
            IsLevelLoaded = true;
            Raise(VehicleLoaded);
            Raise(LevelLoaded);
        }

        public void StartGame()
        {
            GameState = GameState.Playing;
            Raise(GameStarted);
        }

        public void RestartGame()
        {
            if (EndGameAnimation != null)
                EndGameAnimation.Cancel();
            foreach (LevelElement element in FindObjectsOfType<LevelElement>())
                element.ResetObjectState();
            Raise(GameRestart);
            LoadLevel();
            StartGame();
        }

        public void PlayEndGameAnimation()
        {
            PlayEndGameAnimation(Gameplay.GameResult.Finished);
        }

        public void PlayEndGameAnimation(GameResult result)
        {
            if (!IsGameStarted)
                return;
            GameState = GameState.Finished;
            GameResult = result == Gameplay.GameResult.Finished ? LevelEndStatus.WIN : LevelEndStatus.FAIL;
            float time = ElapsedTime + PenaltyTime;
            if (GameResult == LevelEndStatus.WIN && (CurrentScoreData.TimeBest <= 0 || time < CurrentScoreData.TimeBest))
            {
                CurrentScoreData.TimeBest = time;
                PlayerPrefs.SetFloat(BestTimeKey, time);
            }
            Raise(EndGameAnimationStarted);
            if (EndGameAnimation != null)
            {
                EndGameAnimation.AnimationFinished += HandleEndGameAnimationDone;
                EndGameAnimation.AnimationCanceled += HandleEndGameAnimationDone;
                EndGameAnimation.Play();
            }
            else
            {
                Raise(GameFinished);
            }
        }

        void HandleEndGameAnimationDone()
        {
            EndGameAnimation.AnimationFinished -= HandleEndGameAnimationDone;
            EndGameAnimation.AnimationCanceled -= HandleEndGameAnimationDone;
            Raise(GameFinished);
        }

        void PlaceVehicle()
        {
            VehiclePlacement placement = FindObjectOfType<VehiclePlacement>();
            if (Vehicle == null || placement == null)
                return;
            Vehicle.transform.position = placement.transform.position;
            Vehicle.transform.rotation = placement.transform.rotation;
            if (Vehicle.Rigidbody != null)
            {
                Vehicle.Rigidbody.velocity = Vector3.zero;
                Vehicle.Rigidbody.angularVelocity = Vector3.zero;
            }
        }

        static void Raise(Action action)
        {
            if (action != null)
                action();
        }
    }
}
