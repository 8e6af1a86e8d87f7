/*
 * Fixed-size inline buffers of doubles (4 corner, 6 fill and 10 stroke values) sit alongside a
 * file message of optional JSON parts, and the message writes a response to disk through Logger.
 * The response is merged with a layout, and Output.Message ends up holding the logger's result
 * string.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace JalneTec.RalriTia.Panels.Layout;

[InlineArray(Length)]
public struct CornerArray
{
	public const int Length = 4;

	private double _element0;
}

[InlineArray(Length)]
public struct FillArray
{
	public const int Length = 6;

	private double _element0;
}

[InlineArray(Length)]
public struct StrokeArray
{
	public const int Length = 10;

	private double _element0;
}

public sealed record VectorLayoutSerialised(JsonObject? baseSpace) { }

public sealed class PanelLayoutVectorFile : IFileMessage
{
	public JsonNode? Value { get; set; }
	public JsonNode? Pivot { get; set; }
	public JsonNode? Size { get; set; }
	public JsonNode? Style { get; set; }
	public JsonNode? Data { get; set; } = null;
	public JsonNode? Source { get; set; }
	public string? Parsed { get; set; } = null;
	public JsonObject? Metric { get; set; }
	public CornerArray Rounding { get; set; } = new();
	public FillArray Fill { get; set; } = new();
	public StrokeArray Stroke { get; set; } = new();

	/// <summary>
	/// A response that parses to a JSON object is used as is. Anything else is wrapped, so "[1,2]"
	/// becomes {"value":[1,2]} and "null" becomes {"value":null}. The wrapping case parses the
	/// response twice before passing through With(layout).
	/// </summary>
	public static string AddSerialisedFeatureJOSNProperty(string response, VectorLayoutSerialised? layout) =>
		(JsonNode.Parse(response) as JsonObject ?? new JsonObject { ["value"] = JsonNode.Parse(response) })
			.With(layout)
			.ToJsonString();

	/// <summary>
	/// Reading this property has a side effect: each read clears Output.Message.
	/// </summary>
	public string Empty => Output.Message = string.Empty;

	/// <summary>
	/// The fifth logger argument is true whenever within is non-null, even when backup is false.
	/// </summary>
	public string Save(string response, string path, VectorLayoutSerialised? layout, string? within, bool backup) =>
		Output.Message = Logger.SetLoggerSerialised(
			path,
			AddSerialisedFeatureJOSNProperty(response, layout),
			true,
			within,
			within != null || backup
		);
}
