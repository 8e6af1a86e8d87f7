/*
 * Expands one incoming DMX frame into zero or more outgoing frames using a table keyed by source
 * destination and universe, where a null key part acts as a wildcard. AddUniverseMapping fills
 * that table, creating it on first use. TransformData looks a frame up and emits one new frame per
 * mapped target. With no mappings at all, frames pass through unchanged; once any mapping exists,
 * an unmatched frame yields an empty list.
 */
using System.Collections.Generic;
using System.Net;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.Processor.Transform;

public class UniverseMapper : ITransformData
{
    /// <summary>
    /// Stays null until the first AddUniverseMapping call, and TransformData treats null as
    /// pass-through.
    /// </summary>
    private Dictionary<(IPAddress? destination, int? universeId), HashSet<(IPAddress? destination, bool multicast, int? universeId)>>? universeMapping = null;
    public IDictionary<(IPAddress? destination, int? universeId), HashSet<(IPAddress? destination, bool multicast, int? universeId)>>? UniverseMapping => universeMapping;

    public void AddUniverseMapping(IPAddress? inputAddress, int? inputUniverseId, IPAddress? outputAddress, bool outputMulticast, int? outputUniverseId)
    {
        if (universeMapping == null)
            universeMapping = new();
        if(!universeMapping.TryGetValue((inputAddress, inputUniverseId), out var destinationUniverseIds))
        {
            // A HashSet value means adding the same target twice still yields one output frame.
            destinationUniverseIds = new ();
            universeMapping.Add((inputAddress, inputUniverseId), destinationUniverseIds);
        }
        destinationUniverseIds.Add((outputAddress, outputMulticast, outputUniverseId));
    }

    public IList<DmxDataFrame> TransformData(DmxDataFrame dmxData)
    {
        var ret = new List<DmxDataFrame>();
        HashSet<(IPAddress? destination, bool multicast, int? universeId)>? mapping = null;
        if (universeMapping != null)
        {
            if (!universeMapping.TryGetValue((dmxData.Destination, dmxData.UniverseId), out mapping)
                && !universeMapping.TryGetValue((null, dmxData.UniverseId), out mapping))
                universeMapping.TryGetValue((dmxData.Destination, null), out mapping);
        }
        else
        {
            ret.Add(dmxData);
        }

        if (mapping != null)
        {
            foreach (var (output, multicast, universeId) in mapping)
            {
                // A null target address becomes null when multicast and otherwise keeps the
                // incoming destination.
                var outputAddress = output == null ? (multicast ? null : dmxData.Destination) : output;
                ret.Add(
                    DmxDataFrame.CreateFrame(
                        universeId ?? dmxData.UniverseId,
                        dmxData.SyncAddress,
                        dmxData.Data,
                        outputAddress,
                        dmxData.Sequence,
                        100
                        ));
            }
        }

        return ret;
    }
}
