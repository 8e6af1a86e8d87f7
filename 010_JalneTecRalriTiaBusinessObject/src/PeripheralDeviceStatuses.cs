namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The state of a peripheral device.</summary>
    public enum PeripheralDeviceStatuses
    {
        Disconnected,
        AuthError,
        AuthFailed = AuthError,
        Connected,
        Healthy,
        Offline,
        Present
    }
}
