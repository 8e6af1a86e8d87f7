/*
 * Backup kinds with implicit values from 0, making None the default of the type.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a backup holds.</summary>
    public enum BackupTypes
    {
        None,
        Automatic,
        CapturedActs,
        Cue,
        DatabaseOnly,
        Full,
        Preset,
        Sound,
        SoundLibrary,
        Timelines
    }
}
