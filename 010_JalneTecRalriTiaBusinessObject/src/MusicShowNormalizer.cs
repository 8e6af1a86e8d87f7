/*
 * Rewrites a MusicShow and its zones, looks and effect presets in place into a canonical shape:
 * text is trimmed or set to null, numbers are clamped into fixed ranges, and null or unusable
 * entries are dropped. Show-level style values go through the MusicStyle clamps, so they are also
 * rounded to two decimals. Zones are gathered into a fresh list that replaces the original,
 * keeping only the first zone for each case-insensitive code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
#nullable enable

namespace JalneTec.RalriTia.BusinessObject;

public static class MusicShowNormalizer
{
    /// <summary>
    /// Inclusive bounds for a zone's mover dwell time: a dwell of 1 becomes 2, and a dwell of 900
    /// becomes 600.
    /// </summary>
    public const double MinMoverDwellSeconds = 2;

    public const double MaxMoverDwellSeconds = 600;

    /// <summary>
    /// Canonicalises a music-show tree in place. Zones with empty or duplicate codes are skipped;
    /// null entries are removed; text and numeric fields are trimmed and clamped.
    /// </summary>
    public static void Normalize(MusicShow show)
    {
        // Code and Name become empty strings rather than null, unlike the optional text fields,
        // which Blank turns to null.
        show.Code = show.Code?.Trim() ?? string.Empty;
        show.Name = show.Name?.Trim() ?? string.Empty;
        show.Description = Blank(show.Description);
        show.PaletteGroupCode = Blank(show.PaletteGroupCode);
        show.CrossfadeMS = Math.Clamp(show.CrossfadeMS, 0, MusicShow.MaxCrossfadeMS);
        show.Brightness = MusicStyle.ClampBrightness(show.Brightness);
        show.Excitement = MusicStyle.ClampExcitement(show.Excitement);
        show.Background = MusicStyle.ClampBackground(show.Background);

        // The comparison ignores case, so "a1" arriving after "A1" counts as a duplicate and only
        // the first of the two zones is kept.
        HashSet<string> seen = new(StringComparer.OrdinalIgnoreCase);
        List<MusicZone> kept = [];
        foreach (MusicZone zone in show.Zones ?? [])
        {
            if (zone == null)
                continue;
            zone.ZoneCode = zone.ZoneCode?.Trim() ?? string.Empty;
            if (zone.ZoneCode.Length == 0 || !seen.Add(zone.ZoneCode))
                continue;

            zone.Looks = (zone.Looks ?? []).Where(x => x != null).ToList();
            foreach (MusicLook look in zone.Looks)
            {
                look.Name = Blank(look.Name);
                look.PresetCode = Blank(look.PresetCode);
                look.EffectCode = Blank(look.EffectCode);
                look.PaletteCode = Blank(look.PaletteCode);
                look.Brightness = Clamp01(look.Brightness);
                // Optional look values stay null when unset, and only values that are present get
                // clamped.
                look.Background = look.Background == null ? null : Clamp01(look.Background.Value);
                look.EnergyToSpeed = look.EnergyToSpeed == null ? null : Clamp01(look.EnergyToSpeed.Value);
                look.EnergyToAmount = look.EnergyToAmount == null ? null : Clamp01(look.EnergyToAmount.Value);
            }
            zone.EffectPresets = (zone.EffectPresets ?? []).Where(x => x != null).ToList();
            foreach (MusicEffectPreset preset in zone.EffectPresets)
                preset.PresetCode = Blank(preset.PresetCode);
            zone.MoverPresetCodes = (zone.MoverPresetCodes ?? [])
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => x.Trim()).ToList();
            // A NaN or infinite dwell falls back to 16 seconds instead of one of the bounds.
            zone.MoverDwellSeconds = double.IsFinite(zone.MoverDwellSeconds)
                ? Math.Clamp(zone.MoverDwellSeconds, MinMoverDwellSeconds, MaxMoverDwellSeconds)
                : 16;
            kept.Add(zone);
        }
        show.Zones = kept;
    }

    private static string? Blank(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    /// <summary>
    /// Non-finite input gives 0, 1.4 gives 1, and -0.2 gives 0.
    /// </summary>
    private static double Clamp01(double value) => double.IsFinite(value) ? Math.Clamp(value, 0, 1) : 0;
}
