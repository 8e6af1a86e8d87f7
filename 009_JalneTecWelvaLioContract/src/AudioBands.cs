/*
 * Seven band values, Bass through Full, numbered zero to six.
 */
namespace JalneTec.WelvaLio.Contract;

public enum AudioBands
{
    Bass,
    LowMid,
    Mid,
    HighMid,
    Treble,
    Air,
    Full
}
