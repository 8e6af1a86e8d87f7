namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of an item on a custom menu.</summary>
    public enum CustomMenuItemTypes
    {
        Action,
        AngleColumnLayout,
        BlackoutToggle,
        ContinuousControl,
        ControlValueSlider,
        FadersPage,
        FlagToggle,
        Group,
        PanTiltAxis,
        PlayItem,
        RegisterToggle,
        Selector,
        Slider,
        StatusText,
        SubMenu,
        Tabs
    }
}
