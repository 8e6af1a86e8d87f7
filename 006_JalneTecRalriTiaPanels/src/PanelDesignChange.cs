/*
 * Carries a list of document deltas and a list of group member deltas together.
 */
namespace JalneTec.RalriTia.Panels;

public sealed record PanelDesignChange(IReadOnlyList<PanelDocumentDelta> Deltas, IReadOnlyList<PanelGroupMemberDelta> Members);
