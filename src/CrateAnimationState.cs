/// <summary>
/// Holds a fixed-size array of crate records, each created up front so every slot can be filled.
/// </summary>
public class CrateAnimationState : IObjectState
{
    public CrateAnimationRecord[] records;

    public CrateAnimationState(int recordsBufferSize)
    {
        records = new CrateAnimationRecord[recordsBufferSize];
        for (int i = 0; i < recordsBufferSize; i++)
        {
            records[i] = new CrateAnimationRecord();
        }
    }
}
