/*
 * Holds one sensor reading and the RdmUid value type, which pairs a 16-bit manufacturer id with a
 * 32-bit device id and round-trips through a colon-separated hex text form.
 */
using System.Globalization;

namespace JalneTec.WelvaLio.Contract.Rdm;

public class RdmSensorReading
{
    public int Index { get; set; }
    public string? Description { get; set; }
    public string? Type { get; set; }
    public string? Unit { get; set; }
    public double? Value { get; set; }
    public short RawValue { get; set; }
    public double? RangeMin { get; set; }
    public double? RangeMax { get; set; }
    public double? NormalMin { get; set; }
    public double? NormalMax { get; set; }
}

public readonly record struct RdmUid(ushort ManufacturerId, uint DeviceId)
{
    /// <summary>
    /// Pads to four and eight uppercase hex digits, e.g. manufacturer 0x12 and device 0xAB give
    /// 0012:000000AB.
    /// </summary>
    public override string ToString() => $"{ManufacturerId:X4}:{DeviceId:X8}";

    public static RdmUid Parse(string value)
    {
        if (!TryParse(value, out var uid))
            throw new FormatException($"Invalid RDM UID '{value}'");
        return uid;
    }

    /// <summary>
    /// Needs exactly one colon; each part is parsed as hex, so a part too large for its type fails,
    /// while short ones like 12:AB are accepted. On failure uid is left at default.
    /// </summary>
    public static bool TryParse(string value, out RdmUid uid)
    {
        uid = default;
        if (string.IsNullOrWhiteSpace(value)) return false;
        var parts = value.Split(':');
        if (parts.Length != 2) return false;
        if (!ushort.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var manufacturerId)) return false;
        if (!uint.TryParse(parts[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var deviceId)) return false;
        uid = new RdmUid(manufacturerId, deviceId);
        return true;
    }
}
