namespace JalneTec.RalriTia.Panels;

/// <summary>A file carried in a panel bundle: its name and its content.</summary>
public sealed record PanelBundleAsset(string FileName, byte[] Content);
