/*
 * Describes one sound for the web client: raw durations, volume and flags, pre-formatted text
 * fields, and the cues that use it.
 */
namespace JalneTec.RalriTia.WebModel
{
    public class SoundModel : DataEntityModel
    {
        public int SoundId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public double DurationMS { get; set; }
        public double FileDurationMS { get; set; }
        public string Description { get; set; }
        public bool OnlyAdmin { get; set; }
        public double Volume { get; set; }

        public string BytesText { get; set; }
        public string DurationText { get; set; }
        public string FileDurationText { get; set; }
        public string FormatText { get; set; }
        public IList<SoundLinkModel> UsedBy { get; set; }
        /// <summary>
        /// Joins each linked cue's CueCode, e.g. "Cues: A1, B2", or returns an empty string; a null
        /// UsedBy throws when read, including during serialization.
        /// </summary>
        public string UsedByText
        {
            get
            {
                if (UsedBy.Count > 0)
                {
                    return "Cues: " + String.Join(", ", UsedBy.Select(x => x.CueCode));
                }
                return string.Empty;
            }
        }

        public int? InPointMS { get; set; }
        public int? OutPointMS { get; set; }
        public bool Favorite { get; set; }
        public string AudioRouting { get; set; }
        public int Channels { get; set; }
    }
}
