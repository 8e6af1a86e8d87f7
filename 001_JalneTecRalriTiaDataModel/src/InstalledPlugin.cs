/*
 * Entity for one installed plugin row, holding identity, source, version and package fields plus
 * settings and state text; it has no references to other entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the InstalledPlugin table; the compiled model binds each property by its backing field.
/// </summary>
public class InstalledPlugin
{
    [Key]
    public int InstalledPluginId { get; set; }
    /// <summary>
    /// A nullable bool, so auto update has three states: true, false and unset (null).
    /// </summary>
    public bool? AutoUpdate { get; set; }
    public string? AvailableVersion { get; set; }
    public string Code { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public bool Enabled { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string Name { get; set; }
    public string? PackageHash { get; set; }
    public string? PackageId { get; set; }
    public string? SettingsJson { get; set; }
    public string Source { get; set; }
    public string? StateJson { get; set; }
    public string? Version { get; set; }
}
