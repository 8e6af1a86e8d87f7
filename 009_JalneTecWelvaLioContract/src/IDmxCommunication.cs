using System.Net;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// One DMX output port. It is IDisposable, so its owner disposes it.
/// </summary>
public interface IDmxCommunication : IDisposable
{
    /// <summary>
    /// The same int carries a universe id or a sub-port; see SupportsUniverseId and SubPortCount.
    /// </summary>
    Task SendDmx(Milliseconds timestampMS, IPAddress? destination, int universeIdOrSubPort, ReadOnlyMemory<byte> data, OutputFrameTypes outputFrameType, DmxDebugData? debugData = null, byte? priority = null, int syncAddress = 0, OutputProtocols? protocol = null);
    Task TestPort();
    string Name { get; }
    byte DefaultSendPriority { get; set; }
    /// <summary>
    /// Pairs with DefaultSendPriority and the priority argument of SendDmx.
    /// </summary>
    bool SupportsSendPriority { get; }
    StreamPortTypes PortType { get; }
    string? Manufacturer { get; }
    string? Model { get; }
    /// <summary>
    /// If output was interrupted in midstream
    /// </summary>
    void OutputStopped();
    /// <summary>
    /// reset selects whether this read also starts a new counting window.
    /// </summary>
    SendStatistics GetOutputStatistics(bool reset);

    /// <summary>
    /// Let the protocol handle the mapping of the port configuration to the key, so the protocol can detect wether it is a network port, or a different protocol of serial port.
    /// </summary>
    /// <param name="portConfig"></param>
    /// <returns></returns>
    string GetOutputKey(StreamOutputKeyParameters portConfig);

    /// <summary>
    /// What is the current operational state of the port. Is port ready to send data. False also for non-network port failed to open etc.
    /// </summary>
    bool Operational { get; }

    /// <summary>
    /// Will the output only accept fixed amount of sub-ports? E.g. 4 for ArtNet4, or null if unlimited.
    /// </summary>
    int? SubPortCount { get; }

    /// <summary>
    /// A unique identification for the IO port at system level.
    /// For network protocols, this can be the IP address of the network adapter.
    /// For DMX, TC, and similar serial communications protocols, this can be the serial port name and possibly some index too.
    /// </summary>
    string? PortId { get; }

    /// <summary>
    /// A unique identification for the network interface in system level.
    /// </summary>
    string? DeviceId { get; }

    /// <summary>
    /// Regardless of wether plugin supports UniverseId / SubPort notion, this field tells us wether its currently in use. <br/>
    /// This merely enables the UI to hide this field from being user editable.
    /// </summary>
    bool SupportsUniverseId { get; }
}
