namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a Network MIDI 2.0 control surface session is set up.</summary>
    public enum ControlSurfaceNetworkMidi2Mode
    {
        None,
        Bridge,
        Local = Bridge,
        Off
    }
}
