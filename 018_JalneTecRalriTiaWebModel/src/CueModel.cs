/*
 * Carries a cue for display and editing, inheriting DataEntityModel. Numeric values sit beside
 * preformatted texts, with sound, looping, in and out points, zone, layer and priority settings.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CueModel : DataEntityModel
  {
    public int CueId { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    /// <summary>
    /// BytesText and StoredBytesText are separate strings, and Compressed is a plain flag; nothing
    /// here derives one from another.
    /// </summary>
    public string BytesText { get; set; }
    public string StoredBytesText { get; set; }
    public bool Compressed { get; set; }
    public string DurationText { get; set; }
    public string FileDurationText { get; set; }
    public int? SoundId { get; set; }
    public int SoundLoop { get; set; }
    public string SoundCode { get; set; }
    public string SoundName { get; set; }
    public string SoundText { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Nothing here keeps DurationMS and DurationText, or the other numeric and text pairs, in
    /// step; each one is set on its own.
    /// </summary>
    public double DurationMS { get; set; }
    public double FileDurationMS { get; set; }
    /// <summary>
    /// Starts as an empty list; UsedCosmosIdsText is a separate string.
    /// </summary>
    public List<int> UsedCosmosIds { get; set; } = new List<int>();
    public string UsedCosmosIdsText { get; set; }
    public double PeriodMS { get; set; }
    public string PeriodMSText { get; set; }
    public string FrequencyText { get; set; }
    public bool OnlyAdmin { get; set; }
    public bool Bounce { get; set; }
    public string CueType { get; set; }
    public string CueTypeText { get; set; }
    /// <summary>
    /// The in and out points, like SoundId, ZoneId and Priority, are nullable and stay null unless
    /// set.
    /// </summary>
    public int? InPointMS { get; set; }
    public int? OutPointMS { get; set; }
    public bool RestartSoundAtLoop { get; set; }
    public bool Favorite { get; set; }
    public double SoundVolume { get; set; }
    public double Dimmer { get; set; }
    public int SoundOffsetMS { get; set; }
    public int? ZoneId { get; set; }
    public int PlaybackLayer { get; set; }
    public int? Priority { get; set; }
  }
}
