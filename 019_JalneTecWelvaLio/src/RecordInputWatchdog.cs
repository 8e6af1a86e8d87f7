using System.Threading;

namespace JalneTec.WelvaLio;

/// <summary>
/// Simple watchdog for monitoring input stream activity based on timestamps.
/// Thread-safe: Multiple threads can call Reset() and MarkData() simultaneously.
/// Uses explicit memory barriers to ensure proper synchronization.
/// </summary>
internal class RecordInputWatchdog {
    public static readonly TimeSpan DefaultTimeout = TimeSpan.FromMilliseconds(500);

    private readonly long timestampFrequency;
    /// <summary>
    /// Timeout converted to raw timestamp units, truncated toward zero; e.g. 500 ms at a frequency
    /// of 10,000,000 gives 5,000,000.
    /// </summary>
    private readonly long timeoutTicks;

    private long lastDataTimestamp;
    private long startTimestamp;

    /// <summary>
    /// Constructor for creating a new watchdog instance.
    /// </summary>
    /// <param name="timeout">The timeout duration to detect stale inputs.</param>
    /// <param name="timestampFrequency">The frequency of the timestamps (e.g., Stopwatch.Frequency).</param>
    public RecordInputWatchdog(TimeSpan timeout, long timestampFrequency) {
        this.timestampFrequency = timestampFrequency;
        this.timeoutTicks = (long)(timeout.TotalSeconds * timestampFrequency);
    }

    /// <summary>
    /// Resets both start and last data timestamps.
    /// Thread-safe: Can be called from any thread, results are immediately visible to all threads.
    /// </summary>
    public void Reset(long nowTimestamp) {
        // The two writes are separate, so a concurrent reader can see the new start with the old
        // last-data value for a moment.
        Volatile.Write(ref this.startTimestamp, nowTimestamp);
        Volatile.Write(ref this.lastDataTimestamp, nowTimestamp);
    }

    /// <summary>
    /// Updates the last data timestamp. Called when data is recorded.
    /// Thread-safe: Can be called from any thread, results are immediately visible to all threads.
    /// </summary>
    public void MarkData(long nowTimestamp) {
        Volatile.Write(ref this.lastDataTimestamp, nowTimestamp);
    }

    /// <summary>
    /// Checks if input has stalled based on time since last data.
    /// Thread-safe: Reads timestamp value with proper memory barriers.
    /// </summary>
    public bool IsStale(long nowTimestamp) {
        long lastData = Volatile.Read(ref this.lastDataTimestamp);
        // Strictly greater, so a gap exactly equal to the timeout is not yet stale. Timestamps
        // before the last mark give a negative gap and read as fresh.
        return (nowTimestamp - lastData) > this.timeoutTicks;
    }

    /// <summary>
    /// Gets milliseconds since watchdog was last reset.
    /// Thread-safe: Reads timestamp value with proper memory barriers.
    /// </summary>
    public double MillisecondsSinceReset(long nowTimestamp) {
        long start = Volatile.Read(ref this.startTimestamp);
        // Scaled by 1000 before dividing, in floating point, so fractions of a millisecond are
        // kept; e.g. 15,000 ticks at 10,000,000 per second is 1.5 ms.
        return (nowTimestamp - start) * 1000.0 / this.timestampFrequency;
    }

    /// <summary>
    /// Gets milliseconds since the last data was recorded.
    /// Thread-safe: Reads timestamp value with proper memory barriers.
    /// </summary>
    public double MillisecondsSinceData(long nowTimestamp) {
        long lastData = Volatile.Read(ref this.lastDataTimestamp);
        return (nowTimestamp - lastData) * 1000.0 / this.timestampFrequency;
    }
}
