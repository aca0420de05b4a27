public interface IFrameRecord
{
    float FrameTime { get; }
}
