using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Services.LinkedUnits
{
    /// <summary>
    /// Wire form of a <see cref="ControlValueStatus"/> carrying <see cref="Origins"/>, so a secondary unit
    /// can localize the contributors.
    /// </summary>
    public sealed class LinkedUnitControlValueStatus
    {
        public string Code { get; set; } = string.Empty;
        public string Kind { get; set; } = string.Empty;
        public double Value { get; set; }
        public int? ChoiceIndex { get; set; }
        public string? ChoiceName { get; set; }
        public int? Number { get; set; }
        public bool? Muted { get; set; }
        public bool HasValue { get; set; }
        public List<string> Origins { get; set; } = new();

        /// <summary>
        /// Origins are copied so the wire object does not share the status's list.
        /// </summary>
        public static LinkedUnitControlValueStatus From(ControlValueStatus status) => new()
        {
            Code = status.Code,
            Kind = status.Kind,
            Value = status.Value,
            ChoiceIndex = status.ChoiceIndex,
            ChoiceName = status.ChoiceName,
            Number = status.Number,
            Muted = status.Muted,
            HasValue = status.HasValue,
            Origins = [.. status.Origins]
        };

        /// <param name="ownUnitToken">
        /// Contributions tagged with this unit's token come out without the suffix.
        /// </param>
        public ControlValueStatus ToStatus(string ownUnitToken) => new()
        {
            Code = Code,
            Kind = Kind,
            Value = Value,
            ChoiceIndex = ChoiceIndex,
            ChoiceName = ChoiceName,
            Number = Number,
            Muted = Muted,
            HasValue = HasValue,
            Origins = LinkedControlValueOrigin.Localize(Origins, ownUnitToken)
        };
    }

    /// <summary>
    /// What a linked secondary unit sends when its own control state changes: the values of every
    /// function whose displayed value differs from what was last sent.
    /// </summary>
    public sealed class LinkedUnitControlValueStatuses
    {
        public List<LinkedUnitControlValueStatus> Values { get; set; } = new();

        /// <summary>
        /// <see langword="true"/> when these are the complete state of the chain, pushed at link-up so a
        /// restarted Main Unit re-learns what survived on a secondary. Lets the receiver withdraw chain
        /// contributions that are absent from the snapshot - they belong to writes that no longer exist.
        /// </summary>
        public bool Snapshot { get; set; }

        public static LinkedUnitControlValueStatuses From(IEnumerable<ControlValueStatus> statuses, bool snapshot) => new()
        {
            Snapshot = snapshot,
            Values = statuses.Select(LinkedUnitControlValueStatus.From).ToList()
        };
    }

    /// <summary>
    /// Contribution tags collected in a multi-unit chain carry the unit they came from, so two units
    /// can both offer the same tag without colliding in the resolver.
    /// </summary>
    public static class LinkedControlValueOrigin
    {
        public const char Separator = '@';

        /// <summary>
        /// Unit token given to contributions that arrive without one.
        /// </summary>
        public const string MainUnitToken = "MAIN";

        public static string Tag(string origin, string ownUnitToken) =>
            $"{origin}{Separator}{ownUnitToken}";

        /// <summary>
        /// Strips this unit's suffix from its own contributions, keeps other units' tags and the DSP
        /// contribution as they are, and tags the rest with the Main Unit token.
        /// </summary>
        public static IReadOnlyList<string> Localize(IReadOnlyList<string> origins, string ownUnitToken)
        {
            // An empty input returns a shared empty array and allocates no list.
            if (origins.Count == 0)
            {
                return Array.Empty<string>();
            }

            string suffix = $"{Separator}{ownUnitToken}";
            List<string> localized = new(origins.Count);
            foreach (string origin in origins)
            {
                // Checked first, so an own tag is stripped even though it also contains the
                // separator. For example, "X@B" for unit "B" becomes "X".
                if (origin.EndsWith(suffix, StringComparison.Ordinal))
                {
                    localized.Add(origin[..^suffix.Length]);
                }
                else if (origin.Contains(Separator) || origin == "DSP")
                {
                    localized.Add(origin);
                }
                else
                {
                    // An untagged origin came from the Main Unit. For example, "X" becomes
                    // "X@MAIN".
                    localized.Add(Tag(origin, MainUnitToken));
                }
            }
            return localized;
        }
    }
}
