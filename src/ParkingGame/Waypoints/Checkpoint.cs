using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Waypoints
{
    public class Checkpoint : Waypoint
    {
        public float parkTime = 1f;

        int vehicleColliders;
        float parkedTime;

        public bool IsParkedInZone { get { return vehicleColliders > 0; } }

        protected virtual void Start()
        {
            enabled = WaypointManager.Instance.ActiveWaypoint == this;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
                vehicleColliders++;
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle") && vehicleColliders > 0)
                vehicleColliders--;
        }

        protected virtual void Update()
        {
            if (!IsParkedInZone)
            {
                parkedTime = 0;
                return;
            }
            GameManager gm = GameManager.Instance;
            if (IsVisited || gm.GameState != GameState.Playing || gm.IsPaused || WaypointManager.Instance.ActiveWaypoint != this)
                return;
            parkedTime += Time.deltaTime;
            if (parkedTime >= parkTime)
                OnParked();
        }

        protected virtual void OnParked()
        {
            Visit();
        }

        public override void ResetObjectState()
        {
            vehicleColliders = 0;
            parkedTime = 0;
            base.ResetObjectState();
        }
    }
}
