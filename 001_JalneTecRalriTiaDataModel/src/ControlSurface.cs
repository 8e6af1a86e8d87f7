/*
 * Entity class for a control surface. It holds identity and device fields, flags and timestamps,
 * and port and host settings for its MIDI, RtpMidi, NetworkMidi2 and network transports. It also
 * has an optional OscClient navigation and collections of sections, banks and assignments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ControlSurface table; the compiled model binds each property by its backing field.
/// </summary>
public class ControlSurface
{
    [Key]
    public int ControlSurfaceId { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    /// <summary>
    /// DeviceModel, LedProtocol, Name, NetworkMidi2Mode, RtpMidiMode, Transport and Type are
    /// non-nullable strings with no initializer, so they hold null on a new instance until they are
    /// set.
    /// </summary>
    public string DeviceModel { get; set; }
    public bool Enabled { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string LedProtocol { get; set; }
    public string? MidiPortId { get; set; }
    public string? MidiPortName { get; set; }
    public string? Model { get; set; }
    public string Name { get; set; }
    public string? NetworkAddress { get; set; }
    public string NetworkMidi2Mode { get; set; }
    /// <summary>
    /// The port and host fields are nullable, so any of them may be left unset. Non-nullable ints
    /// and bools start at 0 and false.
    /// </summary>
    public int? NetworkMidi2Port { get; set; }
    public string? NetworkMidi2RemoteHost { get; set; }
    public int? NetworkMidi2RemotePort { get; set; }
    public string? NetworkMidi2SessionName { get; set; }
    public int? NetworkPort { get; set; }
    public int? OscClientId { get; set; }
    public string RtpMidiMode { get; set; }
    public int? RtpMidiPort { get; set; }
    public string? RtpMidiRemoteHost { get; set; }
    public int? RtpMidiRemotePort { get; set; }
    public string? RtpMidiSessionName { get; set; }
    public string? SerialNumber { get; set; }
    public string? Settings { get; set; }
    public string Transport { get; set; }
    public string Type { get; set; }
    /// <summary>
    /// The OscClient navigation is null until it is loaded or set, and because it is nullable a
    /// surface can exist without an OscClient.
    /// </summary>
    public OscClient? OscClient { get; set; }
    /// <summary>
    /// The three collections start as empty lists, so code can add to them or iterate them on a new
    /// instance without checking for null.
    /// </summary>
    public ICollection<ControlSurfaceSection> Sections { get; set; } = new List<ControlSurfaceSection>();
    public ICollection<ControlSurfaceBank> Banks { get; set; } = new List<ControlSurfaceBank>();
    public ICollection<ControlSurfaceAssignment> Assignments { get; set; } = new List<ControlSurfaceAssignment>();
}
