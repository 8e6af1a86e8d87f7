using System.ComponentModel;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Type of trigger, used in triggers (limit, midi, universal port or udp)
    /// </summary>
    public enum TriggerTypes
    {
        /// <summary>
        /// Members are implicit integers, so new trigger types must be appended rather than
        /// inserted.
        /// </summary>
        Unknown,
        /// <summary>
        /// Description gives the display name; members without one show their own name.
        /// </summary>
        [Description("UDP Listener")]
        UDP,
        [Description("TCP Listener")]
        TCP,
        OSC,
        [Description("Art-Net")]
        ArtNet,
        [Description("sACN")]
        sACN,
        HTTP,
        [Description("DMX Serial")]
        DmxSerial,
        MQTT,
        [Description("TCP Connector")]
        TcpClient,
        DigitalInput,
        [Description("Control Value")]
        ControlValue,
        Plugin,
        Music,
        SatelliteUnit
    }
}
