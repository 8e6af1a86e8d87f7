namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a monitored device is checked.</summary>
    public enum MonitoredDeviceCheckMethods
    {
        None,
        ArtNetPoll,
        Auto,
        Ping,
        UsbPresence
    }
}
