namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of fixture a profile describes.</summary>
    public enum FixtureType
    {
        ArrayPixelBar,
        Haze,
        LED,
        Matrix,
        Smoke
    }
}
