using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.FixtureProfiles;

/// <summary>
/// Owns the ExternalId convention: each profile carries an assigned JALNETEC_* identifier, and
/// editing an imported (upstream-provenance) profile gives it a fresh JALNETEC_* id. The
/// convention lives once here so every host that assigns identifiers follows the same rules.
/// </summary>
public static class FixtureProfileExternalIds
{
    /// <summary>Assigned identifier prefix.</summary>
    public const string Prefix = "JALNETEC_";

    /// <summary>Assigns the identifier for a new profile or a profile whose provenance changed.</summary>
    public static string NewId()
    {
        // The "N" format gives 32 hex digits without hyphens, so an id is "JALNETEC_" followed by 32
        // characters.
        return Prefix + Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// Assigns the persisted identifier: a profile with no existing row gets a fresh id; an edit
    /// of a profile that already carries a JALNETEC_* id keeps it. An existing id that is not
    /// JALNETEC_* (imported upstream provenance) is replaced by a fresh JALNETEC_* id, with the
    /// upstream id noted in Comments.
    /// </summary>
    public static void Assign(FixtureProfile value, FixtureProfile? existing, DateTime today)
    {
        if (existing == null) { value.ExternalId = NewId(); return; }
        var current = existing.ExternalId;
        // The prefix check is ordinal and case-sensitive, so an id starting "jalnetec_" counts as
        // foreign and is replaced.
        if (!string.IsNullOrEmpty(current) && current.StartsWith(Prefix, StringComparison.Ordinal))
        {
            // An edit keeps the identifier already stored, ignoring any ExternalId set on the
            // incoming value.
            value.ExternalId = current;
            return;
        }
        value.ExternalId = NewId();
        // An empty existing id gets a note without the "originally" clause.
        var note = string.IsNullOrEmpty(current)
            ? $"Edited in DMX Core on {today:yyyy-MM-dd}."
            : $"Edited in DMX Core on {today:yyyy-MM-dd}; originally {current}.";
        // The note is appended on its own line after trailing whitespace is trimmed, so repeated
        // edits stack one line per change.
        value.Comments = string.IsNullOrWhiteSpace(value.Comments)
            ? note : value.Comments.TrimEnd() + Environment.NewLine + note;
    }
}
