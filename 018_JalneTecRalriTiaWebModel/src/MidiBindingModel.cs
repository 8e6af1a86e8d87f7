namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly midi binding model for MIDI actions.
    /// </summary>
    public class MidiBindingModel
    {

        /// <summary>
        ///   Gets or sets the MIDI message type of the trigger being bound (e.g., NOTE, CC, PROGRAM_CHANGE).
        /// </summary>
        public string MessageType { get; set; } = "NOTE";

        /// <summary>
        ///   Gets or sets the MIDI channel for the binding.
        /// </summary>
        public byte Channel { get; set; }

        /// <summary>
        ///   Gets or sets the note-number, or controller number for the binding (varies by message-type).
        /// </summary>
        public byte Number { get; set; }
    }
}
