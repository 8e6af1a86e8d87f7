/*
 * Serves the web endpoints that act on custom menu items (running an action, setting a slider
 * value, picking a selector option) and also lists favorites and bundled demo palettes. Each
 * custom menu endpoint runs the same steps in order: ValidateUser, AuthorizeCustomMenuInteraction,
 * ThrowIfDemoControlsPaused, then ResolveMenuItem, which walks an index path through Group and
 * Tabs submenus. Action items are checked by ValidateActionTargetExists before
 * storageManager.ProcessTriggerAction runs them with source "WEB", and BuildActionInfoText
 * supplies the text returned in EmptyResponse.Info. A missing item raises KeyNotFoundException, a
 * wrong item type raises ArgumentException, and a missing or hidden menu raises
 * UnauthorizedAccessException.
 */
using System;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.AspNetCore.Mvc;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using JalneTec.RalriTia.Interfaces;
using System.IO.Compression;
using Microsoft.AspNetCore.Http.Features;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.WebModel;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.Authorization;
using JalneTec.WelvaLio;

namespace JalneTec.RalriTia.Controllers;

public partial class WebsiteController : ControllerBase
{
    [AllowAnonymous]
    [HttpPost("/api/[controller]/custommenu/execute")]
    public async Task<EmptyResponse> ExecuteCustomMenu([FromBody] CustomMenuExecuteRequest request)
    {
        // The returned user is needed for the visibility check. Because authorization runs before
        // the demo-pause check, a hidden menu is reported as unauthorized even while demo controls
        // are paused.
        var user = await ValidateUser(true);
        // Only the menu id is authorized here. The item path is checked later by ResolveMenuItem,
        // which loads the menu list a second time.
        await AuthorizeCustomMenuInteraction(user, request.MenuId);
        ThrowIfDemoControlsPaused();

        // A null ItemPath is logged as an empty list instead of failing here; for example, the
        // path [2,0] is logged as "2,0".
        log.LogDebug("Executing custom menu {MenuId} path [{Path}]",
            request.MenuId, string.Join(',', request.ItemPath ?? System.Array.Empty<int>()));

        // ResolveMenuItem returns null for an empty path, an unknown menu, an out-of-range index
        // or a route it does not allow. All of these end up as the same not-found exception.
        var menuItem = await ResolveMenuItem(request.MenuId, request.ItemPath)
            ?? throw new System.Collections.Generic.KeyNotFoundException("Custom menu item not found");

        // The text stays null for a blackout toggle, so that response carries no Info.
        string? infoText = null;

        switch (menuItem.Type)
        {
            case CustomMenuItemTypes.Action:
                {
                    // An Action item must carry its trigger payload; without it there is nothing
                    // to validate or run.
                    if (menuItem.Action == null)
                    {
                        throw new ArgumentException("Action menu item missing Action payload");
                    }

                    // Validate that the target exists on the server so we return a 404 for missing cues.
                    await ValidateActionTargetExists(menuItem.Action);

                    // Invoke the generic trigger pipeline with source "WEB"
                    await storageManager.ProcessTriggerAction(menuItem.Action, "WEB", null);

                    // After execution, synthesize feedback payload for the client
                    infoText = BuildActionInfoText(menuItem.Action);
                    // The info text is built only after ProcessTriggerAction returns, so a failing
                    // trigger produces an exception instead of feedback text.
                    break;
                }

            case CustomMenuItemTypes.BlackoutToggle:
                {
                    // Without a lighting license the request does nothing and still returns an
                    // empty success response.
                    if (configManager.HasLightingLicense)
                    {
                        await storageManager.StopAll();
                        // StopAll is awaited first, so the Blackout flag is set only after
                        // playback has stopped.
                        storageManager.CurrentServerState.Blackout = true;
                    }
                    break;
                }

            // These types are rejected rather than ignored. Slider values use SetCustomMenuValue
            // instead. Selector and ContinuousControl are not listed here, so they reach the
            // default branch.
            case JalneTec.RalriTia.BusinessObject.CustomMenuItemTypes.Slider:
            case JalneTec.RalriTia.BusinessObject.CustomMenuItemTypes.PanTiltAxis:
            case JalneTec.RalriTia.BusinessObject.CustomMenuItemTypes.RegisterToggle:
            case JalneTec.RalriTia.BusinessObject.CustomMenuItemTypes.FlagToggle:
            case JalneTec.RalriTia.BusinessObject.CustomMenuItemTypes.StatusText:
            case JalneTec.RalriTia.BusinessObject.CustomMenuItemTypes.Group:
            case JalneTec.RalriTia.BusinessObject.CustomMenuItemTypes.Tabs:
            case JalneTec.RalriTia.BusinessObject.CustomMenuItemTypes.AngleColumnLayout:
                throw new NotImplementedException($"Menu item type {menuItem.Type} is UI-only and should not be dispatched to the server");
            default:
                throw new NotImplementedException($"Menu item type {menuItem.Type} not implemented");
        }

        return new EmptyResponse { Info = infoText };
    }

    /// <summary>
    /// Applies a new value to a slider-type custom menu item.
    /// </summary>
    [AllowAnonymous]
    [HttpPost("/api/[controller]/custommenu/value")]
    [NoUserActivity]
    public async Task<EmptyResponse> SetCustomMenuValue([FromBody] CustomMenuValueRequest request)
    {
        // Same validation order as ExecuteCustomMenu: user, then menu visibility, then the
        // demo-pause check, then item resolution.
        var user = await ValidateUser(true);
        await AuthorizeCustomMenuInteraction(user, request.MenuId);
        ThrowIfDemoControlsPaused();

        var menuItem = await ResolveMenuItem(request.MenuId, request.ItemPath)
            ?? throw new System.Collections.Generic.KeyNotFoundException("Custom menu item not found");

        // A ContinuousControl or Slider may lack its payload, which the null check below rejects.
        ContinuousAction? continuous = menuItem.Type switch
        {
            // ContinuousControl is a freeform slider; it and a Slider carry their own continuous action payload.
            BusinessObject.CustomMenuItemTypes.ContinuousControl or BusinessObject.CustomMenuItemTypes.Slider => menuItem.Continuous,
            _ => throw new ArgumentException($"Menu item type {menuItem.Type} is not a slider")
        };

        // This rejects a Slider or ContinuousControl whose Continuous payload is null.
        if (continuous == null)
        {
            throw new ArgumentException("Slider menu item missing Continuous payload");
        }

        // The service is resolved from the request's services on each call. GetRequiredService
        // throws if no IControlSurfaceManager is registered.
        var surfaceRuntime = HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Interfaces.IControlSurfaceManager>();
        // request.Value is passed on unchanged; this method applies no range check or clamping.
        surfaceRuntime.ApplyContinuousActionValue(continuous, request.Value, "WEB");

        return new EmptyResponse();
    }

    /// <summary>
    /// Applies a chosen option of a segmented-selector custom menu item: resolves the item, guards it into a
    /// selector, and sets its control value to the supplied Choice.
    /// </summary>
    [AllowAnonymous]
    [HttpPost("/api/[controller]/custommenu/select")]
    public async Task<EmptyResponse> SetCustomMenuSelector([FromBody] CustomMenuSelectRequest request)
    {
        var user = await ValidateUser(true);
        await AuthorizeCustomMenuInteraction(user, request.MenuId);
        ThrowIfDemoControlsPaused();

        var menuItem = await ResolveMenuItem(request.MenuId, request.ItemPath)
            ?? throw new System.Collections.Generic.KeyNotFoundException("Custom menu item not found");

        // A Selector without a ControlValueCode is rejected as well, so the code is known to be
        // non-empty at the ProcessOperation call below.
        if (menuItem.Type != CustomMenuItemTypes.Selector
            || string.IsNullOrEmpty(menuItem.ControlValueCode))
        {
            throw new ArgumentException($"Menu item type {menuItem.Type} is not a segmented selector");
        }

        // Both null and empty choices are rejected before the control value manager is touched.
        if (string.IsNullOrEmpty(request.Choice))
        {
            throw new ArgumentException("No choice supplied");
        }

        var cvm = HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Interfaces.IControlValueManager>();
        // The choice is applied as a Set operation on the item's control value code, with source
        // "WEB".
        await cvm.ProcessOperation(menuItem.ControlValueCode!,
            ControlValueOperation.Set,
            request.Choice,
            "WEB");

        return new EmptyResponse();
    }

    /// <summary>
    /// Looks up the action's PlayCode in the store that matches its type and throws
    /// KeyNotFoundException when the code is empty or the lookup returns null. Types not listed,
    /// such as StopPlayback, Blackout or MusicMode, pass without a check.
    /// </summary>
    private async Task ValidateActionTargetExists(JalneTec.RalriTia.BusinessObject.TriggerActionBase action)
    {
        var code = action.PlayCode;
        switch (action.Type)
        {
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.ScheduleToggle:
                if (string.IsNullOrEmpty(code) || await storageManager.GetScheduleByCode(code) == null)
                {
                    throw new KeyNotFoundException($"Schedule '{code}' not found");
                }
                break;
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Cue:
                if (string.IsNullOrEmpty(code) || await storageManager.GetCueByCode(code) == null)
                {
                    throw new KeyNotFoundException($"Cue '{code}' not found");
                }
                break;
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Preset:
                if (string.IsNullOrEmpty(code) || await storageManager.GetPresetByCode(code) == null)
                {
                    throw new KeyNotFoundException($"Preset '{code}' not found");
                }
                break;
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Sound:
                if (string.IsNullOrEmpty(code) || await storageManager.GetSoundByCode(code) == null)
                {
                    throw new KeyNotFoundException($"Sound '{code}' not found");
                }
                break;
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Timeline:
                if (string.IsNullOrEmpty(code) || await storageManager.GetTimelineByCode(code) == null)
                {
                    throw new KeyNotFoundException($"Timeline '{code}' not found");
                }
                break;
            // Ambient presets are looked up in the same preset store as regular presets.
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.AmbientPreset:
                if (string.IsNullOrEmpty(code) || await storageManager.GetPresetByCode(code) == null)
                {
                    throw new KeyNotFoundException($"Ambient preset '{code}' not found");
                }
                break;
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.OutputEvent:
                // Output events are only checked for a non-empty code; no lookup is made.
                if (string.IsNullOrEmpty(code))
                {
                    throw new KeyNotFoundException("Output event code is missing");
                }
                break;
        }
    }

    /// <summary>
    /// Maps an action to the feedback text shown to the client, inserting PlayCode where the action
    /// names a target. Unlisted types return null.
    /// </summary>
    private static string? BuildActionInfoText(JalneTec.RalriTia.BusinessObject.TriggerActionBase action)
    {
        switch (action.Type)
        {
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Cue:
                return $"Playing cue {action.PlayCode}";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Preset:
                return $"Playing preset {action.PlayCode}";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Sound:
                return $"Playing sound {action.PlayCode}";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Timeline:
                return $"Playing timeline {action.PlayCode}";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.ScheduleToggle:
                return $"Toggled schedule {action.PlayCode}";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.AmbientPreset:
                return $"Applied ambient preset {action.PlayCode}";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.OutputEvent:
                return $"Fired output event {action.PlayCode}";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.StopPlayback:
                return "Stopped";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Blackout:
                return "Blackout";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.MusicMode:
                // Off takes priority over the code. For example, Off with code "X" gives "Music
                // Mode off", On with "X" gives "Music Mode: X", On with no code gives "Music Mode
                // on", and any other state with no code gives "Toggled Music Mode".
                return action.TargetState == JalneTec.RalriTia.BusinessObject.ToggleTargetState.Off ? "Music Mode off"
                     : !string.IsNullOrWhiteSpace(action.PlayCode) ? $"Music Mode: {action.PlayCode}"
                     : action.TargetState == JalneTec.RalriTia.BusinessObject.ToggleTargetState.On ? "Music Mode on"
                     : "Toggled Music Mode";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Blinder:
                return "Blinder";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Strobe:
                return "Strobe";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.FadeOut:
                return "Faded out";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.Mute:
                // On maps to "Muted audio", Off to "Unmuted audio", and any other target state to
                // "Toggled mute".
                return action.TargetState == JalneTec.RalriTia.BusinessObject.ToggleTargetState.On
                    ? "Muted audio" : action.TargetState == JalneTec.RalriTia.BusinessObject.ToggleTargetState.Off
                        ? "Unmuted audio" : "Toggled mute";
            case JalneTec.RalriTia.BusinessObject.TriggerActionTypes.OutputToggle:
                // Same three-way pattern as Mute: On, Off, or any other state reported as a
                // toggle.
                return action.TargetState == JalneTec.RalriTia.BusinessObject.ToggleTargetState.On ? "Output on"
                    : action.TargetState == JalneTec.RalriTia.BusinessObject.ToggleTargetState.Off
                        ? "Output off" : "Toggled output";
            default:
                return null;
        }
    }

    /// <summary>
    /// Parses a menu's Items. Tries the plain item-array format first (unless the JSON has the legacy
    /// item shape), then wraps the items in a single menu and runs that through the menu JSON upgrader.
    /// </summary>
    private List<CustomMenuItem> ParseItemsJson(string itemsJson)
    {
        // Null, empty or whitespace input yields an empty list without attempting to parse.
        if (string.IsNullOrWhiteSpace(itemsJson))
        {
            return new List<CustomMenuItem>();
        }

        // JSON that looks legacy skips the direct parse and goes straight to the upgrader path.
        if (!HasLegacyItemShape(itemsJson))
        {
            // Any exception from the direct parse, including malformed JSON, is swallowed here.
            // Only the upgrader path below can surface a parse error.
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<CustomMenuItem>>(itemsJson, jsonSettings)
                    ?? new List<CustomMenuItem>();
            }
            catch
            {
                // Fall through to the list-of-menus format below.
            }
        }

        // The raw items text is wrapped in a one-element menu array with Version 0 and a
        // placeholder name, so the upgrader processes it as an old menu. For example, [...]
        // becomes [{"Version":0,"Name":"_","Items":[...]}].
        var menus = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CustomMenu>>(
                CustomMenuJsonUpgrader.UpgradeJson("[{\"Version\":0,\"Name\":\"_\",\"Items\":" + itemsJson + "}]", jsonSettings),
                jsonSettings);

        // Only the first menu's items are returned. A null result at any step gives an empty list.
        return menus?.FirstOrDefault()?.Items ?? new List<CustomMenuItem>();
    }

    /// <summary>
    /// A plain text search that is ordinal and case-sensitive. It matches these quoted property
    /// names anywhere in the JSON, including inside nested items.
    /// </summary>
    private static bool HasLegacyItemShape(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return false;
        }

        return json.Contains("\"DestinationCode\"", System.StringComparison.Ordinal)
            || json.Contains("\"FadeDurationMS\"", System.StringComparison.Ordinal)
            || json.Contains("\"FadeOutDurationMS\"", System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Validates that the caller is allowed to interact with the given custom menu: the menu must
    /// exist and be visible to the user, otherwise access is denied.
    /// </summary>
    private async Task AuthorizeCustomMenuInteraction(User user, int menuId)
    {
        // The first menu with the given id is used, so later menus with a duplicate id are never
        // checked.
        var menu = (await storageManager.GetCustomMenus()).FirstOrDefault(x => x.CustomMenuId == menuId);

        // A missing menu and a hidden menu produce the same exception, so callers cannot tell the
        // two cases apart.
        if (menu is null || !menu.IsVisibleTo(user))
        {
            throw new UnauthorizedAccessException();
        }
    }

    /// <summary>
    /// Walks itemPath one index per level, starting from the menu's top-level items and descending
    /// only through Group or Tabs items that have a SubMenu. Any bad step returns null instead of
    /// throwing.
    /// </summary>
    private async Task<CustomMenuItem?> ResolveMenuItem(int menuId, int[]? itemPath)
    {
        if (itemPath == null || itemPath.Length == 0)
        {
            return null;
        }

        var menu = (await storageManager.GetCustomMenus()).FirstOrDefault(x => x.CustomMenuId == menuId);

        if (menu is null)
        {
            return null;
        }

        IList<CustomMenuItem> currentItems = menu.Items;
        bool viaRoute = false;

        // Example: the path [1,0] takes item 1, which must be a Group or Tabs with a SubMenu, and
        // returns item 0 of that submenu. If item 1 is Tabs, the final item must be a
        // ContinuousControl, otherwise null is returned.
        for (int depth = 0; depth < itemPath.Length; depth++)
        {
            var index = itemPath[depth];
            // A negative index, an index past the end, or a null item list at any depth ends the
            // walk with null.
            if (currentItems is null || index < 0 || index >= currentItems.Count)
            {
                return null;
            }

            var item = currentItems[index];

            if (depth == itemPath.Length - 1)
            {
                // Inside a Tabs container only ContinuousControl items can be resolved. Every
                // other type reached through Tabs yields null.
                return viaRoute && item.Type != CustomMenuItemTypes.ContinuousControl ? null : item;
            }

            // The walk cannot descend further once inside a Tabs container, so paths can only
            // continue through Groups.
            if ((item.Type != CustomMenuItemTypes.Group && item.Type != CustomMenuItemTypes.Tabs) || item.SubMenu is null || viaRoute)
            {
                return null;
            }

            // The flag records whether the container just entered is Tabs. It only ever turns from
            // false to true, because the check above stops any descent once it is set.
            viaRoute = item.Type == CustomMenuItemTypes.Tabs;
            currentItems = item.SubMenu.Items;
        }

        // The loop always returns at the last depth, so this line only satisfies the method's
        // return requirement.
        return null;
    }

    ///
    /// Favorites
    ///
    [HttpGet("/api/[controller]/favorites")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListFavorites()
    {
        // Authentication here is enforced by the AnyAuthenticatedUser attribute. The user is
        // needed for the admin-item permission below.
        var authenticatedUser = await this.ValidateUser(false);
        var favorites = new List<FavoriteModel>();

        // Each list call receives the inverse of the user's AccessOnlyAdminItems permission. Only
        // items marked Favorite are kept.
        var cues = await storageManager.ListCues(!authenticatedUser.HasPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.AccessOnlyAdminItems));
        favorites.AddRange(cues.Where(x => x.Favorite).Select(x => JalneTec.RalriTia.WebModel.Transform.FavoriteToWeb(x)));

        var sounds = await storageManager.ListSounds(!authenticatedUser.HasPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.AccessOnlyAdminItems));
        favorites.AddRange(sounds.Where(x => x.Favorite).Select(x => JalneTec.RalriTia.WebModel.Transform.FavoriteToWeb(x)));

        var timelines = await storageManager.ListTimelines(!authenticatedUser.HasPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.AccessOnlyAdminItems));
        favorites.AddRange(timelines.Where(x => x.Favorite).Select(x => JalneTec.RalriTia.WebModel.Transform.FavoriteToWeb(x)));

        var presets = await storageManager.ListPresets(!authenticatedUser.HasPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.AccessOnlyAdminItems));
        favorites.AddRange(presets.Where(x => x.Favorite).Select(x => JalneTec.RalriTia.WebModel.Transform.FavoriteToWeb(x)));

        // Schedules are listed without that permission filter. A favorite schedule is included
        // only if the current operation status has an entry for its id, since its live data is
        // needed for the web model.
        var schedules = await storageManager.ListSchedules();
        foreach (var schedule in schedules.Where(x => x.Favorite))
        {
            if (portOperationManager.OperationStatus.Value.Schedules.TryGetValue(schedule.ScheduleId, out var scheduleData))
            {
                favorites.Add(JalneTec.RalriTia.WebModel.Transform.FavoriteToWeb(schedule, scheduleData));
            }
        }

        // Results are sorted by Type and then by Name. The count is the full list length, because
        // no paging is applied.
        favorites = favorites.OrderBy(x => x.Type).ThenBy(x => x.Name).ToList();

        return new ListResponse(favorites, favorites.Count);
    }

    ///
    /// Demo palettes
    ///
    private static bool IsDemoPaletteType(string? type) =>
        string.Equals(type, DemoPaletteType, StringComparison.OrdinalIgnoreCase)
        || string.Equals(type, DemoPaletteGroupType, StringComparison.OrdinalIgnoreCase);

    /// <summary>Reads the bundled demo palette set from the server's assets folder; null if absent or unreadable.</summary>
    private JalneTec.RalriTia.BusinessObject.Storage.ColorPaletteSetVersion1? LoadDemoPalettes()
    {
        // The file path is built from the application's base folder and the Assets/ColorPalettes
        // folder.
        var path = System.IO.Path.Combine(Common.ApplicationPaths.BaseApplicationFolder, "Assets", "ColorPalettes", DemoPaletteFileName);
        try
        {
            // A missing file returns null silently, while any read or parse failure is logged as a
            // warning and also returns null.
            return System.IO.File.Exists(path)
                ? JalneTec.RalriTia.BusinessObject.Storage.ColorPaletteSetVersion1.Parse(System.IO.File.ReadAllText(path))
                : null;
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Failed to read the demo color palettes {Path}: {Message}", path, ex.Message);
            return null;
        }
    }

    /// <summary>The bundled demo palettes and groups as browse rows (type tagged PALETTE / PALETTEGROUP).</summary>
    private List<JalneTec.RalriTia.WebModel.DemoDataModel> ListDemoPalettes()
    {
        // When no palette set is available, the result is an empty list rather than null.
        var results = new List<JalneTec.RalriTia.WebModel.DemoDataModel>();
        var set = LoadDemoPalettes();
        if (set is null)
        {
            return results;
        }

        var palettes = set.GetPalettes();
        // This dictionary turns group palette codes into display names, ignoring case. Two palette
        // codes that differ only by case make ToDictionary throw.
        var paletteNames = palettes.ToDictionary(p => p.Code, p => p.Name, StringComparer.OrdinalIgnoreCase);

        results.AddRange(palettes.Select(p => new JalneTec.RalriTia.WebModel.DemoDataModel
        {
            Type = DemoPaletteType,
            Code = p.Code,
            Name = p.Name,
            Colors = p.GetHexColors(),
        }));

        // Group rows carry no Colors; their names list member palettes. For example, group "Warm"
        // with codes a and zz, where only a names "Amber", becomes "Warm (group: Amber, zz)".
        results.AddRange(set.GetGroups().Select(g => new JalneTec.RalriTia.WebModel.DemoDataModel
        {
            Type = DemoPaletteGroupType,
            Code = g.Code,
            Name = $"{g.Name} (group: " + string.Join(", ", g.PaletteCodes.Select(c => paletteNames.GetValueOrDefault(c, c))) + ")",
        }));

        return results;
    }
}
