namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a control surface is connected.</summary>
    public enum ControlSurfaceTransport
    {
        Unknown,
        ComPort,
        KeyDigital,
        Midi,
        NetworkMidi2,
        Osc,
        RtpMidi,
        StreamDeck,
        StreamDeckNetwork
    }
}
