using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

public static class MusicLookBuilder
{
    // A look's target: the open target scaled by the look's own brightness, then by the style
    // brightness, which is applied last.
    public static FixtureModifier LookTarget(PresetValues fromPreset, MusicLook look, ColorPalette palette, int fixtureIndex = 0, double styleBrightness = 1)
    {
        FixtureModifier target = OpenTarget(fromPreset, palette, fixtureIndex);
        // The look's brightness is clamped to 0..1 before the style scale, so a look brightness of
        // 1.5 on an open target of 1 still reaches the style step as 1.
        target.Intensity = MusicStyle.ScaleIntensity(Math.Clamp(target.Intensity * look.Brightness, 0, 1), styleBrightness);
        return target;
    }

    // Applies a style brightness to a target that was built without one.
    public static FixtureModifier Restyle(FixtureModifier unstyled, double styleBrightness)
    {
        return new FixtureModifier(unstyled) { Intensity = MusicStyle.ScaleIntensity(unstyled.Intensity, styleBrightness) };
    }

    // A preset's target without a palette: a colorless preset lands on white.
    public static FixtureModifier PresetTarget(PresetValues fromPreset)
    {
        return OpenTarget(fromPreset, null, 0);
    }

    // A zone's darkened state: a copy of the look's values, if any, with intensity zero.
    public static FixtureModifier DarkTarget(FixtureModifier look)
    {
        // Copying leaves the look's target unchanged when the zone goes dark.
        FixtureModifier target = look != null ? new FixtureModifier(look) : new FixtureModifier();
        target.Intensity = 0;
        return target;
    }

    // A preset without an intensity, or no preset at all, lands at full intensity. A preset without a
    // color takes the palette stop for the fixture's index, or white when there is no palette.
    private static FixtureModifier OpenTarget(PresetValues fromPreset, ColorPalette palette, int fixtureIndex)
    {
        FixtureModifier target = fromPreset != null ? new FixtureModifier(fromPreset.Modifier) : new FixtureModifier { Intensity = 1 };
        bool presetHasColor = fromPreset?.HasColor ?? false;
        // A preset that sets no intensity would keep whatever its modifier holds, so full
        // intensity is forced; only a preset's own intensity survives.
        if (fromPreset is not null && !fromPreset.HasIntensity)
            target.Intensity = 1;
        if (!presetHasColor)
        {
            int stopCount = palette?.Stops.Count ?? 0;
            // Math.Abs keeps a negative index in range, so index -1 with 4 stops picks stop 1 and
            // index 5 picks stop 1 too; the stop count guard keeps an empty palette from dividing
            // by zero.
            ColorPaletteStop stop = stopCount > 0 ? palette!.GetStop(Math.Abs(fixtureIndex) % stopCount) : null;
            if (stop != null)
            {
                ColorModifier color = stop.ToColorModifier();
                target.Red = color.Red;
                target.Green = color.Green;
                target.Blue = color.Blue;
                target.White = color.White;
                target.Amber = color.Amber;
                target.UltraViolet = color.UltraViolet;
            }
            else
            {
                // White is only red, green and blue at full; amber, white and ultraviolet keep the
                // preset modifier's values, or the defaults when there is no preset.
                target.Red = 1;
                target.Green = 1;
                target.Blue = 1;
            }
        }
        return target;
    }

    // The parameters an effect runs with while a look is applied: the effect's own, with the look's
    // values overriding same-named ones.
    public static Dictionary<string, double> EffectParameters(Effect effect, MusicLook look)
    {
        // Copying keeps the look's overrides out of the effect's own dictionary.
        Dictionary<string, double> parameters = new Dictionary<string, double>(effect.Parameters);
        if (look.Background.HasValue)
            parameters["background"] = look.Background.Value;
        if (look.EnergyToSpeed.HasValue)
            parameters["energyToSpeed"] = look.EnergyToSpeed.Value;
        if (look.EnergyToAmount.HasValue)
            parameters["energyToAmount"] = look.EnergyToAmount.Value;
        return parameters;
    }

    // The name shown for whatever a zone is organized with while playing.
    public static string Describe(MusicLook look, string effectName, string presetName)
    {
        // The look's name wins over the effect's and the preset's; the fallback text only says
        // whether color comes from a palette.
        return look.Name ?? effectName ?? presetName ?? (look.PaletteFromGroup || look.PaletteCode != null ? "Palette color" : "White");
    }
}

// A preset's manual values, and whether they set an intensity or a color.
public sealed record PresetValues(FixtureModifier Modifier, bool HasIntensity, bool HasColor);
