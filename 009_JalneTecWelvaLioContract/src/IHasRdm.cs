using System.Net;
using JalneTec.WelvaLio.Contract.Rdm;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// An output that can perform its own universe/subnet-level Remote Device Management (RDM) —
/// capability is declared per <see cref="JalneTec.WelvaLio.Contract.OutputProtocols"/> value
/// (e.g. Art-Net/Magnusic). The Magnusic/ELink node proxies each UDP command (returning an
/// aggregated reply) or BLE command, so per-node methods take the node's <paramref name="nodeIp"/> and the universe rather than a
/// local serial port.
/// </summary>
public interface IHasRdm
{
    /// <summary>
    /// Runs full async RDM discovery for one universe on the node at <paramref name="nodeIp"/>: forces
    /// a full discovery on the node along with this universe's DMX data having been transmitted, then
    /// drains the list of live responding (RDM-capable) devices, refreshing it at the node's
    /// <c>UidPollIntervalMs</c> until a complete (non-empty, non-flagged) snapshot arrives or
    /// <paramref name="timeout"/> expires. Returns empty list when <paramref name="flush"/> is false
    /// and the node already has a prior discovery, otherwise on timeout. This call is fire and forget,
    /// and safe to call again, before the node has finished its first sweep.
    /// </summary>
    Task<IReadOnlyList<RdmUid>> DiscoverRdmAsync(IPAddress nodeIp, int universe, bool flush, TimeSpan timeout, CancellationToken cancellationToken = default);

    /// <summary>
    /// Runs discovery for multiple universes on the node at <paramref name="nodeIp"/>. Same as <see cref="DiscoverRdmAsync(IPAddress, int, bool, TimeSpan, CancellationToken)"/> except this allows successful discovery for multiple universes.
    /// </summary>
    Task<IReadOnlyDictionary<int, IReadOnlyList<RdmUid>>> DiscoverRdmAsync(IPAddress nodeIp, IReadOnlyCollection<int> universes, bool flush, TimeSpan timeout, CancellationToken cancellationToken = default);

    /// <summary>
    /// Runs full async RDM device read for <paramref name="uid"/>; full discovery will be performed in
    /// <paramref name="universe"/> if no previous <see cref="DiscoverRdmAsync(IPAddress, int, bool, TimeSpan, CancellationToken)"/> call was made.
    /// </summary>
    Task<RdmDeviceInfo> ReadRdmDeviceAsync(IPAddress nodeIp, int universe, RdmUid uid, TimeSpan timeout, CancellationToken cancellationToken = default);

    /// <summary>
    /// Polls all sensors for a device, full async RDM sensor values for <paramref name="uid"/>; full discovery will be performed in
    /// <paramref name="universe"/> if no previous <see cref="DiscoverRdmAsync(IPAddress, int, bool, TimeSpan, CancellationToken)"/> call was made.
    /// </summary>
    Task<IReadOnlyList<RdmSensorReading>> ReadRdmSensorsAsync(IPAddress nodeIp, int universe, RdmUid uid, TimeSpan timeout, CancellationToken cancellationToken = default);

    /// <summary>
    /// Sets an RDM device's identify state for <paramref name="uid"/>; full discovery will be performed in
    /// <paramref name="universe"/> if no previous <see cref="DiscoverRdmAsync(IPAddress, int, bool, TimeSpan, CancellationToken)"/> call was made.
    /// </summary>
    Task<bool> SetRdmIdentifyAsync(IPAddress nodeIp, int universe, RdmUid uid, bool on, TimeSpan timeout, CancellationToken cancellationToken = default);
}
