namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The attribute of a monitored device that is checked.</summary>
    public enum MonitoredAttributeKinds
    {
        Unknown,
        ElectricalRange,
        EndpointMode,
        Firmware,
        InputMinMax,
        MappedMinMax,
        NumericRange,
        Online,
        RdmPresence,
        RdmSensor
    }
}
