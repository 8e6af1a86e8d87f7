using JalneTec.RalriTia.Common;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A sound file in the library, with the slice of it that plays.
    /// </summary>
    public class Sound : DataEntity
    {
        private const string WaveformExtension = ".pks";

        private static readonly string[] ImportableExtensions = [".wav", ".mp3", ".flac", ".ogg", ".aif", ".aiff"];

        /// <summary>The stored content file of a sound, e.g. sound 7 as FLAC gives "7.flac".</summary>
        public static string GetSoundFileName(int soundId, SoundFileFormats fileFormat)
            => $"{soundId}.{fileFormat.ToString().ToLowerInvariant()}";

        /// <summary>The peak file of the whole sound, e.g. "7.pks".</summary>
        public static string GetWaveformFileName(int soundId) => $"{soundId}{WaveformExtension}";

        /// <summary>The peak file of one channel, e.g. sound 7 channel 1 gives "7_1.pks".</summary>
        public static string GetChannelWaveformFileName(int soundId, int channel) => $"{soundId}_{channel}{WaveformExtension}";

        /// <summary>Matches every channel peak file of a sound.</summary>
        public static string GetChannelWaveformSearchPattern(int soundId) => $"{soundId}_*{WaveformExtension}";

        /// <summary>Reads the sound id back from the name of a whole-sound peak file.</summary>
        public static bool TryParseWaveformFileSoundId(string fileName, out int soundId)
        {
            soundId = 0;
            return string.Equals(Path.GetExtension(fileName), WaveformExtension, StringComparison.OrdinalIgnoreCase)
                && int.TryParse(Path.GetFileNameWithoutExtension(fileName), out soundId);
        }

        public static bool IsImportableFile(string fileName)
            => ImportableExtensions.Contains(Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant());

        public int SoundId { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public bool OnlyAdmin { get; set; }

        public bool Favorite { get; set; }

        /// <summary>0..1, where 1 is full volume.</summary>
        public double Volume { get; set; } = 1;

        public int Bits { get; set; }

        public int SampleRate { get; set; }

        public int Channels { get; set; }

        public long Bytes { get; set; }

        public string ContentHash { get; set; }

        public SoundFileFormats FileFormat { get; set; }

        public Milliseconds FileDurationMS { get; set; }

        public int? InPointMS { get; set; }

        public int? OutPointMS { get; set; }

        public string AudioRouting { get; set; }

        public List<SoundLink> UsedBy { get; set; } = new();

        /// <summary>The played length: the slice between the in and out points, within the file.</summary>
        public Milliseconds DurationMS
        {
            get
            {
                var effectiveIn = new Milliseconds(InPointMS.GetValueOrDefault());
                if (effectiveIn < Milliseconds.Zero || effectiveIn > FileDurationMS)
                    effectiveIn = Milliseconds.Zero;
                var effectiveOut = Milliseconds.FromMS(OutPointMS) ?? FileDurationMS;
                if (effectiveOut < effectiveIn || effectiveOut > FileDurationMS)
                    effectiveOut = FileDurationMS;
                return effectiveOut - effectiveIn;
            }
        }

        public string DurationText => LanguageHelper.GetDuration(DurationMS.InternalValue);

        public string FileDurationText => LanguageHelper.GetDuration(FileDurationMS.InternalValue);

        /// <summary>E.g. "WAV 48 kHz 24 bit stereo".</summary>
        public string FormatText
            => $"{FileFormat.ToString().ToUpperInvariant()} {SampleRate / 1000.0:0.#} kHz {Bits} bit {(Channels == 1 ? "mono" : Channels == 2 ? "stereo" : $"{Channels} ch")}";

        /// <summary>The codes of the cues that play this sound, comma separated.</summary>
        public string GetUsedByText() => string.Join(", ", (UsedBy ?? new()).Select(x => x.CueCode));
    }
}
