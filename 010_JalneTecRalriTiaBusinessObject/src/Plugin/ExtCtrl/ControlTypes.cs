namespace JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl
{
    /// <summary>
    /// Members are implicit integers, so append new control types after ToggleButton.
    /// </summary>
    public enum ControlTypes
    {
        Unknown,
        Button,
        Selector,
        Level,
        TriggerWithStatus,
        /// <summary>Latching on/off button (sustained state, optional per-surface label).</summary>
        ToggleButton
    }
}
