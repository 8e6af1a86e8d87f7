using System.Collections.ObjectModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using Uno.Extensions;
using Uno.Extensions.Navigation;
using Uno.Extensions.Toolkit;
using UsefulDotNet.CSharp.Extensions;

namespace JalneTec.RalriTia.ViewModels;

/// <summary>
/// A fader menu built from the server's Faders custom menu: each column shows its faders
/// as one fader panel, or its other items as tiles.
/// </summary>
[Microsoft.UI.Xaml.Data.Bindable]
public class CustomMenuFaderViewModel
	: BaseViewModel, IRotaryHandler, IItemSelector, INotifyOfNavigatingTo
{
	private readonly IControlValueManager controlValueManager;
	private readonly IControlSurfaceManager controlSurfaceManager;
	private readonly IThemeService themeService;

	private readonly string menuCode;
	private readonly List<MenuFaderViewModel> faders = [];
	private readonly List<MenuItem> allMenuItems = [];

	private CustomMenu menu;
	private int loadedVersion;
	private string menuSignature;
	private readonly SemaphoreSlim loadLock = new(1, 1);

	public ObservableCollection<object> ColumnItems { get; } = [];

	public string Title { get; set; } = string.Empty;

	public CustomMenuFaderViewModel(
		ILogger<CustomMenuFaderViewModel> logger,
		IScheduler scheduler,
		IIoManager ioManager,
		IMyNavigator navigator,
		IConfigManager configManager,
		WelvaLio.PortOperationManager portOperationManager,
		IStorageManager storageManager,
		IMenuFocusManager menuFocusManager,
		ISessionManager sessionManager,
		IMenuManager menuManager,
		WelvaLio.Contract.IOutputManager outputManager,
		IThemeService themeService,
		IControlValueManager controlValueManager,
		IControlSurfaceManager controlSurfaceManager,
		IPlaybackFaderController playbackFaderController,
		object menuCode)
		: base(logger, scheduler, ioManager, configManager, portOperationManager,
			sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
	{
		this.themeService = themeService;
		this.controlValueManager = controlValueManager;
		this.controlSurfaceManager = controlSurfaceManager;

		BackCommand = new AsyncRelayCommand(async () => await this.navigator.NavigateBackOrHomeAsync(this, null));

		this.menuCode = menuCode as string;
		// Construction does not wait for the load; a failed load is only logged, and the page
		// keeps whatever columns it had, empty on first build.
		_ = LoadAsync(this.menuCode).ContinueWith(
			t => log.LogError(t.Exception.GetBaseException(), "Failed to build the Faders menu {MenuCode}: {Message}",
				this.menuCode, t.Exception.GetBaseException().Message),
			CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);

		disposables.Add(this.controlValueManager.ControlValueUpdated
			.ObserveOn(this.scheduler)
			.Subscribe(status =>
			{
				foreach (var fader in faders)
					fader.OnStatus(status);
				RefreshButtonStates();
			}));

		disposables.Add(portOperationManager.OperationStatus
			.ObserveOn(this.scheduler)
			.Subscribe(_ => RefreshButtonStates()));

		// Bursts of storage and playback changes are sampled to at most one target refresh per 50
		// ms; Select(_ => true) lets the state stream merge with the two boolean streams.
		disposables.Add(this.storageManager.CurrentStateChanged.Select(_ => true)
			.Merge(this.storageManager.FixtureControlStateChanged)
			.Merge(playbackFaderController.StatusChanged)
			.Sample(TimeSpan.FromMilliseconds(50))
			.ObserveOn(this.scheduler)
			.Subscribe(_ =>
			{
				foreach (var fader in faders)
					fader.RefreshTargets();
			}));

		disposables.Add(Disposable.Create(() =>
		{
			foreach (var fader in faders)
				fader.Dispose();
		}));
	}

	public void NavigatingTo(bool wasInDialog) => ReloadIfChanged();

	public void ShownAgain() => ReloadIfChanged();

	protected override void OnCustomMenusChanged() => ReloadIfChanged();

	/// <summary>
	/// Reloads the Faders menu when the custom menu version has changed since it was built.
	/// </summary>
	private void ReloadIfChanged()
	{
		var version = menuManager.CustomMenuVersion;
		if (version == loadedVersion)
			return;

		log.LogDebug("Custom menus changed since the Faders menu {MenuCode} was built, reloading", menu?.Code ?? menuCode);
		loadedVersion = version;
		// loadedVersion is set before the load is scheduled, so further notifications at the same
		// version do not queue more loads.
		_ = scheduler.ScheduleAsync(async (s, ct) => await LoadAsync(menuCode));
	}

	private async Task LoadAsync(string menuCode)
	{
		// Loads run one at a time so a build never overlaps another one.
		await loadLock.WaitAsync();
		try
		{
			await LoadLockedAsync(menuCode);
		}
		finally
		{
			loadLock.Release();
		}
	}

	private async Task LoadLockedAsync(string menuCode)
	{
		// Capture the version before loading so a change during the load reloads again.
		loadedVersion = menuManager.CustomMenuVersion;

		var customMenus = await storageManager.GetCustomMenus();
		// A Faders menu matching the code wins, and an empty code takes the first Faders menu; if
		// none matches, the first Faders menu of any code is used.
		menu = customMenus.FirstOrDefault(x => x.Type == CustomMenuTypes.Faders &&
			(string.IsNullOrEmpty(menuCode) || string.Equals(x.DestinationCode, menuCode, StringComparison.OrdinalIgnoreCase)))
			?? customMenus.FirstOrDefault(x => x.Type == CustomMenuTypes.Faders);

		if (menu == null)
		{
			log.LogWarning("No Faders custom menu found for code {MenuCode}", menuCode);
			// A page that had columns when its menu vanished navigates to the start; one that was
			// never built stays empty.
			if (ColumnItems.Count > 0)
				await menuManager.NavigateToStart(this, navigator);
			return;
		}

		// An unchanged menu is not rebuilt.
		var signature = CustomMenuSignature.Of(menu);
		// A signature equal to the built one skips the rebuild, so existing fader panels and their
		// subscriptions survive a version change that left this menu alone.
		if (signature == menuSignature)
			return;

		menuSignature = signature;
		await BuildAsync(menu);
	}

	private async Task BuildAsync(CustomMenu customMenu)
	{
		// Old panels are disposed before the lists are cleared, since the dispose handler
		// registered in the constructor only reaches panels still in the list.
		foreach (var fader in faders)
			fader.Dispose();
		faders.Clear();
		allMenuItems.Clear();

		var columnItems = new List<object>();

		// The menu's submenus are its columns; a menu without any is a single column.
		var menuAddress = CustomMenuAddress.ForMenu(customMenu.Code);
		// Only submenu items with a SubMenu become columns, and each keeps its index among all the
		// menu's items, so addresses stay tied to the server's item positions even when other
		// items are skipped.
		var columns = customMenu.Items.Any(x => x.Type == CustomMenuItemTypes.Submenu && x.SubMenu != null)
			? customMenu.Items.Select((x, index) => (x, index)).Where(x => x.x.Type == CustomMenuItemTypes.Submenu && x.x.SubMenu != null)
				.Select(x => (Title: x.x.Name ?? string.Empty, x.x.SubMenu.Items, Address: menuAddress.Child(x.index))).ToList()
			: [(Title: string.Empty, customMenu.Items, menuAddress)];

		foreach (var column in columns)
		{
			// A column with faders is one fader panel; a column without any is tiles.
			var faders = column.Items.Where(x => x.Type == CustomMenuItemTypes.Fader && IsFader(x)).ToList();
			if (faders.Count > 0)
			{
				var fader = new MenuFaderViewModel(controlSurfaceManager, scheduler, log)
				{
					SectionTitle = column.Title
				};
				foreach (var item in faders)
					fader.AddLevelControl(item.Continuous, item.Name ?? string.Empty,
						item.SwitchTimeoutSeconds, item.Background);
				this.faders.Add(fader);
				columnItems.Add(fader);
				// A column that has any fader shows only the panel, and its non-fader items get no
				// tile.
				continue;
			}

			var menuItems = new MenuButtonsViewModel { SectionTitle = column.Title };
			for (var itemIndex = 0; itemIndex < column.Items.Count; itemIndex++)
			{
				// The address uses the item's index within the column, including items that give
				// no tile, so it matches the server's position.
				var item = await BuildButtonAsync(column.Items[itemIndex], column.Address.Child(itemIndex));
				if (item != null)
				{
					menuItems.MenuItems.Add(item);
					allMenuItems.Add(item);
				}
			}
			columnItems.Add(menuItems);
		}

		// Several columns on a page share its width, so cap each one's width: three columns
		// at the normal width overflow even a wide window.
		var buttonWidth = columnItems.Count(x => x is MenuButtonsViewModel) >= 3 ? 230d : 300d;
		foreach (var item in allMenuItems)
			item.Width = buttonWidth;

		// The new columns are published on the scheduler so the bound collection and title change
		// on the UI scheduler in one step.
		_ = scheduler.Schedule(() =>
		{
			Title = customMenu.Name;
			OnPropertyChanged(nameof(Title));
			ColumnItems.ReplaceWith(columnItems);
			// The new tiles get their state at once instead of waiting for the next status event.
			RefreshButtonStates();
		});
	}

	/// <summary>
	/// Re-evaluates every control tile's state getter against the latest server state.
	/// </summary>
	private void RefreshButtonStates()
	{
		var opStatus = portOperationManager.OperationStatus.Value;
		foreach (var item in allMenuItems)
			item.GlobalStateChanged(opStatus);
	}

	/// <summary>
	/// An item is a fader when its continuous action has a level to show: the grand master,
	/// the master of masters, or any other target with a code, except the speed targets.
	/// </summary>
	private static bool IsFader(CustomMenuItem item) =>
		item.Continuous is { Target: not ContinuousActionTarget.SubmasterSpeed and not ContinuousActionTarget.PlaybackSpeed } action &&
		(action.Target is ContinuousActionTarget.GrandMaster or ContinuousActionTarget.MasterOfMasters ||
			!string.IsNullOrEmpty(action.TargetCode));

	/// <summary>
	/// Builds a tile for a custom menu item. A fader submenu navigates to the Faders page
	/// scoped to it; an action item becomes a control tile with a state getter; any other
	/// item gives no tile.
	/// </summary>
	private async Task<JalneTec.RalriTia.Models.MenuItem> BuildButtonAsync(CustomMenuItem item, CustomMenuAddress address)
	{
		var iconPath = IconHelper.ResolveIcon(log, item.Icon, configManager.CurrentHostConfig.ImageFolder, 40, 40);
		if (item.Type == CustomMenuItemTypes.FaderSubmenu)
		{
			// Resolve the submenu at tap time too, so a rebuild between the Faders page
			// and the nested one keeps the right entry.
			var controlColumn = item.SubMenu?.Items?.Count(x => x.Type == CustomMenuItemTypes.Fader) ?? 0;
			var submenuButton = new JalneTec.RalriTia.Models.MenuItem
			{
				Name = item.Name,
				Description = item.SubTitle
					?? $"{controlColumn} fader{(controlColumn == 1 ? string.Empty : "s")}",
				Icon = iconPath ?? "sliders-vertical",
				ThemeService = themeService,
				TappedAction = async _ =>
				{
					// The item captured at build time is the fallback when the address no longer
					// resolves to a fader submenu.
					var target = await menuManager.ResolveCustomMenuItem(address, CustomMenuItemTypes.FaderSubmenu) ?? item;
					await navigator.NavigateViewModelAsync<FadersPageViewModel>(this, data: new FadersPageRequest(target, address));
				}
			};
			return submenuButton;
		}

		if (item.Type != CustomMenuItemTypes.Action || item.Action is null)
			return null;

		var button = new JalneTec.RalriTia.Models.MenuItem
		{
			Name = item.Name,
			Description = item.Description,
			Icon = iconPath ?? "layout-list",
			ThemeService = themeService,
			ConfirmAction = item.Confirm ?? default,
			TappedAction = async _ =>
			{
				await storageManager.ProcessTriggerAction(item.Action, "WEB");
			}
		};
		button.SetBackground(ColorHelper.GetColor(item.Background), ColorHelper.GetColor(item.BackgroundActive) ?? ButtonOnColor);

		// Each action tile awaits its state getter during the build, so tiles appear only after
		// every getter resolves.
		button.GetState = await menuManager.GetActionState(item.Action);

		// A state binding wins over the action's own state.
		if (item.ResolveStateBinding() is (var stateCode, var stateValue))
			button.GetState = _ => controlValueManager.GetStatuses().FirstOrDefault(s => string.Equals(s.Code, stateCode, StringComparison.OrdinalIgnoreCase))?.Matches(stateValue) ?? false;

		return button;
	}

	private static readonly System.Drawing.Color ButtonOnColor = System.Drawing.Color.FromArgb(255, 124, 132, 255);

	/// <summary>
	/// The fader panel the encoder adjusts: the first one built.
	/// </summary>
	private MenuFaderViewModel KnobFader => faders.FirstOrDefault();

	public void TurnCW() => KnobFader?.TurnCW();
	public void TurnCCW() => KnobFader?.TurnCCW();

	/// <summary>
	/// Enter runs the focused control's tap; with no focused control it fires the menu's
	/// knob action, or else passes the press to the knob fader.
	/// </summary>
	public async Task SelectorPressedShort(DependencyObject focusItem)
	{
		if (focusItem is not null)
		{
			// A focused element whose data is not a tile swallows the press; the knob action does
			// not run.
			if (focusItem is FrameworkElement element && element.DataContext is MenuItem button)
				button.Tapped(menuFocusManager, navigator, scheduler, log, themeService);
			return;
		}

		// A knob action of NoAction counts as none, and the press goes to the knob fader.
		if (menu?.KnobAction != null && menu.KnobAction.Type != TriggerActionTypes.NoAction)
			await storageManager.ProcessTriggerAction(menu.KnobAction, "WEB");
		else
			await (KnobFader?.SelectorPressedShort() ?? Task.CompletedTask);
	}

	public Task SelectorPressedLong(DependencyObject focusItem) => Task.CompletedTask;
}
