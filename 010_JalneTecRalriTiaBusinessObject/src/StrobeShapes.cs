namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The shape of a strobe flash.</summary>
    public enum StrobeShapes
    {
        Pulsed,
        Random,
        SOFT
    }
}
