using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Keeps an unconfirmed Main Unit address out of a file about to be written to disk,
/// writing the confirmed address in its place.
/// </summary>
public static class VerifiedMainUnitAddress
{
    /// <summary>
    /// The JSON property carrying the Main Unit address.
    /// </summary>
    public const string PropertyName = "MainUnitAddress";

    /// <summary>
    /// Whether the live address differs from the confirmed one. An empty live
    /// address never counts as unverified.
    /// </summary>
    /// <param name="inMemory">The app's live Main Unit address.</param>
    /// <param name="verified">The confirmed Main Unit address.</param>
    /// <returns>True when <paramref name="inMemory"/> is unconfirmed.</returns>
    public static bool IsUnverified(string inMemory, string verified)
        => !string.IsNullOrEmpty(inMemory) && !string.Equals(inMemory, verified, StringComparison.Ordinal);

    /// <summary>
    /// Writes the confirmed address into the document's
    /// <see cref="PropertyName"/> when an unconfirmed change exists, and
    /// returns the document untouched otherwise.
    /// </summary>
    /// <param name="json">The serialized file body about to be written to disk.</param>
    /// <param name="inMemory">The app's live Main Unit address.</param>
    /// <param name="verified">The confirmed Main Unit address.</param>
    /// <returns>
    /// <paramref name="json"/> unchanged when <paramref name="inMemory"/> is
    /// not unverified, otherwise the indented document with the confirmed
    /// address (or null when there is none) in its place.
    /// </returns>
    public static string ForFile(string json, string inMemory, string verified)
    {
        // When the live address is confirmed or empty, the input text is returned as is,
        // formatting untouched.
        if (!IsUnverified(inMemory, verified))
            return json;

        // The root must be a JSON object or parsing throws. The rewritten output is re-indented,
        // so its layout may differ from the input.
        var document = JObject.Parse(json);
        // With no confirmed address the property is written as JSON null. The indexer adds the
        // property if it is absent.
        document[PropertyName] = string.IsNullOrEmpty(verified)
            ? JValue.CreateNull()
            : new JValue(verified);
        return document.ToString(Formatting.Indented);
    }
}
