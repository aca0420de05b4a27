using UnityEngine;

public class GameObjectAnimation : MonoBehaviour
{
    public Vector3 startPosition;
    public Vector3 endPosition;
    public float animationTime = 0.5f;

    float progress;
    float direction;

    public void Play()
    {
        direction = 1;
    }

    public void PlayReverse()
    {
        direction = -1;
    }

    public void Stop()
    {
        direction = 0;
    }

    public void Rewind()
    {
        direction = 0;
        SetProgress(0);
    }

    public void SetLastFrame()
    {
        direction = 0;
        SetProgress(1);
    }

    void Update()
    {
        if (direction == 0)
            return;
        SetProgress(animationTime > 0 ? progress + direction * Time.deltaTime / animationTime : direction);
        if (progress == 0 || progress == 1)
            direction = 0;
    }

    void SetProgress(float value)
    {
        progress = Mathf.Clamp01(value);
        transform.localPosition = Vector3.Lerp(startPosition, endPosition, progress);
    }
}
