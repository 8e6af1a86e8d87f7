/*
 * Declares message shapes for panel state: a string-to-string delegate, id-based invoke and value
 * requests, a state message with optional coordinates, status and error, a widget key enum and an
 * asset record.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

namespace JalneTec.RalriTia.Panels.State;

public delegate string PanelMessageAction(string value);

public sealed record PanelInvokeRequest(string PanelId);

public sealed record PanelValueRequest(string PanelId, JsonElement? Value);

public record PanelStateMessage(
	string Message,
	string Action,
	string Scene,
	string Version,
	string Key,
	IReadOnlyList<string> Parts,
	double[]? Coordinates,
	int? Status,
	string? Error)
{ }

public enum PanelWidgetKey { Pk0, Uuid0 }

public sealed record PanelAsset(string? Path, string Key, string? Asset, IReadOnlyList<string>? Frames)
{
	/// <summary>
	/// The outer record's Frames is a list of plain strings, not of this Frame type.
	/// </summary>
	public sealed record Frame(string Style, string Path);
}
