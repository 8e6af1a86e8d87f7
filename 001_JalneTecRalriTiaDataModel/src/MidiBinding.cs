using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the MidiBinding table; the compiled model binds each property by its backing field.
/// </summary>
public class MidiBinding
{
    [Key]
    public int MidiBindingId { get; set; }
    public byte Channel { get; set; }
    public string MessageType { get; set; }
    public byte Number { get; set; }
}
