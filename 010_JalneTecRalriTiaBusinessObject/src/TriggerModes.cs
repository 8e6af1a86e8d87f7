namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// How a trigger interprets its mapped signal/value.
    /// </summary>
    public enum TriggerModes
    {
        /// <summary>Classic edge trigger – fires on a value/signal transition.</summary>
        Edge,
        /// <summary>Continuous trigger – the mapped value is range-mapped / thresholded and produces a numeric result.</summary>
        Value
    }
}
