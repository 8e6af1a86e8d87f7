/*
 * Holds the MIDI message type, channel and number that make up one stored binding.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    public class MidiBinding
    {
        public int MidiBindingId { get; set; }
        public MidiMessageType MessageType { get; set; }
        public byte Channel { get; set; } // 0-15
        public byte Number { get; set; }  // 0-127
    }
}
