using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the CustomMenuSetting table; the compiled model binds each property by its backing field.
/// </summary>
public class CustomMenuSetting
{
    [Key]
    public int CustomMenuSettingId { get; set; }
    public bool AvailableToGuests { get; set; }
    public string? Code { get; set; }
    public string? ContentHash { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public bool Enabled { get; set; }
    public string? LastBackupContentHash { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public bool OnlyAdmin { get; set; }
    public string? Value { get; set; }
}
