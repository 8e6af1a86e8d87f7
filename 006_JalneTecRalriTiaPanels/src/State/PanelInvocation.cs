/*
 * Pairs an invocation kind with an optional argument; Tap is a shared instance with no argument.
 */
namespace JalneTec.RalriTia.Panels.State;

public sealed record PanelInvocation(PanelInvocationKind Kind, string? Argument = null)
{
    public static readonly PanelInvocation Tap = new(PanelInvocationKind.Tap);
}
