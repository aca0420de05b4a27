/*
 * Records a sibling CrateAnimation into a preallocated buffer of CrateAnimationRecord slots and
 * plays them back through CrateAnimation.SetValues. Setup is deferred: Awake waits for
 * GameStateRecorder to exist, and only then, if recording is enabled, fetches the component and
 * runs the base Awake. InitObject creates the state, so Records and ObjectState are only usable
 * after it has run.
 */
using UnityEngine;
using System.Collections;
using PortCustoms;

public class CrateAnimationStateRecorder : IntervalFrameRecorder<CrateAnimationRecord>
{
    private CrateAnimationState crateAnimationState;

    #region IObjectStateRecorder implementation

    public override IObjectState ObjectState
    {
        get 
        {
            return crateAnimationState;
        }
    }

    #endregion

    public override CrateAnimationRecord[] Records 
    {
        get 
        {
            return crateAnimationState.records;
        }
    }

    #region MonoBehaviour

    protected override void Awake()
    {
        // Started by name, so renaming WaitForGameManager breaks it without a compile error.
        StartCoroutine("WaitForGameManager");
    }

    private CrateAnimation recordedAnimation;

    IEnumerator WaitForGameManager()
    {
        while (GameStateRecorder.Instance == null)
        {
            // Polls once per frame end, so setup can trail scene load by a frame or more.
            yield return new WaitForEndOfFrame();
        }
        GameManager_Instance_LevelLoaded();
    }

    void GameManager_Instance_LevelLoaded()
    {
        if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
        {
            recordedAnimation = GetComponent<PortCustoms.CrateAnimation>();
            base.Awake();
        }
    }
    #endregion

    public override void InitObject(float bufferLengthSeconds)
    {
        base.InitObject(bufferLengthSeconds);
        // The size reads BufferLengthSeconds after base.InitObject has run; e.g. 10 s at a 0.3 s
        // interval gives CeilToInt(33.3) = 34 slots.
        crateAnimationState = new CrateAnimationState(Mathf.CeilToInt(BufferLengthSeconds / recordInterval));
    }

    private float currentValue;
    private bool isVisible;
    private bool isAnimating;

    private float nextCurValue;
    private bool nextIsVisible;
    private bool nextIsAnimating;

    public override void RecordFrame(float time)
    {
        // Null when recording was off at setup, so nothing is captured.
        if (recordedAnimation != null)
        {
            base.RecordFrame(time);
        }
    }

    protected override void SetObjectState(CrateAnimationRecord record, CrateAnimationRecord recordNext, float interpolationProgress)
    {
        currentValue = record.currentValue;
        isAnimating = record.isAnimating;
        isVisible = record.isVisible;

        if (recordNext != null)
        {
            nextCurValue = recordNext.currentValue;
            nextIsAnimating = recordNext.isAnimating;
            nextIsVisible = recordNext.isVisible;
        }

        // Only the earlier record's values reach the animation, together with
        // interpolationProgress.
        recordedAnimation.SetValues(currentValue, isVisible, isAnimating, interpolationProgress);
    }

    protected override void SetRecordValue(float time, ref CrateAnimationRecord record)
    {
        record.SetRecordValue(time, recordedAnimation);
    }
}
