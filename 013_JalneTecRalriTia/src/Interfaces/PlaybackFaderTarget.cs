using JalneTec.RalriTia.BusinessObject;
using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.Interfaces
{
    /// <summary>
    /// One playback (subMaster) fader channel, keyed <c>"{TARGET}:{CODE}"</c> (upper-case) so the
    /// web UI can look up its own live level against each row of the shared list.
    /// </summary>
    public sealed record PlaybackFaderTarget(
        ContinuousActionTarget Target,
        int Id,
        string Code,
        string Name,
        double StoredDimmer,
        string Color = null,
        bool HasSound = false)
    {
        /// <summary>
        /// Worked out again on every read, and it throws when Code is null.
        /// </summary>
        public string Key => PlaybackFaderKeys.For(Target, Code);
    }

    /// <summary>
    /// Live playback-fader cache: latest per-<see cref="PlaybackFaderTarget.Key"/> levels
    /// and held values.
    /// </summary>
    public sealed class PlaybackFaderStatus
    {
        /// <summary>
        /// The default dictionaries compare case-sensitively, so keys must come from
        /// PlaybackFaderKeys.For to match PlaybackFaderTarget.Key.
        /// </summary>
        public Dictionary<string, double> Levels { get; set; } = new Dictionary<string, double>();
        public Dictionary<string, double> Held { get; set; } = new Dictionary<string, double>();
    }

    /// <summary>
    /// Code "ab" gives "&lt;TARGET&gt;:AB", where the first part is the enum name in upper case.
    /// </summary>
    public static class PlaybackFaderKeys
    {
        /// <summary>The shared <see cref="PlaybackFaderTarget.Key"/> format.</summary>
        public static string For(ContinuousActionTarget target, string code)
            => target.ToString().ToUpperInvariant() + ":" + code.ToUpperInvariant();
    }
}
