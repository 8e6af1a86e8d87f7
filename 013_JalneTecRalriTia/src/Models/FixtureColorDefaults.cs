using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// The rule that decides whether raising a fixture's dimmer shows light.
/// </summary>
public static class FixtureColorDefaults {
    /// <summary>
    /// Give a colour-capable fixture a visible colour when its dimmer comes up and it has none.
    /// <para>
    /// When the dimmer has just been raised above its previous level and the modifier has no colour at all,
    /// seed full red, green and blue, so the fixture comes up white instead of dark.  Returns whether the
    /// modifier was changed.
    /// </para>
    /// </summary>
    public static bool EnsureVisibleColor(
        FixtureModifier modifier,
        bool fixtureHasColor,
        double previousIntensity) {
        // Only on a strict raise of the dimmer to a level above zero.
        if (!fixtureHasColor || modifier.Intensity <= 0d || modifier.Intensity <= previousIntensity)
            return false;

        // A colour already set is never overruled.
        if (modifier.Red > 0d || modifier.Green > 0d || modifier.Blue > 0d ||
            modifier.White > 0d || modifier.WarmWhite > 0d || modifier.CoolWhite > 0d ||
            modifier.Amber > 0d || modifier.UltraViolet > 0d)
            return false;

        // Full red, green and blue is what makes the fixture come up white; the other channels
        // stay at zero.
        modifier.Red = 1d;
        modifier.Green = 1d;
        modifier.Blue = 1d;
        // Example: with previous 0.2, intensity 0.5 and every colour at zero, RGB become 1 and
        // true is returned; with intensity 0.2 or lower nothing changes.
        return true;
    }
}
