using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JalneTec.RalriTia.BusinessObject
{
    public class CustomMenuItem
    {
        public string Name { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)] 
        public string Description { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)] 
        public string SubTitle { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)] 
        public CustomMenu SubMenu { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)] 
        public string Icon { get; set; }

        public CustomMenuItemTypes Type { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)] 
        public TriggerActionBase Action { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public ContinuousAction Continuous { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public string ControlValueCode { get; set; }

        public string PanelCode { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public string ValueFormat { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public string StateControlValueCode { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public string StateValue { get; set; }

        // Returns the code/value pair that tracks this item's state.
        // – If StateControlValueCode is authored, that wins.
        // – Otherwise derive from ControlValue actions:
        //     Set    → (PlayCode, ControlValueSetValue)
        //     Toggle → (PlayCode,  "on")
        //     Follow → (PlayCode,  "on")
        // – Null if the item doesn't fit either rule.
        public (string Code, string Value)? ResolveStateBinding()
        {
            // An authored StateControlValueCode always wins, even when StateValue is null.
            // Derivation below applies only to ACTION items whose action is ControlValue with a
            // non-blank PlayCode.
            if (!string.IsNullOrWhiteSpace(StateControlValueCode))
                return (StateControlValueCode, StateValue);

            if (Type != CustomMenuItemTypes.Action || Action?.Type != TriggerActionTypes.ControlValue || string.IsNullOrWhiteSpace(Action.PlayCode))
                return null;

            // Set tracks the exact value it writes. Toggle and Follow are treated as active when
            // the code reads "on". Any other operation has no binding.
            switch (Action.ControlValueOperation)
            {
                case ControlValueOperation.Set:
                    return (Action.PlayCode, Action.ControlValueSetValue);
                case ControlValueOperation.Toggle:
                    return (Action.PlayCode, "on");
                case ControlValueOperation.Follow:
                    return (Action.PlayCode, "on");
                default:
                    return null;
            }
        }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public int? SwitchTimeoutSeconds { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public bool? Confirm { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public string Background { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public string BackgroundActive { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public string OscClient { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public string OscAddress { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public object OscParameter { get; set; }

        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        public bool? DisplayPlayerControl { get; set; }
    }

    /// <summary>
    /// Stateless JSON-to-JSON upgrader for custom menu definitions. It works on the raw
    /// JSON before deserialization so the typed model only ever sees the latest schema
    /// (version 7).
    /// </summary>
    public static class CustomMenuJsonUpgrader
    {
        /// <summary>
        /// Upgrades raw menu JSON to the current schema.
        /// Returns the upgraded JSON, or the original string if no changes were made.
        /// </summary>
        public static string UpgradeJson(string json, JsonSerializerSettings jsonSettings)
        {
            // Null, empty or whitespace input is handed back untouched, so callers see the same
            // value they passed in.
            if (string.IsNullOrWhiteSpace(json)) return json;

            JToken root;
            try
            {
                root = JToken.Parse(json);
            }
            catch (JsonException)
            {
                return json; // let the caller's deserialization fail naturally
            }

            // Only a top-level array of menus is upgraded. A single object or a scalar passes
            // through unchanged.
            if (root is not JArray menuArray) return json;

            bool changed = false;
            foreach (var token in menuArray)
            {
                if (token is JObject menu && UpgradeMenu(menu))
                    changed = true;
            }

            // The original string is returned byte for byte when nothing changed. An upgraded
            // result is re-serialised compactly, without indentation.
            return changed ? menuArray.ToString(Newtonsoft.Json.Formatting.None) : json;
        }

        // ------------------------------------------------------------------
        // Internal upgrade pipeline
        // ------------------------------------------------------------------

        /// <summary>
        /// Returns true when the menu was upgraded; menus already at version 7 are left untouched.
        /// </summary>
        private static bool UpgradeMenu(JObject menu)
        {
            // Already at the current version: nothing to do.
            int version = menu["Version"]?.Value<int?>() ?? 0;
            // A missing or null Version reads as 0, so every item step below runs for it.
            if (version >= 7) return false;

            var items = menu["Items"] as JArray;
            if (items != null)
            {
                foreach (var itemToken in items)
                {
                    // Items are upgraded from the parent menu's version. Each SubMenu carries its
                    // own Version and is upgraded from that.
                    if (itemToken is JObject item)
                        // Item's own SubMenu is upgraded inside UpgradeItem.
                        UpgradeItem(item, version);
                }
            }

            // Menus older than version 6 get the menu-level defaults.
            if (version < 6)
                UpgradeMenuV5ToV6(menu);

            // Every upgraded menu ends at 7, whatever version it started from.
            menu["Version"] = 7;

            return true;
        }

        // Adds the menu-level Enabled/OnlyAdmin defaults, drops CustomMenuId and sets version 7.
        public static bool UpgradeMenuV5ToV6(JObject menu)
        {
            bool changed = false;
            var currentVersion = menu["Version"]?.Value<int?>() ?? 0;

            // Existing Enabled and OnlyAdmin values are kept. Only absent ones get the defaults
            // true and false.
            if (menu["Enabled"] == null) { menu["Enabled"] = true; changed = true; }
            if (menu["OnlyAdmin"] == null) { menu["OnlyAdmin"] = false; changed = true; }
            if (menu["CustomMenuId"] != null) { menu.Remove("CustomMenuId"); changed = true; }

            if (currentVersion < 7) { menu["Version"] = 7; changed = true; }
            return changed;
        }

        /// <summary>
        /// Upgrades a single item (and its sub menu) step by step from the menu's version.
        /// </summary>
        private static void UpgradeItem(JObject item, int fromVersion)
        {
            // The sub menu goes first and on its own version. A sub menu already at 7 is left as
            // it is.
            if (item["SubMenu"] is JObject sub) UpgradeMenu(sub);

            // The steps run in ascending order and each builds on the shape the previous one left.
            // For example, a FADEOUTCUE from v1 becomes FADEOUT with FadeDurationMS, and the v3
            // step then moves that value to FadeOutDurationMS.
            if (fromVersion < 2) UpgradeV1ToV2(item);
            if (fromVersion < 3) UpgradeV2ToV3(item);
            if (fromVersion < 4) UpgradeV3ToV4(item);
            if (fromVersion < 5) UpgradeV4ToV5(item);
            if (fromVersion < 7) UpgradeV6ToV7(item);
        }

        /// <summary>
        /// V1 → V2: turns the legacy command "Type" strings into Type="ACTION" with an
        /// Action object carrying the command, its PlayCode, Loop and fade durations.
        /// Other types are left as they are.
        /// </summary>
        private static void UpgradeV1ToV2(JObject item)
        {
            var typeToken = item["Type"]?.Value<string>();
            // Items without a string Type are left alone.
            if (string.IsNullOrEmpty(typeToken)) return;

            string? newTypeEnum = null;
            string? newRouting = null;
            bool wantFadeIn = false;
            bool wantFadeOut = false;
            bool legacyFadeEitherWay = false;
            bool fadeOutCue = false;

            switch (typeToken)
            {
                // --- Old commands → Type="ACTION" + Action.Type set accordingly ---
                case "CUE":
                    newTypeEnum = "ACTION"; newRouting = "CUE";
                    wantFadeIn = true; wantFadeOut = true;
                    break;
                case "PRESET":
                    newTypeEnum = "ACTION"; newRouting = "PRESET";
                    // PRESET keeps a single duration. It is the fade-in value, or the fade-out
                    // value when no fade-in is present. For example, FadeDurationMS null with
                    // FadeOutDurationMS 500 gives Action.FadeDurationMS 500.
                    wantFadeIn = true; legacyFadeEitherWay = true;
                    break;
                case "SOUND":
                    newTypeEnum = "ACTION"; newRouting = "SOUND";
                    wantFadeIn = true; wantFadeOut = true;
                    break;
                case "STOPPLAYBACK":
                    newTypeEnum = "ACTION"; newRouting = "STOPPLAYBACK";
                    break;
                case "FADEOUTCUE":
                    newTypeEnum = "ACTION"; newRouting = "FADEOUT";
                    // FADEOUTCUE carries only FadeDurationMS. The v3 step later turns it into
                    // FadeOutDurationMS because the routing is FADEOUT.
                    fadeOutCue = true;
                    break;
                case "SCHEDULETOGGLE":
                    newTypeEnum = "ACTION"; newRouting = "SCHEDULETOGGLE";
                    break;

                // --- Collection type: drop the V1-only properties ---
                case "PRESETS":
                case "CUES":
                    item.Remove("Loop");
                    item.Remove("FadeDurationMS");
                    item.Remove("FadeOutDurationMS");
                    return;

                case "OSC":
                    item["Type"] = "OSC";
                    return;

                case "TEST":
                    item["Type"] = "UNKNOWN";
                    return;

                // Unrecognised types stay as they are, item-level fields included.
                default:
                    return;
            }

            var newAction = new JObject { ["Type"] = newRouting };

            var dest = item["DestinationCode"];
            // An explicit JSON null is treated the same as an absent field and is not copied into
            // the action.
            if (dest != null && dest.Type != JTokenType.Null) newAction["PlayCode"] = dest;

            var loop = item["Loop"];
            if (loop != null && loop.Type != JTokenType.Null) newAction["Loop"] = loop;

            // PRESET keeps a single fade duration, falling back to the fade-out duration.
            var fadeDur = item["FadeDurationMS"];
            var fadeOutDur = item["FadeOutDurationMS"];
            var fadeDurVal = (fadeDur != null && fadeDur.Type != JTokenType.Null) ? fadeDur : null;
            var fadeOutDurVal = (fadeOutDur != null && fadeOutDur.Type != JTokenType.Null) ? fadeOutDur : null;

            if (legacyFadeEitherWay)
            {
                var val = fadeDurVal ?? fadeOutDurVal;
                if (val != null) newAction["FadeDurationMS"] = val;
            }
            else if (fadeOutCue)
            {
                if (fadeDurVal != null) newAction["FadeDurationMS"] = fadeDurVal;
            }
            else
            {
                if (wantFadeIn && fadeDurVal != null) newAction["FadeDurationMS"] = fadeDurVal;
                if (wantFadeOut && fadeOutDurVal != null) newAction["FadeOutDurationMS"] = fadeOutDurVal;
            }

            // The item-level source fields are removed after copying, so only the Action object
            // holds them.
            item["Type"]    = newTypeEnum;
            item["Action"]  = newAction;
            item.Remove("DestinationCode");
            item.Remove("Loop");
            item.Remove("FadeDurationMS");
            item.Remove("FadeOutDurationMS");
        }

        /// <summary>
        /// V2 → V3: moves the action's FadeDurationMS to FadeOutDurationMS for FADEOUT
        /// actions and to FadeInDurationMS for all others, unless that field is already set.
        /// </summary>
        private static void UpgradeV2ToV3(JObject item)
        {
            if (!(item["Action"] is JObject ac)) return;
            var triggerType = ac["Type"]?.Value<string>();
            // A null FadeDurationMS is left in place. The v4 step removes explicit nulls, but only
            // for the fields it lists.
            if (ac["FadeDurationMS"] is JToken fdToken && fdToken.Type != JTokenType.Null)
            {
                // The type is compared case-insensitively. An existing non-null target is kept,
                // and FadeDurationMS is dropped either way.
                if (string.Equals(triggerType, "FADEOUT", StringComparison.OrdinalIgnoreCase))
                {
                    if (ac["FadeOutDurationMS"] == null || ac["FadeOutDurationMS"].Type == JTokenType.Null)
                        ac["FadeOutDurationMS"] = fdToken;
                }
                else
                {
                    if (ac["FadeInDurationMS"] == null || ac["FadeInDurationMS"].Type == JTokenType.Null)
                        ac["FadeInDurationMS"] = fdToken;
                }
                ac.Remove("FadeDurationMS");
            }
        }

        /// <summary>
        /// V3 → V4: drops action fields that are explicitly null.
        /// </summary>
        private static void UpgradeV3ToV4(JObject item)
        {
            if (!(item["Action"] is JObject ac)) return;
            foreach (var field in new[] { "FadeInDurationMS", "FadeOutDurationMS", "DimmerScale", "Volume", "Priority", "Loop", "RunToCompletion", "IsToggle", "Mode", "AfterTouchDimmer" })
            {
                // Only explicit nulls are removed. Absent fields and non-null values are
                // untouched.
                if (ac[field] is JValue av && av.Type == JTokenType.Null)
                    ac.Remove(field);
            }
        }

        private static void UpgradeV6ToV7(JObject item)
        {
            // Type is compared case-sensitively. Any existing Action on a STOPOUTPUT item is
            // replaced.
            if (item["Type"]?.Value<string>() != "STOPOUTPUT") return;

            item["Type"]   = "ACTION";
            item["Action"] = new JObject { ["Type"] = "BLACKOUT" };
        }

        private static void UpgradeV4ToV5(JObject item)
        {
            // The item-level Loop and fade fields are gone.
            item.Remove("Loop");
            item.Remove("FadeDurationMS");
            item.Remove("FadeOutDurationMS");
        }
    }
}
