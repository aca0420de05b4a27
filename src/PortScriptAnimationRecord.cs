/*
 * One timestamped snapshot of a PortScriptAnimations: its start, current and target values and
 * both animation flags, enough for playback to pose it and for the move to resume in the same
 * direction.
 */
using PortCustoms;

public class PortScriptAnimationRecord : IFrameRecord
{

    #region IFrameRecord implementation

    public float FrameTime
    {
        get; 
        set;
    }

    #endregion

    public float startingValue;
    public float currentValue;
    public float desiredValue;
    public bool isAnimating;
    public bool isPlayingCloseAnimation;

    public PortScriptAnimationRecord()
    {
        // FrameTime stays -1 until SetRecordValue stamps a real frame time.
        FrameTime = -1f;
    }

    public PortScriptAnimationRecord(float frameTime, PortScriptAnimations recordedAnimation) : this()
    {
        SetRecordValue(frameTime, recordedAnimation);
    }

    public void SetRecordValue(float frameTime, PortScriptAnimations recordedAnimation)
    {
        FrameTime = frameTime;

        startingValue = recordedAnimation.startingValue;
        currentValue = recordedAnimation.currentValue;
        desiredValue = recordedAnimation.desiredValue;
        isAnimating = recordedAnimation.isAnimating;

        isPlayingCloseAnimation = recordedAnimation.isPlayingCloseAnimation;
    }
}
