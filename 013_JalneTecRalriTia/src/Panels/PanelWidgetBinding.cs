namespace JalneTec.RalriTia.Panels;

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using BusinessObject;
using Common;

/// <summary>
/// A panel widget's bindings, decoded once, shared by the editor and the
/// presenter.
/// </summary>
public sealed class PanelWidgetBinding
{
    /// <summary>One serializer for every action the panel carries.</summary>
    /// <remarks>The wire enums are upper-case names. ObjectCreationHandling.Replace
    /// makes a read action take the JSON's objects and collections instead of
    /// merging them into its defaults.</remarks>
    private static readonly JsonSerializerSettings Settings = new()
    {
        Converters = [new StringEnumConverter(new UpperCaseNamingStrategy(), allowIntegerValues: true)],
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    /// <summary>The widget the bindings belong to.</summary>
    public required PanelWidget Widget { get; init; }

    /// <summary>Decodes a panel widget's bindings.</summary>
    public static PanelWidgetBinding From(PanelWidget widget)
    {
        var binding = widget.Binding;
        ContinuousAction? continuous = null;
        var rgb = false;
        // A bare FIXTURERGB/ZONERGB target reads as its red channel. For a
        // red/green/blue target, only a color control counts as RGB.
        if (binding?.Continuous is { } authored)
            try
            {
                var serializer = JsonSerializer.Create(Settings);
                var node = JObject.Parse(authored.GetRawText());
                var target = node.Properties().FirstOrDefault(x =>
                                 string.Equals(x.Name, "Target", StringComparison.OrdinalIgnoreCase))?
                             .Value.Type == JTokenType.String
                                 ? (string?)node.Properties().First(x => string.Equals(x.Name, "Target",
                                    StringComparison.OrdinalIgnoreCase)).Value
                                 : null;
                // The target name is rewritten in the JSON before deserializing, because the bare
                // RGB names are read as their red channel.
                if (string.Equals(target, "FIXTURERGB", StringComparison.OrdinalIgnoreCase))
                {
                    node.Properties().First(x => string.Equals(x.Name, "Target",
                        StringComparison.OrdinalIgnoreCase)).Value = "FIXTURERGBRED";
                    rgb = true;
                }
                else if (string.Equals(target, "ZONERGB", StringComparison.OrdinalIgnoreCase))
                {
                    node.Properties().First(x => string.Equals(x.Name, "Target",
                        StringComparison.OrdinalIgnoreCase)).Value = "ZONERGBRED";
                    rgb = true;
                }
                continuous = node.ToObject<ContinuousAction>(serializer);
                // Because && binds tighter than or, the colorControl check applies only to
                // ZoneRGBBlue. Every other listed zone target sets rgb whatever the widget type
                // is.
                rgb |= continuous?.Target is ContinuousActionTarget.ZoneRed or
                        ContinuousActionTarget.ZoneGreen or ContinuousActionTarget.ZoneBlue
                    or ContinuousActionTarget.ZoneRGBRed or ContinuousActionTarget.ZoneRGBGreen
                    or ContinuousActionTarget.ZoneRGBBlue &&
                       widget.Type == "colorControl";
            }
            catch (JsonException) { continuous = null; }
        var parts = new Dictionary<string, TriggerActionBase>(StringComparer.Ordinal);
        foreach (var (name, element) in binding?.Parts ?? new Dictionary<string, System.Text.Json.JsonElement>())
        {
            var action = ReadAction(element);
            if (action != null) parts[name] = action;
        }
        // A tap or part action that fails to read, or is of unknown type, becomes null or is left
        // out of Parts rather than throwing.
        return new PanelWidgetBinding { Widget = widget, Parts = parts, Tap = binding?.Tap is { } tap ? ReadAction(tap) : null,
            Continuous = continuous, Rgb = rgb && continuous != null };
    }

    /// <summary>
    /// The action a tap on the widget sends (PanelBinding.Tap), or null.
    /// </summary>
    public TriggerActionBase? Tap { get; init; }

    /// <summary>
    /// The continuous control bound to the widget's zone or fixtures, or null.
    /// </summary>
    public ContinuousAction? Continuous { get; init; }

    /// <summary>True when a color control drives separate red/green/blue targets.</summary>
    public bool Rgb { get; init; }

    /// <summary>
    /// The state the widget mirrors (PanelBinding.State), or null.
    /// </summary>
    public PanelStateBinding? State => Widget.Binding?.State;

    /// <summary>
    /// A bound action with its start mode changed, and nothing else: the rest
    /// of the action survives the re-read exactly.
    /// </summary>
    public static TriggerActionBase WithMode(TriggerActionBase action, TriggerActionMode mode)
    {
        // The copy goes through a JSON round trip with the shared settings, so the original action
        // object is never changed.
        var copy = JsonConvert.DeserializeObject<TriggerActionBase>(
            JsonConvert.SerializeObject(action, Settings), Settings)!;
        copy.Mode = mode;
        return copy;
    }

    /// <summary>
    /// The action for one channel of the continuous action: when that action is
    /// of the RGB kind, a plain red/green/blue target takes its RGB counterpart.
    /// The target code and range are the action's.
    /// </summary>
    /// <remarks>A color control's three controls are filtered views over the one
    /// action: each sends one channel back by carrying that channel's kind.</remarks>
    public ContinuousAction Channel(ContinuousActionTarget target) => new()
    {
        Target = Continuous?.Target is ContinuousActionTarget.ZoneRGBRed or ContinuousActionTarget.ZoneRGBGreen
                 or ContinuousActionTarget.ZoneRGBBlue
            ? target switch
            {
                ContinuousActionTarget.ZoneRed => ContinuousActionTarget.ZoneRGBRed,
                ContinuousActionTarget.ZoneGreen => ContinuousActionTarget.ZoneRGBGreen,
                ContinuousActionTarget.ZoneBlue => ContinuousActionTarget.ZoneRGBBlue,
                _ => target
            }
            : target,
        TargetCode = Continuous?.TargetCode,
        MinValue = Continuous?.MinValue ?? 0,
        MaxValue = Continuous?.MaxValue ?? 1
    };

    // Reads an action with the shared settings from the element's raw text; an
    // action of unknown type counts as none.
    private static TriggerActionBase? ReadAction(System.Text.Json.JsonElement json)
    {
        try
        {
            var action = JsonConvert.DeserializeObject<TriggerActionBase>(json.GetRawText(), Settings);
            return action is not null && action.Type != TriggerActionTypes.None ? action : null;
        }
        catch (JsonException) { return null; }
    }

    /// <summary>
    /// The actions the widget's parts are bound to, keyed by part. Parts
    /// without one are absent.
    /// </summary>
    public IReadOnlyDictionary<string, TriggerActionBase> Parts { get; init; } =
        new Dictionary<string, TriggerActionBase>();
}
