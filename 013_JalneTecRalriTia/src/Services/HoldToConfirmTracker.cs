using Serilog;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Pending hold-to-confirm presses, one per key. While a hold runs, the progress callback gets
/// the fraction held (0 to 1) about every 50 ms; when the hold time is reached the hold ends and
/// the confirmed callback runs. Cancelling before then drops the action.
/// </summary>
public sealed class HoldToConfirmTracker<TKey> : IDisposable where TKey : notnull
{
    private const int FrameMS = 50;

    private readonly Func<int> holdMS;
    private readonly Dictionary<TKey, CancellationTokenSource> pending = new();
    private readonly object lockObject = new();

    /// <param name="holdMS">Read at the start of every hold, so a changed setting applies to the next press.</param>
    public HoldToConfirmTracker(Func<int> holdMS)
    {
        this.holdMS = holdMS;
    }

    /// <summary>Starts a hold for the key. False when one is already pending for it.</summary>
    public bool TryBeginHold(TKey key, Action<double> onProgress, Func<Task> onConfirmed)
    {
        var cts = new CancellationTokenSource();
        lock (lockObject)
        {
            if (!pending.TryAdd(key, cts))
            {
                cts.Dispose();
                return false;
            }
        }

        _ = RunAsync(key, cts, holdMS(), onProgress, onConfirmed);
        return true;
    }

    public bool IsPending(TKey key)
    {
        lock (lockObject)
            return pending.ContainsKey(key);
    }

    /// <summary>Cancels the key's pending hold. True when there was one.</summary>
    public bool CancelHold(TKey key)
    {
        CancellationTokenSource cts;
        lock (lockObject)
        {
            if (!pending.Remove(key, out cts))
                return false;
        }

        cts.Cancel();
        return true;
    }

    public void CancelWhere(Func<TKey, bool> predicate)
    {
        List<CancellationTokenSource> cancelled = new();
        lock (lockObject)
        {
            foreach (var key in pending.Keys.Where(predicate).ToList())
            {
                cancelled.Add(pending[key]);
                pending.Remove(key);
            }
        }

        cancelled.ForEach(x => x.Cancel());
    }

    public void CancelAll() => CancelWhere(_ => true);

    public void Dispose() => CancelAll();

    private async Task RunAsync(TKey key, CancellationTokenSource cts, int durationMS, Action<double> onProgress, Func<Task> onConfirmed)
    {
        try
        {
            var started = Environment.TickCount64;
            while (true)
            {
                var elapsed = Environment.TickCount64 - started;
                onProgress(Math.Min(1.0, (double)elapsed / durationMS));
                if (elapsed >= durationMS)
                    break;
                await Task.Delay((int)Math.Min(FrameMS, durationMS - elapsed), cts.Token).ConfigureAwait(false);
            }

            lock (lockObject)
            {
                // A cancel that won the race has already taken the key out.
                if (!pending.TryGetValue(key, out var current) || current != cts)
                    return;
                pending.Remove(key);
            }

            await onConfirmed().ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Released before the hold time.
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Hold-to-confirm action for {Key} failed: {Message}", key, ex.Message);
        }
    }
}
