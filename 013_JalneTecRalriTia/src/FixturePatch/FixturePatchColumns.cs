using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// Column names and the fuzzy header-to-field mapping shared by the patch editor exports and
/// imports. Exports write <c>ExportHeaders</c>; imports match user spreadsheets through the
/// normalized alias table (old Cosmos DMX Editor headers and near-misses included).
/// </summary>
public static class FixturePatchColumns
{
    public const string Code = "Code";
    public const string Name = "Name";
    public const string Enabled = "Enabled";
    public const string SlotId = "Slot ID";
    public const string StartChannel = "Start Ch";
    public const string EndSlot = "End Slot";
    public const string EndChannel = "End Ch";
    public const string ChannelsPerFixture = "Ch/Fixture";
    public const string Personality = "Personality";
    public const string Copies = "Copies";
    public const string Zone = "Zone Name";
    public const string Manufacturer = "Manufacturer";
    public const string Profile = "Profile";
    public const string ProfileCode = "Profile Code";
    public const string CopyTrims = "Copy Trims";
    public const string HiddenFunctions = "Hidden Functions";
    public const string CustomOptions = "Custom Options";
    public const string Warning = "Warning";

    /// <summary>Canonical export column order.</summary>
    public static readonly string[] ExportHeaders =
    {
        Code, Name, Enabled, SlotId, StartChannel, EndSlot, EndChannel, ChannelsPerFixture,
        Personality, Copies, Zone, Manufacturer, Profile, ProfileCode,
        CopyTrims, HiddenFunctions, CustomOptions, Warning,
    };

    /// <summary>Columns the editor computes (or that are inputs to those computations).
    /// Never posted as overrides.</summary>
    public static readonly HashSet<string> DerivedHeaders = new(StringComparer.OrdinalIgnoreCase)
    {
        EndSlot, EndChannel, ChannelsPerFixture, Warning,
    };

    /// <summary>Reduce a header to its match key: letters and digits, lower case, so headers
    /// match however they are spelled, delimited or cased.</summary>
    public static string Normalize(string header)
    {
        // Null and empty headers both reduce to an empty key, and no alias ever matches an empty
        // key.
        if (string.IsNullOrEmpty(header)) return string.Empty;
        var buffer = new StringBuilder(header.Length);
        foreach (var ch in header)
            if (char.IsLetterOrDigit(ch))
                buffer.Append(char.ToLowerInvariant(ch));
        return buffer.ToString();
    }

    // Normalized header aliases per field, in priority order (first match claims the
    // column).
    private static readonly (FixturePatchFields Field, string[] Aliases)[] Aliases =
    {
        (FixturePatchFields.Code, new[] { "code", "fixturecode" }),
        (FixturePatchFields.Name, new[] { "name", "fixturename", "label", "unitname", "purpose" }),
        (FixturePatchFields.Enabled, new[] { "enabled", "active" }),
        (FixturePatchFields.Slot, new[] { "slotid", "slot", "universe", "dmxuniverse", "univ", "uni", "cosmosid" }),
        (FixturePatchFields.StartChannel, new[] { "startch", "startchannel", "startaddress", "dmxaddress", "dmxstart", "address", "addr", "dmx", "dmxchannel", "channel" }),
        (FixturePatchFields.Patch, new[] { "patch", "dmxpatch", "universeaddress" }),
        (FixturePatchFields.Copies, new[] { "copies", "count", "qty", "quantity" }),
        (FixturePatchFields.Personality, new[] { "personality", "mode", "dmxmode", "channelmode", "fixturemode" }),
        (FixturePatchFields.Manufacturer, new[] { "manufacturer", "make", "brand", "mfr", "vendor" }),
        (FixturePatchFields.Profile, new[] { "profile", "fixturetype", "fixtureprofile", "instrumenttype", "type", "model", "fixturemodel", "devicetype" }),
        (FixturePatchFields.ProfileCode, new[] { "profilecode" }),
        (FixturePatchFields.Template, new[] { "template", "like", "sameas" }),
        (FixturePatchFields.Zone, new[] { "zone", "zonename", "group" }),
        (FixturePatchFields.CopyTrims, new[] { "copytrims", "trims", "intensitytrims" }),
        (FixturePatchFields.HiddenFunctions, new[] { "hiddenfunctions" }),
        (FixturePatchFields.CustomOptions, new[] { "customoptions" }),
        (FixturePatchFields.Footprint, new[] { "chfixture", "footprint", "channels", "channelcount", "chcount", "dmxfootprint", "numberofchannels" }),
    };

    /// <summary>
    /// Maps importer field to column index for the recognized headers. Each column is claimed by
    /// at most one field; a column matching several fields goes to the first-listed field.
    /// </summary>
    public static Dictionary<FixturePatchFields, int> MapHeaders(IReadOnlyList<string> headers)
    {
        // Normalized once up front, so each alias lookup compares match keys instead of raw text.
        var normalized = headers.Select(Normalize).ToList();
        var map = new Dictionary<FixturePatchFields, int>();
        var claimed = new HashSet<int>();
        // Fields are walked in table order, so a field listed earlier claims a shared header
        // first. For example, Name and Profile cannot both take one column.
        foreach (var (field, aliases) in Aliases)
        {
            foreach (var alias in aliases)
            {
                // An alias matches only a whole normalized header, so "DMX Address" matches
                // "dmxaddress" but never "dmx". If two headers normalize the same, the leftmost
                // one wins.
                var index = normalized.FindIndex(h => h == alias);
                // If the matching column is already claimed, the next alias is tried. The field
                // stays unmapped if none is free.
                if (index >= 0 && !claimed.Contains(index))
                {
                    map[field] = index;
                    claimed.Add(index);
                    break;
                }
            }
        }
        return map;
    }

    /// <summary>A header row needs a Name plus a patch column, or a Code plus at least one
    /// other recognized column.</summary>
    public static bool IsHeaderRow(Dictionary<FixturePatchFields, int> map)
    {
        // A Start Ch column or a combined Patch column both count as patch data.
        var hasPatch = map.ContainsKey(FixturePatchFields.StartChannel) || map.ContainsKey(FixturePatchFields.Patch);
        if (map.ContainsKey(FixturePatchFields.Name) && hasPatch) return true;
        // Code plus any one other recognized column is enough. Map.Count includes Code itself,
        // hence the check for 2.
        return map.ContainsKey(FixturePatchFields.Code) && map.Count >= 2;
    }
}
