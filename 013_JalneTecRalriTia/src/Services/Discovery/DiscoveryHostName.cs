using System.Linq;
using System.Text;

namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// Builds and sanitises the DNS-SD host label.
///
/// DNS-SD labels are capped at 63 octets and are nicer without spaces or
/// uppercase, hence sanitising rather than rejecting.
/// </summary>
public static class DiscoveryHostName
{
    /// <summary>Prefix of the advertised host label.</summary>
    public const string Prefix = "jalnetec-";

    /// <summary>
    /// DNS-SD caps a single label at 63 octets; Sanitize truncates to this and then re-trims a
    /// trailing dash.
    /// </summary>
    public const int MaxLabelLength = 63;

    /// <summary>
    /// Picks and sanitises the label to advertise.
    /// </summary>
    /// <param name="overrideHostName">Operator-provided label; wins outright and is sanitised.</param>
    /// <param name="unitId">Stable discovery UnitId (see <see cref="UnitId"/>); used as <c>jalnetec-{unitId}</c> when there is no override.</param>
    /// <param name="machineName">OS machine name, the fallback.</param>
    public static string Label(string overrideHostName, string unitId, string machineName)
    {
        // An override beats the UnitId, and its fallback is the machine name, so an override that
        // sanitises to nothing still yields a usable label.
        if (!string.IsNullOrWhiteSpace(overrideHostName))
            return Sanitize(overrideHostName, machineName);

        if (!string.IsNullOrWhiteSpace(unitId))
            return Sanitize(Prefix + unitId, machineName);

        // Last resort: if the machine name also sanitises to nothing, Sanitize returns "jalnetec".
        return Sanitize(machineName, "jalnetec");
    }

    /// <summary>Current <c>HardwareId</c> schema version.</summary>
    public const int HardwareIdVersion = 1;

    /// <summary>The leading prefix of a <c>HardwareId</c> that is the discovery UnitId.</summary>
    public const int UnitIdLength = 8;

    /// <summary>
    /// The UnitId baked into <paramref name="hardwareId"/>: its leading 8 characters, uppercased. Treats the
    /// value as an opaque string and takes the first 8 characters, with no parsing or version validation.
    /// </summary>
    public static string UnitId(string hardwareId)
    {
        if (string.IsNullOrWhiteSpace(hardwareId))
            return null;

        var hex = hardwareId.Trim().ToUpperInvariant();
        // Takes the leading characters, unlike the serial suffix, which takes the trailing ones.
        // Example: "  ab12cd34ef56 " gives "AB12CD34".
        return hex.Length <= UnitIdLength ? hex : hex.Substring(0, UnitIdLength);
    }

    /// <summary>
    /// The former serial-based label: the prefix followed by the last 8 characters of the serial,
    /// lowercased. Null when there is no usable serial (empty or all zeros).
    /// </summary>
    public static string FormerSerialLabel(string cpuSerial)
    {
        var suffix = SerialSuffix(cpuSerial);
        return suffix == null ? null : Prefix + suffix;
    }

    private static string SerialSuffix(string serial)
    {
        if (string.IsNullOrWhiteSpace(serial))
            return null;

        var hex = serial.Trim().ToLowerInvariant();
        // Keeps the trailing 8 characters. Example: "00000000ab12cd34" gives "ab12cd34".
        if (hex.Length > UnitIdLength)
            hex = hex.Substring(hex.Length - UnitIdLength);
        // An all-zero suffix counts as no serial, so it never produces a label.
        return hex.All(c => c == '0') ? null : hex;
    }

    // Collapses runs of anything that's not [a-z0-9] into a single '-', trims leading/
    // trailing '-', and caps at the DNS-SD label limit.
    public static string Sanitize(string name, string fallback)
    {
        var builder = new StringBuilder(name.Length);
        // Starting as true means leading separators never emit a dash.
        var lastWasDash = true; // suppress a leading dash

        foreach (var ch in name.Trim())
        {
            if (char.IsAsciiLetterOrDigit(ch))
            {
                builder.Append(char.ToLowerInvariant(ch));
                lastWasDash = false;
            }
            else if (!lastWasDash)
            {
                builder.Append('-');
                lastWasDash = true;
            }
        }

        // A trailing separator run leaves one dash here, which must be dropped.
        var sanitized = builder.ToString().TrimEnd('-');
        if (sanitized.Length > MaxLabelLength)
            sanitized = sanitized.Substring(0, MaxLabelLength).TrimEnd('-');

        if (sanitized.Length == 0)
            return fallback == name ? "jalnetec" : Sanitize(fallback, "jalnetec");

        return sanitized;
    }
}
