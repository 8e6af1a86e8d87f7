namespace JalneTec.RalriTia.BusinessObject;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

/// <summary>
/// Checks one row against the rest of the table before it is saved; throws on the first problem
/// found.
/// </summary>
public static class InputMappingValidation
{
    /// <summary>
    /// Everything a mapping row can get wrong in practice: two rows fighting over the same slot, or
    /// data whose path comes back into us and nothing would ever come of it.
    /// </summary>
    public static void Validate(InputMapping value, IEnumerable<InputMapping> otherRows, IEnumerable<Output> outputs,
        IReadOnlyCollection<IPAddress> ownAddresses)
    {
        // A disabled row feeds nothing, so it cannot close a loop nor share a slot with anything
        if (!value.Enabled)
            return;

        // The overlap check comes first so an operator sees the slot clash before any loop built
        // from it.
        var overlap = value.FindTargetOverlap(otherRows);
        if (overlap != null)
            throw new UserFacingException(
                $"Slot {value.GetDisplayCosmos()} already receives {DataFormatting.GetInputPortTypeDisplay(overlap.PortType)} universe {overlap.GetDisplayUniverse()} " +
                $"(mapped to {overlap.GetDisplayCosmos()}). Each slot can take only one input per protocol; disable one of the rows to switch between them.");

        // The stored copy of this row is dropped and the edited value added instead, so the graph
        // reflects the change being saved.
        var rowsWithThis = otherRows.Where(x => x.InputMappingId != value.InputMappingId && x.Enabled).ToList();
        rowsWithThis.Add(value);

        var edges = InputRoutingGraph.BuildEdges(rowsWithThis, outputs, ownAddresses);
        // At least one slot is checked even for a zero count. A minimum length of 2 keeps a direct
        // out-and-back on the same slot from counting as a loop.
        var cycle = InputRoutingGraph.FindCycle(edges, Enumerable.Range(value.StartCosmosId, Math.Max(1, value.UniverseCount)), minimumLength: 2);
        if (cycle != null)
            throw new UserFacingException("This mapping closes a routing loop: " + InputRoutingGraph.DescribeCycle(cycle) +
                ". Nothing would be routed on that path.");
    }
}
