namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>An external display attached to the board.</summary>
    public enum ExternalDisplays
    {
        ST7789Display240x135
    }
}
