namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The family of a control surface.</summary>
    public enum ControlSurfaceType
    {
        Unknown,
        KeyDigital,
        MidiKeypad,
        Osc,
        StreamDeck
    }
}
