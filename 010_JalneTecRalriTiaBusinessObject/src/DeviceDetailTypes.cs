namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of detail shown for a device.</summary>
    public enum DeviceDetailTypes
    {
        Unknown,
        Audio
    }
}
