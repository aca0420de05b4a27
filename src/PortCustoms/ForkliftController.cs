using UnityEngine;

namespace PortCustoms
{
    public class ForkliftController : MonoBehaviour
    {
        public Transform forks;
        public float liftHeight = 1f;
        public float liftTime = 2f;
        public bool isLifted;
        public bool isAnimating;

        private Vector3 loweredPosition;
        private float lift;

        private void Awake()
        {
            if (forks != null)
                loweredPosition = forks.localPosition;
        }

        private void Update()
        {
            if (!isAnimating || (GameStateRecorder.Instance != null && GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Rewinding))
                return;
            float target = isLifted ? 1f : 0f;
            lift = Mathf.MoveTowards(lift, target, Time.deltaTime / liftTime);
            isAnimating = lift != target;
            ApplyLift();
        }

        public void SetValues(bool lifted, bool animating)
        {
            isLifted = lifted;
            isAnimating = animating;
            if (!animating)
                lift = lifted ? 1f : 0f;
            ApplyLift();
        }

        private void ApplyLift()
        {
            if (forks != null)
                forks.localPosition = loweredPosition + Vector3.up * (liftHeight * lift);
        }
    }
}
