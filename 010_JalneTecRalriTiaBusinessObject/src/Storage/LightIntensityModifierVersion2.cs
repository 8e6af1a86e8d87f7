using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Storage form of an intensity modifier; it holds the single Intensity value.
/// </summary>
public class LightIntensityModifierVersion2
{
    public double Intensity { get; set; }

    /// <summary>
    /// Default constructor retained for deserializer.
    /// </summary>
    public LightIntensityModifierVersion2()
    {
    }

    /// <summary>
    /// Creates a storage model from a runtime LightIntensityModifier.
    /// </summary>
    public LightIntensityModifierVersion2(LightIntensityModifier source)
    {
        this.Intensity = source.Intensity;
    }

    /// <summary>
    /// Returns a new runtime instance each call, so callers may change it freely.
    /// </summary>
    public LightIntensityModifier GetModifier()
    {
        return new LightIntensityModifier
        {
            Intensity = Intensity
        };
    }
}
