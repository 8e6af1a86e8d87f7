namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Snapshot of one fixture's control state, showing what governs each modifier category and
    /// which preset is involved.
    /// </summary>
    public class FixtureControlData
    {
        // Snapshot of the active fixture's definition.
        public FixtureProfile? Profile { get; set; }
        public Personality? Personality { get; set; }

        public FixtureModifier? Modifier { get; set; }
        public ControlledBy ModifierControlledBy { get; set; }
        public string? ModifierPresetCode { get; set; }

        public ControlledBy IntensityControlledBy { get; set; }
        public string? IntensityPresetCode { get; set; }

        public ControlledBy ColorControlledBy { get; set; }
        public string? ColorPresetCode { get; set; }

        public ControlledBy CustomControlledBy { get; set; }
        public string? CustomPresetCode { get; set; }

        public ControlledBy EffectControlledBy { get; set; }
        public string? EffectPresetCode { get; set; }

        /// <summary>
        /// The Effect attached to this fixture, or null if no Effect is attached.
        /// </summary>
        public int? EffectId { get; set; }

        /// <summary>
        /// Defaults to 1, so an attached Effect plays at full output.
        /// </summary>
        public double EffectDimmer { get; set; } = 1;
    }

    /// <summary>
    /// One controlled fixture of the active fixture selection: the resolved fixture and its control data.
    /// </summary>
    public sealed class FixtureControlEntry
    {
        /// <summary>The resolved fixture instance.</summary>
        public FixtureInstance? Instance { get; set; }

        /// <summary>The active fixture's control data this entry edits.</summary>
        public FixtureControlData? Data { get; set; }
    }
}
