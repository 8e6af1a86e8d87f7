namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The modifier categories of a preset entry; combined as flags to exclude categories.</summary>
    [Flags]
    public enum ModifierCategory
    {
        None = 0,
        Intensity = 1,
        LightIntensity = Intensity,
        Color = 2,
        Gobo = 4,
        Effect = 8,
        Custom = 16,
        All = Intensity | Color | Gobo | Effect | Custom
    }
}
