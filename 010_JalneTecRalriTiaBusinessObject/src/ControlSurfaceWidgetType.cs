namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of widget in a control surface section.</summary>
    public enum ControlSurfaceWidgetType
    {
        Button,
        Buttons,
        Encoder,
        Slider,
        TriggerSection
    }
}
