namespace JalneTec.RalriTia.Models;

/// <summary>A network MIDI peer found on the LAN.</summary>
public class RtpMidiPeerModel
{
    public string Name { get; set; } = string.Empty;
    public string? Address { get; set; }
    public int Port { get; set; }
}
