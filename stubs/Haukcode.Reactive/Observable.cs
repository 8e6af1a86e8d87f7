// Stand-in for Haukcode.Reactive's Observable extensions: AsObservableWithValue hides the
// subject behind a read-only view that still exposes Value and OnNextCurrent.
namespace Haukcode.Reactive.Linq;

using Haukcode.Reactive.Subjects;

public static class Observable
{
    public static IObservableWithValue<T> AsObservableWithValue<T>(this ISubjectWithValue<T> subject)
    {
        return new ObservableWithValue<T>(subject);
    }

    private sealed class ObservableWithValue<T>(ISubjectWithValue<T> subject) : IObservableWithValue<T>
    {
        public T Value => subject.Value;

        public void OnNextCurrent() => subject.OnNextCurrent();

        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
    }
}
