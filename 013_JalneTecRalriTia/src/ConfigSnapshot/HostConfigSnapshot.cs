using System.Reflection;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.ConfigSnapshot;

/// <summary>
/// Builds the host-config.json dictionary: exactly the allowlisted, shareable settings plus
/// configured-state booleans. Named exception: FTDI serial config (OutputConfig) is its own
/// section, never merged here.
/// </summary>
public static class HostConfigSnapshot
{
    /// <summary>
    /// The whitelisted host settings plus configured booleans. FTDI serial config is its own section
    /// (OutputConfig), not merged here.
    /// </summary>
    public static IDictionary<string, object?> Create(HostConfig hostConfig)
    {
        var settings = new Dictionary<string, object?>();
        // Iterates the allowlist in its declared order, so keys appear in the dictionary in that
        // same order.
        foreach (var name in HostConfigSnapshotAllowlist.Allowed)
        {
            // A misspelled or removed allowlist entry fails the whole export here instead of
            // silently dropping a setting.
            var property = typeof(HostConfig).GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
                           ?? throw new InvalidOperationException(
                               $"Allowlisted HostConfig property {name} does not exist");
            // Example: "OscPort" becomes "oscPort". Keys are converted here because the serializer
            // leaves dictionary keys as given.
            settings[ToCamelCase(name)] = property.GetValue(hostConfig);
        }

        // Only whether a secret is set is exported, never its value; an empty string counts as not
        // configured.
        settings["screenUnlockConfigured"] = !string.IsNullOrEmpty(hostConfig.ScreenUnlockPin);
        settings["vncPasswordConfigured"] = !string.IsNullOrEmpty(hostConfig.FixedVncPassword);
        settings["externalMqttHasPassword"] = !string.IsNullOrEmpty(hostConfig.ExternalMqttPassword);
        return settings;
    }

    /// <summary>
    /// Assumes a non-empty name; every allowlist entry comes from nameof, so it always has a first
    /// character.
    /// </summary>
    private static string ToCamelCase(string name) => char.ToLowerInvariant(name[0]) + name[1..];
}
