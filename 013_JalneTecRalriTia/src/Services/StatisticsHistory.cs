using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Rolling, fixed-capacity history of statistics samples; the oldest sample is overwritten
/// once the capacity is reached.
/// Not thread-safe: callers serialize all access.
/// </summary>
public sealed class StatisticsHistory
{
    private readonly Sample[] samples;
    private int next;
    private int count;

    public StatisticsHistory(int capacity)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(capacity, 1);
        samples = new Sample[capacity];
    }

    public int Capacity => samples.Length;

    public int Count => count;

    public void Add(Sample sample)
    {
        samples[next] = sample;
        // Wraps to zero after the last slot, so the write position overwrites the oldest sample
        // once the buffer is full.
        next = (next + 1) % samples.Length;

        if (count < samples.Length)
            count++;
    }

    /// <summary>Drop all retained samples. Capacity is kept.</summary>
    public void Clear()
    {
        // Clearing releases references to old samples and their dictionaries, not only the
        // counters.
        Array.Clear(samples);
        next = 0;
        count = 0;
    }

    /// <summary>
    /// The retained samples in chronological order (oldest first).
    /// Evaluate before mutating the history.
    /// </summary>
    public IEnumerable<Sample> Samples()
    {
        // Adding the capacity keeps the operand non-negative before the modulo. Example: capacity
        // 5, next 2, count 5 gives start 2, reading slots 2,3,4,0,1.
        var start = (next - count + samples.Length) % samples.Length;
        for (var i = 0; i < count; i++)
        {
            yield return samples[(start + i) % samples.Length];
        }
    }

    /// <summary>
    /// Wire-friendly projection for the dashboard's historical charts: metrics aligned across
    /// samples by name (<c>null</c> where a series did not exist in a sample), oldest first.
    /// </summary>
    public StatisticsHistoryModel ToModel()
    {
        // Materialized once so the lazy iterator is walked a single time and every series indexes
        // the same sample order as Timestamps.
        var chronological = Samples().ToList();
        // Ordinal sorting gives a stable, culture-independent series order across calls.
        var names = new SortedSet<string>(StringComparer.Ordinal);
        foreach (var sample in chronological)
            names.UnionWith(sample.Values.Keys);

        var series = new Dictionary<string, IList<double?>>(StringComparer.Ordinal);
        foreach (var name in names)
        {
            var values = new List<double?>(chronological.Count);
            foreach (var sample in chronological)
            {
                // A null keeps each list the same length as Timestamps, so index i always refers
                // to the same sample.
                values.Add(sample.Values.TryGetValue(name, out var value) ? value : null);
            }

            series[name] = values;
        }

        return new StatisticsHistoryModel
        {
            Capacity = samples.Length,
            Timestamps = [.. chronological.Select(x => x.TimestampMs)],
            Series = series
        };
    }

    public sealed record Sample(long TimestampMs, IReadOnlyDictionary<string, double> Values);
}
