using System.Net;
using Haukcode.Mdns;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// A discovered device as it answers on <c>_http._tcp</c>: the mDNS instance name is the device's own label and not sufficient
/// to separate Main Units from satellites.<br /><br />
/// * <see cref="IsSatelliteUnit" />: the TXT record of a satellite contains the key-value pair <c>role=satellite</c>. A device
/// with any other value for the key <c>role</c> is a Main Unit.<br />
/// * <see cref="Serial" />: the value of the TXT key-value pair <c>serial</c> is the hardware unit serial.
/// </summary>
/// <param name="InstanceName">The mDNS service instance name.</param>
/// <param name="HostLabel">The value of the TXT key-value pair <c>host</c>, null when not advertised.</param>
/// <param name="Name">The value of the TXT key-value pair <c>name</c>, the unit's own user assigned name.</param>
/// <param name="Serial">The value of the TXT key-value pair <c>serial</c>, the unit serial.</param>
/// <param name="Addresses">The addresses of the instance.</param>
/// <param name="Uuid">The value of the optional TXT key <c>uuid</c>, null when the sender does not advertise a valid one.</param>
/// <param name="Port">The service port, 0 when unknown.</param>
/// <param name="Version">The value of the TXT key-value pair <c>version</c>, the Main Unit release version.</param>
/// <param name="Model">The value of the TXT key-value pair <c>model</c>.</param>
/// <param name="Role">The value of the TXT key-value pair <c>role</c>.</param>
public sealed record DiscoveredMainUnit(string InstanceName, string? HostLabel, string? Name, string? Serial,
    IReadOnlyList<IPAddress> Addresses, Guid? Uuid = null, int Port = 0, string? Version = null, string? Model = null, string? Role = null)
{
    /// <summary>
    /// Determines whether the device advertises itself as a satellite, and is not a Main Unit: the value <c>satellite</c> of the
    /// TXT key <c>role</c> is the sole satellite marker.
    /// </summary>
    public bool IsSatelliteUnit
        => string.Equals(Role, "satellite", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Builds the discovered device from the mDNS profile it was resolved to, or null when the profile is not a JalneTec device:
    /// the TXT key <c>vendor</c> with the value <c>jalnetec</c> marks them.
    /// </summary>
    public static DiscoveredMainUnit? FromProfile(ServiceProfile profile)
    {
        // Anything without vendor=jalnetec, compared case-insensitively, is rejected before any
        // other key is read.
        if (!profile.Properties.TryGetValue("vendor", out var vendor) || !string.Equals(vendor, "jalnetec", StringComparison.OrdinalIgnoreCase))
            return null;

        // Missing keys leave their variables null, so every field except vendor is optional.
        profile.Properties.TryGetValue("host", out var host);
        profile.Properties.TryGetValue("name", out var name);
        profile.Properties.TryGetValue("serial", out var serial);
        profile.Properties.TryGetValue("version", out var version);
        profile.Properties.TryGetValue("model", out var model);
        profile.Properties.TryGetValue("role", out var role);

        // A uuid that is absent or fails to parse becomes null instead of failing the whole
        // profile.
        Guid? uuid = profile.Properties.TryGetValue("uuid", out var value) && Guid.TryParse(value, out var parsed) ? parsed : null;
        // The address list is preferred; the single address is the fallback, and an empty list
        // results when neither is present.
        var addresses = profile.Addresses.Count > 0 ? profile.Addresses.ToList() : (profile.Address is null ? [] : [profile.Address]);

        return new DiscoveredMainUnit(profile.InstanceName, host, name, serial, addresses, uuid, profile.Port, version, model, role);
    }
}
