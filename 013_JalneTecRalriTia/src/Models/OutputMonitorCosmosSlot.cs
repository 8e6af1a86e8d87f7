namespace JalneTec.RalriTia.Models;

/// <summary>One Cosmos slot that an enabled output writes.</summary>
public class OutputMonitorCosmosSlot
{
    public int CosmosId { get; set; }
}
