namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of a network adapter.</summary>
    public enum NetworkAdapterKind
    {
        Ethernet,
        Wifi
    }
}
