namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a recorded activity ended.</summary>
    public enum ActivityOutcomes
    {
        Accepted,
        Completed,
        Denied,
        Failed,
        Ok,
        Rejected
    }
}
