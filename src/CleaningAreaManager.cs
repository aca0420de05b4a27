/*
 * Coordinates all cleaning areas in the loaded level. On LevelLoaded it finds them, and when a
 * cleaner first enters any area it starts a polling coroutine. The coroutine assigns free progress
 * icons to triggered areas and requests the end-game animation once every area is cleaned. The
 * class also shows or hides a border animation on game start, restart, end animation and recorder
 * rewind or record, and it turns the snow plow on gear changes. isCleaning is shared with
 * CleaningArea.ResetObjectState and gates the enter and exit events and the coroutine loop. Start
 * needs the GameManager, PlayerInput and GameStateRecorder instances to exist already.
 */
using UnityEngine;
using System.Collections;

public class CleaningAreaManager : MonoBehaviour
{

    private static CleaningAreaManager instance;

    public bool isCleaning;
    public GameObjectAnimation border;
    public CleaningArea[] cleaningAreas;
    public ProgressIcon[] areasProgress;
    SnowPlow snowPlow;
    bool isBorderEnable;

    public int updateRate = 10;

#region InstanceCalls
    /// <summary>
    /// Finds the scene's manager on first access and caches it; returns null when none exists.
    /// </summary>
    public static CleaningAreaManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(CleaningAreaManager)) as CleaningAreaManager;
            return instance;
        }
    }
    #endregion

    public event System.Action CleaningAreaEnter;
    public void OnCleaningAreaEnter()
    {
        // Nothing happens, not even the coroutine start, when CleaningAreaEnter has no
        // subscribers. While a run is active, entering further areas starts no second coroutine.
        if (CleaningAreaEnter != null &&  !isCleaning)
        {
            isCleaning = true;
            RunCheckCleaningAreas();
            CleaningAreaEnter();
        }
    }

    public event System.Action CleaningAreaExit;
    public void OnCleaningAreaExit()
    {
        // Exit also needs a subscriber. Clearing isCleaning ends the CheckCleaningAreas loop after
        // its current pass.
        if (CleaningAreaExit != null  &&  isCleaning)
        {
            isCleaning = false;
            
            CleaningAreaExit();
        }
    }

    void OnDestroy()
    {
        // Stopping by name matches the string-based StartCoroutine in RunCheckCleaningAreas.
        StopCoroutine("CheckCleaningAreas");
        if (ParkingGame.Gameplay.GameManager.Instance != null)
        {
            ParkingGame.Gameplay.GameManager.Instance.LevelLoaded -= Instance_LevelLoaded;
            ParkingGame.Gameplay.GameManager.Instance.GameStarted -= Instance_GameStarted;
            ParkingGame.Gameplay.GameManager.Instance.GameRestart -= Instance_GameRestart;
            ParkingGame.Gameplay.GameManager.Instance.EndGameAnimationStarted -= Instance_EndGameAnimationStarted;
        }

        if (PlayerInput.Instance != null)
        {
            PlayerInput.Instance.ActionInputRegistered -= Instance_ActionInputRegistered;
        }

        if (GameStateRecorder.Instance != null)
        {
            GameStateRecorder.Instance.StateChanged -= Instance_StateChanged;
        }
    }


    void Start()
    {
        ParkingGame.Gameplay.GameManager.Instance.LevelLoaded += Instance_LevelLoaded;
        PlayerInput.Instance.ActionInputRegistered += Instance_ActionInputRegistered;
        ParkingGame.Gameplay.GameManager.Instance.GameStarted += Instance_GameStarted;
        ParkingGame.Gameplay.GameManager.Instance.GameRestart += Instance_GameRestart;
        ParkingGame.Gameplay.GameManager.Instance.EndGameAnimationStarted += Instance_EndGameAnimationStarted;    
        GameStateRecorder.Instance.StateChanged += Instance_StateChanged;
        
    }

    void Instance_StateChanged(GameStateRecorder.RecorderState obj)
    {
        if (obj == GameStateRecorder.RecorderState.Rewinding)
        {
            ShowBorder = false;
        }
        else if(obj == GameStateRecorder.RecorderState.Recording)
        {
            // On return to recording, the border is shown again only during a started, unpaused
            // game.
            if (ParkingGame.Gameplay.GameManager.Instance.IsGameStarted  &&  !ParkingGame.Gameplay.GameManager.Instance.IsPaused)
            {
                ShowBorder = true;
            }
        }
    }

    void Instance_EndGameAnimationStarted()
    {
        ShowBorder = false;
    }

    void Instance_GameStarted()
    {
        ShowBorder = true;
    }

    void Instance_GameRestart()
    {
        ShowBorder = false;
    }

    bool ShowBorder
    {
        get 
        {
            return isBorderEnable;
        }
        set 
        {
            // Only a real change plays an animation, so repeated sets do not restart it. In a
            // level without cleaning areas, nothing is played and the flag does not change.
            if (value != isBorderEnable  &&  cleaningAreas.Length > 0)
            {
                isBorderEnable = value;
                if (value)
                {
                    border.Play();
                }
                else
                {
                    border.PlayReverse();
                }
            }
        }
    }

    void Instance_ActionInputRegistered(PlayerInput.InputActions arg1, object[] arg2)
    {
        // When the level has no plow, gear input is ignored.
        if (!snowPlow)
        {
            return;
        }

        // Gear up faces the plow forward; gear down turns it 180 degrees about the vertical axis.
        if (arg1 == PlayerInput.InputActions.GearUp)
        {
            snowPlow.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else if (arg1 == PlayerInput.InputActions.GearDown)
        {
            snowPlow.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f,180f,0f));
        }
    }

    void Instance_LevelLoaded()
    {
        snowPlow = FindObjectOfType<SnowPlow>();

        // The old poll is stopped before the area list is replaced, so it cannot keep iterating
        // the previous level's areas.
        StopCoroutine("CheckCleaningAreas");
        cleaningAreas = new CleaningArea[0];

        cleaningAreas = FindObjectsOfType<CleaningArea>();

        // A border left showing from the previous level is reset through Rewind, and the flag is
        // cleared directly, so ShowBorder's PlayReverse is not used.
        if (ShowBorder)
        {
            isBorderEnable = false;
            border.Rewind();
        }

        bool enableProgress = cleaningAreas.Length > 0;
        
        foreach (ProgressIcon pi in areasProgress)
        {
            pi.Enable = enableProgress;
        }

        // Enables one icon per area: 2 areas with 4 icons leaves icons 0 and 1 on and icons 2 and
        // 3 off. This overrides the value the loop above set.
        for (int i=0; i < areasProgress.Length; i++)
        {
            areasProgress[i].Enable = i < cleaningAreas.Length;
        }
    }

    public void RunCheckCleaningAreas()
    {
        // In a level without cleaning areas nothing is polled, even though the caller has already
        // set isCleaning.
        if (cleaningAreas.Length > 0)
        {
            StartCoroutine("CheckCleaningAreas");
        }
    }

    /// <summary>
    /// Polls every updateRate frames while isCleaning holds. A triggered area takes the first
    /// unused icon; if none is free, it goes without one and UpdateProgressBar does nothing. An
    /// area's WholeAreaCleaned latches only inside GetCleanedAreaValue, which this loop reads only
    /// through UpdateProgressBar when the area has an icon.
    /// </summary>
    IEnumerator CheckCleaningAreas()
    {
        while (isCleaning)
        {
            // Waits for updateRate end-of-frame points between passes, 10 by default.
            for (int i = 0; i < updateRate; i++)
            {
                yield return new WaitForEndOfFrame();
            }

            int cnt = 0;
            foreach (CleaningArea c in cleaningAreas)
            {
                if (c.mainCollider.isTriggerd)
                {
                    if (!c.progressIcon)
                    {
                        for (int i=0; i < areasProgress.Length; i++)
                        {
                            if (!areasProgress[i].isUsed)
                            {
                                areasProgress[i].isUsed = true;
                                c.progressIcon = areasProgress[i];
                                break;
                            }
                        }
                    }

                    c.UpdateProgressBar();
                }
                if (c.WholeAreaCleaned)
                {
                    cnt++;
                }
            }
            // Once every area reports cleaned, the end-game animation is requested and the loop
            // ends.
            if (cnt == cleaningAreas.Length)
            {
                cnt = 0;
                ParkingGame.Gameplay.GameManager.Instance.PlayEndGameAnimation();
                isCleaning = false;
            }
        }
    }

    /// <summary>
    /// True while a cleaner overlaps any area's main trigger; false when the level has no areas.
    /// </summary>
    public bool CheckIfVehicleIsTriggerd()
    {
        foreach (CleaningArea c in cleaningAreas)
        {
            if (c.mainCollider.isTriggerd)
            {
                return true;
            }
        }
        return false;
    }
}
