namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Support information: a text summary of the unit and a downloadable support package.
/// </summary>
public interface ISupportInfoService
{
    Task<string> GetSummary();
    /// <summary>Builds the package and returns the path of the zip file.</summary>
    Task<string> CreateSupportPackage(bool includeLogs);
}
