using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Pairing rules for holding trigger releases through rig reloads.
/// </summary>
public static class HeldTriggerRelease
{
    /// <summary>
    /// True when a rebuilt trigger may inherit the releases the deleted one still
    /// owns: a replacement really exists and its action releases exactly what the
    /// deleted trigger did. A null replacement never inherits: the old release
    /// must stay held.
    /// </summary>
    public static bool CanInherit(InputTrigger old, InputTrigger? replacement)
        => replacement != null && (replacement.Action?.ReleasesSameAs(old.Action) ?? false);
}
