/*
 * Recorded per-checkpoint state: enabled changes, add-on toggle changes and the visit time.
 */
using ParkingGame.Waypoints;
using UnityEngine;
using GameStateRecording;

public class CheckpointStateCustomAddons : IObjectState
{
    public ValueChangeTracker<bool> scriptEnabledChanges;
    public ValueChangeTracker<bool> isAttachedAddonEnabled;
    public float waypointChangeTime;
}
