namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a fixture maps a dimmer level to its DMX value.</summary>
    public enum DimmerCurve
    {
        Linear,
        Gamma22,
        SCurve,
        SquareLaw
    }
}
