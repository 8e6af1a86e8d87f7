/*
 * Shared playback limits and keys: player counts, a shutdown timeout in milliseconds, the cue
 * intensity key and a 10 ms minimum fade length.
 */
#region

using JalneTec.WelvaLio.Contract;

#endregion

namespace JalneTec.WelvaLio;

public struct Consts
{
    public const string FadeCueIntensityKey = "CUE_INTENSITY";
    public const int MaxConcurrentPlayers = 32;
    public const int MaxPlayingSoundPlayers = 64;
    public const int MaxLoadedSoundPlayers = 64;
    public const int TaskShutdownTimeoutMS = 5000;
    public static readonly Milliseconds MinimumFadeDuration = new Milliseconds(10);
}
