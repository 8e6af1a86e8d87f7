using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Result of the device-specific OSC learn action exposed to preview pages.
/// </summary>
/// <param name="AddressPath">OSC address path that was learned.</param>
/// <param name="ArgIndex">Argument index associated with the learned address.</param>
/// <param name="ArgValueText">Display text for the argument value.</param>
public sealed record OscLearnResult(string AddressPath, int ArgIndex, string ArgValueText);

/// <summary>
/// Describes a MIDI event observed during control-surface testing.
/// </summary>
/// <param name="SequenceId">Identifier of the event.</param>
/// <param name="Timestamp">Timestamp of the MIDI event.</param>
/// <param name="MessageType">MIDI command type.</param>
/// <param name="Channel">MIDI channel.</param>
/// <param name="Number">Control change number, note number, or command-specific data byte.</param>
/// <param name="Value">Control value or note velocity.</param>
/// <param name="MatchedAssignmentId">Control-surface assignment that matched the event, when one exists.</param>
/// <param name="MatchedAssignmentLabel">Label of the matched assignment.</param>
/// <param name="MatchedBankIndex">Bank index of the matching assignment.</param>
/// <param name="MatchedBankLabel">Label of the matched bank.</param>
/// <param name="MatchedActionType">Action type assigned to the matched control.</param>
/// <param name="MatchedActionPlayCode">Play code assigned to the matched control.</param>
public sealed record TestMidiEvent(
    long SequenceId,
    DateTimeOffset Timestamp,
    MidiMessageType MessageType,
    byte Channel,
    byte Number,
    byte Value,
    int? MatchedAssignmentId,
    string? MatchedAssignmentLabel,
    int? MatchedBankIndex,
    string? MatchedBankLabel,
    string? MatchedActionType,
    string? MatchedActionPlayCode);

/// <summary>
/// Describes the current state for a continuous surface assignment.
/// </summary>
/// <param name="ControlSurfaceAssignmentId">Assignment identifier.</param>
/// <param name="Value">Current value of the assignment.</param>
/// <param name="PhysicalValue">Physical value received from the hardware, if known.</param>
/// <param name="TakeoverActive">True when takeover is active for the assignment.</param>
/// <param name="SoftwareValue">Software value of the assignment.</param>
public sealed record ContinuousAssignmentSnapshot(
    int ControlSurfaceAssignmentId,
    byte Value,
    byte? PhysicalValue,
    bool TakeoverActive,
    byte SoftwareValue);

/// <summary>
/// Describes the availability state of a device-backed preview page.
/// </summary>
public record DeviceCheckResult(bool IsAvailable, string? ErrorMessage = null);
