/*
 * Turns one custom menu page into fader strips. Resolve first builds case-insensitive code lookups
 * for fixtures, control values, zones and playback targets. It then walks the page's items in
 * order and sorts each one into either a FaderStrip or a skipped entry tagged with its index and a
 * reason. Plain, NameOr and ColorWord fill in the shared strip fields.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// What a fader page shows: the slider items among a page's items that carry a continuous action.  Any other
/// item, and a slider whose target can't be resolved, is <b>skipped and listed</b> with the reason.
/// </summary>
public static class FaderPageResolver {
    public static FaderPageResolution Resolve(
        CustomMenuItem page,
        IEnumerable<FaderPageFixture> fixtures,
        IEnumerable<ControlValue> controlValues,
        IEnumerable<Zone> zones,
        IEnumerable<PlaybackFaderTarget>? playbackTargets = null) {
        var result = new FaderPageResolution();
        var items = page.SubMenu?.Items;
        // A page with no submenu or no item list gives an empty result, with nothing skipped.
        if (items is null)
            return result;

        // Codes are matched ignoring case, so a slider naming "fx1" finds fixture "FX1".
        var fixtureByCode = ToLookup(fixtures, x => x.Code);
        var valueByCode = ToLookup(controlValues, x => x.Code);
        var zoneByCode = ToLookup(zones, x => x.Code);
        // Playback targets are keyed first by target and then by code, so a preset and a cue that
        // share a code stay apart.
        var playbackByTarget = (playbackTargets ?? []).GroupBy(x => x.Target).ToDictionary(g => g.Key, g => ToLookup(g, x => x.Code));

        // The loop index is stored on every strip and skip, which keeps the results tied to the
        // item's position on the page.
        for (var i = 0; i < items.Count; i++) {
            var item = items[i];

            // A slider that has no continuous action is skipped with the same reason as a
            // non-slider item.
            if (item.Type != CustomMenuItemTypes.Slider || item.Continuous is null) {
                result.Skipped.Add((i, $"not a slider ({item.Type})"));
                continue;
            }

            var continuous = item.Continuous;
            var subject = continuous.TargetCode;
            string? skip = null;
            FaderStrip? strip = null;

            switch (continuous.Target) {
                case ContinuousActionTarget.FixtureIntensity:
                case ContinuousActionTarget.FixtureRed:
                case ContinuousActionTarget.FixtureGreen:
                case ContinuousActionTarget.FixtureBlue: {
                    // Only the intensity target needs a dimmer, and only it reports HasColor. The
                    // red, green and blue targets produce FixtureColor strips that leave HasColor
                    // false.
                    var dimmer = continuous.Target == ContinuousActionTarget.FixtureIntensity;
                    // A null code still reaches the message, where it interpolates as empty text.
                    if (subject is null || !fixtureByCode.TryGetValue(subject, out var fixture))
                        skip = $"fixture {subject} not found";
                    else if (!fixture.Enabled)
                        skip = $"fixture {subject} is disabled";
                    else if (dimmer && !fixture.CanBeDimmed)
                        skip = $"fixture {subject} has no dimmer";
                    else
                        strip = new FaderStrip {
                            ItemIndex = i,
                            Kind = dimmer ? FaderStripKinds.Fixture : FaderStripKinds.FixtureColor,
                            Name = NameOr(item, fixture.Name),
                            Color = item.Background,
                            Continuous = continuous,
                            FixtureInstanceId = fixture.FixtureInstanceId,
                            FixtureCode = fixture.Code,
                            HasColor = dimmer && fixture.HasColor,
                        };
                    break;
                }

                // A control value resolves only if it exists, is enabled and is of the Level kind.
                case ContinuousActionTarget.ControlValueLevel: {
                    if (subject is null || !valueByCode.TryGetValue(subject, out var cv))
                        skip = $"Control Value {subject} not found";
                    else if (!cv.Enabled)
                        skip = $"Control Value {subject} is disabled";
                    else if (cv.Kind != ControlValueKinds.Level)
                        skip = $"Control Value {subject} is not a Level ({cv.Kind})";
                    else
                        strip = Plain(i, item, FaderStripKinds.ControlValue, cv.Name);
                    break;
                }

                // A zone needs only to exist; nothing about its state is checked.
                case ContinuousActionTarget.ZoneFixtureIntensity: {
                    if (subject is null || !zoneByCode.TryGetValue(subject, out var zone))
                        skip = $"zone {subject} not found";
                    else
                        strip = Plain(i, item, FaderStripKinds.Zone, zone.Name);
                    break;
                }

                case ContinuousActionTarget.ZoneFixtureRed:
                case ContinuousActionTarget.ZoneFixtureGreen:
                case ContinuousActionTarget.ZoneFixtureBlue:
                // The name combines the zone and the channel, for example zone "Stage" with
                // ZoneFixtureBlue gives "Stage blue". ZoneFixtureColorIntensity gets the word
                // "white".
                case ContinuousActionTarget.ZoneFixtureColorIntensity: {
                    if (subject is null || !zoneByCode.TryGetValue(subject, out var zone))
                        skip = $"zone {subject} not found";
                    else
                        strip = Plain(i, item, FaderStripKinds.Color, $"{zone.Name} {ColorWord(continuous.Target)}");
                    break;
                }

                // White needs no dimmer check, and since it goes through Plain, the strip carries
                // no fixture id or code.
                case ContinuousActionTarget.FixtureWhite: {
                    if (subject is null || !fixtureByCode.TryGetValue(subject, out var fixture))
                        skip = $"fixture {subject} not found";
                    else if (!fixture.Enabled)
                        skip = $"fixture {subject} is disabled";
                    else
                        strip = Plain(i, item, FaderStripKinds.Color, $"{fixture.Name} white");
                    break;
                }

                // The master and volume strips name no subject, so they always resolve.
                case ContinuousActionTarget.Intensity:
                    strip = Plain(i, item, FaderStripKinds.Master, "Master");
                    break;

                case ContinuousActionTarget.Volume:
                    strip = Plain(i, item, FaderStripKinds.AudioVolume, "Volume");
                    break;

                case ContinuousActionTarget.Preset:
                case ContinuousActionTarget.Cue:
                case ContinuousActionTarget.AudioVolume: {
                    // AudioVolume falls to the default arm and becomes a Sound strip.
                    var (kind, word) = continuous.Target switch {
                        ContinuousActionTarget.Preset => (FaderStripKinds.Preset, "preset"),
                        ContinuousActionTarget.Cue => (FaderStripKinds.Cue, "cue"),
                        _ => (FaderStripKinds.Sound, "sound"),
                    };
                    // The lookup fails if no playback of this target type was supplied at all, as
                    // well as when the code is absent.
                    if (subject is null
                        || !playbackByTarget.TryGetValue(continuous.Target, out var byCode)
                        || !byCode.TryGetValue(subject, out var playback)) {
                        skip = $"{word} {subject} not found";
                    } else {
                        strip = new FaderStrip {
                            ItemIndex = i,
                            Kind = kind,
                            Name = NameOr(item, playback.Name),
                            Color = item.Background,
                            Continuous = continuous,
                            PlaybackColor = playback.Color,
                            HasSound = playback.HasSound,
                        };
                    }
                    break;
                }

                // Any target not listed above is skipped with its target named.
                default:
                    skip = $"target {continuous.Target} is not a fader";
                    break;
            }

            // The fallback reason "unknown" is used only if a case sets neither a strip nor a
            // reason.
            if (strip is not null)
                result.Strips.Add(strip);
            else
                result.Skipped.Add((i, skip ?? "unknown"));
        }

        return result;
    }

    /// <summary>
    /// Builds a strip with only the common fields, taking the action from the item itself. Fixture
    /// and playback fields keep their defaults.
    /// </summary>
    private static FaderStrip Plain(int index, CustomMenuItem item, FaderStripKinds kind, string fallbackName)
        => new() { ItemIndex = index, Kind = kind, Name = NameOr(item, fallbackName), Color = item.Background, Continuous = item.Continuous };

    private static string ColorWord(ContinuousActionTarget target)
        => target == ContinuousActionTarget.ZoneFixtureRed ? "red" : target == ContinuousActionTarget.ZoneFixtureGreen ? "green" : target == ContinuousActionTarget.ZoneFixtureBlue ? "blue" : "white";

    /// <summary>
    /// A name that is empty or only whitespace falls back, so an item named "  " on fixture "Spot
    /// 1" shows "Spot 1".
    /// </summary>
    private static string NameOr(CustomMenuItem item, string fallback)
        => string.IsNullOrWhiteSpace(item.Name) ? fallback : item.Name;

    private static Dictionary<string, T> ToLookup<T>(IEnumerable<T> source, Func<T, string> key) {
        var lookup = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
        foreach (var value in source) {
            var code = key(value);
            // Entries with a null or empty code are left out, so they can never be matched.
            if (string.IsNullOrEmpty(code))
                continue;
            // When codes repeat, the first entry is kept and later ones are dropped without
            // notice.
            lookup.TryAdd(code, value);
        }

        return lookup;
    }
}

/// <summary>
/// One slider on the page we CAN resolve, and what it is.  <see cref="ItemIndex"/> is its place in the
/// page's items.
/// </summary>
public class FaderStrip {
    public int ItemIndex { get; init; }

    public FaderStripKinds Kind { get; init; }

    public string Name { get; init; } = string.Empty;
    public string? Color { get; init; }
    public ContinuousAction? Continuous { get; init; }

    /// <summary>Only for kinds that resolved a fixture: the fixture instance it found.</summary>
    public int? FixtureInstanceId { get; init; }
    /// <summary>
    /// Resolve sets this only on Fixture and FixtureColor strips.
    /// </summary>
    public string? FixtureCode { get; init; }
    /// <summary>
    /// True only for an intensity strip whose fixture has colour.
    /// </summary>
    public bool HasColor { get; init; }

    /// <summary>Only for <see cref="FaderStripKinds.Preset"/> / <see cref="FaderStripKinds.Cue"/> / <see cref="FaderStripKinds.Sound"/>.</summary>
    public string? PlaybackColor { get; init; }
    /// <summary>
    /// Copied from the playback target, so it is false for every strip that is not a playback
    /// strip.
    /// </summary>
    public bool HasSound { get; init; }
}
