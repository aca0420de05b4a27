using UnityEngine;
using UnityEngine.UI;

public class BarProgress : MonoBehaviour
{
    public Image bar;

    float progress = 0.5f;

    public int zone { get; private set; } = 1;

    public event System.Action<int> ZoneChanged;
    private void OnZoneChanged(int value)
    {
        if (ZoneChanged != null)
            ZoneChanged(value);
    }

    public float Progress
    {
        get { return progress; }
        set
        {
            progress = Mathf.Clamp01(value);
            if (bar != null)
                bar.fillAmount = progress;
            int newZone = progress <= 0 ? 0 : progress >= 1 ? 2 : 1;
            if (newZone != zone)
            {
                zone = newZone;
                OnZoneChanged(zone);
            }
        }
    }
}
