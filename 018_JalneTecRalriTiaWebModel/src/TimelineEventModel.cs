/*
 * One event on a timeline track, serialized for the web client: start time, type, play code,
 * playback parameters such as loop, fades, dimmer, pan and in and out points, and control-value
 * and output operations. Only CueType is dropped from JSON when null; every other nullable member
 * is written as null.
 */
using System.Text.Json.Serialization;
using static JalneTec.RalriTia.WebModel.TimelineEventModel;

namespace JalneTec.RalriTia.WebModel
{
    public class TimelineEventModel
    {
        public int TimelineEventId { get; set; }
        public int TimestampMS { get; set; }
        public string Type { get; set; }
        public bool Enabled { get; set; }
        public string PlayCode { get; set; }
        public string Extra { get; set; }
        /// <summary>
        /// Unlike the integer TimestampMS, the duration is a nullable double and may be absent,
        /// with DurationText carried separately.
        /// </summary>
        public double? DurationMS { get; set; }
        public string DurationText { get; set; }
        public int TrackId { get; set; }
        public int? TimelineTrackId { get; set; }
        public int Loop { get; set; }
        public double FadeInDurationMS { get; set; }
        public double FadeOutDurationMS { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? CueType { get; set; }

        public double Dimmer { get; set; }
        public int? InPointMS { get; set; }
        public int? OutPointMS { get; set; }
        public double Pan { get; set; }
        public int? PlaybackLayer { get; set; }
        public string Name { get; set; }

        public string ControlValueOperation { get; set; }
        public string ControlValueSetValue { get; set; }
        public double? ControlValueStepAmount { get; set; }
        public string OutputEventOperation { get; set; }

        public bool CompleteLoopOnRelease { get; set; }
        public string? AudioRouting { get; set; }
    }
}
