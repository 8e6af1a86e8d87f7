/*
 * Operations an action can apply to a control value; values count from 0 in declaration order, so
 * None is the default.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What an action does to a control value.</summary>
    public enum ControlValueOperation
    {
        None,
        ADD,
        Click,
        Cycle,
        Decrement,
        Down,
        Follow,
        Increment,
        Momentary,
        On,
        Play,
        Preview,
        Set,
        SET_OVERLAY,
        SetControlValue,
        Step,
        Toggle,
        Up
    }
}
