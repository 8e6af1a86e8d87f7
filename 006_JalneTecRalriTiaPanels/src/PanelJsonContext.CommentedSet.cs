using System.Text.Json;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.Panels;

[JsonSourceGenerationOptions(
    WriteIndented = true,
    PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
    AllowOutOfOrderMetadataProperties = true,
    DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    UseStringEnumConverter = true,
    ReadCommentHandling = JsonCommentHandling.Skip,
    AllowTrailingCommas = true)]
[JsonSerializable(typeof(PanelDocument))]
[JsonSerializable(typeof(PanelDocumentDelta))]

// Deign mode:
[JsonSerializable(typeof(PanelDesignFrames))]
[JsonSerializable(typeof(PanelDesignLoad))]
[JsonSerializable(typeof(PanelDesignChange))]
[JsonSerializable(typeof(PanelDesignCommand))]
[JsonSerializable(typeof(PanelDesignHit))]

// Panel Plugin
[JsonSerializable(typeof(Layout.PanelLayoutVectorFile))]
[JsonSerializable(typeof(State.PanelStateMessage))]
[JsonSerializable(typeof(State.PanelRuntimeData))]
[JsonSerializable(typeof(State.PanelInvokeRequest))]
[JsonSerializable(typeof(State.PanelValueRequest))]
public sealed partial class PanelJsonContext : JsonSerializerContext;
