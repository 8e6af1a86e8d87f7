/*
 * Kinds of stream port, both output and input, numbered implicitly from Unknown = 0. For most
 * members, the Description attribute supplies the text label.
 */
using System.ComponentModel;

namespace JalneTec.WelvaLio.Contract;

public enum StreamPortTypes
{
    Unknown = 0,

    [Description("sACN")]
    sACN,

    [Description("Art-Net")]
    ArtNet,

    [Description("DMX Serial")]
    DmxSerial,

    [Description("KiNet")]
    KiNet,

    /// <summary>
    /// MQTT and Plugin carry no Description attribute.
    /// </summary>
    MQTT,

    [Description("TPM2.net")]
    TPM2net,

    [Description("Virtual")]
    Virtual,

    [Description("Sig-Net")]
    SigNet,

    [Description("sACN input")]
    sACNInput,

    [Description("Art-Net input")]
    ArtNetInput,

    /// <summary>An FTDI-based Open DMX USB interface.</summary>
    [Description("Open DMX USB")]
    FtdiOpen,

    [Description("DMXking ultraDMX Pro")]
    DmxKingUsbPro,
    Plugin,
}
