using ParkingGame.Levels;

namespace ParkingGame.Waypoints
{
    public abstract class Waypoint : LevelElement
    {
        public int Index { get; set; }
        public bool IsVisited { get; set; }

        void Awake()
        {
            WaypointManager.waypointsChanged = true;
        }

        protected virtual void OnDestroy()
        {
            WaypointManager.waypointsChanged = true;
        }

        protected void Visit()
        {
            IsVisited = true;
            WaypointManager.Instance.OnWaypointVisited(this);
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            IsVisited = false;
            if (WaypointManager.Instance != null)
                WaypointManager.Instance.WaypointStateChanged(this);
        }
    }
}
