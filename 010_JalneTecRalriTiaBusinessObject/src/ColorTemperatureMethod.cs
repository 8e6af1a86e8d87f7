namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a fixture sets its color temperature.</summary>
    public enum ColorTemperatureMethod
    {
        None,
        Channel,
        WarmCoolWhite
    }
}
