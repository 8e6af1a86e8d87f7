using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.Panels.State;

/// <summary>
/// The dynamic half of a widget -- what changes while the panel runs.
///
/// Immutable on purpose: a new value is built when something the widget shows
/// changes, so comparing with the previous value tells whether it must be redrawn.
///
/// Active marks the widget as active, Value drives numeric displays, Text and the
/// Items are what display and list widgets show, and Enabled marks the widget as
/// usable.  Fields a widget does not consume are simply ignored.
/// </summary>
public sealed record PanelWidgetState(
	bool Active = false,
	double? Value = null,
	string? Text = null,
	bool Enabled = true,
	IReadOnlyList<PanelStateItem>? Items = null)
{
	/// <summary>Nothing bound -- no value, no text, no items.</summary>
	public static readonly PanelWidgetState Default = new();

	/// <summary>
	/// Items are compared element by element, which the record's equality would not
	/// do for them -- and an omitted Items (null) is a different state from an empty one.
	/// </summary>
	public bool SameAs(PanelWidgetState? other)
		=> other is { } o
			&& Active == o.Active
			&& Value == o.Value
			&& Text == o.Text
			&& Enabled == o.Enabled
			&& (Items is null || o.Items is null
				? Items is null && o.Items is null
				: Items.SequenceEqual(o.Items));
}
