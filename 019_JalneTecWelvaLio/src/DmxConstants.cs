namespace JalneTec.WelvaLio;

public static class DmxConstants
{
    /// <summary>
    /// Slots in one DMX universe, start code not counted.
    /// </summary>
    public const int DMX_MAX_CHANNEL_COUNT = 512;
}
