using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Panels;

namespace JalneTec.RalriTia.Services.LinkedUnits
{
    /// <summary>
    /// Limits which custom menus and panels a satellite unit sees and may change.
    /// </summary>
    public static class SatelliteUnitMenuAccess
    {
        /// <summary>
        /// Operations that rewrite the whole menu or panel definitions, which a satellite unit is refused.
        /// </summary>
        public static bool IsRefused(string operation)
        {
            // Names compare case-sensitively; any other operation is not refused here.
            return operation == "SaveCustomMenuSettings"
                || operation == "SavePanel"
                || operation == "DeletePanel";
        }

        /// <summary>
        /// What this satellite unit is shown: the menus and panels linked to it or to no unit, the rest left out.
        /// </summary>
        public static object FilterResult(string operation, object result, int apiId)
        {
            switch (operation)
            {
                case "ListCustomMenuSettings":
                    // A result of an unexpected type passes through unfiltered.
                    return result is IEnumerable<CustomMenuSettingData> menus ? (object)Filter(menus, apiId) : result;
                case "ListPanels":
                    return result is IEnumerable<PanelData> panels ? (object)FilterPanels(panels, apiId) : result;
                case "GetPanelByCode":
                    // A panel the unit may not see comes back as null, as if it did not exist.
                    return result is PanelData panel ? panel.IsAllowedForSatelliteUnit(apiId) ? panel : null : result;
                default:
                    return result;
            }
        }

        /// <summary>
        /// The panels a satellite unit is shown: those linked to it or to no unit.
        /// </summary>
        public static IList<PanelData> FilterPanels(IEnumerable<PanelData> panels, int apiId)
        {
            return panels.Where(panel => panel.IsAllowedForSatelliteUnit(apiId)).ToList();
        }

        /// <summary>
        /// Whether the image is an asset of a panel this satellite unit is shown.
        /// </summary>
        public static bool MayReadPanelImage(Panel panel, string fileName, int apiId)
        {
            // The image must be listed as an asset of the panel, compared ignoring case, and the
            // panel must be allowed to this unit.
            return panel != null && !string.IsNullOrEmpty(fileName) && panel.IsAllowedForSatelliteUnit(apiId)
                && panel.Document.Assets.Any(asset => string.Equals(asset.FileName, fileName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The panels whose design carries a link to this satellite unit, for tidying the link away when the unit is removed.
        /// </summary>
        public static List<Panel> PanelsNaming(IEnumerable<Panel> panels, int apiId)
        {
            return panels.Where(panel => panel.SatelliteUnitApiIds?.Contains(apiId) ?? false).ToList();
        }

        /// <summary>
        /// The panel without its link to this satellite unit.
        /// </summary>
        public static void RemoveSatelliteUnit(Panel panel, int apiId)
        {
            if (panel.SatelliteUnitApiIds != null)
            {
                // A new list is assigned rather than the old one changed, dropping every
                // occurrence of the id.
                panel.SatelliteUnitApiIds = panel.SatelliteUnitApiIds.Where(x => x != apiId).ToList();
            }
        }

        /// <summary>
        /// The rows a satellite unit is shown: those linked to it or to no unit.
        /// </summary>
        public static IList<CustomMenuSettingData> Filter(IEnumerable<CustomMenuSettingData> rows, int apiId)
        {
            return rows.Where(row => Allows(row.Value, apiId)).ToList();
        }

        /// <summary>
        /// Menus linked to no satellite unit are open to every client; one naming any unit is
        /// open to this satellite unit only while it is in the list.
        /// </summary>
        public static bool Allows(string menuJson, int apiId)
        {
            // Empty, unparsable or non-object JSON, and a definition with no id array, all count
            // as linked to no unit and are shown to everyone.
            if (string.IsNullOrWhiteSpace(menuJson))
            {
                return true;
            }
            JToken root;
            try
            {
                root = JToken.Parse(menuJson);
            }
            catch (JsonException)
            {
                return true;
            }
            if (!(root is JObject definition))
            {
                return true;
            }
            if (!(definition.GetValue(nameof(CustomMenu.SatelliteUnitApiIds), StringComparison.OrdinalIgnoreCase) is JArray ids))
            {
                return true;
            }
            // Only integer entries count, so an id stored as a string does not match; an empty
            // array lets no unit through.
            return ids.Any(x => x.Type == JTokenType.Integer && x.Value<int>() == apiId);
        }

        /// <summary>
        /// The menus with their links to this satellite unit gone, or null when none carries one.
        /// </summary>
        public static List<CustomMenu> WithoutSatelliteUnit(IEnumerable<CustomMenu> menus, int apiId)
        {
            var result = new List<CustomMenu>();
            var found = false;
            foreach (var menu in menus)
            {
                if (menu.SatelliteUnitApiIds?.Contains(apiId) == true)
                {
                    // Changed menus are copies, so the menus passed in keep their id lists;
                    // unchanged menus go in as they are.
                    var copy = menu.ShallowCopy();
                    copy.SatelliteUnitApiIds = menu.SatelliteUnitApiIds.Where(x => x != apiId).ToList();
                    result.Add(copy);
                    found = true;
                }
                else
                {
                    result.Add(menu);
                }
            }
            return found ? result : null;
        }
    }
}
