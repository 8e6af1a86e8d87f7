using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Describes a single UDP port that a configured object intends to bind, together with enough context
/// for the UI to produce a useful validation error and for conflict detection to ignore reservations
/// that belong to the object being edited.
/// </summary>
/// <param name="Port">The absolute UDP port number.</param>
/// <param name="OwnerKind">The subsystem that wants to bind this port.</param>
/// <param name="ControlSurfaceId">
/// The owning surface id for port reservations that come from a control surface; null otherwise.
/// </param>
/// <param name="Description">Human-readable description used in error messages.</param>
public sealed record UdpPortReservation(
    int Port,
    UdpPortOwnerKind OwnerKind,
    int? ControlSurfaceId,
    string Description);

/// <summary>
/// Identifies the subsystem that claims a specific UDP port reservation.
/// </summary>
public enum UdpPortOwnerKind
{
    OscListener,
    RtpMidiControl,
    /// <summary>
    /// Marks the automatic control+1 port. BuildConflictMessage checks for it so the message can
    /// explain where the port came from.
    /// </summary>
    RtpMidiData,
    NetworkMidi2
}

/// <summary>
/// Thrown by <see cref="UdpPortReservations.ValidateControlSurface"/>.
/// Message is safe to surface verbatim to an operator.
/// </summary>
public sealed class UdpPortConflictException : JalneTec.RalriTia.BusinessObject.UserFacingException
{
    /// <summary>
    /// The port that clashed: always the proposed port in the throws shown here.
    /// </summary>
    public int Port { get; }

    public UdpPortConflictException(int port, string message) : base(message)
    {
        Port = port;
    }
}

/// <summary>
/// Central UDP port reservation logic for control surface validation.
///
/// Port semantics:
/// - OSC listener: exactly one absolute UDP port.
/// - RTP-MIDI local-mode surfaces: two absolute ports (control P, data P+1).
/// - Network MIDI 2 local-mode surfaces: one absolute port.
/// - Surfaces in other modes, disabled surfaces, and all other transport types claim no UDP ports.
/// </summary>
public static class UdpPortReservations
{
    /// <summary>
    /// The default RTP-MIDI control port (<c>5004</c>).
    /// </summary>
    public const int DefaultRtpMidiPort = 5004;


    /// <summary>
    /// The default Network MIDI 2 UDP port (<c>5004</c>).
    /// </summary>
    public const int DefaultNetworkMidi2Port = 5004;

    /// <summary>
    /// Builds the flat list of port reservations from the app-wide OSC listener port
    /// and the enabled control surfaces.
    /// </summary>
    public static IReadOnlyList<UdpPortReservation> Resolve(
        int? oscListenerPort,
        IEnumerable<ControlSurface> surfaces,
        int? excludeControlSurfaceId = null)
    {
        // The OSC listener goes first and surfaces follow in enumeration order, so a
        // FirstOrDefault lookup names the OSC listener ahead of any surface on the same port.
        var list = new List<UdpPortReservation>();

        if (oscListenerPort.HasValue)
        {
            list.Add(new UdpPortReservation(
                oscListenerPort.Value,
                UdpPortOwnerKind.OscListener,
                null,
                "OSC listener"));
        }

        foreach (var surface in surfaces)
        {
            if (!surface.Enabled)
                continue;

            // Skipping the surface being edited stops its saved ports from clashing with its own
            // proposed ports. A null id excludes nothing.
            if (excludeControlSurfaceId.HasValue && surface.ControlSurfaceId == excludeControlSurfaceId.Value)
                continue;

            foreach (var reservation in ReservationsForSurface(surface))
                list.Add(reservation);
        }

        return list;
    }

    /// <summary>
    /// Returns the UDP port reservations that a single control surface would
    /// claim if saved with its current mode and port settings. Other transports
    /// and surfaces not in local mode claim no UDP ports and yield nothing.
    /// </summary>
    public static IEnumerable<UdpPortReservation> ReservationsForSurface(ControlSurface surface)
    {
        if (!surface.Enabled)
            yield break;

        switch (surface.Transport)
        {
            case ControlSurfaceTransport.RtpMidi:
            {
                if (surface.RtpMidiMode != ControlSurfaceRtpMidiMode.Local)
                    yield break;
                // An unset port falls back to 5004, which also claims 5005 as data. A port of 6000
                // claims 6000 and 6001.
                var rtpPort = surface.RtpMidiPort ?? DefaultRtpMidiPort;
                yield return new UdpPortReservation(
                    rtpPort,
                    UdpPortOwnerKind.RtpMidiControl,
                    surface.ControlSurfaceId,
                    $"RTP-MIDI control port for surface '{surface.Name}'");

                // The data port is always control+1, so it is reserved as well.
                yield return new UdpPortReservation(
                    rtpPort + 1,
                    UdpPortOwnerKind.RtpMidiData,
                    surface.ControlSurfaceId,
                    $"RTP-MIDI data port for surface '{surface.Name}'");
                break;
            }

            case ControlSurfaceTransport.NetworkMidi2:
            {
                if (surface.NetworkMidi2Mode != ControlSurfaceNetworkMidi2Mode.Local)
                    yield break;
                // An unset port falls back to 5004, the same as the RTP-MIDI default, so two
                // surfaces left on defaults collide.
                var nm2Port = surface.NetworkMidi2Port ?? DefaultNetworkMidi2Port;
                yield return new UdpPortReservation(
                    nm2Port,
                    UdpPortOwnerKind.NetworkMidi2,
                    surface.ControlSurfaceId,
                    $"Network MIDI 2 port for surface '{surface.Name}'");
                break;
            }

            default:
                // Other transports do not claim UDP ports.
                yield break;
        }
    }

    /// <summary>
    /// Validates the reservations of a proposed control surface against the
    /// app-wide OSC listener port and the other control surfaces.
    /// </summary>
    /// <exception cref="UdpPortConflictException">Thrown when a proposed port is already reserved.</exception>
    public static void ValidateControlSurface(
        ControlSurface proposed,
        int oscListenerPort,
        IEnumerable<ControlSurface> existingSurfaces)
    {
        // The proposal's own id is excluded so re-saving an existing surface does not conflict
        // with its stored copy.
        var others = Resolve(oscListenerPort, existingSurfaces, proposed.ControlSurfaceId);
        var proposedReservations = ReservationsForSurface(proposed).ToList();

        // Clashes with other owners are checked before duplicates inside the proposal, so those
        // are reported first.
        foreach (var p in proposedReservations)
        {
            // Only the first matching owner is named, and the OSC listener sorts first.
            var conflict = others.FirstOrDefault(r => r.Port == p.Port);
            if (conflict is not null)
                throw new UdpPortConflictException(p.Port, BuildConflictMessage(p, conflict));
        }

        // Detect duplicate ports within the proposal itself.
        var seen = new Dictionary<int, UdpPortReservation>();
        foreach (var r in proposedReservations)
        {
            if (seen.TryGetValue(r.Port, out var existing))
                throw new UdpPortConflictException(r.Port,
                    $"Port {r.Port} is claimed twice by the same surface ({existing.Description} + {r.Description}).");
            seen[r.Port] = r;
        }
    }

    /// <summary>
    /// Validates a proposed OSC listener port against the set of control surfaces.
    /// </summary>
    /// <exception cref="UdpPortConflictException">Thrown when the proposed port collides with a control surface.</exception>
    public static void ValidateOscListenerPort(
        int proposedPort,
        IEnumerable<ControlSurface> existingSurfaces)
    {
        // A null OSC port is passed because the OSC port is the value being proposed, so only
        // surfaces are compared.
        var others = Resolve(null, existingSurfaces);
        var conflict = others.FirstOrDefault(r => r.Port == proposedPort);
        if (conflict is not null)
        {
            throw new UdpPortConflictException(proposedPort,
                $"OSC listener port {proposedPort} conflicts with {conflict.Description}. " +
                "Pick a different OSC port, or change the conflicting surface first.");
        }
    }

    /// <summary>
    /// Returns the first RTP-MIDI control port, walking forward from <see cref="DefaultRtpMidiPort"/>
    /// in even increments, where neither the port nor port+1 is already reserved.
    /// Throws if no free pair exists up to 65534.
    /// </summary>
    public static int SuggestNextRtpMidiPort(int? oscListenerPort, IEnumerable<ControlSurface> existingSurfaces, int? excludeControlSurfaceId = null)
    {
        var reservations = Resolve(oscListenerPort, existingSurfaces, excludeControlSurfaceId);
        var claimedPorts = new HashSet<int>(reservations.Select(r => r.Port));

        // Candidates step by 2 and stay even. 65534 is the highest control port whose data port,
        // 65535, is still valid.
        for (int candidate = DefaultRtpMidiPort; candidate <= 65534; candidate += 2)
        {
            // Both ports of the pair must be free. If only 5005 is taken, 5004 is rejected and
            // 5006 is returned.
            if (!claimedPorts.Contains(candidate) && !claimedPorts.Contains(candidate + 1))
                return candidate;
        }

        throw new InvalidOperationException(
            "No free RTP-MIDI port pair available between 5004 and 65533.");
    }

    /// <summary>
    /// Returns the next free port for a Network MIDI 2 surface, walking forward from
    /// <see cref="DefaultNetworkMidi2Port"/> until a gap is found.
    /// </summary>
    public static int SuggestNextNetworkMidi2Port(int? oscListenerPort, IEnumerable<ControlSurface> existingSurfaces, int? excludeControlSurfaceId = null)
    {
        var reservations = Resolve(oscListenerPort, existingSurfaces, excludeControlSurfaceId);
        var claimedPorts = new HashSet<int>(reservations.Select(r => r.Port));

        // Walks single ports. If an RTP-MIDI surface holds 5004 and 5005, the result is 5006.
        for (int candidate = DefaultNetworkMidi2Port; candidate <= 65535; candidate++)
        {
            if (!claimedPorts.Contains(candidate))
                return candidate;
        }

        throw new InvalidOperationException("No free UDP port available for Network MIDI 2.");
    }

    private static string BuildConflictMessage(UdpPortReservation proposed, UdpPortReservation existing)
    {
        // The data port cannot be set directly (it is always control+1), so the advice points at
        // the control port.
        if (proposed.OwnerKind == UdpPortOwnerKind.RtpMidiData)
        {
            return $"Port {proposed.Port} (RTP-MIDI data port - automatically port + 1) conflicts with {existing.Description}. " +
                   "Pick a different RTP-MIDI control port.";
        }

        // The other port appears in none of that surface's settings, so the message says it was
        // derived.
        if (existing.OwnerKind == UdpPortOwnerKind.RtpMidiData)
        {
            return $"Port {proposed.Port} conflicts with {existing.Description} " +
                   "(automatically reserved as port + 1 of another RTP-MIDI surface). Pick a different port.";
        }

        return $"Port {proposed.Port} is already in use by {existing.Description}.";
    }
}
