using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// Finds the fixtures of a patch that share DMX channels, laying each one's copies out the way the
/// engine does (<see cref="FixtureFootprint"/>).
/// </summary>
public static class FixturePatchOverlaps
{
    /// <summary>One fixture to check; Key identifies it in the results.</summary>
    public record Entry(int Key, string Name, int CosmosId, int StartChannel, int Channels, int Copies);

    /// <summary>For each entry that overlaps others, the names of those others in entry order.</summary>
    public static Dictionary<int, List<string>> Find(IReadOnlyList<Entry> entries)
    {
        var names = entries.GroupBy(e => e.Key).ToDictionary(g => g.Key, g => g.First().Name);
        return FindKeys(entries).ToDictionary(x => x.Key, x => x.Value.Select(k => names[k]).ToList());
    }

    /// <summary>For each entry that overlaps others, the keys of those others in entry order.</summary>
    public static Dictionary<int, List<int>> FindKeys(IReadOnlyList<Entry> entries)
    {
        var order = new Dictionary<int, int>();
        var users = new Dictionary<(int CosmosId, int Channel), List<int>>();
        foreach (var entry in entries)
        {
            order.TryAdd(entry.Key, order.Count);
            if (entry.StartChannel <= 0)
                continue;

            foreach (var slot in FixtureFootprint.Enumerate(entry.CosmosId, entry.StartChannel, entry.Channels, entry.Copies))
            {
                for (var channel = slot.StartChannel; channel <= slot.EndChannel; channel++)
                {
                    if (!users.TryGetValue((slot.CosmosId, channel), out var keys))
                        users[(slot.CosmosId, channel)] = keys = new List<int>();
                    if (!keys.Contains(entry.Key))
                        keys.Add(entry.Key);
                }
            }
        }

        var found = new Dictionary<int, HashSet<int>>();
        foreach (var keys in users.Values.Where(k => k.Count > 1))
        {
            foreach (var key in keys)
            {
                if (!found.TryGetValue(key, out var others))
                    found[key] = others = new HashSet<int>();
                others.UnionWith(keys.Where(k => k != key));
            }
        }

        return found
            .OrderBy(x => order[x.Key])
            .ToDictionary(x => x.Key, x => x.Value.OrderBy(k => order[k]).ToList());
    }
}
