using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Satellite table; the compiled model binds each property by its backing field.
/// </summary>
public class Satellite
{
    [Key]
    public int SatelliteId { get; set; }
    public ICollection<SatelliteButton> Buttons { get; set; } = new List<SatelliteButton>();
    public string Address { get; set; }
    public string? ContentHash { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public bool Enabled { get; set; }
    public string? LastBackupContentHash { get; set; }
    public string Name { get; set; }
    public int Port { get; set; }
    public string? SettingsValue { get; set; }
    public string Type { get; set; }
}
