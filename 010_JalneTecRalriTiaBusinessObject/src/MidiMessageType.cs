namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The MIDI message a binding listens to.</summary>
    public enum MidiMessageType
    {
        ControlChange,
        CC = ControlChange,
        Note,
        NoteOn = Note,
        ProgramChange
    }
}
