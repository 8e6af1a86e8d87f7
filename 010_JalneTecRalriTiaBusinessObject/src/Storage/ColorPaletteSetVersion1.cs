using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Storage form of a set of color palettes and palette groups, as the bundled demo palettes are written.
/// </summary>
public class ColorPaletteSetVersion1
{
    public List<ColorPalette> Palettes { get; set; }

    public List<ColorPaletteGroup> Groups { get; set; }

    public static ColorPaletteSetVersion1 Parse(string json) => JsonConvert.DeserializeObject<ColorPaletteSetVersion1>(json);

    public List<ColorPalette> GetPalettes() => Palettes ?? new();

    public List<ColorPaletteGroup> GetGroups() => Groups ?? new();
}
