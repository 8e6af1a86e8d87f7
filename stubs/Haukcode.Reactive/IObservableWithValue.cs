// Stand-in for Haukcode.Reactive's IObservableWithValue: an observable that also holds its
// current value and can publish that value again on request.
namespace Haukcode.Reactive.Linq;

public interface IObservableWithValue<out T> : IObservable<T>
{
    /// <summary>The last value published (or the initial value).</summary>
    T Value { get; }

    /// <summary>Publishes the current value again to all subscribers.</summary>
    void OnNextCurrent();
}
