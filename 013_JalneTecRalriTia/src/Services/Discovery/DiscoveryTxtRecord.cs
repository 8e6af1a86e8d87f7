using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// Single source of truth for the mDNS/DNS-SD TXT record sent with a JalneTec host's
/// advertisement.
/// </summary>
public static class DiscoveryTxtRecord
{
    public const string VendorValue = "jalnetec";

    public const string VendorKey = "vendor";
    public const string ProductKey = "product";
    public const string NameKey = "name";
    public const string SerialKey = "serial";
    public const string HostKey = "host";
    public const string VersionKey = "version";
    public const string ModelKey = "model";
    public const string HaRoleKey = "ha";
    public const string UuidKey = "uuid";

    /// <summary>
    /// Path of the web UI on the advertised host.
    /// </summary>
    public const string PathKey = "path";
    public const string IdentifyKey = "identify";

    /// <summary>
    /// Linked-unit role key, distinct from <see cref="HaRoleKey"/> (see
    /// <see cref="DiscoveryInfo.LinkedUnitRole"/>).
    /// </summary>
    public const string RoleKey = "role";

    /// <summary>Paired main unit's Uuid, sent with the role when known.</summary>
    public const string MainUnitKey = "main";
    /// <summary>
    /// The paired main unit's friendly name, advertised alongside <see cref="MainUnitKey"/>.
    /// Omitted when unset.
    /// </summary>
    public const string MainUnitNameKey = "mainname";
    public const string MainRoleValue = "main";
    public const string SatelliteRoleValue = "satellite";

    public const int MaxValueLength = 200;

    public static IReadOnlyDictionary<string, string> Build(DiscoveryInfo info)
    {
        // Ordinal keys keep lookups case-sensitive. IsJalneTec compares only the vendor value
        // ignoring case, not the key.
        var properties = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            [VendorKey] = VendorValue,
            [ProductKey] = Truncate(info.ProductName),
            [NameKey] = Truncate(info.FriendlyName)
        };

        // Serial is omitted when empty, and it is not truncated, unlike name and product.
        if (!string.IsNullOrEmpty(info.Serial))
            properties[SerialKey] = info.Serial;

        // Host, version and model are always written, even when null or empty.
        properties[HostKey] = info.HostLabel;
        properties[VersionKey] = info.FirmwareVersion;
        properties[ModelKey] = info.Model;

        if (!string.IsNullOrEmpty(info.HaRole))
            properties[HaRoleKey] = info.HaRole.ToLowerInvariant();

        // The main-unit keys are sent only with a role, so a reader should expect them only
        // alongside "role".
        if (!string.IsNullOrEmpty(info.LinkedUnitRole))
        {
            properties[RoleKey] = info.LinkedUnitRole.ToLowerInvariant();
            if (info.MainUnitUuid.HasValue)
                properties[MainUnitKey] = info.MainUnitUuid.Value.ToString("D");
            if (!string.IsNullOrWhiteSpace(info.MainUnitName))
                properties[MainUnitNameKey] = Truncate(info.MainUnitName);
        }

        // These are written last, so they would overwrite any earlier entry under the same key.
        properties[UuidKey] = info.Uuid.ToString("D");
        properties[PathKey] = "/";
        properties[IdentifyKey] = DiscoveryInfo.IdentifyPath;

        return properties;
    }

    /// <summary>
    /// True if <paramref name="properties"/> carry the JalneTec vendor value.
    /// </summary>
    public static bool IsJalneTec(IReadOnlyDictionary<string, string> properties) =>
        properties.TryGetValue(VendorKey, out var vendor) &&
        string.Equals(vendor, VendorValue, StringComparison.OrdinalIgnoreCase);

    public static bool IsSatelliteUnit(IReadOnlyDictionary<string, string> properties) =>
        properties.TryGetValue(RoleKey, out var role) &&
        string.Equals(role, SatelliteRoleValue, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Throws on null, so ProductName, FriendlyName and any MainUnitName that passes the check must
    /// be non-null. Example: a 250-character name keeps its first 200.
    /// </summary>
    private static string Truncate(string value) =>
        value.Length <= MaxValueLength ? value : value.Substring(0, MaxValueLength);
}
