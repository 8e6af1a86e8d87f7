/*
 * Carries a full control surface configuration: identity and device, connection settings and
 * status for a MIDI port, OSC client, RtpMidi and NetworkMidi2 sessions, bank and LED state, and
 * the lists of banks, sections and assignments. StreamDeckDeviceModel lists selectable devices,
 * ContinuousAssignmentSnapshotModel holds one assignment's value snapshot, and
 * ControlSurfaceSectionModel describes one section.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ControlSurfaceModel
  {
    public int ControlSurfaceId { get; set; }
    public string Name { get; set; }
    public string Settings { get; set; }
    public string Model { get; set; }
    /// <summary>
    /// New instances start as "MIDIKEYPAD" over "MIDI" with DeviceModel "NONE" unless the incoming
    /// data sets other values.
    /// </summary>
    public string Type { get; set; } = "MIDIKEYPAD";
    public string Transport { get; set; } = "MIDI";
    public string DeviceModel { get; set; } = "NONE";
    public string SerialNumber { get; set; }
    /// <summary>
    /// Not initialized, so it stays null unless filled, unlike Banks, Sections and Assignments.
    /// </summary>
    public List<StreamDeckDeviceModel> AvailableStreamDeckDevices { get; set; }
    public bool Enabled { get; set; } = true;
    public string NetworkAddress { get; set; }
    public int? NetworkPort { get; set; }
    public string MidiPortName { get; set; }
    public string MidiPortId { get; set; }
    public bool MidiPortConnected { get; set; }
    public string MidiPortShadowedByName { get; set; }
    public int? MidiPortShadowedById { get; set; }
    public int? OscClientId { get; set; }
    public string OscClientName { get; set; }
    /// <summary>
    /// Nullable bools here give a third state, null, beside true and false.
    /// </summary>
    public bool? OscClientEnabled { get; set; }
    public string RtpMidiSessionName { get; set; }
    public int? RtpMidiPort { get; set; }
    public string RtpMidiRemoteHost { get; set; }
    public int? RtpMidiRemotePort { get; set; }
    public bool? RtpMidiSessionConnected { get; set; }
    public string RtpMidiRemoteName { get; set; }
    public string NetworkMidi2SessionName { get; set; }
    public int? NetworkMidi2Port { get; set; }
    public string NetworkMidi2RemoteHost { get; set; }
    public int? NetworkMidi2RemotePort { get; set; }
    public bool? NetworkMidi2SessionConnected { get; set; }
    public string NetworkMidi2RemoteName { get; set; }
    public bool TransportConnected { get; set; }
    public string TransportRemoteName { get; set; }
    public bool TransportConfigIssue { get; set; }
    public string TransportConfigIssueLabel { get; set; }
    public string TransportConfigIssueDescription { get; set; }
    public int? ActiveBankIndex { get; set; }
    public string CreatedLastModifiedText { get; set; }
    /// <summary>
    /// LedProtocol starts as "NONE" and both session modes as "LISTENER".
    /// </summary>
    public string LedProtocol { get; set; } = "NONE";
    public string RtpMidiMode { get; set; } = "LISTENER";
    public string NetworkMidi2Mode { get; set; } = "LISTENER";
    /// <summary>
    /// Banks, Sections and Assignments start empty, so they serialize as [] rather than null.
    /// </summary>
    public List<ControlSurfaceBankModel> Banks { get; set; } = new();
    public List<ControlSurfaceSectionModel> Sections { get; set; } = new();
    public List<ControlSurfaceAssignmentModel> Assignments { get; set; } = new();
    /// <summary>
    /// Unlike the three lists above, this one is left null unless set.
    /// </summary>
    public List<ContinuousAssignmentSnapshotModel> ContinuousSnapshots { get; set; }
  }

  public class StreamDeckDeviceModel
  {
    public string SerialNumber { get; set; }
    public string ModelName { get; set; }
    public bool InUse { get; set; }
  }

  /// <summary>
  /// Has the same value fields as ControlSurfaceContinuousValueModel but no ControlSurfaceId; each
  /// entry names its assignment by ControlSurfaceAssignmentId.
  /// </summary>
  public class ContinuousAssignmentSnapshotModel
  {
    public int ControlSurfaceAssignmentId { get; set; }
    public byte Value { get; set; }
    public byte? PhysicalValue { get; set; }
    public bool TakeoverActive { get; set; }
    public byte SoftwareValue { get; set; }
  }

  public class ControlSurfaceSectionModel
  {
    public int ControlSurfaceSectionId { get; set; }
    public int Ordinal { get; set; }
    public string Label { get; set; }
    /// <summary>
    /// WidgetType defaults to "PAD" and InputMode to "ABSOLUTE"; GridColumns is nullable, and
    /// LayoutReversed and BankScoped start false.
    /// </summary>
    public string WidgetType { get; set; } = "PAD";
    public int? GridColumns { get; set; }
    public bool LayoutReversed { get; set; }
    public string InputMode { get; set; } = "ABSOLUTE";
    public bool BankScoped { get; set; }
  }
}
