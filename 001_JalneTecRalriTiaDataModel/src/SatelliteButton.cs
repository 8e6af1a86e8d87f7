using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the SatelliteButton table; the compiled model binds each property by its backing field.
/// </summary>
public class SatelliteButton
{
    [Key]
    public int SatelliteButtonId { get; set; }
    public int ButtonAppearanceId { get; set; }
    public int ButtonIndex { get; set; }
    public int SatelliteId { get; set; }
    public int TriggerActionId { get; set; }
    public ButtonAppearance? ButtonAppearance { get; set; }
    public TriggerAction? TriggerAction { get; set; }
}
