/*
 * Checks how a preset entry picks its colour. A palette code and stop number, looked up through a
 * caller-supplied function, take precedence over the entry's own colour modifier. An unknown
 * palette code falls back to that modifier. The last test sends an entry through its version-3
 * storage form and JSON, then confirms that scope, excluded categories and the palette binding all
 * come back.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Storage;

namespace RalriTia.Tests.BusinessObject;

public class PresetEntryTests
{
    private static readonly ColorPalette Palette = new()
    {
        Code = "PAL1",
        Stops = [new ColorPaletteStop(1, 0, 0), new ColorPaletteStop(0, 0.5, 1, white: 0.25)],
    };

    /// <summary>
    /// Resolves only the sample palette's code, and every other code yields null, which is how the
    /// fallback test gets an unknown palette.
    /// </summary>
    private static ColorPalette Lookup(string code) => code == Palette.Code ? Palette : null;

    [Fact]
    public void ABoundPaletteStopWinsOverTheStoredColour()
    {
        var entry = new PresetEntry
        {
            ColorModifier = new ColorModifier { Red = 1 },
            ColorPaletteCode = "PAL1",
            ColorPaletteStop = 1,
        };

        // Stop 1 picks the second entry in Stops, so the result is green 0.5, blue 1 and white
        // 0.25, not the stored red of 1.
        var color = entry.ResolveColorModifier(Lookup);

        Assert.Equal((0.0, 0.5, 1.0, 0.25), (color.Red, color.Green, color.Blue, color.White));
    }

    [Fact]
    public void AnUnknownPaletteFallsBackToTheStoredColourAndNoColourStaysNull()
    {
        var own = new ColorModifier { Green = 1 };

        Assert.Same(own, new PresetEntry { ColorModifier = own, ColorPaletteCode = "GONE" }.ResolveColorModifier(Lookup));
        Assert.Null(new PresetEntry().ResolveColorModifier(Lookup));
    }

    [Fact]
    public void ThePaletteBindingSurvivesTheStorageForm()
    {
        var entry = new PresetEntry
        {
            ScopeType = PresetScopeType.Zone,
            ScopeCode = "Z1",
            ExcludeCategories = ModifierCategory.Intensity | ModifierCategory.Effect,
            ColorPaletteCode = "PAL1",
            ColorPaletteStop = 1,
        };

        var stored = Newtonsoft.Json.JsonConvert.SerializeObject(new PresetEntryVersion3(entry));
        var read = Newtonsoft.Json.JsonConvert.DeserializeObject<PresetEntryVersion3>(stored)!.GetPresetEntry();

        Assert.Equal(PresetScopeType.Zone, read.ScopeType);
        Assert.Equal(ModifierCategory.Intensity | ModifierCategory.Effect, read.ExcludeCategories);
        // The entry has no colour modifier of its own, so a green of 0.5 can only come from the
        // palette stop after the round trip.
        Assert.Equal(0.5, read.ResolveColorModifier(Lookup).Green);
    }
}
