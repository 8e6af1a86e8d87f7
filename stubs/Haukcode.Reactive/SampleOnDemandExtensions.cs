// Stand-in for Haukcode.Reactive's SampleOnDemand operator: a value that arrives while idle passes
// at once; values that follow within the interval are held and only the latest passes when it ends.
namespace System.Reactive.Linq;

using System.Reactive.Concurrency;
using System.Reactive.Disposables;

public static class SampleOnDemandExtensions
{
    public static IObservable<T> SampleOnDemand<T>(this IObservable<T> source, TimeSpan interval, IScheduler? scheduler = null)
    {
        scheduler ??= DefaultScheduler.Instance;
        return Observable.Create<T>(observer =>
        {
            var gate = new object();
            var timer = new SerialDisposable();
            bool busy = false, pending = false;
            T latest = default!;

            void Elapsed()
            {
                lock (gate)
                {
                    if (!pending)
                    {
                        busy = false;
                        return;
                    }
                    pending = false;
                    observer.OnNext(latest);
                    timer.Disposable = scheduler.Schedule(interval, Elapsed);
                }
            }

            var subscription = source.Subscribe(value =>
            {
                lock (gate)
                {
                    if (busy)
                    {
                        latest = value;
                        pending = true;
                        return;
                    }
                    busy = true;
                    observer.OnNext(value);
                    timer.Disposable = scheduler.Schedule(interval, Elapsed);
                }
            }, observer.OnError, observer.OnCompleted);
            return new CompositeDisposable(subscription, timer);
        });
    }
}
