using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the DeviceDetails table; the compiled model binds each property by its backing field.
/// </summary>
public class DeviceDetails
{
    [Key]
    public int DeviceDetailsId { get; set; }
    public DateTimeOffset Created { get; set; }
    public string DeviceId { get; set; }
    public DateTimeOffset LastVerified { get; set; }
    public string Type { get; set; }
}
