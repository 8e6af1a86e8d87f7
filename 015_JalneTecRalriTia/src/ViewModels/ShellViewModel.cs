/*
 * Coordinates app start-up and switching between the status page and the touch UI. The constructor
 * subscribes to the lifetime Ready state to call Start. Unless the board is network-only, it also
 * subscribes to status-only config changes, display on/off changes and a one-time license nag.
 * Start picks the status page or the touch UI and then raises WhenStarted; the touch path can also
 * offer a migration dialog and starts the update prompt service. The started flag blocks mode
 * switches before Start, and the display callback and the status-only switch share
 * popupTouchPreventCancellationTokenSource to close the popup shown while the display is off.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using Uno.Extensions;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class ShellViewModel
{
	private ILogger log;
	private readonly IMyNavigator navigator;
	private readonly IIoManager ioManager;
	private readonly IMenuManager menuManager;
	private readonly ISessionManager sessionManager;
	private readonly IClickOnceMigrationService migrationService;
	private readonly IUpdatePromptService updatePromptService;
	private readonly IConfigManager configManager;
	private bool started;

	public ShellViewModel(ILogger<ShellViewModel> logger, IMyNavigator navigator, ILifetimeControl lifetimeControl, IIoManager ioManager, IMenuManager menuManager, ISessionManager sessionManager, IConfigManager configManager, IClickOnceMigrationService migrationService, IUpdatePromptService updatePromptService)
	{
		log = logger;
		this.navigator = navigator;
		this.ioManager = ioManager;
		this.menuManager = menuManager;
		this.sessionManager = sessionManager;
		this.migrationService = migrationService;
		this.updatePromptService = updatePromptService;
		this.configManager = configManager;
		// The async lambda yields tasks that nothing awaits; every Ready emission that passes the
		// filter calls Start.
		lifetimeControl.RunningState.Where(x => x == ILifetimeControl.RunningStates.Ready).Select(async _ => await Start()).Subscribe();

		if (NetworkOnlyDisplay.IsNetworkOnlyBoard(ioManager))
		{
			log.LogInformation("Network-only board {HwBoard}: showing the status page instead of the touch UI", NetworkOnlyDisplay.GetBoard(ioManager.HardwareBoard));
			return;
		}

		// skip(1): the initial handling is StatusOnly above; afterwards react to changes only.
		if (StatusOnly)
			log.LogInformation("Status display only is on: showing the status page instead of the touch UI");
		// Example: StatusOnly is false at construction and a config update makes it true. The
		// sequence false, true passes DistinctUntilChanged, Skip drops the initial false, and
		// StatusOnlyChanged(true) runs. Config updates that leave the mode unchanged produce
		// nothing.
		configManager.ConfigUpdated.Select(_ => StatusOnly).StartWith(StatusOnly).DistinctUntilChanged().Skip(1).Select(async statusOnly => await StatusOnlyChanged(statusOnly)).Subscribe();

		ioManager.DisplayActive.Select(async value => await DisplayActiveCallback(value)).Subscribe();

		// Nag once per app session.
		configManager.LicenseNagRequested.Where(x => x).Take(1).Select(async _ => await ShowLicenseNag()).Subscribe();
	}

	public Action? WhenStarted { get; set; }

	/// <summary>
	/// Evaluated on every read, so it always reflects the current config and IO state.
	/// </summary>
	private bool StatusOnly => NetworkOnlyDisplay.IsActive(ioManager, configManager);

	public async Task Start()
	{
		// Set before the first await, so StatusOnlyChanged can act from this point on.
		started = true;
		if (StatusOnly)
		{
			await menuManager.NavigateToStart(this, navigator);
			WhenStarted?.Invoke();
			return;
		}

		await StartTouchUi();
		WhenStarted?.Invoke();

		// The migration dialog is awaited before the update prompt service starts; in status-only
		// mode neither runs.
		if (migrationService.IsMigrationOffered)
			await navigator.NavigateViewModelAsync<MigrationPromptViewModel>(this, qualifier: Qualifiers.Dialog);

		updatePromptService.Start();
	}

	private async Task StartTouchUi()
	{
		// The root menu view model is built once and kept in a static on MenuPage; later calls,
		// such as switching back from status-only mode, reuse it.
		if (MenuPage.InitialViewModel == null)
		{
			var sp = navigator.Get<IServiceProvider>();
			var rootMenu = await menuManager.GetRootMenuItems(navigator);
			MenuPage.InitialViewModel = ActivatorUtilities.CreateInstance<MenuViewModel>(sp, rootMenu);
		}
		await menuManager.NavigateToStart(this, navigator);
	}

	private async Task StatusOnlyChanged(bool statusOnly)
	{
		if (!started)
			return;
		try
		{
			log.LogInformation("Status display only turned {State}", statusOnly ? "on" : "off");
			if (statusOnly)
			{
				// The screensaver's touch-prevention popup would sit on top of the status page.
				var cts = popupTouchPreventCancellationTokenSource;
				// The field is cleared before cancelling, so a concurrent DisplayActiveCallback
				// finds no popup to cancel.
				if (cts != null)
				{
					popupTouchPreventCancellationTokenSource = null;
					await cts.CancelAsync();
					cts.Dispose();
				}
				// This is the same call Start makes in status-only mode.
				await menuManager.NavigateToStart(this, navigator);
				return;
			}

			await StartTouchUi();
		}
		catch (Exception ex)
		{
			// Errors are logged and not rethrown, so a failed switch leaves whatever screen was
			// already shown.
			log.LogWarning(ex, "Failed to switch the screen after Status display only changed");
		}
	}

	private async Task ShowLicenseNag()
	{
		// A status board runs unattended; a nag popup would sit on top of the status page with
		// no operator to dismiss it.
		if (StatusOnly)
			return;
		await navigator.NavigateViewModelAsync<LicenseNagViewModel>(this, qualifier: Qualifiers.Dialog);
	}

	private CancellationTokenSource? popupTouchPreventCancellationTokenSource;

	private async Task DisplayActiveCallback(bool isActive)
	{
		// When the display turns off in status-only mode, no popup is shown. When it turns on,
		// cancelling the token ends the pending dialog navigation.
		var cts = popupTouchPreventCancellationTokenSource;
		if (!isActive && StatusOnly)
			return;
		if (isActive)
		{
			if (cts != null)
			{
				log.LogTrace("Cancel touch prevention popup");
				await cts.CancelAsync();
				cts.Dispose();
				popupTouchPreventCancellationTokenSource = null;
			}
		}
		else
		{
			// An existing token means a popup is already up, so only one is shown at a time.
			if (cts != null)
				return;
			popupTouchPreventCancellationTokenSource = new CancellationTokenSource();
			log.LogTrace("Show touch prevention popup");
			// The await lasts until the dialog returns or the token is cancelled, either by the
			// display turning on or by status-only mode turning on.
			await navigator.NavigateViewForResultAsync<DisplayOffPage, bool>(this, qualifier: Qualifiers.Dialog, cancellation: popupTouchPreventCancellationTokenSource.Token);
		}
	}
}
