namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The state of a peripheral device.</summary>
    public enum PeripheralDeviceStatuses
    {
        AuthError,
        AuthFailed,
        Connected,
        Disconnected,
        Healthy,
        Offline,
        Present
    }
}
