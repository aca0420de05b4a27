/*
 * Timestamped snapshot of a ForkliftController's isLifted and isAnimating flags, filled by
 * SetRecordValue.
 */
using PortCustoms;

public class ForkliftControllerRecord : IFrameRecord {
    #region IFrameRecord implementation
    public float FrameTime
    {
        get; 
        set;
    }
    #endregion
    public bool isLifted;
    public bool isAnimating; 
    public ForkliftControllerRecord()
    {
        // FrameTime stays -1 until SetRecordValue stamps a real frame time.
        FrameTime = -1f;
    }
    public ForkliftControllerRecord(float frameTime, ForkliftController recordedAnimation) : this()
    {
        SetRecordValue(frameTime, recordedAnimation);
    }
    public void SetRecordValue(float frameTime, ForkliftController recordedAnimation)
    {
        FrameTime = frameTime;

        // Plain bool copies; later changes on the controller do not alter this record.
        isLifted = recordedAnimation.isLifted;
        isAnimating = recordedAnimation.isAnimating;
    }
}
