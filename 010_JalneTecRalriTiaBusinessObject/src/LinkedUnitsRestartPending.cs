namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The linked-units change that waits for a restart.</summary>
    public enum LinkedUnitsRestartPending
    {
        None,
        Rescan,
        ToSatellite,
        ToStandalone
    }
}
