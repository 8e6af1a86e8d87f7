namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How an RTP-MIDI control surface session is set up.</summary>
    public enum ControlSurfaceRtpMidiMode
    {
        None,
        Listener,
        Local = Listener,
        Off
    }
}
