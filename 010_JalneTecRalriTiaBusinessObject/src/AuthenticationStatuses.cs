namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The state of an authentication against a remote unit or service.</summary>
    public enum AuthenticationStatuses
    {
        None,
        ApiKeyAccepted,
        Authenticated,
        Authenticating,
        Blocked,
        Connected,
        Failed,
        LicenseDenied,
        Pending,
        SatelliteCommunicationDisabled,
        TimedOut,
        UnableToConnect
    }
}
