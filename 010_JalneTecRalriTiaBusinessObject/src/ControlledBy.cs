/*
 * Sources that can drive a fixture attribute; values count from 0 in declaration order, making
 * None the default of the type.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What currently drives a fixture attribute.</summary>
    public enum ControlledBy
    {
        None,
        Ambient,
        AmbientLight,
        Brain,
        Direct,
        DMX,
        Expression,
        Header,
        Idle,
        Input,
        Linked,
        Local,
        Music,
        OVERRIDE,
        Preset,
        TempPreset,
        UserInteface
    }
}
