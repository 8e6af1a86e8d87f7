/*
 * States a monitored attribute can report; Unknown is 0, the default, and the nine others count up
 * from 1.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The state of a monitored attribute.</summary>
    public enum MonitoredAttributeStatuses
    {
        Unknown,
        Changed,
        Drifted,
        Healthy,
        Missing,
        Ok,
        OutOfRange,
        Pending,
        RdmDeviceMissing,
        RdmOffline
    }
}
