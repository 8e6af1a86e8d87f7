namespace JalneTec.RalriTia.Models;

/// <summary>State of the output monitor as sent to the page, with slot data as Base64.</summary>
public class OutputMonitorStatusModel
{
    public List<OutputMonitorCosmosSlot> CosmosSlots { get; set; } = new();
    public int? SelectedCosmosId { get; set; }
    public List<OutputMonitorOutputInfo> SelectedOutputs { get; set; } = new();
    public string? MonitorData { get; private set; }

    public void PopulateMonitorData(byte[] input)
    {
        MonitorData = Convert.ToBase64String(input);
    }
}
