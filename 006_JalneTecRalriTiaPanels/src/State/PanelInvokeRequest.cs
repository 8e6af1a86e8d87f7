/*
 * A settable request naming a code, a widget id and an invocation kind with an optional argument.
 */
namespace JalneTec.RalriTia.Panels.State;

public sealed class PanelInvokeRequest
{
    public string Code { get; set; } = "";
    public string WidgetId { get; set; } = "";
    public PanelInvocationKind Kind { get; set; }
    public string? Argument { get; set; }
}
