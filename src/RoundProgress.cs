using UnityEngine;
using UnityEngine.UI;

public class RoundProgress : MonoBehaviour
{
    public Image fill;

    float duration;
    float elapsed;

    public bool IsRunning { get; private set; }

    public event System.Action TimePassed;
    private void OnTimePassed()
    {
        if (TimePassed != null)
            TimePassed();
    }

    public void PlayProgress(float time)
    {
        duration = time;
        elapsed = 0;
        IsRunning = true;
        SetFill();
    }

    public void StopProgress()
    {
        IsRunning = false;
    }

    void Update()
    {
        if (!IsRunning)
            return;
        elapsed += Time.deltaTime;
        SetFill();
        if (elapsed >= duration)
        {
            IsRunning = false;
            OnTimePassed();
        }
    }

    void SetFill()
    {
        if (fill != null)
            fill.fillAmount = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
    }
}
