/*
 * Holds panel records and their visibility rules. Panel carries a layout document and decides who
 * may see it. IsVisibleTo checks a single user, ShownOnUnit filters and sorts a list using a
 * permission flag, and IsAllowedForSatelliteUnit checks a unit's api id against
 * SatelliteUnitApiIds. PanelData is a flat form of a panel with a Value string. Its Format and
 * Parse helpers turn the satellite unit id list into a bracketed string and back, and they keep
 * null distinct from empty. GetNextCode picks the first free PANELn code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.Panels;

namespace JalneTec.RalriTia.BusinessObject
{
    public class Panel : DataEntity
    {
        /// <summary>Internal unique key.</summary>
        public int PanelId { get; set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        /// <summary>When true, visible only to admin users.</summary>
        public bool OnlyAdmin { get; set; }
        /// <summary>When true, visible to users with no logon (guest sessions).</summary>
        public bool AvailableToGuests { get; set; }
        public List<int> SatelliteUnitApiIds { get; set; }
        /// <summary>
        /// Hex SHA-256 of the current layout content. Null for panels stored before
        /// content hashing was introduced.
        /// </summary>
        public string ContentHash { get; set; }
        public bool Enabled { get; set; } = true;
        public PanelDocument Document { get; set; } = new PanelDocument();

        /// <summary>
        /// A disabled panel is hidden from everyone. A null user stands for a guest session, so the
        /// result then depends on AvailableToGuests alone. A signed-in user sees any non-admin
        /// panel, and sees an OnlyAdmin panel only with the AccessOnlyAdminItems permission.
        /// </summary>
        public bool IsVisibleTo(User user)
        {
            if (!Enabled) return false;
            if (user == null) return AvailableToGuests;
            return !OnlyAdmin || user.HasPermission(UserPermissions.AccessOnlyAdminItems);
        }

        /// <summary>
        /// Takes a ready-made permission flag instead of a user and does not look at
        /// AvailableToGuests. A null sequence gives an empty list. Sorting by Name, then by Code,
        /// both case-insensitive, keeps the order stable when names repeat.
        /// </summary>
        public static List<Panel> ShownOnUnit(IEnumerable<Panel> panels, bool canSeeAdminItems)
        {
            return (panels ?? Enumerable.Empty<Panel>())
                .Where(panel => panel.Enabled && (canSeeAdminItems || !panel.OnlyAdmin))
                .OrderBy(panel => panel.Name, StringComparer.OrdinalIgnoreCase)
                .ThenBy(panel => panel.Code, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// A null list means the panel is not restricted to any unit. An empty list allows no unit
        /// at all.
        /// </summary>
        public bool IsAllowedForSatelliteUnit(int apiId)
        {
            return SatelliteUnitApiIds == null || SatelliteUnitApiIds.Contains(apiId);
        }

        /// <summary>
        /// Comparison ignores case, so for existing codes "PANEL1" and "panel2" the result is
        /// "PANEL3". The loop always ends, because the set of used codes is finite.
        /// </summary>
        public static string GetNextCode(IEnumerable<Panel> existing)
        {
            var used = new HashSet<string>(existing.Select(x => x.Code), StringComparer.OrdinalIgnoreCase);
            for (int i = 1; ; i++)
            {
                string code = $"PANEL{i}";
                if (!used.Contains(code)) return code;
            }
        }
    }

    public class PanelData
    {
        /// <summary>Opaque panel identifier.</summary>
        public int Id { get; set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
        /// <summary>When true, visible only to admin users.</summary>
        public bool OnlyAdmin { get; set; }
        /// <summary>When true, visible to users with no logon (guest sessions).</summary>
        public bool AvailableToGuests { get; set; }
        public List<int> SatelliteUnitApiIds { get; set; }

        /// <summary>
        /// Follows the same rule as Panel: null allows every unit, and an empty list allows none.
        /// </summary>
        public bool IsAllowedForSatelliteUnit(int apiId)
        {
            return SatelliteUnitApiIds == null || SatelliteUnitApiIds.Contains(apiId);
        }

        /// <summary>
        /// Null stays null, so "unrestricted" survives storage. Otherwise ids are deduplicated,
        /// sorted ascending and written with invariant digits: {5,2,5} becomes "[2,5]", and an
        /// empty list becomes "[]".
        /// </summary>
        public static string FormatSatelliteUnitApiIds(IEnumerable<int> ids)
        {
            if (ids == null) return null;
            return "[" + string.Join(",", ids.Distinct().Order()
                .Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture))) + "]";
        }

        /// <summary>
        /// Accepts text with or without brackets and with spaces around the items. It skips parts
        /// that are not integers and drops duplicates. For example, " [3, x,1,3] " gives [1,3], and
        /// "[]" gives an empty list rather than null, which mirrors FormatSatelliteUnitApiIds.
        /// </summary>
        public static List<int> ParseSatelliteUnitApiIds(string stored)
        {
            if (string.IsNullOrWhiteSpace(stored)) return null;

            var result = new List<int>();
            foreach (var part in stored.Trim().TrimStart('[').TrimEnd(']')
                         .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (int.TryParse(part, System.Globalization.NumberStyles.Integer,
                        System.Globalization.CultureInfo.InvariantCulture, out int value)
                    && !result.Contains(value))
                {
                    result.Add(value);
                }
            }
            // Sorting ascending gives the same order that FormatSatelliteUnitApiIds writes.
            result.Sort();
            return result;
        }
        /// <summary>
        /// Hex SHA-256 of the current layout content. Null for panels stored before
        /// content hashing was introduced.
        /// </summary>
        public string ContentHash { get; set; }
        public bool Enabled { get; set; } = true;
        public DateTimeOffset Created { get; set; }
        public DateTimeOffset? LastModified { get; set; }
        public int? CreatedUserId { get; set; }
    }
}
