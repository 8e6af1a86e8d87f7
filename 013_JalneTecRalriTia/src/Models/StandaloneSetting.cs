/*
 * Holds a value and runs the update callback on each Value assignment; the initial value never
 * triggers it, and without a callback an assignment only stores.
 */
namespace JalneTec.RalriTia.Models;

public class StandaloneSetting<T>
{
    private T storage;
    private readonly Action<T> updateAction;

    public T Value
    {
        get => storage;
        set
        {
            storage = value;
            updateAction?.Invoke(value);
        }
    }

    public StandaloneSetting() { }

    public StandaloneSetting(T initialValue, Action<T> updateAction)
    {
        this.storage = initialValue;
        this.updateAction = updateAction;
    }
}
