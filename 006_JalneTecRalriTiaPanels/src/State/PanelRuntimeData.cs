/*
 * Bundles a panel's code, name, optional content hash, document and per-widget states keyed
 * ordinally by widget id.
 */
namespace JalneTec.RalriTia.Panels.State;

public sealed class PanelRuntimeData
{
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public string? ContentHash { get; set; }
    public PanelDocument Document { get; set; } = new();
    public Dictionary<string, PanelWidgetState> States { get; set; } = new(StringComparer.Ordinal);
}
