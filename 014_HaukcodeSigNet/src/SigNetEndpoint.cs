/*
 * Numbers a device's data endpoints from 1: declared outputs sorted by universe, then declared
 * inputs sorted by universe, then outputs synthesized for extra universes. Create validates the
 * inputs and builds the table once. A universe-to-number map serves TryGetOutputEndpoint, and Get
 * indexes the array directly by number. WithUndeclaredOutput returns a new, longer table and
 * leaves the original unchanged. UndeclaredOutputs yields the universes stored past the declared
 * entries.
 */
namespace Haukcode.SigNet;

/// <summary>Output endpoints first ordered by universe, then input endpoints the same way.</summary>
public readonly record struct SigNetEndpoint(ushort Number, SigNetEndpointInfo Info);

public sealed class SigNetEndpointTable
{
    public const ushort MaxEndpoint = 65280;

    private readonly SigNetEndpoint[] endpoints;
    private readonly Dictionary<ushort, ushort> outputs;
    /// <summary>
    /// Count of declared entries, inputs included; indexes at or beyond it hold synthesized
    /// outputs.
    /// </summary>
    private readonly int declaredCount;

    private SigNetEndpointTable(SigNetEndpoint[] endpoints, Dictionary<ushort, ushort> outputs, int declaredCount)
    {
        this.endpoints = endpoints;
        this.outputs = outputs;
        this.declaredCount = declaredCount;
    }

    public int Count => endpoints.Length;
    public IReadOnlyList<SigNetEndpoint> Endpoints => endpoints;

    /// <summary>Outputs synthesized by a router for universes it carries.</summary>
    public IEnumerable<ushort> UndeclaredOutputs
    {
        get
        {
            for (var i = declaredCount; i < endpoints.Length; i++) yield return endpoints[i].Info.Universe;
        }
    }

    public static SigNetEndpointTable Create(
        IReadOnlyList<SigNetEndpointInfo> declared, IEnumerable<ushort>? undeclaredOutputs = null)
    {
        ArgumentNullException.ThrowIfNull(declared);
        // Null entries are rejected before sorting, since the sort lambdas would dereference them.
        foreach (var e in declared) ArgumentNullException.ThrowIfNull(e, nameof(declared));
        var endpoints = declared.Where(e => e.IsOutput).OrderBy(e => e.Universe)
            .Concat(declared.Where(e => !e.IsOutput).OrderBy(e => e.Universe)).ToList();
        // Counts outputs only; after sorting these occupy indexes 0 to declaredCount-1, which is
        // all the loop below scans.
        var declaredCount = declared.Count(e => e.IsOutput);

        var outputs = new Dictionary<ushort, ushort>();
        for (var i = 0; i < declaredCount; i++)
        {
            var u = endpoints[i].Universe;
            // routers declare placeholder Universe=0
            if (u != 0 && !outputs.TryAdd(u, (ushort)(i + 1))) throw new ArgumentException($"Output universe {u} is declared twice", nameof(declared));
        }

        // Taken before synthesized outputs are appended, so it marks where declared entries end;
        // it becomes the table's stored count.
        var total = endpoints.Count;
        if (undeclaredOutputs != null)
        {
            foreach (var u in undeclaredOutputs)
            {
                // Universe 0 and already-mapped universes are skipped, so repeats add one
                // endpoint; the new number is the list length after Add, its 1-based position.
                if (u != 0 && !outputs.ContainsKey(u))
                {
                    endpoints.Add(CreateUndeclaredOutput(u));
                    outputs.Add(u, (ushort)endpoints.Count);
                }
            }
        }

        // Checked after synthesized outputs are appended, so they count toward the limit; it also
        // keeps every number within the ushort casts below.
        if (endpoints.Count > MaxEndpoint) throw new ArgumentException($"At most {MaxEndpoint} data endpoints", nameof(declared));

        var table = new SigNetEndpoint[endpoints.Count];
        for (var i = 0; i < table.Length; i++) table[i] = new SigNetEndpoint((ushort)(i + 1), endpoints[i]);
        return new SigNetEndpointTable(table, outputs, total);
    }

    /// <summary>
    /// Returns the descriptor by endpoint number, or null if the number names no endpoint in the table.
    /// </summary>
    public SigNetEndpointInfo? Get(ushort number)
        => number < 1 || number > endpoints.Length ? null : endpoints[number - 1].Info;

    public bool TryGetOutputEndpoint(ushort universe, out ushort endpoint)
        => outputs.TryGetValue(universe, out endpoint);

    internal SigNetEndpointTable WithUndeclaredOutput(ushort universe)
    {
        // The same limit as Create; the appended endpoint's number equals the new array length.
        if (endpoints.Length >= MaxEndpoint) throw new InvalidOperationException($"At most {MaxEndpoint} data endpoints");
        var extended = new SigNetEndpoint[endpoints.Length + 1];
        endpoints.CopyTo(extended, 0);
        extended[^1] = new SigNetEndpoint((ushort)extended.Length, CreateUndeclaredOutput(universe));
        // The indexer overwrites any existing entry for this universe instead of throwing, and the
        // map is copied so the source table's lookups stay as they were.
        var more = new Dictionary<ushort, ushort>(outputs) { [universe] = (ushort)extended.Length };
        return new SigNetEndpointTable(extended, more, declaredCount);
    }

    private static SigNetEndpointInfo CreateUndeclaredOutput(ushort universe)
        => SigNetEndpointInfo.Output(universe, $"Universe {universe}");

    /// <summary>
    /// Shared instance with no endpoints: Get returns null for every number and UndeclaredOutputs
    /// yields nothing.
    /// </summary>
    public static readonly SigNetEndpointTable Empty = new(Array.Empty<SigNetEndpoint>(), new(), 0);
}
