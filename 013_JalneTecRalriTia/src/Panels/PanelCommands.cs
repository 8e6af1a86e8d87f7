using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Panels.State;

namespace JalneTec.RalriTia.Panels;

// Turns a gesture into the action(s) it performs. The catalog supplies the
// things a block's params name: cues, presets, schedules, control values.
public static class PanelCommands
{
// Tap, press, release or a named part. Nothing to perform is empty, not a
// failure.
public static IReadOnlyList<PanelCommand> ForInvocation(PanelWidgetBinding binding, PanelInvocation invocation, PanelWidgetState current, PanelCatalog catalog)
{
// Press and release act only on a trigger held while pressed; a tap acts only on one that is not,
// so one gesture never fires it twice.
var trigger = binding.Tap;
switch (invocation.Kind)
{
case PanelInvocationKind.Press:
return trigger is { IsHeldWhilePressed: true }
? [new PanelTriggerCommand(trigger, Reversed: false)]
: [];
case PanelInvocationKind.Release:
// Release sends the same trigger reversed, undoing what the press started.
return trigger is { IsHeldWhilePressed: true }
? [new PanelTriggerCommand(trigger, Reversed: true)]
: [];
case PanelInvocationKind.Tap:
if (trigger != null)
return trigger.IsHeldWhilePressed ? [] : [new PanelTriggerCommand(trigger, Reversed: false)];
// A toggle without a trigger cycles its control value.
if (binding.Widget.Type == "toggle" && binding.State?.ControlValue is { Length: > 0 } code)
return [new PanelControlValueCommand(code, ControlValueOperation.Toggle)];
return [];
case PanelInvocationKind.Part:
return invocation.Argument is { Length: > 0 } part ? ForPart(binding, part, current, catalog) : [];
}
return [];
}

private static IReadOnlyList<PanelCommand> ForPart(PanelWidgetBinding binding, string part, PanelWidgetState current, PanelCatalog catalog)
{
// Widget-owned actions win — a part the binding names is the action,
// whatever the widget's built-in would do with it.
if (binding.Parts.TryGetValue(part, out var action))
return [new PanelTriggerCommand(action, Reversed: false)];

var trigger = binding.Tap;
switch (binding.Widget.Type)
{
case "cueTransport" when trigger is not null && part == "play":
if (current.Active) return []; // already running — go keeps it going
return [new PanelTriggerCommand(trigger, Reversed: false)];
case "cueTransport" when trigger is not null && (part == "pause" || part == "stop"):
if (!current.Active) return []; // nothing is running
// Pause and stop reuse the play trigger forced to tap mode, so a running cue is toggled off rather
// than held.
return [new PanelTriggerCommand(PanelWidgetBinding.WithMode(trigger, TriggerActionMode.Normal), Reversed: false)];
case "browser":
var cues = string.Equals(binding.Widget.GetString("source"), "cues", StringComparison.OrdinalIgnoreCase);
// A browser lists cues or presets; an item the catalog lacks does nothing.
if (cues)
{
if (!catalog.HasCue(part)) return [];
return [new PanelTriggerCommand(new TriggerActionBase { Type = TriggerActionTypes.Cue, PlayCode = part, Mode = TriggerActionMode.Normal }, Reversed: false)];
}
if (!catalog.HasPreset(part)) return [];
return [new PanelTriggerCommand(new TriggerActionBase { Type = TriggerActionTypes.Preset, PlayCode = part, Mode = TriggerActionMode.Normal }, Reversed: false)];
case "schedule":
if (catalog.Schedule(part) is null) return [];
return [new PanelTriggerCommand(new TriggerActionBase { Type = TriggerActionTypes.ScheduleToggle, PlayCode = part }, Reversed: false)];
case "segmented":
// The segmented options come from the state's control value first, else from a control-value
// trigger; with neither, no part can be set.
var options = binding.State?.ControlValue is { Length: > 0 } optionCode ? optionCode : trigger is { Type: TriggerActionTypes.ControlValue } ? trigger.PlayCode : null;
// The part must match a choice name ignoring case; an unknown choice does nothing.
if (options != null && catalog.ControlValues.TryGetValue(options, out var control) && control.Choices?.Any(choice => string.Equals(choice.Name, part, StringComparison.OrdinalIgnoreCase)) == true)
return [new PanelControlValueCommand(options, ControlValueOperation.Set, part)];
return [];
case "dpad" when trigger != null && part is "up" or "down" or "left" or "right" or "center":
return trigger is null ? [] : [new PanelTriggerCommand(trigger, Reversed: false)];
}
return [];
}

// The value is clamped to 0..1. A continuous binding that is not an RGB one
// takes it; otherwise the bound control value is driven to that level.
public static IReadOnlyList<PanelCommand> ForValue(PanelWidgetBinding binding, double value)
{
// Clamping keeps an out-of-range slider from driving a level past full or below zero.
value = Math.Clamp(value, 0, 1);
// An RGB binding's continuous function is skipped here, since colour goes through ForColor
// instead.
if (binding.Continuous is { } function && binding.Rgb is false)
return [new PanelContinuousCommand(function, value)];
if (binding.State?.ControlValue is { Length: > 0 } code)
return [new PanelControlValueLevelCommand(code, value)];
return [];
}

public static IReadOnlyList<PanelCommand> ForColor(PanelWidgetBinding binding, string color)
{
// A null colour counts as empty and is rejected by the length check.
var hex = (color ?? "").TrimStart('#');
// Only a six-digit hex value is accepted; three-digit or alpha forms return nothing.
if (!binding.Rgb || hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var rgb))
return [];
// Each byte maps to 0..1, so "#FF8000" gives red 1.0, green 128/255 ≈ 0.502, blue 0.
return
[
new PanelContinuousCommand(binding.Channel(ContinuousActionTarget.ColorRed), ((rgb >> 16) & 0xFF) / 255.0),
new PanelContinuousCommand(binding.Channel(ContinuousActionTarget.ColorGreen), ((rgb >> 8) & 0xFF) / 255.0),
new PanelContinuousCommand(binding.Channel(ContinuousActionTarget.ColorBlue), (rgb & 0xFF) / 255.0),
];
}
}

public sealed record PanelControlValueCommand(string Code, ControlValueOperation Operation, string? Value = null) : PanelCommand;
public sealed record PanelContinuousCommand(ContinuousAction Action, double Normalized) : PanelCommand;
public sealed record PanelControlValueLevelCommand(string Code, double Level) : PanelCommand;
