using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

/// <summary>
/// The view model of a panel page. It opens the panel's state and keeps it open for as
/// long as the page is shown, and reloads it when the panel is saved.
/// </summary>
[Bindable]
public class PanelViewModel : BaseViewModel
{
    private readonly IPanelStateService panelStates;
    private readonly SatellitePanelImageCache mainUnitImages;
    private readonly PanelPageRequest request;
    private bool isDisposed;
    private bool leaving;

    public PanelViewModel(ILogger<PanelViewModel> logger,
                          System.Reactive.Concurrency.IScheduler scheduler,
                          IIoManager ioManager,
                          IMyNavigator navigator,
                          IConfigManager configManager,
                          PortOperationManager portOperationManager,
                          IStorageManager storageManager,
                          IMenuFocusManager menuFocusManager,
                          ISessionManager sessionManager,
                          IMenuManager menuManager,
                          IOutputManager outputManager,
                          IPanelStateService panelStates,
                          SatellitePanelImageCache mainUnitImages,
                          PanelPageRequest request) : base(
        logger,
        scheduler,
        ioManager,
        configManager,
        portOperationManager,
        sessionManager,
        storageManager,
        menuFocusManager,
        menuManager,
        outputManager,
        navigator)
    {
        this.panelStates = panelStates;
        this.mainUnitImages = mainUnitImages;
        this.request = request;

        BackCommand = new AsyncRelayCommand(LeaveAsync);

        // The panel was saved, so the page reloads it. Changes arriving close together,
        // as when a client disables and then enables the panel, run a single reload.
        disposables.Add(this.storageManager.PanelUpdated
                                .Where(code => string.Equals(code, request.Code, StringComparison.OrdinalIgnoreCase))
                                .Throttle(TimeSpan.FromMilliseconds(250))
                                .ObserveOn(scheduler)
                                .Subscribe(_ => scheduler.ScheduleAsync(async (s, ct) => await LoadAsync(reload: true))));

        disposables.Add(Disposable.Create(() =>
        {
            // Set before Source is released, so a load still awaiting OpenAsync sees it and
            // disposes the state it opened instead of publishing it.
            isDisposed = true;
            this.Source?.Dispose();
            this.Source = null;
        }));

        // The first load is scheduled rather than awaited, so construction returns before the
        // panel is read; Source stays null until it finishes.
        scheduler.ScheduleAsync(async (s, ct) => await LoadAsync(reload: false));
    }

    /// <summary>The panel state the page is generated from. It changes when the panel is reloaded.</summary>
    public InProcessPanelStateSource? Source { get; private set; }

    /// <summary>Raised when the page has to be generated again, after a save or when the panel is first shown.</summary>
    public event EventHandler? PanelChanged;

    /// <summary>The location of the panels' images on this client.</summary>
    public string ImageFolder => configManager.CurrentHostConfig.ImageFolder;

    /// <summary>How fast a knob turns with the pointer, the wheel or the keyboard.</summary>
    public PanelKnobAcceleration KnobAcceleration => configManager.CurrentHostConfig.KnobAcceleration;

    /// <summary>
    /// Resolves an image the Main Unit holds, on a satellite. Null everywhere else, so
    /// the widgets use the images of this client's folder.
    /// </summary>
    public Func<string, CancellationToken, Task<string>>? MainUnitImagePath =>
        configManager.RoutesToMainUnit
            ? (fileName, cancellationToken) => mainUnitImages.GetPathAsync(request.Code, fileName, cancellationToken)
            : null;

    /// <summary>
    /// Leaves the page, back to whatever opened it. The start panel goes to the list of
    /// custom menus instead. Re-entrant calls are ignored while a single leave is running.
    /// </summary>
    public async Task LeaveAsync()
    {
        // A second tap on back while a navigation is still running is dropped here, so the page is
        // never left twice.
        if (leaving || isDisposed) return;

        leaving = true;
        try
        {
            if (request.IsStart)
            {
                await menuManager.NavigateToCustomMenuList(this, navigator);
            }
            else
            {
                await navigator.NavigateBackOrHomeAsync(this);
            }
        }
        finally
        {
            // The flag is cleared even when navigation throws, so a failed leave does not block
            // every later one.
            leaving = false;
        }
    }

    /// <summary>Writes what the page actually did with the effects, to check it on the device.</summary>
    public void LogEffects(string hardwareClass, string shadows, bool glow, bool liveBlur, int liveShadowContainers, int prerenderedShadows)
    {
        log.LogDebug("Panel {PanelCode} effects: class {HardwareClass}, shadows {Shadows}, glow {Glow}, live blur {LiveBlur}, {LiveShadowContainers} live shadow containers, {PrerenderedShadows} pre-rendered shadows", request.Code, hardwareClass, shadows, glow, liveBlur, liveShadowContainers, prerenderedShadows);
    }

    /// <summary>Writes whether the panel's fonts were ready before the page was shown.</summary>
    public void LogFonts(bool readyAtShow, TimeSpan? loadTime)
    {
        log.LogDebug("Panel {PanelCode} fonts: ready when shown {FontsReady}, preload took {FontLoadMs} ms", request.Code, readyAtShow, loadTime?.TotalMilliseconds);
    }

    /// <summary>
    /// Checks on the Main Unit whether one of the panel's images displays differently now, and
    /// removes every copy of an image that has. The run after a save is the usual case. False
    /// when the images are on this client, or the Main Unit could not be asked.
    /// </summary>
    private async Task<bool> MainUnitImagesChangedAsync(InProcessPanelStateSource source)
    {
        // A client that does not route to the Main Unit keeps its images locally, so there is
        // nothing to refresh.
        if (!configManager.RoutesToMainUnit) return false;

        try
        {
            return await mainUnitImages.RefreshAsync(request.Code,
                                                     source.Panel.Document.Assets.Select(x => x.FileName));
        }
        catch (Exception e)
        {
            log.LogDebug(e, "The images of panel {PanelCode} could not be checked with the Main Unit: {Message}", request.Code, e.Message);
            return false;
        }
    }

    private async Task LoadAsync(bool reload)
    {
        // Reloads scheduled by the save subscription can still arrive after disposal.
        if (isDisposed) return;

        InProcessPanelStateSource? source = null;
        try
        {
            source = await InProcessPanelStateSource.OpenAsync(panelStates, request.Code, "WEB");
        }
        catch (Exception e)
        {
            log.LogWarning(e, "Panel {PanelCode} could not be read: {Message}", request.Code, e.Message);
        }

        // Checked again after the await, because the page may have been disposed while the panel
        // was being opened.
        if (isDisposed)
        {
            source?.Dispose();
            return;
        }

        // A failed read and a disabled panel are treated alike: the newly opened state is released
        // and the current one kept.
        if (source is null || !source.Panel.Enabled)
        {
            source?.Dispose();
            log.LogDebug("Panel {PanelCode} is not available, leaving its page", request.Code);

            // A panel that is gone or disabled cannot be shown, so the page is left.
            if (reload || Source is null)
            {
                await LeaveAsync();
            }

            return;
        }

        // A change that did not change the panel itself, as when another context of the
        // panel is saved, does not put the page through a generation again. An image file
        // that was replaced keeps the panel but cannot keep the page, so the page is
        // generated again in that case.
        if (reload && Source?.Panel.ContentHash is not null && Source.Panel.ContentHash == source.Panel.ContentHash
            && !await MainUnitImagesChangedAsync(source))
        {
            source.Dispose();
            return;
        }

        // The Main Unit check above awaits, so the page may have been disposed meanwhile.
        if (isDisposed)
        {
            source.Dispose();
            return;
        }

        // The old state is swapped out before PanelChanged and released only after it, so handlers
        // regenerating the page never see a disposed Source.
        var previous = Source;
        Source = source;

        log.LogDebug("Panel {PanelCode} {Action} ({Widgets} records)", request.Code, previous is null ? "loaded" : "reloaded after a save", source.Panel.Document.Records.Count);

        // The page generates itself again from the panel.
        PanelChanged?.Invoke(this, EventArgs.Empty);

        previous?.Dispose();
    }
}
