/*
 * Request naming a code and widget with an optional numeric value and an optional color.
 */
namespace JalneTec.RalriTia.Panels.State;

public sealed class PanelValueRequest
{
    public string Code { get; set; } = "";
    public string WidgetId { get; set; } = "";
    public double? Value { get; set; }
    public string? Color { get; set; }
}
