using JalneTec.RalriTia.Common;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject
{
    public class Cue : DataEntity, IHasCode
    {
        public const string CompressedCaptureExtension = ".zst";

        // Capture cues may ship as .cap.zst, static cues as .dmx.
        public static string GetCueFileName(int cueId, CueTypes cueType)
        {
            // Manual and Capture share the .cap extension, e.g. cue 42 gives "42.cap"; this
            // test must match IsCapture.
            if (cueType == CueTypes.Manual || cueType == CueTypes.Capture)
            {
                return $"{cueId}.cap";
            }
            else if (cueType == CueTypes.DmxSnapshot)
            {
                return $"{cueId}.dmx";
            }
            else
            {
                // Any cue type not handled above throws, so adding a cue type requires a name rule
                // here.
                throw new ArgumentException($"Unknown cue type: {cueType}");
            }
        }

        public static string GetCompressedCueFileName(int cueId)
        {
            // Always the capture name plus ".zst", e.g. cue 42 gives "42.cap.zst", whatever the
            // cue's type.
            return GetCueFileName(cueId, CueTypes.Capture) + CompressedCaptureExtension;
        }

        // Compressed container only where it applies.
        public static string GetCueFileName(int cueId, CueTypes cueType, bool compressed)
        {
            // A static cue asked for in compressed form still gets its plain ".dmx" name.
            return compressed && IsCapture(cueType)
                ? GetCompressedCueFileName(cueId)
                : GetCueFileName(cueId, cueType);
        }

        // The file to READ for a cue: captures prefer their compressed
        // container when one exists.
        public static string ResolveCueFileName(string cueFolder, int cueId, CueTypes cueType)
        {
            if (IsCapture(cueType))
            {
                var compressed = Path.Combine(cueFolder, GetCompressedCueFileName(cueId));
                // The compressed file wins when both exist; otherwise the plain path is returned
                // even if that file is missing too.
                if (File.Exists(compressed))
                    return compressed;
            }
            return Path.Combine(cueFolder, GetCueFileName(cueId, cueType));
        }

        public static bool IsCompressedCueFileName(string filename)
        {
            return filename.EndsWith(CompressedCaptureExtension, StringComparison.OrdinalIgnoreCase);
        }

        public static string GetPlainCueFileName(string filename)
        {
            // Strips only the trailing ".zst", e.g. "42.cap.zst" becomes "42.cap".
            return IsCompressedCueFileName(filename)
                ? filename[..^CompressedCaptureExtension.Length]
                : filename;
        }

        public static int? GetCueIdFromFileName(string filename)
        {
            // "42.cap.zst" gives 42 after stripping both extensions; a name whose stem is not an
            // integer gives null.
            return int.TryParse(Path.GetFileNameWithoutExtension(GetPlainCueFileName(filename)), out var id) ? id : null;
        }

        private static bool IsCapture(CueTypes cueType)
        {
            return cueType == CueTypes.Manual || cueType == CueTypes.Capture;
        }

        public static string GetWaveformFileName(int cueId)
        {
            return $"{cueId}.pks";
        }
        public int CueId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public long Bytes { get; set; }
        // On-disk size when the stored file is compressed.
        public long StoredBytes { get; set; }
        public Milliseconds FileDurationMS { get; set; }

        // The cosmos ids referenced by this cue.
        public List<int> UsedCosmosIds { get; set; }

        // Display form of UsedCosmosIds: the count plus the sorted ids.
        public string UsedCosmosIdsText => $"{CosmosCount}x ({string.Join(", ", UsedCosmosIds?.OrderBy(x => x) ?? Enumerable.Empty<int>())})";

        public Milliseconds PeriodMS { get; set; }
        public bool OnlyAdmin { get; set; }
        public bool Bounce { get; set; }
        public CueTypes CueType { get; set; }

        // Number of cosmos referenced by this cue; 0 when none are known.
        public int CosmosCount => UsedCosmosIds?.Count ?? 0;

        // Optional sound played with the cue. Null = no sound.
        public int? SoundId { get; set; }
        
        // Hash of the cue's content, used for cue deduplication.
        public string ContentHash { get; set; }

        // How many times the sound loops.
        public int SoundLoop { get; set; }

        // Stable, user-supplied handle for the cue.
        public string ExternalId { get; set; }

        // A single 'cue' within a 'project':
        public int? ChannelStart { get; set; } // usually 1
        // Last mapped channel of the cue.
        public int? ChannelEnd { get; set; }

        // for projects we might not want the whole static cue, just a slice of it, this is where it starts.
        public int? InPointMS { get; set; }
        
        // for projects we might not want the whole static cue, just a slice of it, this is where it ends.
        public int? OutPointMS { get; set; }

        // The played length of the cue: the slice between the in and out
        // points, within the file's duration.
        public Milliseconds DurationMS
        {
            get
            {
                // Clamp so a malformed range yields a 0 duration instead of a
                // negative one.
                var effectiveIn = new Milliseconds(InPointMS.GetValueOrDefault());
                // An in point before zero or past the file end falls back to the file start.
                if (effectiveIn < Milliseconds.Zero || effectiveIn > FileDurationMS)
                    effectiveIn = Milliseconds.Zero;
                var effectiveOut = Milliseconds.FromMS(OutPointMS) ?? FileDurationMS;

                // An out point before the in point or past the file end falls back to the file
                // end, so the result is never negative. Example: file 10000, in 2000, out 1500
                // gives 8000.
                if (effectiveOut < effectiveIn || effectiveOut > FileDurationMS)
                    effectiveOut = FileDurationMS;

                return effectiveOut - effectiveIn;
            }
        }

        // true: override InPoint for sound restart.
        public bool RestartSoundAtLoop { get; set; }
        public bool Favorite { get; set; }

        // How late the sound lands after the cue start.
        public int SoundOffsetMS { get; set; }

        // The zone this cue belongs to; null = main zone.
        public int? ZoneId { get; set; }

        public int PlaybackLayer { get; set; } = 0;

        // Playback ordering: higher plays first. Null = default priority.
        public byte? Priority { get; set; }

        public double SoundVolume { get; set; } = 1; // 0.0 to 1.0, where 1.0 is full volume, 0.5 is -6dB, 0.25 is -12dB, etc.

        // The cue's dimmer level, 0..1.
        public double Dimmer { get; set; } = 1;

        public string DetailsText
        {
            get
            {
                var details = FileDurationText;
                if (SoundId != null)
                {
                    details += " ♫";
                }
                // Example: a 30 s cue with a sound and 4 cosmos reads as the duration text, then "
                // ♫ 4u".
                details += $" {CosmosCount}u";
                return details;
            }
        }

        // What a cue button shows: admins get the code and details, everyone
        // else the description, or the duration when there is none.
        public string GetDescriptionText(bool isAdmin)
        {
            if (isAdmin)
                return Code + ": " + DetailsText;

            return string.IsNullOrEmpty(Description) ? FileDurationText : Description;
        }
        
        // When total Cue duration is displayed, such as on the main page button
        public string DurationText => GetDurationText(DurationMS);
        public string FileDurationText => GetDurationText(FileDurationMS);
       
        private string GetDurationText(Milliseconds input)
        {
            // Static DMX cues have no running length, so they always show infinity.
            if (CueType == CueTypes.DmxSnapshot)
            {
                return "∞";
            }
            string appendText = Bounce ? " B" : string.Empty;
            return $"{LanguageHelper.GetDuration(input.InternalValue)}{appendText}";
        }

        // Normal users may edit a cue during its first 24 hours.
        public bool NormalUserCanEdit => Age.TotalHours < 24;
    }
}
