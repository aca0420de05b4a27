using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ParkingGame.Waypoints
{
    public class WaypointManager : MonoBehaviour
    {
        static WaypointManager _instance;
        public static WaypointManager Instance { get { if (_instance == null) _instance = FindObjectOfType<WaypointManager>(); return _instance; } }

        internal static bool waypointsChanged = true;
        List<Waypoint> waypoints;

        public event System.Action<Waypoint, bool> WaypointVisited;

        public List<Waypoint> Waypoints
        {
            get
            {
                if (waypoints == null || waypointsChanged)
                {
                    waypoints = FindObjectsOfType<Waypoint>().OrderBy(w => w.Index).ToList();
                    waypointsChanged = false;
                }
                return waypoints;
            }
        }

        public Waypoint ActiveWaypoint { get { return Waypoints.FirstOrDefault(w => !w.IsVisited); } }

        public bool VisitedAll { get { return Waypoints.All(w => w.IsVisited); } }

        public void WaypointStateChanged(Waypoint waypoint)
        {
            Waypoint active = ActiveWaypoint;
            foreach (Waypoint w in Waypoints)
                w.enabled = w == active;
        }

        internal void OnWaypointVisited(Waypoint waypoint)
        {
            WaypointStateChanged(waypoint);
            if (WaypointVisited != null)
                WaypointVisited(waypoint, VisitedAll);
        }
    }
}
