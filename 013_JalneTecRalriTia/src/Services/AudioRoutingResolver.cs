using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Turns the stored audio routing text of a sound, or of an entry or step that modifies the sound, into the
/// single routing it resolves to when played. An entry or step that leaves its own routing empty uses that of
/// the sound.
/// </summary>
public static class AudioRoutingResolver
{
    /// <summary>
    /// The canonical text of an audio routing, or null when the text describes no routing. Throws a
    /// <see cref="UserFacingException"/> naming the error when the text is not a valid routing.
    /// </summary>
    public static string Normalize(string text)
    {
        // The parse error text is passed on to the user inside the exception message.
        if (!AudioRouting.TryParse(text, out var routing, out var error))
            throw new UserFacingException($"Audio routing: {error}");

        // A text that parses to no routing gives null, which clears the stored routing.
        return routing?.ToString();
    }

    /// <summary>
    /// The single routing the sound, optionally modified by an entry or step routing override, resolves to
    /// when played. Null when the routing text describes no routing, when not licensed, or when the routing
    /// text is invalid.
    /// </summary>
    /// <param name="eventRouting">The routing text of the entry or step that is playing this sound. When empty
    /// the sound's own routing applies.</param>
    public static AudioRouting Resolve(ILogger log, Sound sound, string eventRouting = null, bool licensed = true)
    {
        // Without a licence no routing applies, and the text is not even parsed.
        if (!licensed)
            return null;

        // A non empty routing on the entry or step overrides the routing set on the sound itself.
        var text = string.IsNullOrWhiteSpace(eventRouting) ? sound.AudioRouting : eventRouting;

        // Only the chosen text is parsed. An invalid override does not fall back to the sound's
        // own routing.
        if (AudioRouting.TryParse(text, out var routing, out var error))
            return routing;

        // An invalid stored routing is logged and played with no routing instead of throwing while
        // the sound plays.
        log.LogWarning("Ignoring the audio routing '{Routing}' of sound {SoundCode}: {Error}",
                       text, sound.Code, error);
        return null;
    }
}
