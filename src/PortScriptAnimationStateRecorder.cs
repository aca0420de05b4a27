/*
 * Records a sibling PortScriptAnimations at intervals into a fixed buffer of records and, on
 * playback, passes each pair of neighbouring records to the animation's SetValues so currentValue
 * is blended between them. Setup waits for GameStateRecorder and runs only when recording is
 * enabled, and InitObject creates the buffer that Records returns. When rewinding ends, control
 * goes back to the animation, which resumes its own motion.
 */
using UnityEngine;
using System.Collections;
using PortCustoms;

public class PortScriptAnimationStateRecorder : IntervalFrameRecorder<PortScriptAnimationRecord>
{
    private PortScriptAnimationState portScriptAnimationState;

    #region IObjectStateRecorder implementation

    public override IObjectState ObjectState
    {
        get 
        {
            return portScriptAnimationState;
        }
    }

    #endregion

    public override PortScriptAnimationRecord[] Records 
    {
        get 
        {
            return portScriptAnimationState.records;
        }
    }

    #region MonoBehaviour

    protected override void Awake()
    {
        // Started by name, so renaming WaitForGameManager breaks it without a compile error.
        StartCoroutine("WaitForGameManager");
    }

    private PortScriptAnimations recordedAnimation;

    IEnumerator WaitForGameManager()
    {
        while (GameStateRecorder.Instance == null)
        {
            yield return new WaitForEndOfFrame();
        }
        GameManager_Instance_LevelLoaded();
    }

    void GameManager_Instance_LevelLoaded()
    {
        if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
        {
            recordedAnimation = GetComponent<PortCustoms.PortScriptAnimations>();
            // The base setup runs only here, after the component has been fetched.
            base.Awake();
        }
    }
    #endregion

    public override void InitObject(float bufferLengthSeconds)
    {
        base.InitObject(bufferLengthSeconds);
        // e.g. 10 s at 0.25 s per record gives 40 slots; 10 s at 0.3 s rounds 33.3 up to 34.
        portScriptAnimationState = new PortScriptAnimationState(Mathf.CeilToInt(BufferLengthSeconds / recordInterval));
    }

    private float startingValue;
    private float currentValue;
    private float desiredValue;
    private bool isAnimating;
    private bool isPlayingCloseAnimation;

    private float nextStartingValue;
    private float nextCurValue;
    private float nextDesiredValue;
    private bool nextIsAnimating;
    private bool nextIsPlayingCloseAnimation;

    public override void RecordFrame(float time)
    {
        // Null when recording was off during setup, so nothing is captured.
        if (recordedAnimation != null)
        {
            base.RecordFrame(time);
        }
    }

    public override void StartRewind(float time)
    {
        base.StartRewind(time);
    }

    public override void StopRewind(float time)
    {
        // Base StopRewind is not called; the animation itself resumes any recorded move or random
        // wait.
        recordedAnimation.PlayAnimationAfterRewind();
    }

    protected override void SetObjectState(PortScriptAnimationRecord record, PortScriptAnimationRecord recordNext, float interpolationProgress)
    {
        startingValue = record.startingValue;
        currentValue = record.currentValue;
        desiredValue = record.desiredValue;
        isAnimating = record.isAnimating;
        isPlayingCloseAnimation = record.isPlayingCloseAnimation;

        if (recordNext != null)
        {
            nextStartingValue = recordNext.startingValue;
            nextCurValue = recordNext.currentValue;
            nextDesiredValue = recordNext.desiredValue;
            nextIsAnimating = recordNext.isAnimating;
            nextIsPlayingCloseAnimation = recordNext.isPlayingCloseAnimation;
            // With a later record, only its currentValue affects the pose; e.g. 10 and 20 at
            // progress 0.25 place the object at 12.5.
            recordedAnimation.SetValues(startingValue, currentValue, desiredValue,
                recordNext.startingValue, recordNext.currentValue, recordNext.desiredValue,
                isAnimating, isPlayingCloseAnimation, interpolationProgress);
        }
        else
        {
            recordedAnimation.SetValues(startingValue, currentValue, desiredValue, isAnimating, isPlayingCloseAnimation, interpolationProgress);
        }

    }

    protected override void SetRecordValue(float time, ref PortScriptAnimationRecord record)
    {
        record.SetRecordValue(time, recordedAnimation);
    }
}
