namespace JalneTec.RalriTia.Panels;

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Common;

/// <summary>The panel layouts the server offers read-only.</summary>
public static class DemoPanels
{
    /// <summary>The demo panel with the given code, or null if the server has none.</summary>
    public static DemoPanel Find(string code)
        => All.FirstOrDefault(panel => string.Equals(panel.Code, code, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Rewrites a panel layout sample for a session: the panel takes
    /// the requested code, every bound zone takes <paramref name="unitZoneCode"/>
    /// (the layout's own zone code when none is given), and each preset bind
    /// takes the session's code for the scene its name maps to.
    /// </summary>
    /// <remarks>
    /// The layout is exactly what a console would send, so serving it in demo mode
    /// exercises its real bindings: press actions link to presets, continuous
    /// actions target the zone's channels.
    /// </remarks>
    public static string Bind(DemoPanel panel, string sampleJson, IReadOnlyDictionary<string, string> presetCodesByName,
                              string? unitZoneCode = null)
    {
        // The sample text is parsed fresh on each call, so binding one session never changes the
        // sample or another session's layout.
        var document = JObject.Parse(sampleJson);
        document["code"] = panel.Code;
        // The descendants are copied to a list first because the loop assigns properties on the
        // nodes it visits, and changing a JToken tree while enumerating it can fail.
        foreach (var node in document.Descendants().OfType<JObject>().ToList())
        {
            // Zones are rewritten only when the layout names a zone and a non-empty code is given.
            // Otherwise zone references stay as authored, even when a code was passed in.
            if (panel.ZoneCode != null && !string.IsNullOrEmpty(unitZoneCode))
            {
                // Widget targets and ZONE entity binds are matched without regard to case. For
                // DEMO-COLOR, a TargetCode of "living" and one of "LIVING" both take the session's
                // zone.
                if (string.Equals((string?)node["TargetCode"], panel.ZoneCode, StringComparison.OrdinalIgnoreCase))
                    node["TargetCode"] = unitZoneCode;
                if (string.Equals((string?)node["entity"], "ZONE", StringComparison.OrdinalIgnoreCase)
                 && string.Equals((string?)node["code"], panel.ZoneCode, StringComparison.OrdinalIgnoreCase))
                    node["code"] = unitZoneCode;
            }
            // Each node is checked for both preset shapes: an action of type PRESET keeps its
            // preset in PlayCode, and a PRESET entity bind keeps it in code.
            if (string.Equals((string?)node["Type"], "PRESET", StringComparison.OrdinalIgnoreCase))
                Rebind(panel, node, "PlayCode", presetCodesByName);
            if (string.Equals((string?)node["entity"], "PRESET", StringComparison.OrdinalIgnoreCase))
                Rebind(panel, node, "code", presetCodesByName);
        }
        // The output is compact JSON, so its text differs from the sample's even where no value
        // changed.
        return document.ToString(Formatting.None);
    }

    /// <summary>Points a bind's preset at the session's code for its scene.</summary>
    private static void Rebind(DemoPanel panel, JObject node, string property,
                               IReadOnlyDictionary<string, string> presetCodesByName)
    {
        // A name missing from the panel's table, or a scene the session did not seed, leaves the
        // bind as authored instead of failing.
        var name = (string?)node[property];
        if (name != null && name.Length > 0
         && panel.Presets.TryGetValue(name, out var sceneName)
         && presetCodesByName.TryGetValue(sceneName, out var code))
            node[property] = code;
    }

    /// <summary>Four small layouts, one per interface style.</summary>
    public static IReadOnlyList<DemoPanel> All { get; } =
    [
        new("DEMO-ROOM", "Conference room", "room",
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["BRIGHT"] = "White", ["MEETING"] = "Yellow", ["PRESENT"] = "Blue", ["OFF"] = "Black",
                ["ROOMOFF"] = "Black"
            }),
        new("DEMO-HOME", "Residence home", "residence",
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["ALLON"] = "White", ["ALLOFF"] = "Black", ["MOVIE"] = "Purple", ["GOODNIGHT"] = "Blue"
            }),
        new("DEMO-LIGHTING", "Lighting scenes", "lighting",
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["BRIGHT"] = "White", ["EVENING"] = "Yellow", ["RELAX"] = "Pink",
                ["FOCUS"] = "Blue", ["PARTY"] = "Purple", ["NIGHT"] = "Black"
            }),
        new("DEMO-COLOR", "Light color", "color", new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase),
            "LIVING"),
    ];
}
