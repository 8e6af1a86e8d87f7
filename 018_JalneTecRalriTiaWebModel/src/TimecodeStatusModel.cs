using JalneTec.WelvaLio.Contract;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
    /// <summary>
    /// Timecode (Art-Net TC) readout. Shows the most-recently received ArtTimecode frame;
    /// when not live the display shows <see cref="WaitingDisplay"/>.
    /// </summary>
    public class TimecodeStatusModel
    {
        /// <summary>
        /// The final character is one ellipsis code point, not three dots, so clients matching this
        /// text must use the same character. Live models instead get FormatDisplay's zero-padded
        /// form, for example 1,2,3,4 becomes "01:02:03:04".
        /// </summary>
        public const string WaitingDisplay = "waiting…";

        /// <summary>True when a frame arrived within the staleness window.</summary>
        public bool IsLive { get; set; }

        /// <summary>Hour component (0–23).</summary>
        public byte Hours { get; set; }
        /// <summary>Minute component (0–59).</summary>
        public byte Minutes { get; set; }
        /// <summary>Second component (0–59).</summary>
        public byte Seconds { get; set; }
        /// <summary>Frame component, capped by the transport's FPS.</summary>
        public byte Frames { get; set; }

        /// <summary>Stream id of the most recent frame (0–255). Useful when multiple producers share the network.</summary>
        public byte StreamId { get; set; }

        /// <summary>Frame type as a stable string ("FILM", "EBU", "DROPFRAME", "SMPTE").</summary>
        public string Type { get; set; } = "";

        /// <summary>Numeric FPS used by the live ticker for interpolation between network edges.</summary>
        public double Fps { get; set; }

        /// <summary>Short UI label for the FPS badge (e.g. "29.97 DF"). Separate from <see cref="Type"/>.</summary>
        public string FpsLabel { get; set; } = "";

        /// <summary>Source of the most recent frame.</summary>
        public string? Source { get; set; }

        /// <summary>Server-computed HH:MM:SS:FF string. Convenience for clients that don't re-render.</summary>
        public string Display { get; set; } = WaitingDisplay;

        /// <summary>Build from the last known frame for the "waiting" state. Null frame → all-zero.</summary>
        public static TimecodeStatusModel Waiting(ArtTimeCodeFrame? last = null)
        {
            // With no frame every field keeps its default: zero time, IsLive false, Type and
            // FpsLabel empty, and Fps 0. This differs from the "FILM"/24 fallback that FromFrame
            // gives an unknown frame type.
            if (last is null) return new TimecodeStatusModel();
            // Preserve the last-known timecode so the user still sees the position
            // even while disconnected; just flag it as not-live.
            var m = FromFrame(last.Value, isLive: false);
            // FromFrame with isLive false already yields the waiting text. The numeric fields
            // still hold the last frame, so a client can render the position itself.
            m.Display = WaitingDisplay;
            return m;
        }

        /// <summary>Build for a live frame.</summary>
        public static TimecodeStatusModel FromFrame(ArtTimeCodeFrame frame, bool isLive) => new()
        {
            IsLive = isLive,
            Hours = frame.Hours,
            Minutes = frame.Minutes,
            Seconds = frame.Seconds,
            Frames = frame.Frames,
            StreamId = frame.StreamId,
            Type = TypeName(frame.Type),
            Fps = FpsValue(frame.Type),
            FpsLabel = FpsLabelOf(frame.Type),
            Source = frame.Source?.ToString(),
            Display = isLive ? FormatDisplay(frame.Hours, frame.Minutes, frame.Seconds, frame.Frames) : WaitingDisplay,
        };

        /// <summary>Format h:m:s:f as HH:MM:SS:FF.</summary>
        public static string FormatDisplay(byte hours, byte minutes, byte seconds, byte frames)
            => $"{hours:D2}:{minutes:D2}:{seconds:D2}:{frames:D2}";

        /// <summary>Numeric FPS for the client-side ticker. Drop-frame quotes 29.97.</summary>
        public static double FpsValue(ArtTimeCodeTypes type) => type switch
        {
            ArtTimeCodeTypes.Film       => 24.0,
            ArtTimeCodeTypes.Ebu        => 25.0,
            ArtTimeCodeTypes.DropFrame  => 29.97,
            ArtTimeCodeTypes.Smpte      => 30.0,
            _                           => 24.0,
        };

        /// <summary>Short UI label for the FPS badge — distinct from the protocol-level type name.</summary>
        public static string FpsLabelOf(ArtTimeCodeTypes type) => type switch
        {
            ArtTimeCodeTypes.Film       => "24",
            ArtTimeCodeTypes.Ebu        => "25",
            ArtTimeCodeTypes.DropFrame  => "29.97 DF",
            ArtTimeCodeTypes.Smpte      => "30",
            _                           => "24",
        };

        /// <summary>Stable string label for the front end ("FILM" / "EBU" / "DROPFRAME" / "SMPTE").</summary>
        public static string TypeName(ArtTimeCodeTypes type) => type switch
        {
            ArtTimeCodeTypes.Film       => "FILM",
            ArtTimeCodeTypes.Ebu        => "EBU",
            ArtTimeCodeTypes.DropFrame  => "DROPFRAME",
            ArtTimeCodeTypes.Smpte      => "SMPTE",
            _                           => "FILM",
        };
    }

    /// <summary>
    /// Directory-level summary for a single configured timecode stream.
    /// </summary>
    public class TimecodeStreamStatusModel
    {
        /// <summary>Stable state name for an active stream.</summary>
        public const string Active       = "ACTIVE";
        /// <summary>Stable state name for a stream that's configured but hasn't sent recently.</summary>
        public const string Idle         = "IDLE";
        /// <summary>Stable state name for a stream that's not connected.</summary>
        public const string Disconnected = "DISCONNECTED";

        /// <summary>Configured stream id.</summary>
        public int StreamId { get; set; }

        /// <summary>Source of the stream.</summary>
        public string? Source { get; set; }

        /// <summary>Active / Idle / Disconnected.</summary>
        public string State { get; set; } = Disconnected;

        /// <summary>
        /// Pre-rendered HH:MM:SS:FF for the row. Mirrors <see cref="TimecodeStatusModel.Display"/>.
        /// </summary>
        public string Display { get; set; } = "";

        /// <summary>Same as <see cref="TimecodeStatusModel.FpsLabel"/>; pre-rendered for tile / em-dash fallback.</summary>
        public string FpsLabel { get; set; } = "";
    }
}
