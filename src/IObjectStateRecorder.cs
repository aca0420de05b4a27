public interface IObjectStateRecorder
{
    IObjectState ObjectState { get; }
    float BufferLengthSeconds { get; }
    void Reset();
    void InitObject(float bufferLengthSeconds);
    void StartRewind(float time);
    void StopRewind(float time);
    void RecordFrame(float time);
    void SetFrame(float time);
}
