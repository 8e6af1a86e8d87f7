namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of output an output event sends.</summary>
    public enum OutputEventTypes
    {
        ArtNet,
        ArtNetSend,
        DigitalOutput,
        SatelliteUnit = DigitalOutput,
        DmxChannel,
        DMXOutput,
        DmxSerial,
        EnttecDmxUsbPro,
        HTTP,
        MQTT,
        OSC,
        Plugin,
        RS232,
        sACN,
        SACNInput,
        TCP,
        TcpSend = TCP,
        UDP,
        UdpSend = UDP
    }
}
