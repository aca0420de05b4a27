using UnityEngine;

public class MakeSpriteTransparentWithGameRecorderState : MonoBehaviour
{
    public GameStateRecorder.RecorderState stateTransparent = GameStateRecorder.RecorderState.Rewinding;
    public float transparentAlpha = 0.3f;
    public bool isTransparent;

    private void Start()
    {
        if (GameStateRecorder.Instance != null)
            GameStateRecorder.Instance.StateChanged += SetState;
    }

    private void OnDestroy()
    {
        if (GameStateRecorder.Instance != null)
            GameStateRecorder.Instance.StateChanged -= SetState;
    }

    public void SetState(GameStateRecorder.RecorderState state)
    {
        isTransparent = state == stateTransparent;
        foreach (exSprite sprite in GetComponentsInChildren<exSprite>())
        {
            Color color = sprite.color;
            color.a = isTransparent ? transparentAlpha : 1f;
            sprite.color = color;
        }
    }
}
