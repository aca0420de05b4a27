using System.Collections.Generic;
using ParkingGame.Gameplay;
using UnityEngine;

public class GameStateRecorder : MonoBehaviour
{
    public enum RecorderState
    {
        Recording,
        Rewinding
    }

    private static GameStateRecorder _instance;

    public static GameStateRecorder Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<GameStateRecorder>();
            return _instance;
        }
    }

    public bool RecordingEnabled = true;
    public float bufferLengthSeconds = 10f;
    public float rewindSpeed = 2f;

    private readonly List<IObjectStateRecorder> recorders = new List<IObjectStateRecorder>();
    private float rewindTime;
    private float rewindLimit;
    private RecorderState state;

    public event System.Action<RecorderState> StateChanged;

    public RecorderState State
    {
        get { return state; }
        private set
        {
            if (state != value)
            {
                state = value;
                OnStateChanged();
            }
        }
    }

    private void OnStateChanged()
    {
        if (StateChanged != null)
            StateChanged(state);
    }

    private void Start()
    {
        GameManager.Instance.GameRestart += HandleGameRestart;
    }

    private void OnDestroy()
    {
        if (GameManager.Instance != null)
            GameManager.Instance.GameRestart -= HandleGameRestart;
    }

    public void RegisterRecorder(IObjectStateRecorder recorder)
    {
        if (!recorders.Contains(recorder))
        {
            recorders.Add(recorder);
            recorder.InitObject(bufferLengthSeconds);
        }
    }

    public void DeregisterRecorder(IObjectStateRecorder recorder)
    {
        recorders.Remove(recorder);
    }

    public void StartRewind()
    {
        if (State == RecorderState.Rewinding)
            return;
        rewindTime = GameManager.Instance.ElapsedTime;
        rewindLimit = Mathf.Max(0f, rewindTime - bufferLengthSeconds);
        foreach (IObjectStateRecorder recorder in recorders.ToArray())
            recorder.StartRewind(rewindTime);
        State = RecorderState.Rewinding;
        GameManager.Instance.GameState = GameState.CheckingContinue;
    }

    public void StopRewind()
    {
        if (State != RecorderState.Rewinding)
            return;
        foreach (IObjectStateRecorder recorder in recorders.ToArray())
            recorder.StopRewind(rewindTime);
        State = RecorderState.Recording;
        GameManager.Instance.GameState = GameState.Playing;
    }

    private void Update()
    {
        if (State == RecorderState.Rewinding)
        {
            rewindTime = Mathf.Max(rewindLimit, rewindTime - rewindSpeed * Time.deltaTime);
            foreach (IObjectStateRecorder recorder in recorders.ToArray())
                recorder.SetFrame(rewindTime);
            GameManager.Instance.ElapsedTime = rewindTime;
        }
        else if (GameManager.Instance.GameState == GameState.Playing)
        {
            foreach (IObjectStateRecorder recorder in recorders.ToArray())
                recorder.RecordFrame(GameManager.Instance.ElapsedTime);
        }
    }

    private void HandleGameRestart()
    {
        State = RecorderState.Recording;
        foreach (IObjectStateRecorder recorder in recorders.ToArray())
            recorder.Reset();
    }
}
