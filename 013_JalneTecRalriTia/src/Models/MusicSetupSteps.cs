namespace JalneTec.RalriTia.Models;

/// <summary>The steps of the music setup check, in order.</summary>
public enum MusicSetupSteps
{
    AudioInput,
    Level,
    Floor,
    Zones,
    Styles,
}
