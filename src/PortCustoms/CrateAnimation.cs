using UnityEngine;

namespace PortCustoms
{
    public class CrateAnimation : MonoBehaviour
    {
        public Color currentValue = Color.white;
        public bool isVisible = true;
        public bool isAnimating;
        public float fadeSpeed = 1f;

        private Renderer crateRenderer;

        private void Awake()
        {
            crateRenderer = GetComponentInChildren<Renderer>();
            if (crateRenderer != null)
                currentValue = crateRenderer.material.color;
        }

        private void Update()
        {
            if (!isAnimating || (GameStateRecorder.Instance != null && GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Rewinding))
                return;
            float target = isVisible ? 1f : 0f;
            currentValue.a = Mathf.MoveTowards(currentValue.a, target, fadeSpeed * Time.deltaTime);
            isAnimating = currentValue.a != target;
            Apply();
        }

        public void SetValues(float alpha, bool visible, bool animating, float progress)
        {
            currentValue.a = alpha;
            isVisible = visible;
            isAnimating = animating;
            Apply();
        }

        private void Apply()
        {
            if (crateRenderer != null)
                crateRenderer.material.color = currentValue;
        }
    }
}
