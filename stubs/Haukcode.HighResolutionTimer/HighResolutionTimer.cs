// Stand-in for the Haukcode.HighResolutionTimer library (not served by any registry): a periodic
// timer that threads wait on. Ticks fall on a fixed grid of the period from Start, measured on
// the Stopwatch clock; a waiter sleeps until shortly before its tick and spins the rest.
using System.Diagnostics;

namespace Haukcode.HighResolutionTimer;

public sealed class HighResolutionTimer : IDisposable
{
    private readonly object lockObject = new();
    private long periodTicks = Stopwatch.Frequency / 1000;
    private long startTimestamp;
    private long lastTick;
    private bool running;

    /// <summary>Sets the period in milliseconds; takes effect at the next Start</summary>
    public void SetPeriod(double periodMS)
    {
        if (periodMS <= 0)
            throw new ArgumentOutOfRangeException(nameof(periodMS), periodMS, "The period must be positive");

        lock (lockObject)
            periodTicks = Math.Max(1, (long)(periodMS * Stopwatch.Frequency / 1000));
    }

    public void Start()
    {
        lock (lockObject)
        {
            startTimestamp = Stopwatch.GetTimestamp();
            lastTick = 0;
            running = true;
            Monitor.PulseAll(lockObject);
        }
    }

    public void Stop()
    {
        lock (lockObject)
        {
            running = false;
            Monitor.PulseAll(lockObject);
        }
    }

    /// <summary>Blocks until the next tick. A stopped timer is waited on until it starts.</summary>
    public void WaitForTrigger()
    {
        long target;

        lock (lockObject)
        {
            while (!running)
                Monitor.Wait(lockObject);

            // The next tick after the one last released; ticks missed while nobody waited are skipped
            var now = Stopwatch.GetTimestamp();
            var tick = Math.Max(lastTick + 1, (now - startTimestamp) / periodTicks + 1);
            lastTick = tick;
            target = startTimestamp + tick * periodTicks;
        }

        while (true)
        {
            var remaining = target - Stopwatch.GetTimestamp();
            if (remaining <= 0)
                return;

            // More than 2 ms left sleeps, closer to the tick it spins
            if (remaining > Stopwatch.Frequency / 500)
                Thread.Sleep(1);
            else
                Thread.SpinWait(50);
        }
    }

    public void Dispose() => Stop();
}
