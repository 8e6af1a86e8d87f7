namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a continuous input reports its value.</summary>
    public enum ContinuousInputMode
    {
        Buttons,
        Relative,
        Rotation
    }
}
