using System.Text.Json;
using System.Text.Json.Serialization;
using JalneTec.RalriTia.Panels.Layout;
using JalneTec.RalriTia.Panels.State;

namespace JalneTec.RalriTia.Panels;

[JsonSourceGenerationOptions(
	PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
	DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
	UseStringEnumConverter = true,
	AllowOutOfOrderMetadataProperties = true,
	ReadCommentHandling = JsonCommentHandling.Skip,
	AllowTrailingCommas = true,
	WriteIndented = true)]
[JsonSerializable(typeof(PanelDocument))]
[JsonSerializable(typeof(PanelDocumentDelta))]
[JsonSerializable(typeof(PanelDesignFrames))]
[JsonSerializable(typeof(PanelDesignLoad))]
[JsonSerializable(typeof(PanelDesignChange))]
[JsonSerializable(typeof(PanelDesignCommand))]
[JsonSerializable(typeof(PanelDesignHit))]
[JsonSerializable(typeof(PanelLayoutVectorFile))]
[JsonSerializable(typeof(PanelStateMessage))]
[JsonSerializable(typeof(PanelRuntimeData))]
[JsonSerializable(typeof(PanelInvokeRequest))]
[JsonSerializable(typeof(PanelValueRequest))]
public sealed partial class PanelJsonContext : JsonSerializerContext
{
}
