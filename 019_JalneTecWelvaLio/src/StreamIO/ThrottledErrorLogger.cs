using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace JalneTec.WelvaLio.StreamIO;

/// <summary>
/// Rate-limits repeated error logs so a persistent I/O failure (e.g. a receive loop spinning on a
/// dead socket) doesn't flood the log and consume IO/disk resources. The first occurrence of a
/// given error is logged immediately; identical errors within the window are counted and
/// reported once when the window rolls over.
/// </summary>
public sealed class ThrottledErrorLogger
{
    private readonly ILogger log;
    private readonly string protocolName;
    private readonly long windowTicks;
    private readonly ConcurrentDictionary<string, State> states = new();

    public ThrottledErrorLogger(ILogger log, string protocolName, TimeSpan? window = null)
    {
        this.log = log;
        this.protocolName = protocolName;
        // The window is kept in Stopwatch ticks so it compares directly with GetTimestamp values.
        // For example, one minute at a Frequency of 10,000,000 is 600,000,000 ticks.
        this.windowTicks = (long)((window ?? TimeSpan.FromMinutes(1)).TotalSeconds * Stopwatch.Frequency);
    }

    public void Log(Exception ex)
    {
        // Type name and message together form the key. The same exception type with a different
        // message is throttled separately.
        string key = ex.GetType().FullName + "|" + ex.Message;
        long now = Stopwatch.GetTimestamp();
        State state = states.GetOrAdd(key, _ => new State { WindowStartTicks = long.MinValue });
        // Locking per key lets concurrent callers hitting the same error update the window start
        // and the count together.
        lock (state)
        {
            if (state.WindowStartTicks == long.MinValue || now - state.WindowStartTicks >= windowTicks)
            {
                // The suppressed count is reported only when the same error occurs again after the
                // window has expired, not on a timer.
                if (state.Suppressed > 0)
                {
                    log.LogWarning("{Protocol} error repeated {Count} more times in the last window: {Message}", protocolName, state.Suppressed, ex.Message);
                }

                state.WindowStartTicks = now;
                state.Suppressed = 0;
                log.LogWarning(ex, "{Protocol} error: {Message}", protocolName, ex.Message);
            }
            else
            {
                state.Suppressed++;
            }
        }
    }

    private sealed class State
    {
        public long WindowStartTicks;
        public int Suppressed;
    }
}
