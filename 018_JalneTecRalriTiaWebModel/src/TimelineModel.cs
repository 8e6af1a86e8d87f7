/*
 * Holds a timeline's settings as plain properties: identity and text fields, duration and fade
 * times in milliseconds, playback options, event and track lists, and timecode chase settings
 * whose defaults come from initializers.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
    public class TimelineModel : DataEntityModel
    {
        public int TimelineId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string DurationText { get; set; }
        public string Description { get; set; }
        public double DurationMS { get; set; }
        public bool OnlyAdmin { get; set; }

        /// <summary>
        /// This list and Tracks have no initializer, so both stay null until a caller assigns them.
        /// </summary>
        public IList<TimelineEventModel> Events { get; set; }

        public IList<TimelineTrackModel> Tracks { get; set; }

        public byte Priority { get; set; }
        public int GroupId { get; set; }
        public bool Favorite { get; set; }
        public double FadeInDurationMS { get; set; }
        public double FadeOutDurationMS { get; set; }
        public int Loop { get; set; }
        public double Dimmer { get; set; }

        // Timecode chase configuration.
        public int TimecodeStreamId { get; set; }
        /// <summary>
        /// The chase mode and the dropout, return and start policies are free strings, and nothing
        /// here checks their values.
        /// </summary>
        public string TimecodeChaseMode { get; set; } = "OFF";
        /// <summary>
        /// The default is one hour: 3600000 ms / 1000 = 3600 s.
        /// </summary>
        public double TimecodeOffsetMS { get; set; } = 3600000.0;
        public double TimecodeFreewheelMS { get; set; } = 500.0;
        public string TimecodeOnDropout { get; set; } = "PAUSE";
        public string TimecodeOnReturn { get; set; } = "AUTOFOLLOW";
        public string TimecodeOnStart { get; set; } = "PLAYTOJOIN";

    }
}
