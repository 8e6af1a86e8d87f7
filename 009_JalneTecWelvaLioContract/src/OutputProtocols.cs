using System.ComponentModel;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Only the KiNet protocol variants are listed; Unknown means none is specified.
/// </summary>
public enum OutputProtocols
{
    /// <summary>
    /// Not specified
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Sent DMX (only OutPort 1). TCP based
    /// </summary>
    [Description("KiNet V1 (DMXOUT)")]
    KiNetV1DmxOut = 1,

    /// <summary>
    /// Sent PORTOUT P1-P4 (switchable between DMX input and output). UDP based
    /// </summary>
    [Description("KiNet V2 (PORTOUT)")]
    KiNetV2PortOut = 2,
    sACN = 3,
    ArtNet = 4
}
