namespace JalneTec.RalriTia.Panels;

/// <summary>What the Main Unit said about a panel image.</summary>
public enum MainUnitImageResult
{
    Found,
    NotModified,
    NotFound,
    Unreachable,
}
