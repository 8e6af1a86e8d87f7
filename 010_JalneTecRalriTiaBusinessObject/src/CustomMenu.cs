/*
 * Describes a custom menu as serialized to JSON, leaving out null or default fields and the
 * DataEntity audit fields. Helpers derive the next free menu code, decide whether a menu has
 * anything to show, and check visibility for a user or a satellite unit. HasContent recurses into
 * sub-menus, so an icon menu holding only empty sub-menus counts as empty.
 */
using Destructurama.Attributed;
using JalneTec.RalriTia;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;
using Newtonsoft.Json;
using UnitsNet;

namespace JalneTec.RalriTia.BusinessObject;

public class CustomMenu : DataEntity
{
    /// <summary>
    /// New menus take this as their Version.
    /// </summary>
    public const int CurrentVersion = 7;
    /// <summary>
    /// The id is omitted from JSON when it is 0, the default.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Ignore)]
    public int CustomMenuId { get; set; }
    public int Version { get; set; } = CurrentVersion;
    /// <summary>
    /// These new members hide the DataEntity ones only to mark them JsonIgnore; they read and write
    /// the base values.
    /// </summary>
    [JsonIgnore]
    public new bool IsSaved { get => base.IsSaved; set => base.IsSaved = value; }
    [JsonIgnore]
    public new DateTimeOffset Created { get => base.Created; set => base.Created = value; }
    [JsonIgnore]
    public new DateTimeOffset? LastModified { get => base.LastModified; set => base.LastModified = value; }
    [JsonIgnore]
    public new int? CreatedUserId { get => base.CreatedUserId; set => base.CreatedUserId = value; }
    public string Name { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? SubTitle { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? Code { get; set; }

    // The next free Menu<n> code: one past the highest numeric suffix already
    // in the collection, so codes stay unique.
    public static string GetNextCode(IEnumerable<CustomMenu> menus)
    {
        // The MENU prefix is matched case-insensitively and the rest must parse as an int; codes
        // MENU3, menu7 and Main give MENU8, and no matching codes give MENU1.
        int max = 0;
        foreach (var code in menus.Select(x => x.Code))
        {
            if (!string.IsNullOrEmpty(code)
                && code.StartsWith("MENU", StringComparison.OrdinalIgnoreCase)
                && int.TryParse(code.AsSpan(4), out var n)
                && n > max)
                max = n;
        }
        return $"MENU{max + 1}";
    }
    public CustomMenuTypes Type { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public TriggerActionBase? KnobAction { get; set; } // for KnobGraphic only, which action to perform when knob is turned, with the knob value as parameter.
    public List<CustomMenuItem> Items { get; set; } = new List<CustomMenuItem>();

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? DestinationCode { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? Icon { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? Logo { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? LogoHeight { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? Background { get; set; }
    public bool OnlyAdmin { get; set; }
    public bool Enabled { get; set; } = true;   // false = hidden from the web based control system
    public bool AvailableToGuests { get; set; }

    // Which satellite units (by the server's api id) a menu applies to.
    // null = every unit.
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<int>? SatelliteUnitApiIds { get; set; }

    [JsonIgnore]
    public bool HasContent
    {
        get
        {
            switch (Type)
            {
                case CustomMenuTypes.Icons:
                case CustomMenuTypes.IconsSmall:
                case CustomMenuTypes.ItemsSmall:
                    // Only these list types are checked: a null Items, or one with no plain item
                    // and no non-empty sub-menu, makes the menu empty. Other types always count as
                    // having content.
                    return Items?.Any(x => x.Type != CustomMenuItemTypes.SubMenu || (x.SubMenu?.HasContent ?? false)) == true;
                default:
                    return true;
            }
        }
    }

    public bool IsAllowedForSatelliteUnit(int apiId)
        => SatelliteUnitApiIds == null || SatelliteUnitApiIds.Contains(apiId);

    public bool IsVisibleTo(User? user)
    {
        if (!Enabled) return false;
        // Disabled hides from everyone, guests see only guest menus, and admin-only menus need the
        // AccessOnlyAdminItems permission.
        if (user == null) return AvailableToGuests;
        if (OnlyAdmin && !user.HasPermission(UserPermissions.AccessOnlyAdminItems)) return false;
        return true;
    }

    /// <summary>
    /// MemberwiseClone shares the Items list and other references with the original.
    /// </summary>
    public CustomMenu ShallowCopy() => (CustomMenu)this.MemberwiseClone();
}
