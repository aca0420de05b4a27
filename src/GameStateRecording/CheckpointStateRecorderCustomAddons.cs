/*
 * Records and replays, for the game-state recorder's rewind, one checkpoint's enabled flag and the
 * time it was first visited. It also records the on/off state of one attached add-on, checked in
 * this order: crane light, garbage-truck trash, then fire particles. Awake registers with the
 * recorder only when recording is enabled. The trackers exist only after InitObject, so
 * RecordFrame, Reset and the rewind calls depend on it having run. RecordFrame stores a change
 * only when a value differs from the last one saved. StopRewind trims history past the rewind
 * point and resyncs those saved values. SetFrame pushes the recorded values back onto the
 * checkpoint and its add-on.
 */
using ParkingGame.Waypoints;
using UnityEngine;
using ParkingGame.CustomAddons;

namespace GameStateRecording
{
    public class CheckpointStateRecorderCustomAddons : MonoBehaviour, IObjectStateRecorder
    {
        public IObjectState ObjectState
        {
            get { return checkpointState; }
        }

        public float BufferLengthSeconds { get; private set; }

        private CheckpointStateCustomAddons checkpointState;
        private Checkpoint checkpoint;

        public bool checkpointVisitRecorded;

        void Awake()
        {
            if (GameStateRecorder.Instance != null &&
                GameStateRecorder.Instance.RecordingEnabled)
            {
                checkpoint = GetComponent<Checkpoint>();
                checkpointForGarbageTruck = GetComponent<CheckpointForGarbageTruck>();
                checkpointForCrane = GetComponent<CheckpointForCrane>();
                // lastSavedAdditionalVal starts true for crane and garbage-truck add-ons and false
                // otherwise. The first RecordFrame records an add-on change only when the live
                // value differs from that start value.
                if (checkpointForCrane || checkpointForGarbageTruck)
                {
                    lastSavedAdditionalVal = true;
                }
                checkpointWithFire = GetComponent<CheckpointWithFire>();
               
                lastEnabledValue = false;
                GameStateRecorder.Instance.RegisterRecorder(this);
            }
        }

        void OnDestroy()
        {
            if (GameStateRecorder.Instance != null)
            {
                GameStateRecorder.Instance.DeregisterRecorder(this);
            }
        }

        public void Reset()
        {
            lastEnabledValue = false;
            checkpointVisitRecorded = false;
            // Trims history back to time 0. The add-on baseline is then resynced with the
            // tracker's value there, so the next RecordFrame compares against what is stored.
            checkpointState.scriptEnabledChanges.RemoveToTime(0);
            if (checkpointState.isAttachedAddonEnabled != null)
            {
                checkpointState.isAttachedAddonEnabled.RemoveToTime(0);
                lastSavedAdditionalVal = checkpointState.isAttachedAddonEnabled.GetValue(0);
            }
        }

        public void InitObject(float bufferLengthSeconds)
        {
            BufferLengthSeconds = bufferLengthSeconds;
            checkpointState = new CheckpointStateCustomAddons();
            // Enabled history starts at false, matching lastEnabledValue, so an enabled checkpoint
            // adds a change to true on its first RecordFrame.
            checkpointState.scriptEnabledChanges = new ValueChangeTracker<bool>(false);
            // Only one add-on tracker is created, in crane, garbage-truck, fire order. With no
            // add-on, isAttachedAddonEnabled stays null, which Reset and StopRewind check for.
            if (checkpointForCrane != null)
            {
                checkpointState.isAttachedAddonEnabled = new ValueChangeTracker<bool>(checkpointForCrane.EnableLight);
            }
            else if (checkpointForGarbageTruck != null)
            {
                checkpointState.isAttachedAddonEnabled = new ValueChangeTracker<bool>(checkpointForGarbageTruck.EnableTrash);
            }
            else if (checkpointWithFire != null)
            {
                checkpointState.isAttachedAddonEnabled = new ValueChangeTracker<bool>(checkpointWithFire.EnableFireParticles);
            }
        }

        public void StartRewind(float time)
        {
            // Records the live values at the moment rewinding starts.
            RecordFrame(time);
        }

        public void StopRewind(float time)
        {
            // When the rewind went back before the visit, clearing the flag lets RecordFrame store
            // a new visit time on the next visit.
            if (!checkpoint.IsVisited && checkpointVisitRecorded)
            {
                checkpointVisitRecorded = false;
            }

            // Drops history after the point rewound to and resyncs the last-saved values with the
            // live checkpoint and the tracker. Recording then resumes by comparing against the
            // restored state.
            checkpointState.scriptEnabledChanges.RemoveToTime(time);
            lastEnabledValue = checkpoint.enabled;
            if (checkpointState.isAttachedAddonEnabled != null)
            {
                checkpointState.isAttachedAddonEnabled.RemoveToTime(time);
                lastSavedAdditionalVal = checkpointState.isAttachedAddonEnabled.GetValue(time);
            }
        }

        bool lastEnabledValue;

        public void RecordFrame(float time)
        {
            if (checkpoint != null)
            {
                RecordAdditions(time);

                // The visit time is stored once; later visits do not move it until StopRewind or
                // Reset clears checkpointVisitRecorded.
                if (!checkpointVisitRecorded && checkpoint.IsVisited)
                {
                    checkpointState.waypointChangeTime = time;
                    checkpointVisitRecorded = true;
                }

                if (lastEnabledValue != checkpoint.enabled)
                {
                    lastEnabledValue = checkpoint.enabled;
                    checkpointState.scriptEnabledChanges.AddChange(time, checkpoint.enabled);
                }
            }
        }

        private CheckpointForGarbageTruck checkpointForGarbageTruck;
        private CheckpointForCrane checkpointForCrane;
        private CheckpointWithFire checkpointWithFire;
        public bool lastSavedAdditionalVal;
        private void RecordAdditions(float time)
        {
            if (checkpointForCrane != null)
            {
                if (lastSavedAdditionalVal != checkpointForCrane.EnableLight)
                {
                    Debug.Log("checkpointForCrane.EnableLight: " + checkpointForCrane.EnableLight);
                    checkpointState.isAttachedAddonEnabled.AddChange(time, checkpointForCrane.EnableLight);
                    lastSavedAdditionalVal = checkpointForCrane.EnableLight;
                }
            }
            else if (checkpointForGarbageTruck != null)
            {
                if (lastSavedAdditionalVal != checkpointForGarbageTruck.EnableTrash)
                {
                    checkpointState.isAttachedAddonEnabled.AddChange(time, checkpointForGarbageTruck.EnableTrash);
                    lastSavedAdditionalVal = checkpointForGarbageTruck.EnableTrash;
                }
            }
            else if (checkpointWithFire != null)
            {
                if (lastSavedAdditionalVal != checkpointWithFire.EnableFireParticles)
                {
                    checkpointState.isAttachedAddonEnabled.AddChange(time, checkpointWithFire.EnableFireParticles);
                    lastSavedAdditionalVal = checkpointWithFire.EnableFireParticles;
                }
            }
        }

        public void SetFrame(float time)
        {
            // Nothing is replayed until a visit has been recorded, so enabled and add-on changes
            // are not applied before then.
            if (checkpointVisitRecorded)
            {
                // With a visit at 12.0 s, replaying 10.0 s marks the checkpoint unvisited and
                // replaying 12.5 s marks it visited again. The WaypointManager is notified only on
                // an actual flip.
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

                if (checkpointForCrane != null)
                {
                    checkpointForCrane.EnableLight = checkpointState.isAttachedAddonEnabled.GetValue(time);
                }
                else if (checkpointForGarbageTruck != null)
                {
                    checkpointForGarbageTruck.EnableTrash = checkpointState.isAttachedAddonEnabled.GetValue(time);
                }
                else if (checkpointWithFire != null)
                {
                    // For fire, the replayed value goes to EnableWaterCannon_recorded rather than
                    // to the particle property. CheckpointWithFire reads it when recording
                    // resumes.
                    checkpointWithFire.EnableWaterCannon_recorded = checkpointState.isAttachedAddonEnabled.GetValue(time);
                }
            }
        }
    }
}
