/*
 * Converts a fixture profile to and from its version 1 stored content. The FixtureProfile
 * constructor copies each field and wraps every personality in PersonalityVersion1. Populate
 * writes the fields back onto an existing profile and turns each stored personality back with
 * ToObject. FixtureChannelVersion1 does the same for one channel, including its fallback value.
 */
namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Version 1 storage format of a fixture profile's content (content type "fixtureprofile/1"):
/// everything but the id, external id, manufacturer and name, which have their own columns.
/// </summary>
public class FixtureProfileVersion1
{
    public IList<PersonalityVersion1> Personalities { get; set; }
    public decimal? PanTime { get; set; }
    public decimal? TiltRange { get; set; }
    public decimal? TiltCenter { get; set; }
    public string Comments { get; set; }
    public decimal? TiltTime { get; set; }
    public decimal? BeamSpread { get; set; }
    public decimal? PanRange { get; set; }
    public FixtureType? FixtureType { get; set; }
    public FixtureBeams Beams { get; set; }
    public DimmerCurve DimmerCurve { get; set; }
    public int? LightKeyBeamShape { get; set; }
    public int? LightKeyType { get; set; }
    public int? LightKeyBeamType { get; set; }
    public int? LightKeyColorMergeMode { get; set; }
    public int? LightKeyIntensityMergeMode { get; set; }

    public FixtureProfileVersion1()
    {
        //Deseralize Constructor
    }

    public FixtureProfileVersion1(FixtureProfile source)
    {
        // When the source has no personality list, an empty one is stored, so the stored content
        // always carries a list.
        Personalities = source.Personalities?.Select(p => new PersonalityVersion1(p)).ToList() ?? new List<PersonalityVersion1>();
        PanTime = source.PanTime;
        TiltRange = source.TiltRange;
        TiltCenter = source.TiltCenter;
        Comments = source.Comments;
        TiltTime = source.TiltTime;
        BeamSpread = source.BeamSpread;
        PanRange = source.PanRange;
        FixtureType = source.FixtureType;
        Beams = source.Beams;
        DimmerCurve = source.DimmerCurve;
        LightKeyBeamShape = source.LightKeyBeamShape;
        LightKeyType = source.LightKeyType;
        LightKeyBeamType = source.LightKeyBeamType;
        LightKeyColorMergeMode = source.LightKeyColorMergeMode;
        LightKeyIntensityMergeMode = source.LightKeyIntensityMergeMode;
    }

    /// <summary>
    /// Populate overwrites every listed field on the target, nulls included, so anything the target
    /// held before in those fields is replaced. Only Personalities is defaulted: when it is null,
    /// the target gets an empty list.
    /// </summary>
    public void Populate(FixtureProfile target)
    {
        target.Personalities = Personalities?.Select(p => p.ToObject()).ToList() ?? new List<Personality>();
        target.PanTime = PanTime;
        target.TiltRange = TiltRange;
        target.TiltCenter = TiltCenter;
        target.Comments = Comments;
        target.TiltTime = TiltTime;
        target.BeamSpread = BeamSpread;
        target.PanRange = PanRange;
        target.FixtureType = FixtureType;
        target.Beams = Beams;
        target.DimmerCurve = DimmerCurve;
        target.LightKeyBeamShape = LightKeyBeamShape;
        target.LightKeyType = LightKeyType;
        target.LightKeyBeamType = LightKeyBeamType;
        target.LightKeyColorMergeMode = LightKeyColorMergeMode;
        target.LightKeyIntensityMergeMode = LightKeyIntensityMergeMode;
    }
}

/// <summary>
/// Version 1 storage format of one channel of a personality.
/// </summary>
public class FixtureChannelVersion1
{
    public string Name { get; set; }
    public int Channel { get; set; }
    public List<FixtureChannelRangeInt> Ranges { get; set; }
    public byte? FallbackValue { get; set; }

    public FixtureChannelVersion1()
    {
        //Deseralize Constructor
    }

    /// <summary>
    /// Builds the stored form of one channel from the live channel.
    /// </summary>
    public FixtureChannelVersion1(FixtureChannel source)
    {
        Name = source.Name;
        Channel = source.Channel;
        // Ranges is assigned as the same list, and ToObject passes it on the same way. The live
        // channel, this record and the rebuilt channel can therefore all share one list.
        Ranges = source.Ranges;
        FallbackValue = source.FallbackValue;
    }

    /// <summary>
    /// Rebuilds the live channel, carrying FallbackValue across.
    /// </summary>
    public FixtureChannel ToObject() => new FixtureChannel { Name = Name, Channel = Channel, Ranges = Ranges, FallbackValue = FallbackValue };
}
