/// <summary>
/// Fixed-size array of forklift records, each slot created up front so the recorder can fill any of
/// them.
/// </summary>
public class ForkliftControllerState : IObjectState
{
    public ForkliftControllerRecord[] records;

    public ForkliftControllerState(int recordsBufferSize)
    {
        records = new ForkliftControllerRecord[recordsBufferSize];
        for (int i = 0; i < recordsBufferSize; i++)
        {
            records[i] = new ForkliftControllerRecord();
        }
    }
}
