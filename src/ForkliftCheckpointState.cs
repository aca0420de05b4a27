/*
 * Rewind data for one checkpoint: change logs for three flags and its first-visit time.
 */
using ParkingGame.Waypoints;
using UnityEngine;

public class ForkliftCheckpointState : IObjectState 
{
    public ValueChangeTracker<bool> scriptEnabledChanges;
    public ValueChangeTracker<bool> isActiveChanges;
    public ValueChangeTracker<bool> playedAnimationChanges;
    public float waypointChangeTime;
}
