// Stand-in for Haukcode.Reactive's SubjectWithValue, built on System.Reactive's BehaviorSubject:
// holds the current value, replays it to each new subscriber, and publishes every OnNext.
// publishOnlyChanges: an OnNext with a value equal to the current one is not published.
// deferredPublish: the value is taken at once, subscribers are called later, in order, on the
// thread pool, so the caller never waits for them.
namespace Haukcode.Reactive.Subjects;

using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;

public class SubjectWithValue<T> : ISubjectWithValue<T>
{
    private readonly BehaviorSubject<T> subject;
    private readonly IObservable<T> output;
    private readonly bool publishOnlyChanges;

    public SubjectWithValue(T initialValue, bool publishOnlyChanges = false, bool deferredPublish = false)
    {
        this.subject = new BehaviorSubject<T>(initialValue);
        this.publishOnlyChanges = publishOnlyChanges;
        this.output = deferredPublish ? this.subject.ObserveOn(ThreadPoolScheduler.Instance) : this.subject;
    }

    public T Value => this.subject.Value;

    public void OnNext(T value)
    {
        if (this.publishOnlyChanges && EqualityComparer<T>.Default.Equals(this.subject.Value, value))
            return;

        this.subject.OnNext(value);
    }

    public void OnNextCurrent() => this.subject.OnNext(this.subject.Value);

    public void OnError(Exception error) => this.subject.OnError(error);

    public void OnCompleted() => this.subject.OnCompleted();

    public IDisposable Subscribe(IObserver<T> observer) => this.output.Subscribe(observer);
}
