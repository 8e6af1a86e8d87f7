namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// What a preset sets at one scope (everything, a group, a zone or a fixture).
    /// </summary>
    public class PresetEntry
    {
        public PresetScopeType ScopeType { get; set; }

        /// <summary>The code of the zone, group or fixture; empty for the global scope.</summary>
        public string ScopeCode { get; set; } = string.Empty;

        public ModifierCategory ExcludeCategories { get; set; }

        public LightIntensityModifier IntensityModifier { get; set; }

        public ColorModifier ColorModifier { get; set; }

        public CustomModifier CustomModifier { get; set; }

        /// <summary>The palette the colour is taken from; when set it wins over ColorModifier.</summary>
        public string ColorPaletteCode { get; set; }

        /// <summary>Zero-based stop within the palette.</summary>
        public int ColorPaletteStop { get; set; }

        public string EffectCode { get; set; }

        public double EffectDimmer { get; set; } = 1.0;

        /// <summary>
        /// The colour this entry sets: the palette stop when a palette is bound and found,
        /// otherwise the entry's own colour (null when it has none).
        /// </summary>
        public ColorModifier ResolveColorModifier(Func<string, ColorPalette> getPalette)
        {
            if (!string.IsNullOrEmpty(ColorPaletteCode)
                && getPalette?.Invoke(ColorPaletteCode)?.GetStop(ColorPaletteStop) is { } stop)
            {
                return stop.ToColorModifier();
            }

            return ColorModifier;
        }
    }
}
