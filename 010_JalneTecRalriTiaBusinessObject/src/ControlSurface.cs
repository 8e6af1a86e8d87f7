namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A control surface (MIDI keypad, Stream Deck, OSC or KeyDigital panel): how it is reached,
    /// and its banks, sections and slot assignments.
    /// </summary>
    public class ControlSurface : DataEntity
    {
        public int ControlSurfaceId { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public ControlSurfaceType Type { get; set; }
        public ControlSurfaceTransport Transport { get; set; }
        public ControlSurfaceLedProtocol LedProtocol { get; set; }
        public ControlSurfaceDeviceModel DeviceModel { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>The USB device instance of a Stream Deck that is attached over USB rather than reached over the network.</summary>
        public string? UsbDeviceInstance { get; set; }
        /// <summary>Transport-specific settings as JSON.</summary>
        public string Settings { get; set; }
        public string NetworkAddress { get; set; }
        public int? NetworkPort { get; set; }
        public string MidiPortName { get; set; }
        public string MidiPortId { get; set; }
        public bool SysExPassthrough { get; set; }
        /// <summary>The name of the surface this one mirrors, if any.</summary>
        public string MasterControlSurfaceName { get; set; }
        public int? OscClientId { get; set; }
        public OscClient OscClient { get; set; }
        public ControlSurfaceRtpMidiMode RtpMidiMode { get; set; }
        public string RtpMidiSessionName { get; set; }
        public int? RtpMidiPort { get; set; }
        public string RtpMidiRemoteHost { get; set; }
        public int? RtpMidiRemotePort { get; set; }
        public ControlSurfaceNetworkMidi2Mode NetworkMidi2Mode { get; set; }
        public string NetworkMidi2SessionName { get; set; }
        public int? NetworkMidi2Port { get; set; }
        public string NetworkMidi2RemoteHost { get; set; }
        public int? NetworkMidi2RemotePort { get; set; }
        public List<ControlSurfaceBank> Banks { get; set; } = new();
        public List<ControlSurfaceSection> Sections { get; set; } = new();
        public List<ControlSurfaceAssignment> Assignments { get; set; } = new();
    }

    /// <summary>
    /// One bank of a control surface; bank-scoped sections show the assignments of the bank in use.
    /// </summary>
    public class ControlSurfaceBank : DataEntity
    {
        public int ControlSurfaceBankId { get; set; }
        public int BankIndex { get; set; }
        public string Label { get; set; }
        public string DefaultIndicatorColorActive { get; set; }
        public string DefaultIndicatorColorInactive { get; set; }
        public List<ControlSurfaceAssignment> Assignments { get; set; } = new();
    }

    /// <summary>
    /// A group of widgets (buttons, sliders, encoders) on a control surface.
    /// </summary>
    public class ControlSurfaceSection : DataEntity
    {
        public int ControlSurfaceSectionId { get; set; }
        public string Label { get; set; }
        public int Ordinal { get; set; }
        public ControlSurfaceWidgetType WidgetType { get; set; }
        public ContinuousInputMode InputMode { get; set; }
        public bool BankScoped { get; set; }
        public int? GridColumns { get; set; }
        public bool LayoutReversed { get; set; }
        public List<ControlSurfaceAssignment> Assignments { get; set; } = new();
    }

    /// <summary>
    /// What one slot of a section does: a trigger action for a key, or a continuous action for a
    /// fader or encoder, with its binding and appearance.
    /// </summary>
    public class ControlSurfaceAssignment : DataEntity
    {
        public int ControlSurfaceAssignmentId { get; set; }
        public ControlSurfaceSection Section { get; set; }
        public ControlSurfaceBank? Bank { get; set; }
        public int SlotIndex { get; set; }
        public string Label { get; set; }
        public TriggerActionBase Action { get; set; }
        public ContinuousAction ContinuousAction { get; set; }
        public ButtonAppearance Appearance { get; set; }
        public MidiBinding MidiBinding { get; set; }
        public OscBinding OscBinding { get; set; }
        public bool HoldToConfirm { get; set; }
        public bool ShowValue { get; set; }
        public string ValueFormat { get; set; }
    }
}
