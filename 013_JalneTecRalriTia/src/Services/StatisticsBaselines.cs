namespace JalneTec.RalriTia.Services;

/// <summary>
/// Display-only baselines for the dashboard's "since reset" counters. A reset bumps a
/// per-section generation; each raw reading is re-anchored against the baseline captured at
/// that generation (the raw telemetry itself is left untouched). A counter that drops below
/// its baseline is followed from zero until the next reset.
/// </summary>
public sealed class StatisticsBaselines
{
    private readonly Dictionary<string, int> generations = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<(string Section, string Key), (long Value, int Generation)> entries = [];

    public void Reset(string section) => generations[section] = Generation(section) + 1;

    public int Generation(string section) => generations.GetValueOrDefault(section);

    public long Apply(string section, string key, long raw)
    {
        var generation = Generation(section);
        // Before any reset of this section, readings pass through unchanged and no baseline is
        // stored.
        if (generation == 0)
            return raw;

        var entryKey = (section, key);
        // A missing entry or one captured at an older generation is re-anchored at the current raw
        // value, so the first reading after a reset returns zero.
        if (!entries.TryGetValue(entryKey, out var entry) || entry.Generation != generation)
        {
            entry = (raw, generation);
            entries[entryKey] = entry;
        }
        else if (raw < entry.Value)
        {
            // The underlying counter restarted; follow it from zero.
            entry = (0, generation);
            entries[entryKey] = entry;
        }

        // Example: baseline 120, raw 150 gives 30; a later raw of 40 anchors at zero and gives 40.
        return raw - entry.Value;
    }

    public long? Apply(string section, string key, long? raw)
        => raw is long value ? Apply(section, key, value) : null;
}
