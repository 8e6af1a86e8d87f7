/*
 * Three targets: flip the current state, or set it on or off.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    public enum ToggleTargetState
    {
        Toggle,
        On,
        Off
    }
}
