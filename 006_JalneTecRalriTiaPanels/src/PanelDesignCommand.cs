/*
 * Declares the design command kinds with the exact strings they take in JSON. It also declares
 * small immutable request and result records keyed by panel id or panel key and scene, and a pair
 * of hit-test flags.
 */
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// The panel JSON context sets UseStringEnumConverter, so each member reads and writes as its
/// JsonStringEnumMemberName text; for example, SetStack appears as "set.stack" and DeltaSql as
/// "delta.sql". Renaming a member in C# keeps the wire text, but editing a string changes what is
/// sent and what earlier JSON still parses.
/// </summary>
public enum PanelDesignCommandKind
{
    [JsonStringEnumMemberName("move")]
    Move,

    [JsonStringEnumMemberName("set.stack")]
    SetStack,

    [JsonStringEnumMemberName("group.reorder")]
    GroupReorder,

    [JsonStringEnumMemberName("group.unlink")]
    GroupUnlink,

    [JsonStringEnumMemberName("style")]
    Style,

    [JsonStringEnumMemberName("style.rule")]
    StyleRule,

    [JsonStringEnumMemberName("design.end")]
    DesignEnd,

    [JsonStringEnumMemberName("scene.open")]
    SceneOpen,

    [JsonStringEnumMemberName("scene.count")]
    SceneCount,

    [JsonStringEnumMemberName("delta.sql")]
    DeltaSql,

    [JsonStringEnumMemberName("announce")]
    Announce,

    [JsonStringEnumMemberName("rekey")]
    Rekey,

    [JsonStringEnumMemberName("design.new")]
    DesignNew,

    [JsonStringEnumMemberName("set.live")]
    SetLive,
}

public sealed record PanelSetStackRequest(string PanelId, IReadOnlyList<string> Stack, string? Scene);

public sealed record PanelDesignEndRequest(string PanelId);

public sealed record PanelSceneOpenCommand(string PanelKey, string Scene);

public sealed record PanelSceneOpenResult(bool DidFlatten);

public sealed record PanelDesignHitRequest(bool DescendGroups, bool WidgetGrabsGroup);
