/*
 * Lists the parts a backup can contain; values count from 0 in declaration order, so inserting one
 * renumbers later parts.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The parts a backup file holds.</summary>
    public enum BackupParts
    {
        Configs,
        CueContent,
        CueFiles,
        CueItems,
        Cues,
        Database,
        Ids,
        Images,
        Logs,
        Preset,
        Presets,
        SoundContent,
        SoundItems,
        Sounds,
        Timelines,
        VisualizerConfig
    }
}
