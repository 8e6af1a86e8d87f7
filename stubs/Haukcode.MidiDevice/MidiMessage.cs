// Stand-in for the Haukcode.MidiDevice library (not served by any registry): the MIDI 1.0
// channel and system-exclusive messages a port delivers.
namespace Haukcode.MidiDevice;

public abstract record MidiMessage;

public sealed record NoteOnMessage(byte Channel, byte NoteNumber, byte Velocity) : MidiMessage;

public sealed record NoteOffMessage(byte Channel, byte NoteNumber, byte Velocity) : MidiMessage;

public sealed record ControlChangeMessage(byte Channel, byte ControlNumber, byte Value) : MidiMessage;

public sealed record ProgramChangeMessage(byte Channel, byte ProgramNumber) : MidiMessage;

public sealed record ChannelPressureMessage(byte Channel, byte Pressure) : MidiMessage;

public sealed record PolyKeyPressureMessage(byte Channel, byte NoteNumber, byte Pressure) : MidiMessage;

/// <summary>A system-exclusive message; Data holds its bytes without the closing F7.</summary>
public sealed record SysExMessage(byte[] Data) : MidiMessage;
