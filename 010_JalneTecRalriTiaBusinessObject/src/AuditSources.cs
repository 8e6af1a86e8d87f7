/*
 * Origins of audited actions; values run from 0 in declaration order, so Undefined is the default
 * value.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>Where an audited action came from.</summary>
    public enum AuditSources
    {
        Undefined,
        AssemblyVersion,
        DatabaseInitialization,
        Device,
        LinkedUnit,
        Local,
        Recovery,
        SingleUserWebsite,
        System,
        Ui,
        Web,
        WebApi,
        Website,
        WebUI
    }
}
