namespace JalneTec.RalriTia.BusinessObject;

using System.Collections.Generic;
using System.Linq;
using JalneTec.WelvaLio.Contract;

/// <summary>
/// Database row that maps DMX universes to cosmos slots. Given consecutive universes from a source
/// wind up in consecutive slots of the cosmos.
///
/// Example:
/// Data arrives on the network for EntityType 'ArtNet', Universes 5-7
/// Key = UniverseId = 5, Value = CosmosId = 7
/// Key = UniverseId = 6, Value = CosmosId = 8
/// Key = UniverseId = 7, Value = CosmosId = 9
///
/// In this case InputMappingEntry StartUniverseId = 5, CosmosId = 7, and UniverseCount  = 3
/// </summary>
public class InputMapping
{
    public int InputMappingId { get; set; }
    public bool Enabled { get; set; } = true;
    public StreamPortTypes PortType { get; set; } = StreamPortTypes.sACN;
    /// <summary>
    /// Where the range starts on the wire. Either the 0-based DMX universe id (sACN / Art-Net 4)
    /// or the legacy Art-Net net/subnet/universe packing, depending on the port type.
    /// </summary>
    public int StartUniverseId { get; set; }
    public int UniverseCount { get; set; }
    public int StartCosmosId { get; set; }

    // Non-database props
    public int EndUniverseId => StartUniverseId + UniverseCount - 1;
    /// <summary>
    /// With StartCosmosId 7 and UniverseCount 3 this is 9, matching the example above.
    /// </summary>
    public int EndCosmosId => StartCosmosId + UniverseCount - 1;

    public string GetDisplayUniverse()
    {
        // A DMX Serial port has a range of its own: the ports it reads, not number 0...255
        if (PortType == StreamPortTypes.DmxSerial)
            return UniverseCount == 1 ? $"Port {StartUniverseId}" : $"Port {StartUniverseId} - {EndUniverseId}";

        // A single universe shows one value; a range shows start and end joined by " - ", each
        // formatted for the port type.
        return UniverseCount == 1
            ? DataFormatting.GetUniverseDisplay(StartUniverseId, PortType)
            : DataFormatting.GetUniverseDisplay(StartUniverseId, PortType) + " - " + DataFormatting.GetUniverseDisplay(EndUniverseId, PortType);
    }

    public string GetDisplayCosmos() => UniverseCount == 1 ? $"{StartCosmosId}" : $"{StartCosmosId} - {EndCosmosId}";

    /// <summary>
    /// The enabled mapping of the same protocol that already feeds any of this row's cosmos slots.
    /// Each slot has exactly one feed, so there is no use in another universe landing there.
    /// A disabled row feeds nothing, so it never overlaps.
    /// </summary>
    public InputMapping FindTargetOverlap(IEnumerable<InputMapping> otherMappings)
    {
        if (!Enabled)
            return null;

        // Two closed ranges overlap when each starts no later than the other ends; rows with no
        // universes cover no slots and are skipped.
        return otherMappings.FirstOrDefault(x =>
            x.InputMappingId != InputMappingId &&
            x.Enabled &&
            x.PortType == PortType &&
            x.UniverseCount > 0 &&
            x.StartCosmosId <= EndCosmosId &&
            StartCosmosId <= x.EndCosmosId);
    }

    /// <summary>
    /// Rows are not filtered by Enabled or port type here; the caller decides which rows go in.
    /// </summary>
    public static IDictionary<int, int> GetInputMapping(IEnumerable<InputMapping> inputMappings)
    {
        // Key is original UniverseId and value is a cosmos universe id
        var mapping = new Dictionary<int, int>();

        foreach (var e in inputMappings)
        {
            for (var i = 0; i < e.UniverseCount; i++)
            {
                // e.g. 5 + 0 = 5
                //      5 + 1 = 6
                //      5 + 2 = 7
                var entryKey = e.StartUniverseId + i;
                // Maps to cosmos
                // e.g. 7 + 0 = 7
                //      7 + 1 = 8
                //      7 + 2 = 9
                var entryValue = e.StartCosmosId + i;
                // The indexer overwrites, so when two rows claim the same source universe the row
                // enumerated later wins.
                mapping[entryKey] = entryValue;
            }
        }

        return mapping;
    }

    /// <summary>
    /// One universe id map per input protocol. A universe id only means something within its own
    /// protocol, so they cannot share one dictionary.
    /// </summary>
    public static IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> GetInputMappings(IEnumerable<InputMapping> inputMappings)
    {
        var mappings = new Dictionary<StreamPortTypes, IDictionary<int, int>>();

        // Disabled rows are left out, so a protocol whose rows are all disabled has no entry at
        // all.
        foreach (var group in inputMappings.Where(x => x.Enabled).GroupBy(x => x.PortType))
            mappings[group.Key] = GetInputMapping(group);

        return mappings;
    }

    /// <summary>
    /// The enabled rows of one input protocol.
    /// </summary>
    public static IReadOnlyList<InputMapping> GetRecordingRows(IEnumerable<InputMapping> inputMappings, StreamPortTypes recordPortType)
        => inputMappings.Where(x => x.Enabled && x.PortType == recordPortType).ToList();

    /// <summary>
    /// Source universes, per protocol, that something is mapped to. A universe id only means
    /// something inside its own protocol, so each protocol keeps its own list.
    /// </summary>
    public static IReadOnlyDictionary<StreamPortTypes, IReadOnlyCollection<int>> GetInputUniverses(IEnumerable<InputMapping> inputMappings)
    {
        var mappings = new Dictionary<StreamPortTypes, IReadOnlyCollection<int>>();

        foreach (var (portType, mapping) in GetInputMappings(inputMappings))
            mappings[portType] = mapping.Keys.ToList();

        return mappings;
    }
}
