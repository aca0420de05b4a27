using UnityEngine;

public abstract class IntervalFrameRecorder<T> : MonoBehaviour, IObjectStateRecorder where T : class, IFrameRecord
{
    public float recordInterval = 0.1f;

    private int nextIndex;
    private int count;

    public abstract IObjectState ObjectState { get; }

    public abstract T[] Records { get; }

    public float BufferLengthSeconds { get; private set; }

    protected abstract void SetObjectState(T record, T recordNext, float interpolationProgress);

    protected abstract void SetRecordValue(float time, ref T record);

    protected virtual void Awake()
    {
        if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
        {
            GameStateRecorder.Instance.RegisterRecorder(this);
        }
    }

    protected void OnDestroy()
    {
        if (GameStateRecorder.Instance != null)
        {
            GameStateRecorder.Instance.DeregisterRecorder(this);
        }
    }

    public void Reset()
    {
        nextIndex = 0;
        count = 0;
    }

    public virtual void InitObject(float bufferLengthSeconds)
    {
        BufferLengthSeconds = bufferLengthSeconds;
        Reset();
    }

    public virtual void StartRewind(float time)
    {
        RemoveAfter(time);
        if (count == 0 || Record(count - 1).FrameTime < time)
        {
            AddRecord(time);
        }
    }

    public virtual void StopRewind(float time)
    {
        RemoveAfter(time);
    }

    public virtual void RecordFrame(float time)
    {
        RemoveAfter(time);
        if (count == 0 || time >= Record(count - 1).FrameTime + recordInterval)
        {
            AddRecord(time);
        }
    }

    public virtual void SetFrame(float time)
    {
        if (count == 0)
        {
            return;
        }
        int i = count - 1;
        while (i > 0 && Record(i).FrameTime > time)
        {
            i--;
        }
        T record = Record(i);
        if (i == count - 1 || time <= record.FrameTime)
        {
            SetObjectState(record, null, 0f);
            return;
        }
        T recordNext = Record(i + 1);
        SetObjectState(record, recordNext, (time - record.FrameTime) / (recordNext.FrameTime - record.FrameTime));
    }

    private T Record(int chronologicalIndex)
    {
        int length = Records.Length;
        return Records[(nextIndex - count + chronologicalIndex + length * 2) % length];
    }

    private void AddRecord(float time)
    {
        SetRecordValue(time, ref Records[nextIndex]);
        nextIndex = (nextIndex + 1) % Records.Length;
        if (count < Records.Length)
        {
            count++;
        }
    }

    private void RemoveAfter(float time)
    {
        while (count > 0 && Record(count - 1).FrameTime > time)
        {
            count--;
            nextIndex = (nextIndex - 1 + Records.Length) % Records.Length;
        }
    }
}
