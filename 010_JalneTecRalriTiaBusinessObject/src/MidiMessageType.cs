namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The MIDI message a binding listens to.</summary>
    public enum MidiMessageType
    {
        CC,
        ControlChange,
        Note,
        NoteOn,
        ProgramChange
    }
}
