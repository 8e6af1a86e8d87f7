/*
 * Builds MQTT availability topics for a device and for a device plugin, normalizing each inserted
 * segment.
 */
namespace JalneTec.RalriTia.Services;

public static class MqttDeviceTopics
{
    public const string OnlinePayload = "online";
    public const string OfflinePayload = "offline";

    public static string DeviceAvailability(string serial)
        => $"jalnetec/{Normalize(serial)}/availability";

    public static string PluginAvailability(string serial, string pluginId)
        => $"jalnetec/{Normalize(serial)}/plugin/{Normalize(pluginId)}/availability";

    /// <summary>
    /// Example: " AB/c+1 " becomes "ab-c-1". The '/', '#' and '+' MQTT topic characters and
    /// whitespace each become '-', and null or whitespace-only input throws.
    /// </summary>
    public static string Normalize(string value)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(value);

        return new string(value.Trim().ToLowerInvariant().Select(c => c is '/' or '#' or '+' || char.IsWhiteSpace(c) ? '-' : c).ToArray());
    }
}
