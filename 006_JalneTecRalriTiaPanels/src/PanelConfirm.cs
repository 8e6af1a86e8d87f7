/*
 * Confirmation settings made of a kind, with text and confirm label as nullable strings.
 */
namespace JalneTec.RalriTia.Panels;

public sealed class PanelConfirm
{
	public PanelConfirmKind Kind { get; set; }
	public string? Text { get; set; }
	public string? ConfirmLabel { get; set; }
}
