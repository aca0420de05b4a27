/*
 * Rewinds a ForkliftCheckpoint by logging only changes to its enabled, isActive and
 * playedAnimation flags plus the moment it first became visited, rather than sampling every frame.
 * RecordFrame compares the live flags against the last* fields and appends differences to the
 * ValueChangeTrackers; SetFrame reads them back for a given time and flips IsVisited around the
 * stored visit time. StartRewind captures one final frame before playback, and StopRewind trims
 * the history and resyncs the last* fields afterwards.
 */
using UnityEngine;
using ParkingGame.Waypoints;

public class ForkliftCheckpointStateRecorder : MonoBehaviour, IObjectStateRecorder
{
    private ForkliftCheckpointState checkpointState;
    private ForkliftCheckpoint checkpoint;

    /// <summary>
    /// Set once the first visit time is stored, so later frames don't overwrite waypointChangeTime.
    /// </summary>
    private bool checkpointVisitRecorded;
    private bool lastEnabledValue, lastIsActive, lastPlayedAnimation;

    #region IObjectStateRecorder implementation

    public IObjectState ObjectState
    {
        get 
        {
            return checkpointState;
        }
    }

    public float BufferLengthSeconds 
    {
        get; 
        private set;
    }

    #endregion

    #region MonoBehaviour
    private void Awake() 
    {
        // With recording off the checkpoint is never looked up and the recorder never registers,
        // so RecordFrame does nothing.
        if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
        {
            checkpoint = GetComponent<ForkliftCheckpoint>();
            lastEnabledValue = false;
            lastIsActive = false;
            lastPlayedAnimation = false;
            GameStateRecorder.Instance.RegisterRecorder(this);
        }
    }

    private void OnDestroy()
    {
        if (GameStateRecorder.Instance != null)
        {
            GameStateRecorder.Instance.DeregisterRecorder(this);
        }
    }
    #endregion


    public void Reset() 
    {
        // The last* fields go back to false together with the tracker trim, matching the trackers'
        // false starting value, so the next differing flag is logged again.
        lastEnabledValue = false;
        lastIsActive = false;
        lastPlayedAnimation = false;
        checkpointVisitRecorded = false;
        checkpointState.scriptEnabledChanges.RemoveToTime(0);
        checkpointState.isActiveChanges.RemoveToTime(0);
        checkpointState.playedAnimationChanges.RemoveToTime(0);
    }

    public void InitObject(float bufferLengthSeconds) 
    {
        BufferLengthSeconds = bufferLengthSeconds;
        checkpointState = new ForkliftCheckpointState();
        // Each tracker starts at false, the same baseline as the last* fields, so a flag that
        // stays false logs nothing.
        checkpointState.scriptEnabledChanges = new ValueChangeTracker<bool>(false);
        checkpointState.isActiveChanges = new ValueChangeTracker<bool>(false);
        checkpointState.playedAnimationChanges = new ValueChangeTracker<bool>(false);
    }
    
    public void StartRewind(float time) 
    {
        // Captures any flag change since the last recorded frame before playback starts.
        RecordFrame(time);
    }

    public void StopRewind(float time) 
    {
        // If the rewind went back before the visit, the stamp is cleared so the next visit records
        // a fresh waypointChangeTime.
        if (!checkpoint.IsVisited && checkpointVisitRecorded)
        {
            checkpointVisitRecorded = false;
        }
        checkpointState.scriptEnabledChanges.RemoveToTime(time);
        checkpointState.isActiveChanges.RemoveToTime(time);
        checkpointState.playedAnimationChanges.RemoveToTime(time);
        // Resyncing to the live values makes the next RecordFrame compare against what the rewind
        // left in place, not stale values.
        lastEnabledValue = checkpoint.enabled;
        lastIsActive = checkpoint.isActive;

        // An active checkpoint has its animation triggered again once playback ends.
        if (lastIsActive)
        {
            checkpoint.TriggerAnimation();
        }
    }

    public void RecordFrame(float time) 
    {
        if (checkpoint != null)
        {
            // first time when visited is true

            if (!checkpointVisitRecorded && checkpoint.IsVisited) 
            {
                checkpointState.waypointChangeTime = time;
                checkpointVisitRecorded = true;
            }
            
            if (lastEnabledValue != checkpoint.enabled)
            {
                lastEnabledValue = checkpoint.enabled;
                // Logged at the current time only when the value differs from the last one seen,
                // so steady frames add nothing.
                checkpointState.scriptEnabledChanges.AddChange(time, checkpoint.enabled);
            }
            
            if (lastIsActive != checkpoint.isActive)
            {
                lastIsActive = checkpoint.isActive;
                checkpointState.isActiveChanges.AddChange(time, checkpoint.isActive);
            }
            
            if (lastPlayedAnimation != checkpoint.playedAnimation)
            {
                lastPlayedAnimation = checkpoint.playedAnimation;
                checkpointState.playedAnimationChanges.AddChange(time, checkpoint.playedAnimation);
            }
        }
    }

    public void SetFrame(float time) 
    {
        // Playback touches the checkpoint only once a visit time exists; flag changes before that
        // are not applied.
        if (checkpointVisitRecorded)
        {
            // Visit stamped at 12.0: SetFrame(10) clears IsVisited, SetFrame(13) sets it;
            // WaypointManager hears only of actual flips.
            if (!checkpoint.IsVisited && time >= checkpointState.waypointChangeTime)
            {
                checkpoint.IsVisited = true;
                WaypointManager.Instance.WaypointStateChanged(checkpoint);
            }
            else if (checkpoint.IsVisited && time < checkpointState.waypointChangeTime)
            {
                checkpoint.IsVisited = false;
                WaypointManager.Instance.WaypointStateChanged(checkpoint);
            }

            checkpoint.enabled = checkpointState.scriptEnabledChanges.GetValue(time);
            checkpoint.isActive = checkpointState.isActiveChanges.GetValue(time);
            checkpoint.playedAnimation = checkpointState.playedAnimationChanges.GetValue(time);
            checkpoint.SetProperText();
        }
    }
}
