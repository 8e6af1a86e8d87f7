using JalneTec.RalriTia.Common;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// One event on a timeline: what it plays or sets, when, and on which track.
    /// </summary>
    public class TimelineEvent
    {
        public int TimelineEventId { get; set; }

        public TimelineEventTypes Type { get; set; }

        /// <summary>The stored type text when it names no known type, kept so it is saved back unchanged.</summary>
        public string RawType { get; set; }

        public string Name { get; set; }

        public bool Enabled { get; set; } = true;

        public int TimestampMS { get; set; }

        public double? DurationMS { get; set; }

        public string DurationText => DurationMS.HasValue ? LanguageHelper.GetDuration(DurationMS.Value) : null;

        public string PlayCode { get; set; }

        public string Extra { get; set; }

        public CueTypes? CueType { get; set; }

        /// <summary>The lane of the event within the tracks of its type (legacy numbering).</summary>
        public int TrackId { get; set; }

        public int? TimelineTrackId { get; set; }

        public double FadeInDurationMS { get; set; }

        public double FadeOutDurationMS { get; set; }

        public int Loop { get; set; }

        public bool CompleteLoopOnRelease { get; set; }

        public double Dimmer { get; set; } = 1;

        public int? InPointMS { get; set; }

        public int? OutPointMS { get; set; }

        public double Pan { get; set; }

        public int? PlaybackLayer { get; set; }

        public string AudioRouting { get; set; }

        public ControlValueOperation ControlValueOperation { get; set; }

        public string ControlValueSetValue { get; set; }

        public double? ControlValueStepAmount { get; set; }

        public OutputEventOperation OutputEventOperation { get; set; }
    }
}
