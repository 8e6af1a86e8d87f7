/*
 * Carries a channel tester's state to the page: the selected slot, the slot list and its outputs,
 * a changed-channel count and a state string. The three channel-data strings can only be set
 * through the two Populate methods, which turn byte arrays into Base64.
 */
using System;
using System.Collections.Generic;
using JalneTec.RalriTia.BusinessLogic;

namespace JalneTec.RalriTia.Models;

/// <summary>State of a channel tester as sent to the page, with channel data as Base64.</summary>
public class ChannelTesterStatusModel
{
    public int? SelectedCosmosId { get; set; }

    public string? Levels { get; private set; }

    public string? CapturedLevels { get; private set; }

    public int ChangedCount { get; set; }

    public string? ReadbackData { get; private set; }

    /// <summary>
    /// Each array is encoded as given, so a 512-byte array becomes a 684-character string, and
    /// nothing checks that the two lengths match.
    /// </summary>
    public void PopulateLevels(byte[] levels, byte[] captured)
    {
        Levels = Convert.ToBase64String(levels);
        CapturedLevels = Convert.ToBase64String(captured);
    }

    public void PopulateReadback(byte[] data)
    {
        ReadbackData = Convert.ToBase64String(data);
    }

    public List<OutputMonitorCosmosSlot> CosmosSlots { get; set; } = new();

    public List<OutputMonitorOutputInfo> SelectedOutputs { get; set; } = new();

    public string State { get; set; } = "ACTIVE";
}
