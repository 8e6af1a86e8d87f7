using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the PluginSetting table; the compiled model binds each property by its backing field.
/// </summary>
public class PluginSetting
{
    [Key]
    public int PluginSettingId { get; set; }
    public string? ContentHash { get; set; }
    public DateTimeOffset Created { get; set; }
    public string? LastBackupContentHash { get; set; }
    public string PluginName { get; set; }
    public string? Value { get; set; }
}
