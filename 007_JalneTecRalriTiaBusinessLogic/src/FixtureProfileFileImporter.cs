/*
 * Chooses a fixture profile importer by file extension, matched case-insensitively, and passes the
 * logger and file name through. The JSON branch first checks that the file is a profile at all.
 * Errors already meant for the user are rethrown unchanged. Argument, invalid data, invalid
 * operation and format errors from any importer are wrapped in a UserFacingException that keeps
 * the message and the original exception, and other exception types pass through unwrapped.
 */
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;
using System;
using System.IO;

namespace JalneTec.RalriTia.BusinessLogic;

/// <summary>
/// Picks the right importer for a fixture profile file, by its extension, and turns the
/// importers' errors into exceptions which can be shown to the user.
/// </summary>
public static class FixtureProfileFileImporter
{
    public static FixtureProfile Parse(ILogger log, string filename)
    {
        try
        {
            // GetExtension includes the dot. A name without an extension yields an empty string,
            // which matches no branch and reaches the unsupported-file message.
            var extension = Path.GetExtension(filename);
            if (extension.Equals(".ssl2", StringComparison.OrdinalIgnoreCase))
            {
                return DaslightImporter.ImportFixtureProfile(log, filename);
            }
            if (extension.Equals(".gdtf", StringComparison.OrdinalIgnoreCase))
            {
                return GdtfImporter.ImportFixtureProfile(log, filename);
            }
            if (extension.Equals(".d4", StringComparison.OrdinalIgnoreCase))
            {
                return D4Importer.ImportFixtureProfile(log, filename);
            }
            if (extension.Equals(".json", StringComparison.OrdinalIgnoreCase))
            {
                if (!JsonProfileImporter.IsJsonProfile(filename))
                {
                    throw new UserFacingException(
                        "This JSON file is not a fixture profile. Use a Lightkey, Daslight, GDTF, Avolites, or DMX Core JSON profile file.");
                }
                return JsonProfileImporter.ImportFixtureProfile(log, filename);
            }
            if (extension.Equals(".lightkeyfxt", StringComparison.OrdinalIgnoreCase))
            {
                return LightkeyImporter.ImportFixtureProfile(log, filename);
            }
            throw new UserFacingException(
                "Unsupported fixture profile file. Use Lightkey (.lightkeyfxt), Daslight (.ssl2), GDTF (.gdtf), Avolites (.d4), or DMX Core JSON (.json).");
        }
        catch (UserFacingException)
        {
            // The messages thrown above, and any UserFacingException from the importers, leave
            // unchanged instead of being wrapped again.
            throw;
        }
        catch (ArgumentException ex)
        {
            // This also catches ArgumentOutOfRangeException, which the Daslight importer throws
            // for unsupported versions and types.
            throw new UserFacingException(ex.Message, ex);
        }
        catch (InvalidDataException ex)
        {
            throw new UserFacingException(ex.Message, ex);
        }
        catch (InvalidOperationException ex)
        {
            // XmlSerializer reports malformed XML with InvalidOperationException, so Daslight
            // parse failures reach the user through this branch.
            throw new UserFacingException(ex.Message, ex);
        }
        catch (FormatException ex)
        {
            throw new UserFacingException(ex.Message, ex);
        }
    }
}
