/*
 * Describes one stream port and builds its display text from the port type, its ids and an
 * optional fixed output count.
 */
namespace JalneTec.WelvaLio.Contract;

public class StreamPortInfo
{
    public int OutputInstanceId { get; set; }
    public StreamPortTypes PortType { get; set; }
    public string? PortId { get; set; }
    public string? DeviceId { get; set; }

    public string Description
    {
        get
        {
            // Starts from the port type name; Virtual ports use PortId instead.
            var result = PortType.ToString();
            if (PortType == StreamPortTypes.Virtual)
                result = PortId;
            if (PortType == StreamPortTypes.DmxSerial)
            {
                // Serial ports need DeviceId set, as a null throws. A known prefix is swapped for
                // a label and the rest kept, e.g. "DMX Core 100:1/A" gives "2xDMX-512 Ext/A"; the
                // ':1' and ':2' prefixes are tested first because the bare prefix matches them
                // too.
                var d = DeviceId!;
                if (DeviceId!.StartsWith("DMX Core 100:1"))
                {
                    d = "2xDMX-512 Ext" + DeviceId.Substring(14);
                }
                else if (DeviceId.StartsWith("DMX Core 100:2"))
                {
                    d = "ADIO Ext" + DeviceId.Substring(14);
                }
                else if (DeviceId.StartsWith("DMX Core 100"))
                {
                    d = "2xDMX-512 Ext" + DeviceId.Substring(12);
                }
                result = "DMX Serial — " + d + " via " + PortId;
            }
            // Appends the count with singular or plural wording: 1 gives " (1 output)", 4 gives "
            // (4 outputs)".
            if (FixedOutputCount.HasValue)
            {
                if (FixedOutputCount == 1)
                {
                    result += $" ({FixedOutputCount.Value} output)";
                }
                else
                {
                    result += $" ({FixedOutputCount.Value} outputs)";
                }
            }
            return result;
        }
    }

    /// <summary>
    /// If fixed output count <br/>
    /// User cannot add outputs beyond this.
    /// </summary>
    public int? FixedOutputCount { get; set; }
}
