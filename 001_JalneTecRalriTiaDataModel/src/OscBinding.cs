using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the OscBinding table; the compiled model binds each property by its backing field.
/// </summary>
public class OscBinding
{
    [Key]
    public int OscBindingId { get; set; }
    public string AddressPath { get; set; }
    public int ArgIndex { get; set; }
}
