namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model for receiving and representing a learned MIDI signal.
    /// </summary>
    public class MidiLearnModel
    {

        /// <summary>
        ///   Gets or sets the captured message type of the detected MIDI signal.
        /// </summary>
        public string MessageType { get; set; }

        /// <summary>
        ///   Gets or sets the captured MIDI channel of the detected signal.
        /// </summary>
        public byte Channel { get; set; }

        /// <summary>
        ///   Gets or sets the captured note-number, or controller number of the detected signal (varies by message-type).
        /// </summary>
        public byte Number { get; set; }

        /// <summary>
        ///   Gets or sets the captured data-value (e.g.: velocity, controller value, etc...) of the detected signal.
        /// </summary>
        public byte Value { get; set; }
    }
}
