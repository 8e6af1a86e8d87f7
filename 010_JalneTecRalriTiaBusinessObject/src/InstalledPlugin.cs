namespace JalneTec.RalriTia.BusinessObject;

using JalneTec.WelvaLio.Contract;

/// <summary>
/// One row of the <c>InstalledPlugin</c> table: an add-on package installed on this Rallara.
/// </summary>
public class InstalledPlugin : DataEntity, IHasCode
{
    public int InstalledPluginId { get; set; }
    public string Code { get; set; }
    public bool Enabled { get; set; } = true;
    public string Name { get; set; }

    /// <summary>The version that is actually installed</summary>
    public string Version { get; set; }
    /// <summary>Hash of the installed package</summary>
    public string PackageHash { get; set; }
    /// <summary>Id of the add-on package behind this install</summary>
    public string PackageId { get; set; }
    /// <summary>
    /// The newer version that an update check last offered.
    /// </summary>
    public string AvailableVersion { get; set; }
    /// <summary>
    /// Null means the choice was never set, separate from an explicit true or false.
    /// </summary>
    public bool? AutoUpdate { get; set; }
    /// <summary>Where the package came from, "UPLOAD" for a hand upload</summary>
    public string Source { get; set; } = "UPLOAD";
}
