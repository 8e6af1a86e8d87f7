/*
 * Entity for one monitored device row with no links to other rows; its addressing columns
 * (IPAddress, MacAddress, DevicePath, SerialNumber) are all nullable, so a row may leave any of
 * them empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the MonitoredDevice table; the compiled model binds each property by its backing field.
/// </summary>
public class MonitoredDevice
{
    [Key]
    public int MonitoredDeviceId { get; set; }
    /// <summary>
    /// Whole seconds as an int; the type alone admits zero or negative values.
    /// </summary>
    public int CheckIntervalSeconds { get; set; }
    public string CheckMethod { get; set; }
    public string ConnectionType { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string DeviceKey { get; set; }
    public string? DevicePath { get; set; }
    public string DeviceType { get; set; }
    public bool Enabled { get; set; }
    public bool ExposeViaTunnel { get; set; }
    public string? IPAddress { get; set; }
    public string? MacAddress { get; set; }
    public string Name { get; set; }
    public string? Password { get; set; }
    public string? SerialNumber { get; set; }
}
