using JalneTec.RalriTia.BusinessObject;
using System.Collections.Generic;

namespace JalneTec.RalriTia.BusinessLogic;

/// <summary>
/// Every problem found in one profile, so a file which needs fixing in several places is
/// fixed in one pass instead of one problem per import.
/// </summary>
public class FixtureProfileValidationException : UserFacingException
{
    public IReadOnlyList<string> Errors { get; }

    public FixtureProfileValidationException(IReadOnlyList<string> errors)
        : base(BuildMessage(errors))
    {
        Errors = errors;
    }

    private static string BuildMessage(IReadOnlyList<string> errors)
    {
        // A single problem is shown on its own, with no count or list around it.
        if (errors.Count == 1)
        {
            return errors[0];
        }
        // With two or more problems, each one goes on its own line under a heading that gives the
        // count.
        return $"The profile file has {errors.Count} problems:\n- " + string.Join("\n- ", errors);
    }
}
