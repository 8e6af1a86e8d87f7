namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// A full-rig Music Mode show: one palette group drives every fixture, and each zone
/// runs one of its looks. Brightness is a 0..1 master.
/// </summary>
public class MusicShow : DataEntity, IHasCode
{
    /// <summary>Crossfade length when a show doesn't say.</summary>
    public const int DefaultCrossfadeMS = 2000;
    /// <summary>Longest crossfade accepted.</summary>
    public const int MaxCrossfadeMS = 30_000;

    public int MusicShowId { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Looks with PaletteFromGroup set take their palette from this group.
    /// </summary>
    public string PaletteGroupCode { get; set; }
    /// <summary>Crossfade length in milliseconds.</summary>
    public int CrossfadeMS { get; set; } = DefaultCrossfadeMS;
    /// <summary>
    /// HasDefaultStyle compares with ==, so a Brightness computed to 0.9999 counts as non-default.
    /// </summary>
    public double Brightness { get; set; } = 1;
    /// <summary>
    /// 0..1 audio style lever.
    /// </summary>
    public double Excitement { get; set; }
    /// <summary>
    /// 0..1 audio style lever.
    /// </summary>
    public double Background { get; set; }

    /// <summary>
    /// Starts empty, never null unless replaced.
    /// </summary>
    public List<MusicZone> Zones { get; set; } = new();

    /// <summary>
    /// True when brightness is full and no style lever is set.
    /// </summary>
    public bool HasDefaultStyle => Brightness == 1 && Excitement == 0 && Background == 0;
}
