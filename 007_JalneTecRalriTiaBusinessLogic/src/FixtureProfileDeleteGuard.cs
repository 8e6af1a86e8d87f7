using JalneTec.RalriTia.BusinessObject;
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.BusinessLogic;

/// <summary>
/// Decides whether a fixture profile may be deleted, and says why not in words.
/// </summary>
public static class FixtureProfileDeleteGuard
{
    /// <summary>How many fixture names are listed before the rest become a count.</summary>
    public const int ListedFixtureLimit = 10;

    /// <summary>
    /// Throws if the profile cannot be deleted: when it is a plugin profile, or when fixtures
    /// still use it.
    /// </summary>
    /// <param name="fixtureProfileId">A negative id belongs to a plugin profile.</param>
    /// <param name="fixtureCodes">The fixtures which use the profile, as named to the user.</param>
    public static void EnsureCanDelete(int fixtureProfileId, IReadOnlyList<string> fixtureCodes)
    {
        // The negative id check comes first, so a plugin profile is refused even when no fixture
        // uses it.
        if (fixtureProfileId < 0)
        {
            throw new UserFacingException(
                "Plugin profiles are provided by the loaded plugin and cannot be deleted.");
        }
        if (fixtureCodes.Count == 0)
        {
            return;
        }
        // Empty codes are left out of the list but still counted in the total, so the count can be
        // larger than the names shown.
        var named = fixtureCodes.Where(code => !string.IsNullOrEmpty(code)).ToList();
        // With 13 named fixtures, the first 10 are listed followed by "and 3 more".
        var listed = named.Count <= ListedFixtureLimit
            ? string.Join(", ", named)
            : $"{string.Join(", ", named.Take(ListedFixtureLimit))}, and {named.Count - ListedFixtureLimit} more";
        var word = fixtureCodes.Count == 1 ? "fixture" : "fixtures";
        throw new UserFacingException(
            $"This profile is used by {fixtureCodes.Count} {word} ({listed}). Reassign or delete those fixtures first.");
    }
}
