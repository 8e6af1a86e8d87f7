namespace JalneTec.RalriTia.Models;

/// <summary>Wraps one value so it is sent as an object with a Value property.</summary>
public class SingleValue<T>
{
    public SingleValue(T value)
    {
        Value = value;
    }

    public T Value { get; }
}
