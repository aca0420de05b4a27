using System.Collections.Generic;

public class ValueChangeTracker<T>
{
    private readonly T initialValue;
    private readonly List<KeyValuePair<float, T>> changes = new List<KeyValuePair<float, T>>();

    public ValueChangeTracker(T initialValue)
    {
        this.initialValue = initialValue;
    }

    public void AddChange(float time, T value)
    {
        RemoveToTime(time);
        changes.Add(new KeyValuePair<float, T>(time, value));
    }

    public T GetValue(float time)
    {
        for (int i = changes.Count - 1; i >= 0; i--)
        {
            if (changes[i].Key <= time)
            {
                return changes[i].Value;
            }
        }
        return initialValue;
    }

    public void RemoveToTime(float time)
    {
        int count = changes.Count;
        while (count > 0 && changes[count - 1].Key > time)
        {
            count--;
        }
        changes.RemoveRange(count, changes.Count - count);
    }
}
