namespace JalneTec.RalriTia.Panels;

/// <summary>
/// What came back from the Main Unit about one panel image — the file itself, its hash,
/// or what could not be said about it.
/// </summary>
public sealed record MainUnitImage(MainUnitImageResult Result, byte[]? Content = null, string? Hash = null);
