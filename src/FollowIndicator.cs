/*
 * Drives the HUD for follow-vehicle levels: a distance bar, two round countdown timers and a car
 * indicator, reached through a lazily found singleton. Init runs on the first vehicle load and
 * unsubscribes itself. It then either hides everything when the finish monitor is not a
 * FollowVehicleFinish, or wires the game manager, ghost manager, timer and bar events and resets
 * the display. Bar zone changes are stored as a DistanceBracket and raised again as
 * WarningDistanceChanged, and timer completions are raised again as VisibilityTimePassed and
 * DistanceTimePassed. GhostCatched ends the game once, after the ghost has been hit.
 */
using System;
using CyroRex;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using UnityEngine;

public class FollowIndicator : MonoBehaviour
{
    public RoundProgress roundProgressVisibility;
    public RoundProgress roundProgressDistance;
	public BarProgress barProgress;

	public TranslatePosition carIndicator;

    public GameObjectAnimation gameObjectAnimation;

	private DistanceBracket _distance;

	
    /// <summary>
    /// Reflects only the visibility timer, not the distance timer.
    /// </summary>
    public bool IsRunning { get { return roundProgressVisibility.IsRunning; } }

	/// <summary>
	/// Passes straight through to the bar; HandleLevelLoaded sets it to 0.5 on each load.
	/// </summary>
	public float Progress { 
		get { return barProgress.Progress;}
		set { barProgress.Progress = value; }
	}
	
	/// <summary>
	/// Set by ShowIndicator, cleared by HideIndicator and on each load, so it tracks which way the
	/// indicator animation last played.
	/// </summary>
	public bool IsEnabled{ get; private set; }


	
	/// <summary>
	/// These numbers do not match the bar's zones: HandleZoneChanged maps zone 0 to TooFar and zone
	/// 2 to TooClose.
	/// </summary>
	public enum DistanceBracket{
		TooClose = 0,
		JustRight,
		TooFar
	}
	
	public DistanceBracket distance{
		get{
			return _distance;
		}
	}

	/// <summary>
	/// Raised with the new bracket on each recognised zone change from the bar, and again when
	/// HandleGhostLoaded replays the current zone.
	/// </summary>
	public event Action<DistanceBracket> WarningDistanceChanged;
	void OnWarningDistanceChanged(DistanceBracket bracket)
	{
		if (WarningDistanceChanged != null)
		{
			WarningDistanceChanged(bracket);
		}
	}
	
	public event Action VisibilityTimePassed;
	private void OnVisibilityTimePassed()
	{
		if (VisibilityTimePassed != null)
		{
			VisibilityTimePassed();
		}
	}
	
	public event Action DistanceTimePassed;
	private void OnDistanceTimePassed()
	{
		if (DistanceTimePassed != null)
		{
			DistanceTimePassed();
		}
	}

    private static FollowIndicator instance;
    /// <summary>
    /// Found with FindObjectOfType on first access and cached; while no FollowIndicator exists,
    /// each access searches again and returns null.
    /// </summary>
    public static FollowIndicator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(FollowIndicator)) as FollowIndicator;
            }
            return instance;
        }
    }

    /// <summary>
    /// Only Init and the GameStarted handler are hooked here, because the other subscriptions
    /// depend on the level type and are made in Init.
    /// </summary>
    void Awake()
    {
		GameManager.Instance.VehicleLoaded += Init;
		GameManager.Instance.GameStarted += Instance_GameStarted;
    }

    void OnDestroy()
    {
		// Removes every handler Init may have added; in C#, removing a handler that was never
		// added does nothing.
		if(GameManager.Instance != null)
		{
			GameManager.Instance.VehicleLoaded -= HandleLevelLoaded;
			GameManager.Instance.EndGameAnimationStarted -= HandleEndGameAnimationStarted;
			GameManager.Instance.VehicleLoaded -= Init;
			GameManager.Instance.GameStarted -= Instance_GameStarted;
			GameManager.Instance.GameRestart -= Instance_GameRestart;
		}

		// Unity's object truth test also skips references whose objects are already destroyed.
		if(roundProgressVisibility)
		{
			roundProgressVisibility.TimePassed -= HandleTimePassed;
			roundProgressVisibility.gameObject.SetActive(false);
		}
		if (roundProgressDistance) 
		{
			roundProgressDistance.TimePassed -= HandleTimePassedDistance;
			roundProgressDistance.gameObject.SetActive(false);
		}
        if (barProgress)
        {
            barProgress.ZoneChanged -= HandleZoneChanged;
        }
        if(CyroRex.GhostManager.Instance != null)
            CyroRex.GhostManager.Instance.GhostLoaded -= HandleGhostLoaded;



    }
    
    /// <summary>
    /// Replays the bar's current zone so listeners receive a bracket once the ghost is ready.
    /// </summary>
    void HandleGhostLoaded()
    {
        HandleZoneChanged(barProgress.zone);
    }

    void Init()
    {
        if (carIndicator)
        {
            Debug.Log(">>>>>> disssss 1");
            carIndicator.gameObject.SetActive(false);
        }

        // Removed at once so Init handles only the first vehicle load; later loads go to
        // HandleLevelLoaded.
        GameManager.Instance.VehicleLoaded -= Init;
        if (!(GameManager.Instance.FinishMonitor is FollowVehicleFinish))
        {
			HideVisibilityTimer();
            HideDistanceTimer();
            HideIndicator();
            return;
        }

        GameManager.Instance.VehicleLoaded += HandleLevelLoaded;
        if (CyroRex.GhostManager.Instance != null)
        {
            CyroRex.GhostManager.Instance.GhostLoaded += HandleGhostLoaded;
        }
        // Covers a ghost that finished loading before the GhostLoaded subscription above.
        if (CyroRex.GhostManager.Instance != null && CyroRex.GhostManager.Instance.IsLoaded)
        {
            HandleGhostLoaded();
        }
        GameManager.Instance.EndGameAnimationStarted += HandleEndGameAnimationStarted;
		// Removing before adding leaves a single GameStarted subscription, since Awake already
		// added one.
		GameManager.Instance.GameStarted -= Instance_GameStarted;
		GameManager.Instance.GameStarted += Instance_GameStarted;
        GameManager.Instance.GameRestart += Instance_GameRestart;

        roundProgressVisibility.TimePassed += HandleTimePassed;
		roundProgressDistance.TimePassed += HandleTimePassedDistance;
        barProgress.ZoneChanged += HandleZoneChanged;

		// A C# event invocation uses the handler list as it was when raised, so the
		// HandleLevelLoaded added above does not run for the load that triggered Init; the reset
		// is done here instead.
		HandleLevelLoaded();
    }

	void Instance_GameStarted()
	{
	}

	/// <summary>
	/// Resets the HUD for a fresh run: indicator object on, bar at 0.5, both timers stopped and
	/// hidden, and the indicator animation rewound with IsEnabled cleared.
	/// </summary>
	void HandleLevelLoaded()
	{
		if(Instance.carIndicator)
			Instance.carIndicator.gameObject.SetActive(true);
		Progress = 0.5f;
		roundProgressVisibility.gameObject.SetActive(false);
        roundProgressDistance.gameObject.SetActive(false);
		this.IsEnabled = false;
        if (gameObjectAnimation != null)
        {
            gameObjectAnimation.Rewind();
        }
        HideVisibilityTimer();
        HideDistanceTimer();
	}

    /// <summary>
    /// Acts only when the ghost player is hit and gameHasEnded is still false; setting that flag
    /// first turns any later call into a no-op.
    /// </summary>
    public void GhostCatched()
    {
		if(CyroRex.GhostManager.Instance.ghostPlayerIsHitted && !CyroRex.GhostManager.Instance.gameHasEnded)
		{
			CyroRex.GhostManager.Instance.gameHasEnded = true;
			MessageDisplayManager.Instance.DisplayMessage(messageYouGotHim);
			GameManager.Instance.PlayEndGameAnimation(GameResult.Finished);

	        if (carIndicator)
	        {
                Debug.Log(">>>>>> disssss 2");
                carIndicator.gameObject.SetActive(false);
	        }
		}
    }

	string messageYouGotHim = "You got him!";

    void HandleEndAnimationStarted()
    {
        if (carIndicator && GhostManager.Instance.ghostCar)
        {
            carIndicator.gameObject.SetActive(true);
        }
    }

    void Instance_GameRestart()
    {
        if (carIndicator)
        {
            Debug.Log(">>>>>> disssss 3");
            carIndicator.gameObject.SetActive(false);
        }
    }


    void HandleEndGameAnimationStarted()
    {
        HideIndicator();
    }


    /// <summary>
    /// Plays the indicator animation forward; HideIndicator plays the same animation in reverse.
    /// </summary>
    public void ShowIndicator()
    {
        IsEnabled = true;

        if (gameObjectAnimation != null)
        {
            gameObjectAnimation.Play();
        }
    }

    public void HideIndicator()
    {
        IsEnabled = false;

        if (gameObjectAnimation != null)
        {
            gameObjectAnimation.PlayReverse();
        }
    }

    /// <summary>
    /// Activates the timer object before starting it; the completion comes back through
    /// HandleTimePassed as VisibilityTimePassed.
    /// </summary>
    public void ShowVisibilityTimer(float time)
    {
        if (roundProgressVisibility != null)
        {
            roundProgressVisibility.gameObject.SetActive(true);
            roundProgressVisibility.PlayProgress(time);
        }
    }

    /// <summary>
    /// Stops the countdown before deactivating the timer object.
    /// </summary>
    public void HideVisibilityTimer()
    {
        if (roundProgressVisibility != null)
        {
            roundProgressVisibility.StopProgress();
            roundProgressVisibility.gameObject.SetActive(false);
        }
    }

    public void ShowDistanceTimer(float time)
    {
        if (roundProgressDistance != null)
        {
            roundProgressDistance.gameObject.SetActive(true);
            roundProgressDistance.PlayProgress(time);
        }
    }

    public void HideDistanceTimer()
    {
        if (roundProgressDistance != null)
        {
            roundProgressDistance.StopProgress();
            roundProgressDistance.gameObject.SetActive(false);
        }
    }


	/// <summary>
	/// Zone 1 maps to JustRight, 0 to TooFar and 2 to TooClose; any other value leaves _distance
	/// unchanged and raises nothing.
	/// </summary>
	void HandleZoneChanged(int zone){
		if(zone == 1) //justright
		{
			_distance = DistanceBracket.JustRight;
			OnWarningDistanceChanged(DistanceBracket.JustRight);
		}
		else if(zone == 0)
		{
			_distance = DistanceBracket.TooFar;
			OnWarningDistanceChanged(DistanceBracket.TooFar);
		}
		else if(zone == 2)
		{
			_distance = DistanceBracket.TooClose;
			OnWarningDistanceChanged(DistanceBracket.TooClose);
		}
	}

	/// <summary>
	/// Both TimePassed handlers forward a round timer's completion to this class's own events.
	/// </summary>
	void HandleTimePassedDistance(){
		OnDistanceTimePassed();
	}

    void HandleTimePassed()
    {
		OnVisibilityTimePassed();
    }
}
