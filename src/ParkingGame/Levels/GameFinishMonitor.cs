using ParkingGame.Gameplay;
using ParkingGame.Waypoints;
using UnityEngine;

namespace ParkingGame.Levels
{
    public class GameFinishMonitor : LevelElement
    {
        int vehicleColliders;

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
            if (vehicleColliders > 0 && GameManager.Instance.GameState == GameState.Playing &&
                (WaypointManager.Instance == null || WaypointManager.Instance.VisitedAll))
                GameManager.Instance.PlayEndGameAnimation(GameResult.Finished);
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            vehicleColliders = 0;
        }
    }
}
