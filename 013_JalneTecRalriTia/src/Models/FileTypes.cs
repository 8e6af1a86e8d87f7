namespace JalneTec.RalriTia.Models;

/// <summary>Kinds of media file a timeline event plays.</summary>
public enum FileTypes
{
    CueFile,
    SoundFile,
}
