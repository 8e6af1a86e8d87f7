/*
 * Copies a FixtureDriver's settings into a flat object with settable properties, and builds a new
 * driver back from it. The driver constructor reads the intensity, color, custom and effect
 * modifiers field by field. ToDriver writes the same fields into a fresh FixtureDriver. Custom
 * values go into a separate dictionary, so later changes to the driver's own values do not reach
 * the snapshot.
 */
namespace JalneTec.RalriTia.BusinessObject;

public class AmbientDriverSnapshot
{
    public int? IntensityPresetId { get; set; }
    public string? IntensityPresetCode { get; set; }
    public double Intensity { get; set; }

    public int? ColorPresetId { get; set; }
    public string? ColorPresetCode { get; set; }
    public double Red { get; set; }
    public double Green { get; set; }
    public double Blue { get; set; }
    public double Amber { get; set; }
    public double White { get; set; }
    public double CoolWhite { get; set; }
    public double WarmWhite { get; set; }
    public double UltraViolet { get; set; }

    public int? CustomPresetId { get; set; }
    public string? CustomPresetCode { get; set; }
    /// <summary>
    /// Null when the driver had no custom values, so the driver constructor never leaves an empty
    /// dictionary here.
    /// </summary>
    public Dictionary<string, double>? CustomValues { get; set; }

    public int? EffectId { get; set; }
    /// <summary>
    /// Starts at 1.0, so a snapshot built with the parameterless constructor has a full dimmer
    /// rather than 0.
    /// </summary>
    public double EffectDimmer { get; set; } = 1.0;

    public AmbientDriverSnapshot()
    {
    }

    public AmbientDriverSnapshot(FixtureDriver driver)
    {
        IntensityPresetId = driver.IntensityModifier.PresetId;
        IntensityPresetCode = driver.IntensityModifier.PresetCode;
        Intensity = driver.IntensityModifier.Intensity;

        ColorPresetId = driver.ColorModifier.PresetId;
        ColorPresetCode = driver.ColorModifier.PresetCode;
        Red = driver.ColorModifier.Red;
        Green = driver.ColorModifier.Green;
        Blue = driver.ColorModifier.Blue;
        Amber = driver.ColorModifier.Amber;
        White = driver.ColorModifier.White;
        CoolWhite = driver.ColorModifier.CoolWhite;
        WarmWhite = driver.ColorModifier.WarmWhite;
        UltraViolet = driver.ColorModifier.UltraViolet;

        CustomPresetId = driver.CustomModifier.PresetId;
        CustomPresetCode = driver.CustomModifier.PresetCode;
        var cv = driver.CustomModifier.Values;
        // An empty source leaves CustomValues null instead of storing an empty dictionary.
        if (cv.Count > 0)
        {
            CustomValues = new Dictionary<string, double>(cv);
        }

        EffectId = driver.EffectModifier.EffectId;
        EffectDimmer = driver.EffectModifier.Dimmer;
    }

    public FixtureDriver ToDriver()
    {
        var driver = new FixtureDriver();

        driver.IntensityModifier.PresetId = IntensityPresetId;
        driver.IntensityModifier.PresetCode = IntensityPresetCode;
        driver.IntensityModifier.Intensity = Intensity;

        driver.ColorModifier.PresetId = ColorPresetId;
        driver.ColorModifier.PresetCode = ColorPresetCode;
        driver.ColorModifier.Red = Red;
        driver.ColorModifier.Green = Green;
        driver.ColorModifier.Blue = Blue;
        driver.ColorModifier.Amber = Amber;
        driver.ColorModifier.White = White;
        driver.ColorModifier.CoolWhite = CoolWhite;
        driver.ColorModifier.WarmWhite = WarmWhite;
        driver.ColorModifier.UltraViolet = UltraViolet;

        driver.CustomModifier.PresetId = CustomPresetId;
        driver.CustomModifier.PresetCode = CustomPresetCode;
        // When CustomValues is null no custom value is set and the new driver keeps its own
        // defaults; otherwise each pair goes through SetValue.
        if (CustomValues != null)
        {
            foreach (var kv in CustomValues)
            {
                driver.CustomModifier.SetValue(kv.Key, kv.Value);
            }
        }

        driver.EffectModifier.EffectId = EffectId;
        driver.EffectModifier.Dimmer = EffectDimmer;

        return driver;
    }
}
