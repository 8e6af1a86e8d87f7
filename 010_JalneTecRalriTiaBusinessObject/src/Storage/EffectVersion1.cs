/*
 * Holds a stored effect and rebuilds an Effect from it through GetEffect, carrying code, name,
 * generator and palette code across unchanged.
 */
namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Storage form of an effect, as the bundled demo effects are written.
/// </summary>
public class EffectVersion1
{
    public string Code { get; set; }

    public string Name { get; set; }

    public EffectGenerator.GeneratorType Generator { get; set; }

    public string? PaletteCode { get; set; }

    public List<string> Colors { get; set; }

    public Dictionary<string, double> Parameters { get; set; }

    public Effect GetEffect()
    {
        // A null Colors or Parameters becomes an empty collection. Non-null ones are handed over
        // as the same instances.
        return new Effect
        {
            Code = Code,
            Name = Name,
            Generator = Generator,
            PaletteCode = PaletteCode,
            Colors = Colors ?? new(),
            Parameters = Parameters ?? new()
        };
    }
}
