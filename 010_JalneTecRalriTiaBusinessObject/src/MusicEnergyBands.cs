namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The energy band of the music; the value is the band index, Silence is 0.</summary>
    public enum MusicEnergyBands
    {
        Silence = 0,
        Low,
        Medium,
        High,
        Peak
    }
}
