/*
 * Event data listing the ids of the widgets whose state changed.
 */
namespace JalneTec.RalriTia.Panels.State;

public sealed class PanelStateChangedEventArgs(IReadOnlyCollection<string> widgetIds) : EventArgs
{
    public IReadOnlyCollection<string> WidgetIds { get; } = widgetIds;
}
