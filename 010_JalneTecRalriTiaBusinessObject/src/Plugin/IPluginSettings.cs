/*
 * Plugin settings expose one parameterless Validate call and nothing else.
 */
namespace JalneTec.RalriTia.BusinessObject.Plugin
{
    public interface IPluginSettings
    {
        void Validate();
    }
}
