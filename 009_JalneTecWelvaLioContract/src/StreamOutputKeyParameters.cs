using System.Net;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// The fields IDmxCommunication.GetOutputKey reads to build an output key. StreamPortOutput extends
/// this with per-port settings.
/// </summary>
public class StreamOutputKeyParameters
{
    /// <summary>
    /// IP address of the destination network interface.
    /// Can be either IPv4 or IPv6.
    /// </summary>
    public IPAddress? Destination { get; set; }

    /// <summary>
    /// Index of the target DMX universe.
    /// </summary>
    public int UniverseId { get; set; }

    /// <summary>
    /// Sub-port number for protocols that have more than 512 channels bundled into single universe.
    /// </summary>
    public int SubPort { get; set; }

    /// <summary>
    /// Protocol to use for transmitting DMX data over the network.
    /// </summary>
    public StreamPortTypes OutputType { get; set; }

    /// <summary>
    /// For IsVirtual ports: the protocol enum value chosen by the operator.
    /// </summary>
    public OutputProtocols? OutputProtocol { get; set; }

    /// <summary>
    /// For IsVirtual ports: the free-form virtual protocol identifier.
    /// </summary>
    public string? VirtualProtocol { get; set; }

    /// <summary>
    /// Destination IP address as set by the operator.
    /// </summary>
    public string? DestinationAddress { get; set; }
}
