/*
 * Carries widget states for a code, keyed ordinally by widget id, together with a Full flag.
 */
namespace JalneTec.RalriTia.Panels.State;

public sealed class PanelStateMessage
{
    public string Code { get; set; } = "";
    public bool Full { get; set; }
    public Dictionary<string, PanelWidgetState> States { get; set; } = new(StringComparer.Ordinal);
}
