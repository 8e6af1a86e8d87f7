/*
 * Synchronisation modes, passed to StageData with Timestamp as the default.
 */
namespace JalneTec.WelvaLio.Contract
{
    public enum SyncModes
    {
        Manual,
        RepeatUniverseId,
        Timestamp,
    }
}
