namespace JalneTec.RalriTia.WebModel
{
    /// <summary>
    /// A MIDI event captured for the Test MIDI popup. Carrier for a single CC / Note / Program event
    /// — already has the assignment-matching outcome baked in so the front-end doesn't need to know
    /// anything about cue bindings or assignment routing.
    /// </summary>
    public class TestMidiEventModel
    {
        /// <summary>Surface this event arrived on (= MidiDeviceId, the test popup filters by this).</summary>
        public int ControlSurfaceId { get; set; }

        /// <summary>Per-session monotonic id assigned by the capture pipeline. The client uses this
        /// for de-duplication: an event echoed twice only appears once.</summary>
        public long SequenceId { get; set; }

        /// <summary>Wall-clock timestamp captured on the engine side. Useful for ordering log entries
        /// in the popup.</summary>
        public DateTimeOffset Timestamp { get; set; }

        /// <summary>"CC", "NOTE", "ON", "OFF", "PITCH", or "PC" — human-readable so the <c>Code</c>
        /// answer's message-type semantics stay independent of the C# enum.</summary>
        public string MessageType { get; set; }

        /// <summary>MIDI channel 0-15.</summary>
        public byte Channel { get; set; }

        /// <summary>CC # / Note number / Program number (0-127). Port-type-dependent.</summary>
        public byte Number { get; set; }

        /// <summary>CC value / note velocity (0-127). Port-type-dependent.</summary>
        public byte Value { get; set; }

        /// <summary>
        /// OSC only: the full message address. MIDI events leave this null.
        /// </summary>
        public string? OscAddressPath { get; set; }

        /// <summary>
        /// OSC only: the numeric argument picked as the assignment's control identity.
        /// Null on MIDI events or on OSC addresses with no numeric args.
        /// </summary>
        public int? OscArgIndex { get; set; }

        /// <summary>Human-readable rendering of the picked arg's value (int / float / string / ...).</summary>
        public string? OscArgValueText { get; set; }

        /// <summary>
        /// Match outcome. When non-null this event would have routed to this assignment row id under
        /// the current descriptor/bindings. Null when no assignment matched.
        /// </summary>
        public int? MatchedAssignmentId { get; set; }

        /// <summary>Label of the matched assignment.</summary>
        public string? MatchedAssignmentLabel { get; set; }

        /// <summary>Bank the event matched under, where applicable.</summary>
        public int? MatchedBankIndex { get; set; }

        /// <summary>Bank label for that index.</summary>
        public string? MatchedBankLabel { get; set; }

        /// <summary>Cue-event type that would have fired ("Play", "Stop", "Effect", ...). Helps explain "matched but did nothing".</summary>
        public string? MatchedActionType { get; set; }

        /// <summary>PlayCode the cue event would target, if any.</summary>
        public string? MatchedActionPlayCode { get; set; }
    }
}
