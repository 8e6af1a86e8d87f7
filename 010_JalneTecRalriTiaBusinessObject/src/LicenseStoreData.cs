namespace JalneTec.RalriTia.BusinessObject;

using Destructurama.Attributed;

/// <summary>The license state that is persisted between runs.</summary>
public class LicenseStoreData
{
    // Raw secret token, so it must not be logged
    [NotLogged]
    public string Token { get; set; }
    // Secret, so it must not be logged
    [NotLogged]
    public string RecoverySecret { get; set; }
    /// <summary>
    /// Defaults to true for a newly created store.
    /// </summary>
    public bool Associated { get; set; } = true;
}
