/*
 * Serves custom menus over HTTP: the list, edit, save and delete endpoints load the whole stored
 * menu list, change it in memory and write the full list back through SaveCustomMenus. Two
 * anonymous endpoints return only menus for which IsVisibleTo is true for the caller; one streams
 * their icon images and the other converts menus to web models, then walks every button, sub-menus
 * included, to add schedule descriptions, slider positions and control value state. A separate
 * endpoint flips a schedule's Enabled flag and returns it with its entry from the current
 * operation status.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Controllers
{
	public partial class WebsiteController
	{
		[HttpGet("/api/[controller]/custommenu/list")]
		[RequiresPermission(UserPermissions.ChangeCustomMenu)]
		public async Task<ListResponse> ListCustomMenus()
		{
			// Besides the attribute, each protected endpoint checks the permission in its body and
			// throws UnauthorizedAccessException when the user lacks it.
			if (!(await ValidateUser(false)).HasPermission(UserPermissions.ChangeCustomMenu))
				throw new UnauthorizedAccessException();

			var data = await storageManager.GetCustomMenus();
			var tz = configManager.CurrentHostConfig.DisplayTimeZoneInfo;
			// Every stored menu is returned with no paging, so the count equals the number of
			// items, with times rendered in the host's display time zone.
			var items = data.Select(x => Transform.CustomMenuListItemToWeb(x, tz)).ToList();
			return new ListResponse(items, items.Count);
		}

		[HttpGet("/api/[controller]/custommenu/{id}")]
		[RequiresPermission(UserPermissions.ChangeCustomMenu)]
		public async Task<ItemResponse> GetCustomMenuForEdit([FromRoute] int id)
		{
			if (!(await ValidateUser(false)).HasPermission(UserPermissions.ChangeCustomMenu))
				throw new UnauthorizedAccessException();

			var timeZone = configManager.CurrentHostConfig.DisplayTimeZoneInfo;

			var all = await storageManager.GetCustomMenus();
			CustomMenu menu;

			// An id of 0 yields an unsaved template with a code derived from the existing menus;
			// nothing is stored until SaveCustomMenu is called with id 0.
			if (id == 0) {
				menu = new CustomMenu
				{
					Name = "New Menu",
					Code = CustomMenu.GetNextCode(all),
					Type = CustomMenuTypes.Spreadout,
					Enabled = true,
					OnlyAdmin = false,
					AvailableToGuests = false,
					Items = new List<CustomMenuItem>()
				};
			}
			else {
				menu = all.FirstOrDefault(x => x.CustomMenuId == id)
					?? throw new KeyNotFoundException($"Custom menu {id} not found");
			}

			return new ItemResponse(Transform.CustomMenuEditToWeb(menu, timeZone, jsonSettings));
		}

		[HttpPost("/api/[controller]/custommenu/{id}")]
		[RequiresPermission(UserPermissions.ChangeCustomMenu)]
		public async Task<SaveResponse<int>> SaveCustomMenu([FromRoute] int id, [FromBody] CustomMenuEditWebModel model)
		{
			if (!(await ValidateUser(false)).HasPermission(UserPermissions.ChangeCustomMenu))
				throw new UnauthorizedAccessException();

			// A missing ItemsJson is parsed as an empty array, so the saved menu then has no
			// items.
			var items = ParseItemsJson(model.ItemsJson ?? "[]");

			var types = CustomMenuTypes.Spreadout;
			// The parse ignores case, so "spreadout" matches; an empty or unknown type falls back
			// to Spreadout, and Enum.TryParse also accepts numeric strings.
			if (Enum.TryParse<CustomMenuTypes>(model.Type, true, out var tmpTypes))
				types = tmpTypes;

			var all = (await storageManager.GetCustomMenus()).ToList();

			// Validate the custom menu code: it must be unique among menus
			var code = model.Code?.Trim();
			// A blank or whitespace-only code is stored as null, so any number of menus may have
			// no code; uniqueness is only checked for real codes.
			if (string.IsNullOrEmpty(code))
				code = null;
			else {
				// For example "main-menu_2" passes but "main menu" fails on the space;
				// IsAsciiLetterOrDigit also rejects non-ASCII letters such as "é".
				if (!code.All(c => char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_'))
					throw new ArgumentException("Code may only contain letters, digits, dashes and underscores");
				// The menu being saved is excluded so re-saving keeps its own code; the comparison
				// ignores case, so "Main" clashes with an existing "main".
				if (all.Any(x => x.CustomMenuId != id && string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase)))
					throw new ArgumentException($"Code '{code}' is already used by another custom menu");
			}

			CustomMenu target;
			if (id == 0) {
				// The new menu is appended to the full list; its CustomMenuId and timestamps are
				// read for the response only after SaveCustomMenus has run.
				target = new CustomMenu();
				all.Add(target);
			}
			else {
				var idx = all.FindIndex(x => x.CustomMenuId == id);
				if (idx < 0)
					throw new KeyNotFoundException($"Custom menu {id} not found");
				// Edits go to the copy, which takes the loaded menu's place at the same index in
				// the list that is written back.
				target = all[idx].ShallowCopy();
				all[idx] = target;
			}

			// Every field is overwritten from the model; only a missing Name is replaced, by an
			// empty string, while other nulls are stored as they come.
			target.Name = model.Name ?? string.Empty;
			target.SubTitle = model.SubTitle;
			target.Code = code;
			target.Type = types;
			target.DestinationCode = model.DestinationCode;
			target.Icon = model.Icon;
			target.Logo = model.Logo;
			target.LogoHeight = model.LogoHeight;
			target.Background = model.Background;
			target.Enabled = model.Enabled;
			target.OnlyAdmin = model.OnlyAdmin;
			target.AvailableToGuests = model.AvailableToGuests;
			target.Items = items;

			// A null list stores null, which differs from an empty list; otherwise unknown API ids
			// are dropped, duplicates removed and the rest sorted, so [7, 3, 7, 99] with known ids
			// {3, 7} becomes [3, 7].
			if (model.SatelliteUnitApiIds is null)
				target.SatelliteUnitApiIds = null;
			else {
				var knownIds = (await storageManager.ListSatelliteUnitApis()).Select(x => x.ApiId).ToHashSet();
				target.SatelliteUnitApiIds = model.SatelliteUnitApiIds
					.Where(knownIds.Contains)
					.Distinct()
					.Order()
					.ToList();
			}

			await storageManager.SaveCustomMenus(all);

			return new SaveResponse<int>(
				target.CustomMenuId,
				target.Code,
				DataEntity.CreatedLastModifiedText(target.Created, target.LastModified,
					configManager.CurrentHostConfig.DisplayTimeZoneInfo));
		}

		[HttpDelete("/api/[controller]/custommenu/{id}")]
		[RequiresPermission(UserPermissions.ChangeCustomMenu)]
		public async Task<EmptyResponse> DeleteCustomMenu([FromRoute] int id)
		{
			if (!(await ValidateUser(false)).HasPermission(UserPermissions.ChangeCustomMenu))
				throw new UnauthorizedAccessException();

			// Deletion removes only the list entry and writes the list back; an unknown id throws
			// KeyNotFoundException before anything is saved.
			var all = (await storageManager.GetCustomMenus()).ToList();
			var target = all.FirstOrDefault(x => x.CustomMenuId == id)
				?? throw new KeyNotFoundException($"Custom menu {id} not found");

			all.Remove(target);
			await storageManager.SaveCustomMenus(all);

			return new EmptyResponse();
		}

		/// <summary>
		/// Serves the icon image uploaded for a custom menu (<see cref="CustomMenu.Icon"/>,
		/// <see cref="CustomMenuItem.Icon"/> and their sub-menus), resolved by file name against the
		/// configured image folder. Anonymous, but only for icons that belong to a menu visible to the
		/// caller -- a name that matches no such menu is answered as not found, so this cannot be used
		/// to enumerate the image folder.
		/// </summary>
		[AllowAnonymous]
		[HttpGet("/api/[controller]/custommenu/icon")]
		[NoUserActivity]
		public async Task<IActionResult> GetCustomMenuIcon([FromQuery] string name, [FromQuery] string? theme)
		{
			// A blank name is answered as not found without loading any menus.
			if (string.IsNullOrWhiteSpace(name))
				return NotFound();

			var authenticatedUser = await ValidateUser(true);

			var menus = await storageManager.GetCustomMenus();
			var icons = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (var menu in menus.Where(x => x.IsVisibleTo(authenticatedUser)))
				CollectCustomMenuIcons(menu, icons);

			// The name must equal, ignoring case, an icon string stored on a visible menu or its
			// items; otherwise the reply is 404 before the image folder is touched.
			if (!icons.Contains(name))
				return NotFound();

			var iconUri = IconHelper.GetIconName(log, name, configManager.CurrentHostConfig.ImageFolder, 40, 40, null);
			// A name that GetIconName cannot resolve is 404. In the next step any theme other than
			// "light", including none, is passed as true.
			if (iconUri is null)
				return NotFound();

			// Prefer the variant of the icon for the requested theme, falling back to the image as-is.
			iconUri = IconHelper.GetThemeBasedIcon(iconUri, !string.Equals(theme, "light", StringComparison.OrdinalIgnoreCase))
				?? iconUri;

			Stream imageStream;
			try {
				imageStream = IconHelper.GetFileStreamFromUri(iconUri);
			}
			catch (Exception ex) when (ex is IOException or NotSupportedException or UnauthorizedAccessException) {
				log.LogDebug(ex, "Custom menu icon {IconName} could not be read from {IconUri}", name, iconUri);
				return NotFound();
			}

			// The extension is lowercased first, so "logo.JPG" gives image/jpeg; any other
			// extension, or none, is served as image/png.
			var contentType = Path.GetExtension(iconUri).ToLowerInvariant() switch
			{
				".jpg" or ".jpeg" => "image/jpeg",
				".webp" => "image/webp",
				_ => "image/png"
			};

			// no-cache makes clients revalidate, so a replaced icon file is picked up; File takes
			// the stream and disposes it after writing.
			Response.Headers.CacheControl = "no-cache";
			return File(imageStream, contentType);
		}

		/// <summary>
		/// Depth-first walk over a menu, its items and every nested SubMenu; empty icons are
		/// skipped and the set drops duplicates regardless of case.
		/// </summary>
		private static void CollectCustomMenuIcons(CustomMenu menu, HashSet<string> icons)
		{
			if (!string.IsNullOrEmpty(menu.Icon))
				icons.Add(menu.Icon);

			foreach (var item in menu.Items) {
				if (!string.IsNullOrEmpty(item.Icon))
					icons.Add(item.Icon);
				if (item.SubMenu is not null)
					CollectCustomMenuIcons(item.SubMenu, icons);
			}
		}

		[AllowAnonymous]
		[HttpGet("/api/[controller]/custommenu")]
		public async Task<ItemResponse> GetCustomMenuSettings()
		{
			var authenticatedUser = await ValidateUser(true);

			// Only menus visible to the caller are exposed
			var data = (await storageManager.GetCustomMenus())
				.Where(x => x.IsVisibleTo(authenticatedUser))
				.ToList();

			var webCustomMenus = data
				.Select(x => Transform.CustomMenuToWeb(x, target: null))
				.ToList();

			// Three enrichment passes run in turn over the converted models; this one awaits one
			// schedule lookup per matching item, one after another.
			foreach (var menu in webCustomMenus)
				await PopulateScheduleToggleDescriptions(menu.Items);

			// These services are resolved from the request's service provider rather than held as
			// fields.
			var csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
			foreach (var menu in webCustomMenus)
				PopulateSliderValues(menu.Items, csm);

			// Control values and their current statuses, by code, for the buttons bound to them
			var controlValueManager = HttpContext.RequestServices.GetRequiredService<IControlValueManager>();
			// Grouping before ToDictionary keeps codes that differ only in case from throwing; for
			// "Lamp" and "LAMP" the first one listed wins.
			var controlValuesByCode = (await storageManager.ListControlValues())
				.GroupBy(c => c.Code, StringComparer.OrdinalIgnoreCase)
				.ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

			// Statuses are keyed the same way, so a lookup by an item's code ignores case in both
			// dictionaries.
			var statusByCode = controlValueManager.GetStatuses()
				.GroupBy(s => s.Code, StringComparer.OrdinalIgnoreCase)
				.ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

			foreach (var menu in webCustomMenus)
				PopulateControlValueState(menu.Items, controlValuesByCode, statusByCode);

			return new ItemResponse(webCustomMenus);
		}

		/// <summary>
		/// Validates the stored binding on segmented/value display/status menu buttons (and their sub-menus,
		/// recursively) against the current control value snapshot: the segmented buttons of a control take
		/// their segment labels from that control's choices, and a status pill is highlighted when its
		/// control value/state matches. Stale bindings simply leave the defaults in place.
		/// </summary>
		private static void PopulateControlValueState(IEnumerable<CustomMenuItemWebModel> items,
			IReadOnlyDictionary<string, ControlValue> controlValuesByCode,
			IReadOnlyDictionary<string, ControlValueStatus> statusByCode)
		{
			foreach (var item in items) {
				if (string.Equals(item.Type, "SELECTOR", StringComparison.OrdinalIgnoreCase)
						&& !string.IsNullOrEmpty(item.ControlValueCode)) {
					// Choices are replaced only when the control exists and has choices; otherwise
					// the item keeps the choices it came with.
					if (controlValuesByCode.TryGetValue(item.ControlValueCode!, out var control) && control.Choices is not null)
						item.Choices = control.Choices.Select(c => c.Name).ToList();

					if (statusByCode.TryGetValue(item.ControlValueCode!, out var segStatus))
						item.SelectedChoice = segStatus.ChoiceName;
				}

				// Live readout of its bound value, rendered with its display format
				if (string.Equals(item.Type, "VALUEDISPLAY", StringComparison.OrdinalIgnoreCase)
						&& !string.IsNullOrEmpty(item.ControlValueCode)) {
					// The lookup result is not checked: a missing status still calls Format, with
					// display left null.
					statusByCode.TryGetValue(item.ControlValueCode!, out var display);
					item.ValueText = ControlValueReadout.Format(display, item.ValueFormat);
				}

				if (!string.IsNullOrEmpty(item.StateControlValueCode)) {
					// StateActive is false when no status exists; this check is independent of the
					// type checks above, so any button type with a state code gets it.
					item.StateActive = statusByCode.TryGetValue(item.StateControlValueCode!, out var status)
						&& status.Matches(item.StateValue);
				}

				if (item.SubMenu?.Items is not null)
					PopulateControlValueState(item.SubMenu.Items, controlValuesByCode, statusByCode);
			}
		}

		/// <summary>
		/// Fills <see cref="CustomMenuItemWebModel.Value"/> on SLIDER and MASTERDIMMER buttons (and their
		/// sub-menus, recursively) with the normalized position of their continuous target.
		/// </summary>
		private static void PopulateSliderValues(IEnumerable<CustomMenuItemWebModel> items, IControlSurfaceManager csm)
		{
			foreach (var item in items)
			{
				ContinuousAction? target = null;
				// A SLIDER without Continuous gets no value, while MASTERDIMMER always targets
				// Master whatever its settings; other types keep Value unchanged.
				if (string.Equals(item.Type, "SLIDER", StringComparison.OrdinalIgnoreCase) && item.Continuous is not null)
					target = Transform.ContinuousAction(item.Continuous);
				else if (string.Equals(item.Type, "MASTERDIMMER", StringComparison.OrdinalIgnoreCase))
					target = new ContinuousAction { Target = ContinuousActionTarget.Master };

				if (target is not null)
					item.Value = csm.ReadContinuousTargetNormalized(target);

				if (item.SubMenu?.Items is not null)
					PopulateSliderValues(item.SubMenu.Items, csm);
			}
		}

		/// <summary>
		/// Annotates schedule toggle action menu items (and their sub-menus, recursively) with the current
		/// enabled state of the Schedule they target, so the app can label each button. A schedule that
		/// cannot be found is described as such.
		/// </summary>
		private async Task PopulateScheduleToggleDescriptions(IEnumerable<CustomMenuItemWebModel> items)
		{
			foreach (var item in items)
			{
				if (string.Equals(item.Type, "ACTION", StringComparison.OrdinalIgnoreCase)
						&& item.Action is not null
						&& string.Equals(item.Action.Type, "SCHEDULETOGGLE", StringComparison.OrdinalIgnoreCase)) {
					// The action's PlayCode is used as the schedule code for the lookup.
					var schedule = await storageManager.GetScheduleByCode(item.Action.PlayCode);
					// The text is for example "Current: Disabled", or "Not found" when no schedule
					// has that code.
					item.Description = schedule is null ? "Not found" : "Current: " + (schedule.Enabled ? "Enabled" : "Disabled");
				}

				if (item.SubMenu?.Items is not null)
					await PopulateScheduleToggleDescriptions(item.SubMenu.Items);
			}
		}

		[HttpPut("/api/[controller]/schedule/toggle/{scheduleId}")]
		[RequiresPermission(UserPermissions.SnoozeSchedules)]
		public async Task<ItemResponse> ToggleSchedule(int scheduleId)
		{
			if (!(await ValidateUser(false)).HasPermission(UserPermissions.SnoozeSchedules))
				throw new UnauthorizedAccessException();

			var schedule = await storageManager.GetSchedule(scheduleId);
			if (schedule is null)
				throw new KeyNotFoundException($"Schedule {scheduleId} not found");

			// The flip is saved before the operation status is read, so the change is already
			// stored if the lookup below throws.
			schedule.Enabled = !schedule.Enabled;
			await storageManager.SaveSchedule(schedule);

			// The schedule's entry in the current operation status supplies the data that
			// FavoriteToWeb combines with the saved schedule.
			var status = portOperationManager.OperationStatus.Value;
			if (!status.Schedules.TryGetValue(schedule.ScheduleId, out var data))
				throw new InvalidOperationException("Missing schedule data in operation status");

			return new ItemResponse { Data = Transform.FavoriteToWeb(schedule, data) };
		}
	}
}
