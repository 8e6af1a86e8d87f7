using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ButtonAppearance table; the compiled model binds each property by its backing field.
/// </summary>
public class ButtonAppearance
{
    [Key]
    public int ButtonAppearanceId { get; set; }
    public string BackgroundColorOff { get; set; }
    public string BackgroundColorOn { get; set; }
    public double FontSize { get; set; }
    public string Icon { get; set; }
    public string IndicatorColorOff { get; set; }
    public string IndicatorColorOn { get; set; }
}
