namespace JalneTec.RalriTia.BusinessObject;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using JalneTec.WelvaLio.Contract;

/// <summary>
/// Pure graph logic behind the input mapping table: how a cosmos slot routes on out the way it came
/// in, and which mapping rows close a loop that nothing could ever come back out of.
/// </summary>
public static class InputRoutingGraph
{
    /// <summary>
    /// One hop of a routing path: a slot send out on one universe, and where the mapping table
    /// brings that data back in. Directed: the hop exists because this output's data is consumed by
    /// that slot, not because the two are related.
    /// </summary>
    /// <param name="FromCosmosId">The slot the data is sent out from</param>
    /// <param name="PortType">Which protocol the data is sent and received on</param>
    /// <param name="UniverseId">The universe the output sends. What the row table is keyed on</param>
    /// <param name="ToCosmosId">The slot the hop lands on, after the mapping row's offset</param>
    /// <param name="OutputId">The output, for listing it when it comes back around</param>
    /// <param name="OutputName">What the UI names it by</param>
    /// <param name="InputMappingId">The row that claimed the slot</param>
    public record Edge(int FromCosmosId, StreamPortTypes PortType, int UniverseId, int ToCosmosId, int OutputId, string OutputName, int InputMappingId)
    {
        public bool IsDirect => FromCosmosId == ToCosmosId;

        public string UniverseText => PortType == StreamPortTypes.DmxSerial
            ? $"port {UniverseId}"
            : $"universe {DataFormatting.GetUniverseDisplay(UniverseId, PortType)}";
    }

    /// <summary>
    /// The routing hops between enabled outputs and their mapping rows. An output joins when it has
    /// no destination, or when one of its destinations is this machine or a group address.
    /// </summary>
    /// <param name="inputMappings">The enabled rows, or the whole table, it does not matter which: a disabled one is skipped anyway</param>
    /// <param name="outputs">Only the enabled outputs with a stream universe are looked at</param>
    /// <param name="ownAddresses">
    /// This machine's own interface addresses. When null, only groups and empty destinations count
    /// as coming back.
    /// </param>
    public static IReadOnlyList<Edge> BuildEdges(IEnumerable<InputMapping> inputMappings, IEnumerable<Output> outputs,
        IReadOnlyCollection<IPAddress> ownAddresses)
    {
        // The mapping is per protocol: a different one could never bring the data back, so it was never
        // a feed to begin with. See GetInputMappings.
        var inputs = new Dictionary<(StreamPortTypes PortType, int UniverseId), InputMapping>();

        // A later row overwrites an earlier one on the same protocol and universe, the same rule
        // GetInputMapping follows.
        foreach (var row in inputMappings.Where(x => x.Enabled))
            for (var i = 0; i < row.UniverseCount; i++)
                inputs[(row.PortType, row.StartUniverseId + i)] = row;

        var result = new List<Edge>();
        // With no enabled rows no output can land anywhere, so outputs are not looked at.
        if (inputs.Count == 0)
            return result;

        foreach (var output in outputs)
        {
            // A StartCosmosId below 1 marks an output with no slot to send from.
            if (!output.Enabled || output.StartCosmosId < 1)
                continue;

            // Outputs that belong to a zone are not taken into account
            if (output.ZoneId != null)
                continue;

            switch (output.OutputType)
            {
                case StreamPortTypes.ArtNet:
                case StreamPortTypes.sACN:
                case StreamPortTypes.DmxSerial:
                    // Serial outputs always count as coming back; see ComesBackToUs.
                    if (ComesBackToUs(output, ownAddresses))
                    {
                        // A serial output routes its one sub port, never a range
                        if (output.OutputType == StreamPortTypes.DmxSerial)
                        {
                            AddEdge(result, inputs, output, output.SubPort, output.StartCosmosId);
                        }
                        else
                        {
                            // Output universe i carries slot StartCosmosId + i, the same pairing
                            // the mapping rows use.
                            for (var i = 0; i < output.UniverseCount; i++)
                                AddEdge(result, inputs, output, output.StartUniverseId + i, output.StartCosmosId + i);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        return result;
    }

    private static void AddEdge(List<Edge> result, Dictionary<(StreamPortTypes PortType, int UniverseId), InputMapping> inputs, Output output, int universeId, int cosmosId)
    {
        // An output universe that no enabled row claims on its protocol adds no hop.
        if (!inputs.TryGetValue((output.OutputType, universeId), out var row))
            return;

        // The offset into the row carries over: row 5-7 to slot 7, universe 6 lands on slot 8.
        var toCosmosId = row.StartCosmosId + (universeId - row.StartUniverseId);

        result.Add(new Edge(cosmosId, output.OutputType, universeId, toCosmosId, output.OutputId, output.Name, row.InputMappingId));
    }

    /// <summary>
    /// Whether an output sends data back to one of our own inputs. One exact destination is only us
    /// when it is ours, otherwise it leaves the building; a group or nothing at all is how one finds
    /// the inputs it could come back in.
    /// </summary>
    private static bool ComesBackToUs(Output output, IReadOnlyCollection<IPAddress> ownAddresses)
    {
        // A serial output has no network destination, so it is always treated as reaching an
        // input.
        if (output.OutputType == StreamPortTypes.DmxSerial)
            return true;

        var destinations = output.GetDestinations();
        // An output with no destination counts as able to reach our own inputs.
        if (destinations.Count == 0)
            return true;

        // Without ownAddresses, only broadcast and multicast destinations count.
        return destinations.Any(destination => IsGroupAddress(destination) || ownAddresses != null && ownAddresses.Contains(destination));
    }

    /// <summary>
    /// A destination that is not one machine's own address: the broadcast address or a multicast group.
    /// </summary>
    private static bool IsGroupAddress(IPAddress address)
    {
        if (address.Equals(IPAddress.Broadcast) || address.IsIPv6Multicast)
            return true;

        return address.AddressFamily == AddressFamily.InterNetwork && (address.GetAddressBytes()[0] & 0xF0) == 0xE0;
    }

    /// <summary>
    /// Returns one cycle a slot can be walked around back to itself, or null if there is none.
    /// Only cycles of at least minimumLength hops count.
    /// </summary>
    public static IReadOnlyList<Edge> FindCycle(IReadOnlyList<Edge> edges, IEnumerable<int> cosmosIds, int minimumLength = 1)
    {
        // Edges are grouped by the slot they leave from so each walk step is one lookup.
        var byFrom = edges.GroupBy(x => x.FromCosmosId).ToDictionary(x => x.Key, x => x.ToList());

        foreach (var cosmosId in cosmosIds.Distinct())
        {
            var path = new List<Edge>();
            // The start is marked visited so the walk does not restart from it; reaching it again
            // is handled as closing the loop.
            var visited = new HashSet<int> { cosmosId };
            var cycle = Walk(byFrom, cosmosId, cosmosId, path, visited, minimumLength);
            if (cycle != null)
                return cycle;
        }

        return null;
    }

    /// <summary>
    /// Walk the rows from a slot, entering each slot at most once. Only a path that comes back to
    /// the start is a loop, whatever it passes through.
    /// </summary>
    private static IReadOnlyList<Edge> Walk(Dictionary<int, List<Edge>> byFrom, int start, int current, List<Edge> path, HashSet<int> visited, int minimumLength)
    {
        if (!byFrom.TryGetValue(current, out var edges))
            return null;

        foreach (var edge in edges)
        {
            path.Add(edge);

            // A return to the start that is shorter than minimumLength is not reported and not
            // walked past, because the start is already visited.
            if (edge.ToCosmosId == start && path.Count >= minimumLength)
                return path.ToList();

            // HashSet.Add is false for a slot already entered, so each slot is expanded at most
            // once per start and the recursion ends.
            if (visited.Add(edge.ToCosmosId))
            {
                var cycle = Walk(byFrom, start, edge.ToCosmosId, path, visited, minimumLength);
                if (cycle != null)
                    return cycle;
            }

            // Backtrack so the path holds only the hops of the current branch.
            path.RemoveAt(path.Count - 1);
        }

        return null;
    }

    /// <summary>
    /// A cycle in operator terms, e.g. "slot 3 out on ArtNet universe ... ("name") in to slot 20".
    /// </summary>
    public static string DescribeCycle(IReadOnlyList<Edge> cycle)
        => string.Join(" → ", cycle.Select(x => $"slot {x.FromCosmosId} out on {x.PortType} {x.UniverseText} (\"{x.OutputName}\") in to slot {x.ToCosmosId}"));
}
