namespace JalneTec.RalriTia.Panels.State;

/// <summary>One row or chip of a live collection.</summary>
/// <param name="Key">The stable owner key that rules and bindings address.</param>
/// <param name="Label">The owner's human label.</param>
/// <param name="Active">Whether the item is active.</param>
/// <param name="Text">Per-item face text.</param>
/// <param name="Color">Per-item fill or swatch color, optional.</param>
/// <param name="Enabled">false marks the item as disabled.</param>
public sealed record PanelStateItem(
	string Key,
	string? Label,
	bool Active = false,
	string? Text = null,
	string? Color = null,
	bool Enabled = true);
