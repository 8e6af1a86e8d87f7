namespace JalneTec.RalriTia.Models;

/// <summary>One output that writes a Cosmos slot, and the universe it maps the slot to.</summary>
public class OutputMonitorOutputInfo
{
    public string Code { get; set; }
    public string OutputType { get; set; }
    public string SlotToUniverse { get; set; }
}
