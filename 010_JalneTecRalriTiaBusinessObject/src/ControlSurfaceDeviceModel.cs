namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The model of a control surface device.</summary>
    public enum ControlSurfaceDeviceModel
    {
        None,
        Generic
    }
}
