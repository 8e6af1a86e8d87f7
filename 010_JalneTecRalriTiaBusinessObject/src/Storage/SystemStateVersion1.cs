/*
 * Holds one saved snapshot of system-wide settings: fixture state, default fade and loop times,
 * master levels, metronome, audio-analysis and music-mode options, and connected OSC clients. Most
 * values are nullable, so a field missing from the saved JSON reads back as null rather than zero
 * or false.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject.Storage
{
    public class SystemStateVersion1
    {
        /// <summary>
        /// Version is fixed by the type and is not written to the JSON.
        /// </summary>
        [JsonIgnore]
        public int Version => 1;

        public DateTime? SavedAtUtc { get; set; }
        public FixtureStateVersion1 FixtureState { get; set; }
        public FixtureStateVersion2 FixtureState2 { get; set; }
        public int? DefaultFadeDurationMS { get; set; }
        public int? DefaultEffectFadeDurationMS { get; set; }
        public int? DefaultCueFadeInDurationMS { get; set; }
        public int? DefaultCueFadeOutDurationMS { get; set; }
        public int? DefaultSoundFadeInDurationMS { get; set; }
        public int? DefaultSoundFadeOutDurationMS { get; set; }
        public int? DefaultLoop { get; set; }
        public int? DefaultSoundLoop { get; set; }
        public string PresetCode { get; set; }
        public int? RecordInputTriggerId { get; set; }
        public string RecordInputType { get; set; }
        /// <summary>
        /// LivePreview is not nullable, so when the field is missing it reads back as false.
        /// </summary>
        public bool LivePreview { get; set; }
        public double? MasterDimmer { get; set; }
        public double? MasterVolume { get; set; }
        /// <summary>
        /// Newtonsoft writes dictionary keys as JSON strings. The bank numbers keyed here are
        /// written as text and parsed back to int when read.
        /// </summary>
        public Dictionary<int, int> ControlSurfaceActiveBanks { get; set; }
        public double? MetronomeBpm { get; set; }
        public double? MetronomeLatencyMs { get; set; }
        public string MetronomeSource { get; set; }
        
        public string AudioAnalysisSource { get; set; }
        public double? AudioSensitivity { get; set; }
        public double? AudioInputGain { get; set; }
        public double? MusicActivityGain { get; set; }
        
        public double? AudioSilenceFloor { get; set; }
        /// <summary>
        /// This nullable flag is stored next to the floor value itself, separately from it.
        /// </summary>
        public bool? AudioSilenceFloorSet { get; set; }
        
        /// <summary>
        /// Whether the user has explicitly chosen an input gain.
        /// </summary>
        public bool? AudioInputLevelSet { get; set; }
        public List<OscConnectedClient> ConnectedOscClients { get; set; }
        public Dictionary<string, double> InternalControlValues { get; set; }
        public bool? MusicModeOn { get; set; }
        public string MusicShowCode { get; set; }
        public Dictionary<string, int> MusicZoneIndexes { get; set; }
        public int? MusicPaletteGroupIndex { get; set; }
    }
}
