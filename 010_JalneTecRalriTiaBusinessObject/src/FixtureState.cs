using Newtonsoft.Json;
using System.Linq;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Serialised snapshot of fixture modifiers and ownership; the string keys are fixture keys,
    /// with the empty string meaning every fixture.
    /// </summary>
    public class FixtureState
    {
        /// <summary>
        /// To scale the intensity of the fixture
        /// </summary>
        public double? MasterDimmer { get; set; } = null;
        public double? EffectDimmer { get; set; } = null;
        public Dictionary<string, LightIntensityModifier> IntensityModifiers { get; set; }
        public Dictionary<string, ColorModifier> ColorModifiers { get; set; }
        public Dictionary<string, CustomModifier> CustomModifiers { get; set; }
        public Dictionary<string, double> ZoneDimmers { get; set; } = new();
        public Dictionary<string, ControlledBy> IntensityControlledBy { get; set; }
        public Dictionary<string, string> IntensityPresetCodes { get; set; }
        public Dictionary<string, ControlledBy> ColorControlledBy { get; set; }
        public Dictionary<string, string> ColorPresetCodes { get; set; }
        public Dictionary<string, ControlledBy> CustomControlledBy { get; set; }
        public Dictionary<string, string> CustomPresetCodes { get; set; }
        /// <summary>
        /// Per-fixture snapshot of ambient driver state.
        /// </summary>
        public Dictionary<string, AmbientDriverSnapshot> AmbientDrivers { get; set; }
        // FixtureEffectIds + FixtureEffectDimmers are parallel dicts: for each fixture, the effect id
        // occupying it and that effect's dimmer.
        public Dictionary<string, int> FixtureEffectIds { get; set; }
        public Dictionary<string, double> FixtureEffectDimmers { get; set; }
        /// <summary>
        /// Per-fixture ControlledBy entry of each fixture's effect (parallel to
        /// FixtureEffectIds/FixtureEffectDimmers).
        /// </summary>
        public Dictionary<string, ControlledBy> EffectControlledBy { get; set; }
        public Dictionary<string, string> EffectPresetCodes { get; set; }
        /// <summary>
        /// Key under which a state that belongs to no preset claims its fixtures (latest takes precedence).
        /// </summary>
        [JsonIgnore]
        public string Code { get; set; }
        /// <summary>
        /// A state that leaves the fixtures' latest-takes-precedence ownership as it is.
        /// </summary>
        [JsonIgnore]
        public bool ExcludedFromLtp { get; set; }
        /// <summary>
        /// Cancels the building of this state's fade once a newer state supersedes it.
        /// </summary>
        [JsonIgnore]
        public CancellationTokenSource CancellationTokenSource { get; set; } = new();
        /// <summary>
        /// True if the intensity modifiers or the color modifiers hold only a single global entry.
        /// </summary>
        [JsonIgnore]
        public bool IsGlobal { get => (IntensityModifiers?.Count == 1 && IntensityModifiers.First().Key == string.Empty) || (ColorModifiers?.Count == 1 && ColorModifiers.First().Key == string.Empty); }
    }
}
