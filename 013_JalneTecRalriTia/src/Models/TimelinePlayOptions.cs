using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Per-play overrides for a timeline. A null value keeps the timeline's own setting.
/// </summary>
public class TimelinePlayOptions
{
    public int? FadeInMs { get; set; }
    public int? FadeOutMs { get; set; }
    public int? Loop { get; set; }
    public double? Volume { get; set; }
    public double? DimmerScale { get; set; }
    public int? LayerOverride { get; set; }

    /// <summary>
    /// Takes the fades, loop, volume and dimmer of a trigger action. A fade of zero keeps the
    /// timeline's stored fade.
    /// </summary>
    public static TimelinePlayOptions FromAction(TriggerActionBase action) => new()
    {
        FadeInMs = action.FadeInDurationMS,
        FadeOutMs = action.FadeOutDurationMS,
        Loop = action.Loop,
        Volume = action.Volume,
        DimmerScale = action.DimmerScale,
    };
}
