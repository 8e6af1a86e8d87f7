namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Holds a fixture's modifiers and works out what currently controls each one.
    /// </summary>
    public class FixtureDriver
    {
        /// <summary>
        /// A temporary preset takes priority over direct control. Categories not listed here always
        /// return None.
        /// </summary>
        public ControlledBy GetModifierControlledBy(ModifierCategory category)
        {
            return category switch
            {
                ModifierCategory.LightIntensity => IntensityModifier.PresetId.HasValue ? ControlledBy.TempPreset
                    : IntensityModifier.IsDirect ? ControlledBy.Direct
                    : ControlledBy.None,

                ModifierCategory.Color => ColorModifier.PresetId.HasValue ? ControlledBy.TempPreset
                    : ColorModifier.IsDirect ? ControlledBy.Direct
                    : ControlledBy.None,

                ModifierCategory.Custom => CustomModifier.PresetId.HasValue ? ControlledBy.TempPreset
                    : CustomModifier.IsDirect ? ControlledBy.Direct
                    : ControlledBy.None,

                _ => ControlledBy.None,
            };
        }

        /// <summary>
        /// What kind of control governs the fixture's Effect modifier.
        /// </summary>
        /// <see cref="ControlledBy"/> <see cref="ModifierCategory"/>
        public ControlledBy EffectControlledBy => EffectModifier.PresetId.HasValue ? ControlledBy.TempPreset
            : EffectModifier.EffectId.HasValue ? ControlledBy.Direct : ControlledBy.None;

        /// <summary>
        /// The preset this driver's look comes from: the intensity's, else the colour's, else the custom values'.
        /// </summary>
        public string PresetCode => IntensityModifier.PresetCode ?? ColorModifier.PresetCode ?? CustomModifier.PresetCode;

        /// <summary>
        /// Created once and exposed read-only, so the instance is never replaced.
        /// </summary>
        public LightIntensityModifier IntensityModifier { get; } = new();

        public ColorModifier ColorModifier { get; } = new();

        public CustomModifier CustomModifier { get; } = new();

        /// <summary>
        /// The fixture's Effect modifier.
        /// </summary>
        public EffectModifier EffectModifier { get; } = new();
    }
}
