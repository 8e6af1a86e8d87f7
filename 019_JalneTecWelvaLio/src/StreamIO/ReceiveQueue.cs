/*
 * Passes RawDmxData from producers to a consumer with a soft capacity limit. While the count is at
 * capacity, Enqueue waits in 1 ms sleeps. Take first polls with short timed waits and then blocks
 * on an event. A consumerWaiting flag limits signalling to the times the consumer is blocked.
 * Complete releases both sides: remaining items can still be taken, after which Take returns
 * false.
 */
using System.Collections.Concurrent;
using System.Threading;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.StreamIO;

internal sealed class ReceiveQueue : IDisposable
{
    /// <summary>
    /// 131072 items unless the constructor receives another capacity.
    /// </summary>
    public const int DefaultCapacity = 131072;
    private const int PollIntervalMS = 1;
    private const int IdlePollsBeforeSleep = 100;

    private readonly int capacity;
    private readonly ConcurrentQueue<RawDmxData> items = new();
    private readonly ManualResetEventSlim signal = new(false);
    /// <summary>
    /// Kept apart from the ConcurrentQueue so a capacity check is one volatile read; it is raised
    /// before each enqueue and lowered after each successful dequeue.
    /// </summary>
    private int count;
    /// <summary>
    /// Set to 1 only while Take is in its blocking phase; producers set the event only then.
    /// </summary>
    private int consumerWaiting;
    private volatile bool completed;

    public ReceiveQueue(int capacity = DefaultCapacity)
    {
        this.capacity = capacity;
    }

    public int Count => Volatile.Read(ref count);

    public bool Enqueue(RawDmxData item, CancellationToken cancellationToken)
    {
        // While full, returns false without enqueuing once the queue is completed or the token is
        // cancelled.
        while (Volatile.Read(ref count) >= capacity)
        {
            if (completed || cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            Thread.Sleep(PollIntervalMS);
        }

        // Checked again because Complete can run after the capacity wait has ended.
        if (completed)
        {
            return false;
        }

        Interlocked.Increment(ref count);
        items.Enqueue(item);
        // The full barrier places the enqueue before the flag read, pairing with the consumer's
        // set-flag-then-recheck, so either the consumer finds the item or the producer sees the
        // flag and sets the event.
        Interlocked.MemoryBarrier();
        if (Volatile.Read(ref consumerWaiting) != 0)
        {
            signal.Set();
        }

        return true;
    }

    public bool Take(out RawDmxData item, CancellationToken cancellationToken)
    {
        var idlePolls = 0;

        while (true)
        {
            if (TryDequeue(out item))
            {
                return true;
            }

            if (completed)
            {
                // After Complete, one last dequeue attempt is made; it returns false once the
                // queue is empty.
                return TryDequeue(out item);
            }

            // The first phase allows up to 100 waits of 1 ms each before switching to blocking;
            // idlePolls is never reset, so later passes go straight to the blocking phase.
            if (idlePolls < IdlePollsBeforeSleep)
            {
                idlePolls++;
                try
                {
                    signal.Wait(PollIntervalMS, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    return false;
                }

                // Resetting after each wakeup stops a stale signal from ending the next wait at
                // once.
                signal.Reset();
                continue;
            }

            Interlocked.Exchange(ref consumerWaiting, 1);

            // The recheck after raising the flag catches an item enqueued before the producer
            // could see the flag.
            if (TryDequeue(out item))
            {
                Volatile.Write(ref consumerWaiting, 0);
                return true;
            }

            try
            {
                signal.Wait(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                Volatile.Write(ref consumerWaiting, 0);
                return false;
            }

            signal.Reset();
            Volatile.Write(ref consumerWaiting, 0);
        }
    }

    private bool TryDequeue(out RawDmxData item)
    {
        if (items.TryDequeue(out item!))
        {
            Interlocked.Decrement(ref count);
            return true;
        }

        return false;
    }

    public void Complete()
    {
        completed = true;
        signal.Set();
    }

    public void Dispose()
    {
        Complete();
        // Items still queued are disposed here, because no consumer will take them.
        while (items.TryDequeue(out var item))
        {
            item.Dispose();
        }

        signal.Dispose();
    }
}
