/*
 * Lists the device's software releases and lets the user switch to one. The constructor starts
 * LoadData, which fetches release info from the I/O manager and builds a subtitle describing how
 * updates are managed. It then maps the releases to ReleaseModel items and raises property-change
 * notifications through the scheduler so the bound view refreshes. The managed flag and current
 * version are kept in fields for the later confirmation prompt. A short press on a release checks
 * that it is not the current one and that the user may update, asks for confirmation, then
 * requests the upgrade; a long press navigates back.
 */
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
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Text;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class UpdateViewModel : BaseViewModel, IItemSelector
{
  public UpdateViewModel(
      ILogger<UpdateViewModel> logger,
      IScheduler scheduler,
      IIoManager ioManager,
      IMyNavigator navigator,
      IConfigManager configManager,
      PortOperationManager portOperationManager,
      ISessionManager sessionManager,
      IStorageManager storageManager,
      IMenuManager menuManager,
      IOutputManager outputManager,
      IMenuFocusManager menuFocusManager) :
    base(logger, scheduler, ioManager, configManager,  portOperationManager,  sessionManager,  storageManager,  menuFocusManager, menuManager, outputManager, navigator)
  {
    // Long presses reuse this command through SelectorPressedLong.
    this.BackCommand = new AsyncRelayCommand(() => { return this.navigator.NavigateBackOrHomeAsync(this, null); });
    // The returned task is not awaited, so the constructor returns before releases arrive; until
    // then ReleaseItems is null and the list stays collapsed.
    this.LoadData();
    log.LogInformation("UpdateViewModel created");
  }

  /// <summary>
  /// Saved from the fetched release info so SelectorPressedShort can pass them to
  /// ReleaseSwitchConfirm.Build.
  /// </summary>
  private bool isManaged;
  private string? currentVersion;

  private async Task LoadData()
  {
    try
    {
      var releaseInfo = await this.ioManager.GetReleases();
      this.isManaged = releaseInfo.Managed;
      this.currentVersion = releaseInfo.CurrentVersion;
      var subTitleBuilder = new StringBuilder();
      // Subtitle priority for managed devices: source "device-pin" shows the pinned target, else
      // auto-upgrade shows the channel, else a generic managed note. Unmanaged devices get a note
      // only on Balena. Each part ends with a space so the parts join cleanly.
      if (releaseInfo.Managed)
      {
        if (releaseInfo.Source == "device-pin")
        {
          subTitleBuilder.Append($"Pinned to {releaseInfo.TargetVersion} by your DMX Core portal. ");
        }
        else if (releaseInfo.AutoUpgrade)
        {
          subTitleBuilder.Append($"Auto-upgrade: following the {releaseInfo.CurrentChannel} channel");
          // The EDGE channel gets an extra note about internal builds; any other channel just ends
          // the sentence.
          subTitleBuilder.Append(releaseInfo.CurrentChannel == "EDGE" ? " - updates on every internal build. " : ". ");
        }
        else
        {
          subTitleBuilder.Append("Managed by your DMX Core portal. ");
        }
      }
      else if (PlatformEnvironment.Current.IsBalena)
      {
        subTitleBuilder.Append("Not linked to a DMX Core portal account - showing raw fleet builds. ");
      }
      if (!string.IsNullOrEmpty(releaseInfo.CurrentVersion))
      {
        subTitleBuilder.Append($"Currently running {releaseInfo.CurrentVersion}. Select version below to upgrade.");
      }
      // Trim drops the trailing space left by the last part; if nothing was appended the subtitle
      // is empty and SubTitleVisibility collapses it.
      this.SubTitle = subTitleBuilder.ToString().Trim();
      this.ReleaseItems = releaseInfo.Releases.Select(x => new ReleaseModel(x)).ToList();
      // These properties raise no notifications when set, so the changes are announced together
      // here via the scheduler, after every value is assigned.
      this.scheduler.Schedule(() =>
      {
        this.OnPropertyChanged(nameof(this.SubTitle));
        this.OnPropertyChanged(nameof(this.SubTitleVisibility));
        this.OnPropertyChanged(nameof(this.ReleaseItems));
        this.OnPropertyChanged("ListVisibility");
        this.OnPropertyChanged("ListVisibilityInverse");
      });
      log.LogDebug("List of {ReleaseCount} releases loaded", this.ReleaseItems.Count);
    }
    catch (Exception ex)
    {
      // Unwraps one level of AggregateException so the log and message show the underlying
      // failure.
      if(ex is AggregateException aex)
      {
        ex = aex.InnerException!;
      }
      log.LogWarning(ex, "Failed to get list of releases: {Message}", ex.Message);
      // ReleaseItems is left unset, so ListVisibility stays collapsed and ListVisibilityInverse
      // visible, showing this message in place of the list.
      this.SubTitle = "Unable to get list of releases, make sure you're connected to the internet.";
      this.scheduler.Schedule(() =>
      {
        this.OnPropertyChanged(nameof(this.SubTitle));
        this.OnPropertyChanged(nameof(this.SubTitleVisibility));
        this.OnPropertyChanged("ListVisibility");
        this.OnPropertyChanged("ListVisibilityInverse");
      });
    }
  }

  public string? SubTitle { get; set; }
  public Visibility SubTitleVisibility
  {
    get
    {
      if (string.IsNullOrEmpty(SubTitle))
        return Visibility.Collapsed;
      return Visibility.Visible;
    }
  }

  public Visibility ListVisibility
  {
    get
    {
      // Null means releases are not loaded yet or the load failed; an empty list still counts as
      // visible.
      if (ReleaseItems == null)
        return Visibility.Collapsed;
      return Visibility.Visible;
    }
  }

  public Visibility ListVisibilityInverse
  {
    get
    {
      if (ReleaseItems == null)
        return Visibility.Visible;
      return Visibility.Collapsed;
    }
  }

  public IList<ReleaseModel> ReleaseItems { get; private set; }

  /// <summary>
  /// Only elements whose DataContext is a ReleaseModel are acted on; any other focused element is
  /// ignored.
  /// </summary>
  public async Task SelectorPressedShort(DependencyObject focusItem)
  {
    if (focusItem is FrameworkElement fe)
    {
      var di = fe.DataContext;
      if (di is ReleaseModel release)
      {
        if (release.IsCurrent)
        {
          // Already on this release
          return;
        }
        // The permission check applies only on Device deployments; other deployments skip straight
        // to confirmation.
        if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Device && !this.sessionManager.HasPermission(UserPermissions.UpdateDevice))
        {
          await this.menuFocusManager.DisplayDialog(this, this.navigator, "Upgrade Device", "You don't have permission to upgrade software.", null, null);
          return;
        }

        var (title, msg) = BusinessObject.ReleaseSwitchConfirm.Build(release.Version, this.currentVersion, this.isManaged);
        var ret = await this.menuFocusManager.DisplayConfirmYesNo(this, this.navigator, title, msg, "Yes", "No");
        if (ret)
        {
          try
          {
            await this.ioManager.UpgradeToRelease(release.Id);
          }
          catch (Exception ce)
          {
            this.log.LogWarning(ce, "Upgrade to {Version} failed: {Message}", release.Version, ce.Message);
            // An InvalidOperationException message is shown to the user as is; any other failure
            // gets a generic connectivity message.
            await this.menuFocusManager.DisplayDialog(this, this.navigator, "Upgrade Device", ce is InvalidOperationException ? ce.Message : "Upgrade failed. Check the internet connection and try again.", null, null);
            return;
          }

          await this.menuFocusManager.DisplayDialog(this, this.navigator, "Upgrade Device", "Upgrade started. The app will close and restart shortly.", null, null);
        }
      }
    }
  }

  public Task SelectorPressedLong(DependencyObject focusItem)
  {
    // A long press ignores the focused item and only navigates back.
    this.BackCommand!.Execute(null);
    return Task.CompletedTask;
  }
}
