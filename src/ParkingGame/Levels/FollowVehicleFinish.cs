using CyroRex;
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Levels
{
    public class FollowVehicleFinish : GameFinishMonitor
    {
        public float tooFarDistance = 30f;
        public float tooCloseDistance = 5f;
        public float visibleDistance = 50f;
        public float visibilityTime = 3f;
        public float distanceTime = 5f;

        FollowIndicator indicator;

        void Start()
        {
            indicator = FollowIndicator.Instance;
            if (indicator == null)
                return;
            indicator.VisibilityTimePassed += HandleTimePassed;
            indicator.DistanceTimePassed += HandleTimePassed;
            GameManager.Instance.GameStarted += HandleGameStarted;
        }

        void OnDestroy()
        {
            if (indicator != null)
            {
                indicator.VisibilityTimePassed -= HandleTimePassed;
                indicator.DistanceTimePassed -= HandleTimePassed;
            }
            if (GameManager.Instance != null)
                GameManager.Instance.GameStarted -= HandleGameStarted;
        }

        void HandleGameStarted()
        {
            indicator.ShowIndicator();
        }

        void HandleTimePassed()
        {
            if (GameManager.Instance.GameState == GameState.Playing)
                GameManager.Instance.PlayEndGameAnimation(GameResult.Failed);
        }

        protected override void Update()
        {
            base.Update();
            if (indicator == null)
                return;
            GhostPlayer ghost = GhostManager.Instance != null ? GhostManager.Instance.ghostCar : null;
            if (ghost == null || ghost.state != GhostPlayer.State.play || GameManager.Instance.GameState != GameState.Playing)
            {
                if (indicator.IsRunning)
                    indicator.HideVisibilityTimer();
                if (indicator.roundProgressDistance.IsRunning)
                    indicator.HideDistanceTimer();
                return;
            }
            Transform target = ghost.bodyTrans != null ? ghost.bodyTrans : ghost.transform;
            float distance = Vector3.Distance(GameManager.Instance.Vehicle.transform.position, target.position);
            indicator.Progress = Mathf.Clamp01((tooFarDistance - distance) / (tooFarDistance - tooCloseDistance));
            bool lost = distance > visibleDistance;
            if (lost && !indicator.IsRunning)
                indicator.ShowVisibilityTimer(visibilityTime);
            else if (!lost && indicator.IsRunning)
                indicator.HideVisibilityTimer();
            bool wrongDistance = indicator.distance != FollowIndicator.DistanceBracket.JustRight;
            if (wrongDistance && !indicator.roundProgressDistance.IsRunning)
                indicator.ShowDistanceTimer(distanceTime);
            else if (!wrongDistance && indicator.roundProgressDistance.IsRunning)
                indicator.HideDistanceTimer();
        }
    }
}
