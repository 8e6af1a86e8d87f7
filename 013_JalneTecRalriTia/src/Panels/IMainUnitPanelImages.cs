namespace JalneTec.RalriTia.Panels;

/// <summary>
/// On a Satellite Unit, fetches a panel's image from the Main Unit.
/// </summary>
public interface IMainUnitPanelImages
{
    /// <summary>A known hash lets the Main Unit answer that the image is unchanged.</summary>
    Task<MainUnitImage> GetPanelImageAsync(string panelCode, string fileName, string? knownHash, CancellationToken cancellationToken);
}
