/*
 * Gathers one binding's optional parts: raw JSON tap and continuous elements, state, local action,
 * named JSON parts, confirmation and a Repeat flag.
 */
using System.Text.Json;

namespace JalneTec.RalriTia.Panels;

public sealed class PanelBinding
{
	public JsonElement? Tap { get; set; }
	public JsonElement? Continuous { get; set; }
	public PanelStateBinding? State { get; set; }
	public PanelLocalAction? Local { get; set; }
	public Dictionary<string, JsonElement>? Parts { get; set; }
	public PanelConfirm? Confirm { get; set; }
	public bool Repeat { get; set; }
}
