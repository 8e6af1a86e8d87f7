namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a peripheral device is connected.</summary>
    public enum PeripheralDeviceConnections
    {
        Unknown,
        Ethernet,
        Network,
        TCP,
        USB
    }
}
