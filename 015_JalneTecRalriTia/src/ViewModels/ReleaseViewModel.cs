/*
 * Backs a page that lists releases. The constructor wires Back and starts an unawaited load, which
 * asks the IO manager for release info, sets the subtitle, builds ReleaseModel items and raises
 * change notifications so the bound view updates. Until a load succeeds, ReleaseItems is null, so
 * the list is collapsed and its inverse element is shown. On the Mac portable deployment only, a
 * short press on a non-current release opens a downloads page in the browser. A long press always
 * acts as Back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using UsefulDotNet;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class ReleaseViewModel : BaseViewModel, IItemSelector
{
	private const string MacDownloadsUrl = "https://downloads.vendor.example/mac.html";

	public ReleaseViewModel(ILogger<ReleaseViewModel> logger, System.Reactive.Concurrency.IScheduler scheduler, IIoManager ioManager, IMyNavigator navigator, IConfigManager configManager, PortOperationManager portOperationManager, ISessionManager sessionManager, IStorageManager storageManager, IMenuManager menuManager, IOutputManager outputManager, IMenuFocusManager menuFocusManager)
		: base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
	{
		BackCommand = new AsyncRelayCommand(() => this.navigator.NavigateBackOrHomeAsync(this));
		// LoadData is not awaited, so the constructor returns while the request is still running;
		// LoadData catches its own failures.
		LoadData();
		log.LogInformation("ReleaseViewModel created");
	}

	/// <summary>
	/// This one flag controls both the tap hint in the subtitle and whether SelectorPressedShort
	/// does anything.
	/// </summary>
	public bool IsReleaseLinkSupported => PlatformEnvironment.Current.Deployment == DeploymentEnvironment.MacPortable;

	private async Task LoadData()
	{
		try
		{
			var releaseInfo = await ioManager.GetReleases();
			if (!string.IsNullOrEmpty(releaseInfo.CurrentVersion))
			{
				// For example, CurrentVersion "2.1" gives "Currently running 2.1." plus the tap
				// hint when links are supported. An empty version leaves SubTitle null, so
				// SubTitleVisibility stays Collapsed.
				SubTitle = IsReleaseLinkSupported ? $"Currently running {releaseInfo.CurrentVersion}. Tap a release below to open download page." : $"Currently running {releaseInfo.CurrentVersion}.";
				OnPropertyChanged(nameof(SubTitle));
				OnPropertyChanged(nameof(SubTitleVisibility));
			}
			ReleaseItems = releaseInfo.Releases!.Select(x => new ReleaseModel(x)).ToList();
			// The list notifications are posted through the injected scheduler, while the SubTitle
			// ones above are raised inline.
			scheduler.Schedule(() =>
			{
				OnPropertyChanged(nameof(ReleaseItems));
				OnPropertyChanged(nameof(ListVisibility));
				OnPropertyChanged(nameof(ListVisibilityInverse));
			});
			log.LogDebug("List of {ReleaseCount} releases loaded", ReleaseItems.Count);
		}
		catch (Exception ex)
		{
			// An AggregateException is unwrapped to its first inner exception so the log shows the
			// real message.
			if (ex is AggregateException agg)
			{
				ex = agg.InnerException!;
			}
			log.LogWarning(ex, "Failed to get list of releases: {Message}", ex.Message);
			// ReleaseItems stays null here, so the list stays collapsed and ListVisibilityInverse
			// stays visible.
			SubTitle = "Unable to get list of releases, make sure you're connected to the internet.";
			OnPropertyChanged(nameof(SubTitle));
			OnPropertyChanged(nameof(SubTitleVisibility));
		}
	}

	public string? SubTitle { get; set; }

	public Visibility SubTitleVisibility => string.IsNullOrEmpty(SubTitle) ? Visibility.Collapsed : Visibility.Visible;

	/// <summary>
	/// A successful load that returns no releases gives an empty list, which still counts as
	/// Visible.
	/// </summary>
	public Visibility ListVisibility => ReleaseItems == null ? Visibility.Collapsed : Visibility.Visible;

	public Visibility ListVisibilityInverse => ReleaseItems == null ? Visibility.Visible : Visibility.Collapsed;

	public IList<ReleaseModel> ReleaseItems { get; private set; }

	public async Task SelectorPressedShort(DependencyObject focusItem)
	{
		if (!IsReleaseLinkSupported)
			return;
		// Only elements whose DataContext is a ReleaseModel not marked current react; the running
		// release and any other element are ignored. The browser is opened on a thread-pool task.
		if (focusItem is FrameworkElement { DataContext: ReleaseModel { IsCurrent: false } })
			await Task.Run(() => BaseIoManager.OpenBrowser(MacDownloadsUrl));
	}

	public Task SelectorPressedLong(DependencyObject focusItem)
	{
		// Execute does not await the navigation, so the returned task completes before navigation
		// finishes.
		BackCommand.Execute(null);
		return Task.CompletedTask;
	}
}
