/*
 * Holds one timeline's settings and contents: its identity, length, fades, loop count, priority,
 * group, playback layer, dimmer, timecode chase behaviour, and its events and tracks.
 */
using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Cues, sounds and other events placed on a time line, played as one show.
    /// </summary>
    public class Timeline : DataEntity
    {
        public int TimelineId { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public bool OnlyAdmin { get; set; }

        public bool Favorite { get; set; }

        public string ExternalId { get; set; }

        public double DurationMS { get; set; }

        /// <summary>
        /// The duration text is formatted from DurationMS on every read, so it follows later
        /// changes to the duration.
        /// </summary>
        public string DurationText => LanguageHelper.GetDuration(DurationMS);

        public double FadeInDurationMS { get; set; }

        public double FadeOutDurationMS { get; set; }

        public int Loop { get; set; }

        public byte Priority { get; set; }

        public int GroupId { get; set; }

        public int? PlaybackLayer { get; set; }

        /// <summary>The timeline's dimmer level, 0..1.</summary>
        public double Dimmer { get; set; } = 1;

        public TimecodeChaseMode TimecodeChaseMode { get; set; }

        public int TimecodeStreamId { get; set; }

        /// <summary>
        /// Defaults to 3600000 ms, which is one hour.
        /// </summary>
        public double TimecodeOffsetMS { get; set; } = 3600000;

        /// <summary>
        /// Defaults to 500 ms.
        /// </summary>
        public double TimecodeFreewheelMS { get; set; } = 500;

        public TimecodeOnDropout TimecodeOnDropout { get; set; }

        public TimecodeOnReturn TimecodeOnReturn { get; set; }

        public TimecodeOnStart TimecodeOnStart { get; set; }

        /// <summary>
        /// Events and tracks start as empty lists, so a new timeline can be filled without creating
        /// them first.
        /// </summary>
        public List<TimelineEvent> Events { get; set; } = new();

        public List<TimelineTrack> Tracks { get; set; } = new();
    }
}
