/*
 * One timestamped snapshot of a CrateAnimation: its visibility and animating flags and only the a
 * component of its currentValue, copied in by SetRecordValue.
 */
using PortCustoms;

public class CrateAnimationRecord : IFrameRecord {

    #region IFrameRecord implementation

    public float FrameTime
    {
        get; 
        set;
    }

    #endregion

    public float currentValue;
    public bool isVisible;
    public bool isAnimating; 

    public CrateAnimationRecord()
    {
        // FrameTime stays -1 until SetRecordValue stamps a real frame time.
        FrameTime = -1f;
    }

    public CrateAnimationRecord(float frameTime, CrateAnimation recordedAnimation) : this()
    {
        SetRecordValue(frameTime, recordedAnimation);
    }

    public void SetRecordValue(float frameTime, CrateAnimation recordedAnimation)
    {
        FrameTime = frameTime;

        currentValue = recordedAnimation.currentValue.a;
        isVisible = recordedAnimation.isVisible;
        isAnimating = recordedAnimation.isAnimating;

    }
}
