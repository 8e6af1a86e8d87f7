using System.Text.Json;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.Panels
{
    [JsonSourceGenerationOptions(WriteIndented = true,
        PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        UseStringEnumConverter = true,
        AllowOutOfOrderMetadataProperties = true,
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true)]
    [JsonSerializable(typeof(PanelDocument))]
    [JsonSerializable(typeof(PanelDocumentDelta))]
    [JsonSerializable(typeof(PanelDesignFrames))]
    [JsonSerializable(typeof(PanelDesignLoad))]
    [JsonSerializable(typeof(PanelDesignChange))]
    [JsonSerializable(typeof(PanelDesignCommand))]
    [JsonSerializable(typeof(PanelDesignHit))]
    [JsonSerializable(typeof(JalneTec.RalriTia.Panels.Layout.PanelLayoutVectorFile))]
    [JsonSerializable(typeof(JalneTec.RalriTia.Panels.State.PanelStateMessage))]
    [JsonSerializable(typeof(JalneTec.RalriTia.Panels.State.PanelRuntimeData))]
    [JsonSerializable(typeof(JalneTec.RalriTia.Panels.State.PanelInvokeRequest))]
    [JsonSerializable(typeof(JalneTec.RalriTia.Panels.State.PanelValueRequest))]
    public sealed partial class PanelJsonContext : JsonSerializerContext
    {
    }
}
