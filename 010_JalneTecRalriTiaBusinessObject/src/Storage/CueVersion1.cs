/*
 * Copies a cue's stored fields into a flat record for backups. The parameterless constructor
 * serves deserialization, and the Cue constructor fills every property from the live cue.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Storage form of cue metadata, written next to the cue content in backups; the content is
/// referenced by ContentHash.
/// </summary>
public class CueVersion1
{
    public int CueId { get; set; }

    public string Name { get; set; }

    public string Code { get; set; }

    public string Description { get; set; }

    public bool OnlyAdmin { get; set; }

    public bool Bounce { get; set; }

    public double DurationMS { get; set; }

    public List<int> UsedCosmosIds { get; set; }

    public double PeriodMS { get; set; }

    public string ContentHash { get; set; }

    public int SoundLoop { get; set; }

    public int? ChannelStart { get; set; }

    public int? ChannelEnd { get; set; }

    public int? InPointMS { get; set; }

    public int? OutPointMS { get; set; }

    public bool RestartSoundAtLoop { get; set; }

    public CueVersion1()
    {
        // Deserialize Constructor
    }

    public CueVersion1(Cue input)
    {
        CueId = input.CueId;
        Name = input.Name;
        Code = input.Code;
        Description = input.Description;
        OnlyAdmin = input.OnlyAdmin;
        Bounce = input.Bounce;
        // Stores the file's full duration, not the played slice, as a plain double taken from
        // InternalValue. PeriodMS is flattened the same way below.
        DurationMS = input.FileDurationMS.InternalValue;
        // Only the list reference is assigned, so this record and the cue share one list.
        UsedCosmosIds = input.UsedCosmosIds;
        PeriodMS = input.PeriodMS.InternalValue;
        // The hash is the link from this metadata to the cue content stored beside it in the
        // backup.
        ContentHash = input.ContentHash;
        SoundLoop = input.SoundLoop;
        ChannelStart = input.ChannelStart;
        ChannelEnd = input.ChannelEnd;
        InPointMS = input.InPointMS;
        OutPointMS = input.OutPointMS;
        RestartSoundAtLoop = input.RestartSoundAtLoop;
    }
}
