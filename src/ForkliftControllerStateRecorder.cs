/*
 * Records a sibling ForkliftController's lift and animation flags at intervals and replays them
 * through its SetValues. Awake is deferred until GameStateRecorder exists, and the base setup runs
 * only when recording is enabled; InitObject sizes and creates the record buffer.
 */
using UnityEngine;
using System.Collections;
using PortCustoms;

public class ForkliftControllerStateRecorder : IntervalFrameRecorder<ForkliftControllerRecord>
{

    private ForkliftControllerState forkliftControllerState;
    #region IObjectStateRecorder implementation
    public override IObjectState ObjectState
    {
        get
        {
            return forkliftControllerState;
        }
    }
    #endregion
    public override ForkliftControllerRecord[] Records
    {
        get
        {
            return forkliftControllerState.records;
        }
    }

    #region MonoBehaviour

    protected override void Awake()
    {
        // Started by name, so renaming WaitForGameManager breaks it silently.
        StartCoroutine("WaitForGameManager");
    }

    private PortCustoms.ForkliftController recordedAnimation;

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
        // When recording is off the controller is never fetched, leaving recordedAnimation null.
        if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
        {
            recordedAnimation = GetComponent<PortCustoms.ForkliftController>();
            base.Awake();
        }
    }
    #endregion

    public override void InitObject(float bufferLengthSeconds)
    {
        base.InitObject(bufferLengthSeconds);
        // e.g. 8 s at a 0.5 s interval gives 16 slots; any remainder rounds up to one more slot.
        forkliftControllerState = new ForkliftControllerState(Mathf.CeilToInt(BufferLengthSeconds / recordInterval));
    }

    private bool isLifted;
    private bool isAnimating;

    private bool nextIsLifted;
    private bool nextIsAnimating;

    public override void RecordFrame(float time)
    {
        // Skips capture when setup never fetched the controller.
        if (recordedAnimation != null)
        {
            base.RecordFrame(time);
        }
    }

    protected override void SetObjectState(ForkliftControllerRecord record, ForkliftControllerRecord recordNext, float interpolationProgress)
    {
        isAnimating = record.isAnimating;
        isLifted = record.isLifted;

        if (recordNext != null)
        {
            nextIsAnimating = recordNext.isAnimating;
            nextIsLifted = recordNext.isLifted;
        }

        // Only the earlier record's flags are applied; no interpolationProgress is passed for
        // these booleans.
        recordedAnimation.SetValues(isLifted, isAnimating);
    }

    protected override void SetRecordValue(float time, ref ForkliftControllerRecord record)
    {
        record.SetRecordValue(time, recordedAnimation);
    }
}
