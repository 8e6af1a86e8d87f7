/*
 * Kinds of output an output event sends; each alias equals the member before it, so twelve
 * distinct values run from ArtNet at 0 to UDP at 11.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of output an output event sends.</summary>
    public enum OutputEventTypes
    {
        ArtNet,
        ArtNetSend = ArtNet,
        DigitalOutput,
        SatelliteUnit = DigitalOutput,
        DmxChannel,
        DMXOutput = DmxChannel,
        DmxSerial,
        EnttecDmxUsbPro = DmxSerial,
        HTTP,
        MQTT,
        OSC,
        Plugin,
        RS232,
        sACN,
        SACNInput = sACN,
        TCP,
        TcpSend = TCP,
        UDP,
        UdpSend = UDP
    }
}
