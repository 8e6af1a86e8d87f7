namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The severity of a configuration issue.</summary>
    public enum IssueSeverities
    {
        None,
        Critical,
        Debug,
        Error,
        Info,
        Information,
        Normal,
        Unknown,
        Warning
    }
}
