using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace JalneTec.PluginSdk;

/// <summary>
/// The kind of value a plugin entity holds and how a host shows or collects it.
/// </summary>
public enum PluginEntityKind
{
    /// <summary>A switch the host shows as on/off.</summary>
    Toggle,

    /// <summary>A value within a range the host shows as a slider.</summary>
    Slider,

    /// <summary>A single choice from a fixed list the host shows as a combo box.</summary>
    Combo,

    /// <summary>Free text the host lets the operator type.</summary>
    Text,

    /// <summary>A number the host lets the operator enter within optional bounds.</summary>
    Number,

    /// <summary>Something the host starts, such as a cue, sound or timeline; a scene.</summary>
    Activation,

    /// <summary>A one-shot action the host shows as a button.</summary>
    Action,

    /// <summary>The names the server's catalog uses for the kinds above.</summary>
    Level = Slider,
    Choice = Combo,
    Enum = Combo,
    Flag = Toggle,
    Scene = Activation,
}

/// <summary>
/// A value a plugin exposes, declared by its descriptor, to be shown and set on whatever platform
/// hosts the plugin.
/// </summary>
/// <remarks>
/// A host reads the declaration to pick the right widget and to know which events to send back; a
/// widget is shown only where the host raises the matching event, and how the value is interpreted
/// is always the host's to decide.
/// </remarks>
/// <param name="Code">The stable id that the plugin's state and command events resolve against.</param>
/// <param name="Name">The short label a host shows beside the widget.</param>
/// <param name="Kind">What kind of value this holds.</param>
/// <param name="Choices">
/// The fixed set a <see cref="PluginEntityKind.Combo"/> offers; empty for any other kind.
/// </param>
/// <param name="Min">The lowest value a <see cref="PluginEntityKind.Number"/> may take, if bounded.</param>
/// <param name="Max">
/// The highest value a <see cref="PluginEntityKind.Slider"/> or <see cref="PluginEntityKind.Number"/>
/// may take, if bounded.
/// </param>
/// <param name="Step">
/// The increment between positions a <see cref="PluginEntityKind.Slider"/> snaps to, if stepped.
/// </param>
public sealed record PluginEntity
{
    /// <summary>The stable id that the plugin's state and command events resolve against.</summary>
    public required string Code { get; init; }

    /// <summary>The short label a host shows beside the widget.</summary>
    public required string Name { get; init; }

    /// <summary>What kind of value this holds.</summary>
    public required PluginEntityKind Kind { get; init; }

    /// <summary>The fixed set a <see cref="PluginEntityKind.Combo"/> offers; empty for any other kind.</summary>
    public IReadOnlyList<string> Choices { get; init; } = Array.Empty<string>();

    /// <summary>The lowest value a <see cref="PluginEntityKind.Number"/> may take, if bounded.</summary>
    public double? Min { get; init; }

    /// <summary>The highest value a slider or number may take, if bounded.</summary>
    public double? Max { get; init; }

    /// <summary>The increment between positions a <see cref="PluginEntityKind.Slider"/> snaps to.</summary>
    public double? Step { get; init; }
}

/// <summary>
/// A plugin entity's value as its platform host reports it.
/// </summary>
public sealed record PluginEntityState
{
    /// <summary>The id of the entity, fixed by its declaration.</summary>
    public required string Code { get; init; }

    /// <summary>A toggle's on state.</summary>
    public bool? IsOn { get; init; }

    /// <summary>A slider's normalized 0–1 position.</summary>
    public double? Level { get; init; }

    /// <summary>A combo's picked item.</summary>
    public string? Choice { get; init; }

    /// <summary>A text entry's content.</summary>
    public string? Text { get; init; }

    /// <summary>A number entry's value.</summary>
    public double? Number { get; init; }
}

/// <summary>
/// What a plugin entity is asked to do.
/// </summary>
public enum PluginEntityCommandType
{
    /// <summary>Run a control-action, for an entity shown as a button.</summary>
    Activate,

    /// <summary>Switch a toggle on.</summary>
    TurnOn,

    /// <summary>Switch a toggle off.</summary>
    TurnOff,

    /// <summary>Flip a toggle between on and off.</summary>
    Toggle,

    /// <summary>Move a slider to a normalized 0–1 position.</summary>
    SetLevel,

    /// <summary>Pick a combo's item.</summary>
    SetChoice,

    /// <summary>Set a number entry's value.</summary>
    SetNumber,

    /// <summary>Fire a one-shot action once.</summary>
    OneShot,

    /// <summary>The server catalog's name for switching off.</summary>
    Clear = TurnOff,
}

/// <summary>
/// A request, aimed at an entity by its code, to change what it does.
/// </summary>
/// <param name="Type">What the request asks of the entity.</param>
/// <param name="Level">The normalized 0–1 position a slider is moved to.</param>
/// <param name="Choice">The item a combo is picked.</param>
/// <param name="Number">The value a number entry is set to.</param>
public sealed record PluginEntityCommand
{
    /// <summary>What the request asks of the entity.</summary>
    public required PluginEntityCommandType Type { get; init; }

    /// <summary>The normalized 0–1 position a slider is moved to.</summary>
    public double? Level { get; init; }

    /// <summary>The item a combo is picked.</summary>
    public string? Choice { get; init; }

    /// <summary>The value a number entry is set to.</summary>
    public double? Number { get; init; }

    /// <summary>Run a control-action, for an entity shown as a button.</summary>
    public static PluginEntityCommand Activate() => new() { Type = PluginEntityCommandType.Activate };

    /// <summary>Switch a toggle on.</summary>
    public static PluginEntityCommand TurnOn() => new() { Type = PluginEntityCommandType.TurnOn };

    /// <summary>Switch a toggle off.</summary>
    public static PluginEntityCommand TurnOff() => new() { Type = PluginEntityCommandType.TurnOff };

    /// <summary>Flip a toggle between on and off.</summary>
    public static PluginEntityCommand Toggle() => new() { Type = PluginEntityCommandType.Toggle };

    /// <summary>Move a slider to a normalized 0–1 position.</summary>
    public static PluginEntityCommand SetLevel(double level) => new()
    {
        Type = PluginEntityCommandType.SetLevel,
        Level = level,
    };

    /// <summary>Pick a combo's item.</summary>
    public static PluginEntityCommand SetChoice(string choice) => new()
    {
        Type = PluginEntityCommandType.SetChoice,
        Choice = choice,
    };

    /// <summary>Set a number entry's value.</summary>
    public static PluginEntityCommand SetNumber(double number) => new()
    {
        Type = PluginEntityCommandType.SetNumber,
        Number = number,
    };
}
