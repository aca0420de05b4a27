/*
 * Serializable fixed-size buffer of PortScriptAnimationRecord slots, each created up front for the
 * recorder to fill.
 */
using System;

[Serializable]
public class PortScriptAnimationState : IObjectState
{
    public PortScriptAnimationRecord[] records;
    public PortScriptAnimationState(int recordsBufferSize)
    {
        records = new PortScriptAnimationRecord[recordsBufferSize];
        for (int i = 0; i < recordsBufferSize; i++)
        {
            records[i] = new PortScriptAnimationRecord();
        }
    }
}
