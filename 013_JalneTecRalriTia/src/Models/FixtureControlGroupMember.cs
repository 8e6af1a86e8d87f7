using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// One fixture on a control-group page, resolved down to what a push can actually drive.
/// </summary>
public sealed class FixtureControlGroupMember {
    public required int InstanceId { get; init; }
    public required FixtureModifier Modifier { get; init; }
    public bool CanBeDimmed { get; init; }
    public bool HasColor { get; init; }
    public required IReadOnlySet<FixtureFunctions> Functions { get; init; }

    /// <summary>
    /// The ids of the individual functions this fixture declares; only these are moved by a push of
    /// <c>Others</c>.
    /// </summary>
    public required IReadOnlySet<string> FunctionIds { get; init; }

    /// <summary>
    /// Whether this fixture has the channel behind the basic <paramref name="property"/> at all.
    /// </summary>
    public bool Supports(string property) => property switch {
        nameof(FixtureModifier.Intensity) => CanBeDimmed,
        nameof(FixtureModifier.Red) or nameof(FixtureModifier.Green) or nameof(FixtureModifier.Blue) => HasColor,
        nameof(FixtureModifier.Amber) => Functions.Contains(FixtureFunctions.Amber),
        nameof(FixtureModifier.White) => Functions.Contains(FixtureFunctions.White),
        nameof(FixtureModifier.WarmWhite) => Functions.Contains(FixtureFunctions.WarmWhite),
        nameof(FixtureModifier.CoolWhite) => Functions.Contains(FixtureFunctions.CoolWhite),
        nameof(FixtureModifier.UltraViolet) => Functions.Contains(FixtureFunctions.UltraViolet),
        _ => false,
    };

    /// <summary>
    /// Apply <paramref name="property"/> from <paramref name="source"/> to this fixture's modifier, returning
    /// whether anything actually changed.
    /// </summary>
    public bool ApplyFrom(FixtureModifier source, string property, IEnumerable<string> otherIds) {
        // Individual functions live in Others; only the ids this fixture declares move, each on its own.
        if (property == nameof(FixtureModifier.Others)) {
            var changed = false;
            // Each id is checked and copied on its own, so an id the fixture lacks, or one the
            // source has no value for, is skipped and the rest still move.
            foreach (var id in otherIds) {
                if (!FunctionIds.Contains(id))
                    continue;
                var value = source.GetOther(id);
                // Only a real difference counts as a change, so pushing equal values returns false
                // and callers can skip needless updates.
                if (value is not null && Modifier.GetOther(id) != value) {
                    Modifier.Others[id] = value.Value;
                    changed = true;
                }
            }
            return changed;
        }

        // An unsupported channel is left alone rather than written, so a push never sets values on
        // a channel the fixture lacks; unknown names end here too, before GetBasic could throw.
        if (!Supports(property))
            return false;

        var requested = GetBasic(source, property);
        // Exact equality of doubles: a value differing only in its last bits still counts as a
        // change.
        if (GetBasic(Modifier, property) == requested)
            return false;

        SetBasic(Modifier, property, requested);
        return true;
    }

    /// <summary>
    /// Throws on any name outside the basic channels; ApplyFrom only reaches this after Supports
    /// has accepted the name.
    /// </summary>
    private static double GetBasic(FixtureModifier modifier, string property) => property switch {
        nameof(FixtureModifier.Intensity) => modifier.Intensity,
        nameof(FixtureModifier.Red) => modifier.Red,
        nameof(FixtureModifier.Green) => modifier.Green,
        nameof(FixtureModifier.Blue) => modifier.Blue,
        nameof(FixtureModifier.Amber) => modifier.Amber,
        nameof(FixtureModifier.White) => modifier.White,
        nameof(FixtureModifier.WarmWhite) => modifier.WarmWhite,
        nameof(FixtureModifier.CoolWhite) => modifier.CoolWhite,
        nameof(FixtureModifier.UltraViolet) => modifier.UltraViolet,
        _ => throw new ArgumentOutOfRangeException(nameof(property), property, null),
    };

    /// <summary>
    /// An unknown property is silently ignored here, unlike GetBasic, which throws.
    /// </summary>
    private static void SetBasic(FixtureModifier modifier, string property, double value) {
        switch (property) {
            case nameof(FixtureModifier.Intensity): modifier.Intensity = value; break;
            case nameof(FixtureModifier.Red): modifier.Red = value; break;
            case nameof(FixtureModifier.Green): modifier.Green = value; break;
            case nameof(FixtureModifier.Blue): modifier.Blue = value; break;
            case nameof(FixtureModifier.Amber): modifier.Amber = value; break;
            case nameof(FixtureModifier.White): modifier.White = value; break;
            case nameof(FixtureModifier.WarmWhite): modifier.WarmWhite = value; break;
            case nameof(FixtureModifier.CoolWhite): modifier.CoolWhite = value; break;
            case nameof(FixtureModifier.UltraViolet): modifier.UltraViolet = value; break;
        }
    }
}
