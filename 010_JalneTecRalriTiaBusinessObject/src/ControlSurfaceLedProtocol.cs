namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How the LEDs of a control surface are driven.</summary>
    public enum ControlSurfaceLedProtocol
    {
        None,
        Akai,
        AkaiApc20Sysex,
        AkaiFire,
        AkaiSysEx,
        SysExNative
    }
}
