/*
 * Shows a page of faders built from one custom menu item. At load it reads every fixture's control
 * data and passes it, with the saved control values, zones and playback targets, to
 * FaderPageResolver. It then builds one FaderStripViewModel per resolved strip on the scheduler.
 * Layout fits the strips to the reported width through FaderPager, which also holds the focus and
 * the current page; ShowPage copies the pager's window into VisibleStrips. A colour picked from a
 * strip's chip reaches the fixture through a lock-guarded throttle driven by a thread-pool timer.
 * When the saved custom menus change version, the page re-resolves its item and then rebuilds or
 * navigates away.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Uno.Extensions;
using Uno.Extensions.Navigation;
using Color = Windows.UI.Color;
using DrawingColor = System.Drawing.Color;
using MenuAddress = JalneTec.RalriTia.BusinessObject.CustomMenuAddress;
using MenuItem = JalneTec.RalriTia.BusinessObject.CustomMenuItem;

namespace JalneTec.RalriTia.ViewModels
{
    /// <summary>
    /// A page of faders from a custom menu item, shown as strips that fit the available width
    /// and are paged when they don't all fit.
    /// </summary>
    [Bindable]
    public class FadersPageViewModel : BaseViewModel, IRotaryHandler, IItemSelector, INotifyOfNavigatingTo
    {
        /// <summary>
        /// Passed as the source with every colour write made by WriteColor.
        /// </summary>
        private const string ControlSource = "FadersPage";
        /// <summary>
        /// The shortest gap between two colour writes. If the last write was 10 ms ago, QueueColor
        /// arms the timer to fire in the remaining 15 ms.
        /// </summary>
        private static readonly TimeSpan ColorWriteInterval = TimeSpan.FromMilliseconds(25);

        // What a strip's colour chip means: overridden live, showing a cue/preset, or showing ambient.
        private static readonly Windows.UI.Color DirectColor = Windows.UI.Color.FromArgb(255, 46, 184, 92);
        private static readonly Windows.UI.Color PresetColor = Windows.UI.Color.FromArgb(255, 57, 115, 250);
        private static readonly Windows.UI.Color AmbientColor = Windows.UI.Color.FromArgb(255, 224, 154, 31);
        /// <summary>
        /// Playback strips use this colour for their "On" or "Playing" chip, the same green as a
        /// fixture under direct control.
        /// </summary>
        private static readonly Windows.UI.Color RunningColor = DirectColor;

        /// <summary>
        /// The strip width handed to FaderPager.FitStrips when working out how many strips fit; it
        /// is also the starting VisibleStripWidth.
        /// </summary>
        private const double StripWidth = 100;
        /// <summary>
        /// Width of one page button. When paging is needed, two of these are taken off the
        /// available width before the rest is split among the strips.
        /// </summary>
        private const double PageButtonWidth = 56;
        /// <summary>
        /// Cap on the computed strip width, so a few strips on a wide screen don't stretch past
        /// this.
        /// </summary>
        private const double MaxStripWidth = 150;
        /// <summary>
        /// Subtracted from VisibleStripWidth to give each strip view model its own StripWidth.
        /// </summary>
        private const double StripMargin = 4; // Markup margin / stack spacing the fit has already allowed for

        private readonly IControlSurfaceManager controlSurfaceManager;
        private readonly IControlValueManager controlValueManager;
        private readonly IFixtureControlSource fixtureManager;
        private readonly IFixtureControlWebService fixtureControlWebService;
        private readonly IPlaybackFaderController playbackFaderController;

        /// <summary>
        /// Used to resolve the item again on reload and to identify the page in log messages.
        /// </summary>
        private readonly MenuAddress address;
        /// <summary>
        /// Created stopped. QueueColor arms it as a one-shot, and its callback runs FlushColor on a
        /// thread-pool thread.
        /// </summary>
        private readonly System.Threading.Timer colorTimer;
        /// <summary>
        /// Built strip view models in resolver order. The pager's focus index refers to positions
        /// in this list.
        /// </summary>
        private readonly List<FaderStripViewModel> strips = new();
        /// <summary>
        /// The resolver's strips, in the same order as strips. SelectorPressedLong indexes it by
        /// the pager's focus, and ReleaseAsync takes its fixture ids.
        /// </summary>
        private readonly List<FaderStrip> resolved = new();
        /// <summary>
        /// Keyed by fixture instance id and refilled on each load; OpenDetailAsync takes the
        /// instance's code, name and hidden functions from here.
        /// </summary>
        private readonly Dictionary<int, (FixtureInstance instance, FixtureControlData data)> fixtureData = new();
        /// <summary>
        /// Guards pendingColor and lastColorWriteUtc, which both the UI thread and the timer
        /// callback touch.
        /// </summary>
        private readonly object colorLock = new();

        private MenuItem page;
        /// <summary>
        /// ReloadPageAsync compares a fresh signature with this one; if they are equal the strips
        /// stay as they are.
        /// </summary>
        private string pageSignature;
        /// <summary>
        /// The custom menu version this page was last loaded for; RefreshFromSaved does nothing
        /// until the manager reports a different one.
        /// </summary>
        private int loadedVersion;
        /// <summary>
        /// An empty placeholder until Layout resets it with the real strip count and fit.
        /// </summary>
        private FaderPager pager = new(0, 1);
        /// <summary>
        /// The focus index captured just before a rebuild. Build consumes it once and then clears
        /// it.
        /// </summary>
        private int? restoreFocus;

        /// <summary>
        /// Zero until the view first reports a width; Layout does nothing while it is zero.
        /// </summary>
        private double availableWidth;
        /// <summary>
        /// Set by Build. Until then EmptyVisibility keeps the empty message hidden.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// The strip whose colour dialog is open; null means closed, and QueueColor drops colours
        /// while it is null.
        /// </summary>
        private FaderStripViewModel colorStrip;
        /// <summary>
        /// The colour the dialog opened with, which PickerColor compares against to tell a real
        /// pick from rounding.
        /// </summary>
        private Color openedColor;
        private bool colorChanged;
        /// <summary>
        /// Set first during disposal; the load and reload paths check it after each await so a
        /// closed page stops building.
        /// </summary>
        private bool isDisposed;

        // The fixture the open colour writes to.
        private int colorFixtureId;

        // The colour the panel shows.
        private Color pickerColor;

        // What the next write may carry, at most one and the newest.
        private Color? pendingColor;
        /// <summary>
        /// Starts at MinValue so the first colour queued is always written at once.
        /// </summary>
        private DateTime lastColorWriteUtc = DateTime.MinValue;

        /// <summary>
        /// The window of strips the current page shows. It is replaced in one go by ShowPage.
        /// </summary>
        public ObservableCollection<FaderStripViewModel> VisibleStrips { get; } = new();
        /// <summary>
        /// Width of each strip slot, recomputed by Layout from the available width.
        /// </summary>
        public double VisibleStripWidth { get; private set; } = StripWidth;
        public string Title { get; private set; }

        public FadersPageViewModel(
            ILogger<FadersPageViewModel> logger,
            IScheduler scheduler,
            IIoManager ioManager,
            IMyNavigator navigator,
            IConfigManager configManager,
            PortOperationManager portOperationManager,
            IStorageManager storageManager,
            IMenuFocusManager menuFocusManager,
            ISessionManager sessionManager,
            IMenuManager menuManager,
            IOutputManager outputManager,
            IControlSurfaceManager controlSurfaceManager,
            IControlValueManager controlValueManager,
            IFixtureControlSource fixtureManager,
            IFixtureControlWebService fixtureControlWebService,
            IPlaybackFaderController playbackFaderController,
            FadersPageRequest request)
            : base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
        {
            this.controlSurfaceManager = controlSurfaceManager;
            this.controlValueManager = controlValueManager;
            this.fixtureManager = fixtureManager;
            this.fixtureControlWebService = fixtureControlWebService;
            this.playbackFaderController = playbackFaderController;
            this.page = request.Page;
            this.address = request.Address;
            // Signature and version are captured now so a later RefreshFromSaved can tell whether
            // the saved page really changed.
            this.pageSignature = CustomMenuSignature.Of(request.Page);
            this.loadedVersion = menuManager.CustomMenuVersion;

            Title = page.Name ?? "Faders";

            BackCommand = new AsyncRelayCommand(async () => await navigator.NavigateBackOrHomeAsync(this));
            // The pager moves first, and ShowPage then republishes the window and the paging
            // properties.
            PageBackCommand = new RelayCommand(() => { pager.PageBack(); ShowPage(); });
            PageForwardCommand = new RelayCommand(() => { pager.PageForward(); ShowPage(); });
            ReleaseCommand = new AsyncRelayCommand(ReleaseAsync);
            CloseColorCommand = new RelayCommand(CloseColor);

            // Unscheduled, so a write never has to wait behind the command that queued it.
            colorTimer = new System.Threading.Timer(_ => FlushColor(), null, Timeout.Infinite, Timeout.Infinite);

            // Moved onto the scheduler so strips update on the same scheduler that builds them.
            disposables.Add(controlValueManager.ControlValueUpdated
                .ObserveOn(scheduler)
                .Subscribe(status =>
                {
                    // Every strip sees it; each picks out what concerns it.
                    foreach (var strip in strips)
                        strip.OnStatus(status);
                }));

            // A change outside the control values (the current state, a fixture's control state, or a playback
            // starting or stopping) refreshes the strips that are not bound to a control value.
            disposables.Add(Observable.Merge(
                    storageManager.CurrentStateChanged.Select(_ => true),
                    storageManager.FixtureControlStateChanged,
                    playbackFaderController.StatusChanged)
                .Sample(TimeSpan.FromMilliseconds(50))
                .ObserveOn(scheduler)
                .Subscribe(_ =>
                {
                    // Strips bound to a control value code are updated through OnStatus instead,
                    // so only the rest are refreshed here.
                    foreach (var strip in strips.Where(x => x.ControlValueCode == null))
                        strip.Refresh();
                }));

            // isDisposed is set before anything else so loads still in flight stop. FlushColor
            // then sends any colour still pending before the timer is disposed.
            disposables.Add(Disposable.Create(() =>
            {
                isDisposed = true;
                FlushColor();
                colorTimer.Dispose();
                foreach (var strip in strips)
                    strip.Dispose();
            }));

            // Not awaited: the constructor returns before any strip exists, and Build runs later
            // on the scheduler.
            LoadAsync();
        }

        /// <summary>
        /// Navigation back to the page, showing it again, and a custom menu change all funnel into
        /// the same version check.
        /// </summary>
        public void NavigatingTo(bool wasInDialog) => RefreshFromSaved();
        public void ShownAgain() => RefreshFromSaved();
        protected override void OnCustomMenusChanged() => RefreshFromSaved();

        // Reloads this page when the saved custom menus have changed since it was loaded.
        private void RefreshFromSaved()
        {
            var version = menuManager.CustomMenuVersion;
            // An unchanged version means nothing saved has changed, so there is nothing to reload.
            if (version == loadedVersion || isDisposed)
                return;

            loadedVersion = version;
            // The version is recorded before the reload runs, so a second trigger in the meantime
            // doesn't start another one.
            Scheduler.ScheduleAsync(scheduler, async (_, __) => await ReloadPageAsync());
        }

        // Re-resolves the item. If it is still there but its contents changed, the strips are rebuilt and the
        // current focus kept where possible; if it is gone, go back rather than carry on showing deleted faders.
        private async Task ReloadPageAsync()
        {
            // Resolved as a FaderB item; a null result is taken to mean the page no longer exists.
            var item = await menuManager.ResolveCustomMenuItem(address, CustomMenuItemTypes.FaderB);
            // The page may have closed while the resolve was awaited.
            if (isDisposed)
                return;

            if (item == null)
            {
                log.LogDebug("Faders page {Address} was removed, going back", address);
                await navigator.NavigateBackOrHomeAsync(this);
                return;
            }

            var signature = CustomMenuSignature.Of(item);
            // Same signature: strips, focus and any open colour dialog are left untouched.
            if (signature == pageSignature)
                return;

            log.LogDebug("Faders page {Address} changed, rebuilding its strips", address);

            page = item;
            pageSignature = signature;
            Title = item.Name ?? "Faders";
            OnPropertyChanged(nameof(Title));

            // Closing first flushes a pending colour to the fixture it was picked for, before the
            // strips go away.
            CloseColor();
            restoreFocus = pager.Focus;

            // Strips are disposed and cleared here because Build only appends to the list.
            foreach (var strip in strips)
                strip.Dispose();
            strips.Clear();

            await LoadAsync();
        }

        /// <summary>
        /// With pager.Page 0 of 3 this reads "1 / 3"; with a single page it is empty.
        /// </summary>
        public string PageText => pager.NeedsPaging ? $"{pager.Page + 1} / {pager.PageCount}" : string.Empty;
        public Microsoft.UI.Xaml.Visibility PagingVisibility => pager.NeedsPaging ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;
        public bool CanPageBack => pager.CanPageBack;
        public bool CanPageForward => pager.CanPageForward;
        /// <summary>
        /// Shown only once a build has finished with no strips, so the message doesn't flash while
        /// loading.
        /// </summary>
        public Microsoft.UI.Xaml.Visibility EmptyVisibility => (!isLoaded || strips.Count != 0) ? Microsoft.UI.Xaml.Visibility.Collapsed : Microsoft.UI.Xaml.Visibility.Visible;
        /// <summary>
        /// The release button appears only when at least one resolved strip controls a fixture.
        /// </summary>
        public Microsoft.UI.Xaml.Visibility ReleaseVisibility => resolved.Any(x => x.FixtureInstanceId != null) ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;

        public IRelayCommand PageBackCommand { get; }
        public IRelayCommand PageForwardCommand { get; }
        public IAsyncRelayCommand ReleaseCommand { get; }

        // The colour dialog a picked chip opens; it pushes the colour to the fixture as it is picked.
        public IRelayCommand CloseColorCommand { get; }
        /// <summary>
        /// The dialog is open exactly while colorStrip is set.
        /// </summary>
        public Microsoft.UI.Xaml.Visibility ColorDialogVisibility => colorStrip != null ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;
        public string ColorDialogTitle => colorStrip?.Header ?? string.Empty;
        public Color PickerColor
        {
            get => pickerColor;
            set
            {
                // A repeat of the same colour raises no change and sends no write.
                if (pickerColor == value)
                    return;

                pickerColor = value;
                OnPropertyChanged(nameof(PickerColor));

                // The colour the panel opened with, give or take rounding, is not a change and sends nothing
                // until another colour has been picked.
                if (!colorChanged && Math.Abs(value.R - openedColor.R) <= 1 && Math.Abs(value.G - openedColor.G) <= 1 && Math.Abs(value.B - openedColor.B) <= 1)
                    return;

                // Once any colour has been sent, later picks are always sent, including a return
                // to the opened colour. For example, with an opened colour of (200,100,50) and no
                // pick yet, a reported (201,100,49) sends nothing.
                colorChanged = true;
                QueueColor(value);
            }
        }

        // The size of a strip is worked out from how much room there is.
        public void SetAvailableWidth(double width)
        {
            // Non-positive widths are ignored, and so are changes under one pixel, such as 800 to
            // 800.4, so resize jitter doesn't redo the layout.
            if (width <= 0 || Math.Abs(width - availableWidth) < 1)
                return;

            availableWidth = width;
            Layout();
        }

        private async Task LoadAsync()
        {
            try
            {
                // Cleared and refilled so a reload sees fixtures added or removed since the last
                // load.
                fixtureData.Clear();
                foreach (var (instance, data) in fixtureManager.GetAllFixtureControlDataWithInstances())
                    fixtureData[instance.FixtureInstanceId] = (instance, data);

                // Each fixture is reduced to its id, code, name, enabled flag and whether it can
                // be dimmed or has colour.
                var fixtures = fixtureData.Values
                    .Select(x => new FaderPageFixture(x.instance.FixtureInstanceId, x.instance.Code, x.instance.Name, x.instance.Enabled, x.data.Personality.CanBeDimmed, x.data.Personality.HasColor));

                // Items that resolve to no strip are left out and logged.
                var resolution = FaderPageResolver.Resolve(page, fixtures,
                    await storageManager.ListControlValues(),
                    await storageManager.ListZones(),
                    await playbackFaderController.GetTargetsAsync());

                // Skipped items only show up in the debug log; the page just has fewer strips.
                foreach (var (index, reason) in resolution.Skipped)
                    log.LogDebug("Faders page {Name}: item {Index} has no strip: {Reason}", page.Name, index, reason);

                // The awaits above may have outlasted the page.
                if (isDisposed)
                    return;

                // Build runs on the scheduler because it changes the strip list and raises
                // property changes.
                scheduler.Schedule(() => Build(resolution.Strips));
            }
            catch (Exception ex)
            {
                // On failure isLoaded stays false, so neither strips nor the empty message appear.
                log.LogWarning(ex, "Failed to load Faders page {Name}: {Message}", page.Name, ex.Message);
            }
        }

        /// <summary>
        /// Turns resolved strips into view models. It appends to strips and relies on the caller
        /// having cleared the list.
        /// </summary>
        private void Build(IList<FaderStrip> resolvedStrips)
        {
            if (isDisposed)
                return;

            // resolved is replaced wholesale so its order matches the strips appended below.
            resolved.Clear();
            resolved.AddRange(resolvedStrips);

            foreach (var strip in resolvedStrips)
            {
                // A fixture strip's colour: its fixture's live colour, or its intensity as grey when it has no colour.
                Func<Color?> colour = null;
                if (strip.FixtureInstanceId is int fixtureId)
                {
                    var hasColor = strip.HasColor;
                    colour = () =>
                    {
                        var control = fixtureManager.GetFixtureControlData(fixtureId);
                        // A fixture without colour shows its intensity as grey. Intensity is
                        // clamped to 0..1, so 0.5 gives 127.5, which rounds to 128 on each
                        // channel.
                        return control == null
                            ? (Color?)null
                            : (hasColor
                                ? control.Modifier.GetColor()
                                : new Color { A = 255, R = (byte)Math.Round(Math.Clamp(control.Modifier.Intensity, 0, 1) * 255), G = (byte)Math.Round(Math.Clamp(control.Modifier.Intensity, 0, 1) * 255), B = (byte)Math.Round(Math.Clamp(control.Modifier.Intensity, 0, 1) * 255) });
                    };
                }

                // What the chip means: how the fixture is controlled, or for a playback strip whether it is running.
                Func<(string Name, Color Color)?> status = null;
                // A fixture strip's chip shows how the fixture is controlled, worked out by
                // FixtureStatus.
                if (strip.FixtureInstanceId is int statusFixtureId)
                    status = () => FixtureStatus(statusFixtureId);
                // For these playback kinds the running check replaces any fixture status, but only
                // when the strip has a target code.
                if (strip.Kind is FaderStripKinds.PlayCue or FaderStripKinds.PlayPreset or FaderStripKinds.RunAction)
                {
                    var playbackCode = strip.Continuous.TargetCode;
                    if (playbackCode != null)
                    {
                        var target = strip.Continuous.Target;
                        var runningText = strip.Kind == FaderStripKinds.PlayCue ? "On" : "Playing";
                        status = () => playbackFaderController.IsRunning(target, playbackCode) ? (runningText, RunningColor) : null;
                        // A strip colour that parses gives an on/off pair. Off is 30% of each
                        // channel, so a red of 200 becomes 60. Otherwise the colour from above, if
                        // any, is kept.
                        if (Common.ColorHelper.GetColor(strip.PlaybackColor) is DrawingColor tint)
                        {
                            var on = Color.FromArgb(255, tint.R, tint.G, tint.B);
                            var off = Color.FromArgb(255, (byte)(tint.R * 0.3), (byte)(tint.G * 0.3), (byte)(tint.B * 0.3));
                            colour = () => playbackFaderController.IsRunning(target, playbackCode) ? on : off;
                        }
                    }
                }

                var vm = new FaderStripViewModel(controlSurfaceManager, strip.Continuous, strip.Name, strip.Color, colour, status, strip.HasSound);
                // Each command captures its own vm and strip, so taps act on the strip that raised
                // them.
                vm.SelectCommand = new RelayCommand(() => Focus(vm));
                vm.ChipCommand = new RelayCommand(() => OpenColor(vm, strip));
                vm.NameCommand = new AsyncRelayCommand(() => OpenDetailAsync(strip));

                // Dragging a strip also moves the focus to it.
                vm.DragStarted += Focus;
                // Appended in resolver order, keeping strips and resolved aligned index for index.
                strips.Add(vm);
            }

            // The visibility properties depend on isLoaded, strips and resolved, so they are
            // raised only after all three are set.
            isLoaded = true;
            OnPropertyChanged(nameof(EmptyVisibility));
            OnPropertyChanged(nameof(ReleaseVisibility));

            // Layout also calls ShowPage, but it does nothing until a width has been reported.
            Layout();

            // After a rebuild the focus goes back where it was, as near as the new strips allow.
            if (restoreFocus is int previous && strips.Count > 0 && availableWidth > 0)
            {
                // The old index is clamped to the new count: a focus of 7 with 5 strips now lands
                // on strip 4.
                pager.FocusStrip(Math.Min(previous, strips.Count - 1));
                ShowPage();
            }

            // Cleared even when it couldn't be applied, so a later build starts with no stale
            // focus.
            restoreFocus = null;
        }

        // The strips are sized from the room there is, up to a maximum width.
        private void Layout()
        {
            if (!isLoaded || availableWidth <= 0)
                return;

            // FitStrips decides how many strips a page holds, and Reset rebuilds the paging around
            // that count.
            var fit = FaderPager.FitStrips(strips.Count, availableWidth, StripWidth, PageButtonWidth);
            pager.Reset(strips.Count, fit);

            // For example, a width of 800 with paging leaves 688. With 6 strips per page that is
            // floor(114.67) = 114, under the cap of 150, so each strip's own width is 110.
            var inner = availableWidth - (pager.NeedsPaging ? PageButtonWidth * 2 : 0);
            // Math.Max guards against dividing by zero when the pager reports no strips per page.
            VisibleStripWidth = Math.Min(MaxStripWidth, Math.Floor(inner / Math.Max(1, pager.StripsPerPage)));
            OnPropertyChanged(nameof(VisibleStripWidth));

            foreach (var strip in strips)
                strip.StripWidth = VisibleStripWidth - StripMargin;

            // The strips per page may have changed, so the visible window is recomputed.
            ShowPage();
        }

        private void ShowPage()
        {
            // The window is the pager's first visible index plus its visible count, taken from the
            // full list.
            var visible = strips.Skip(pager.FirstVisible).Take(pager.VisibleCount).ToList();

            // Replaced only when the visible strips change.
            if (!visible.SequenceEqual(VisibleStrips))
                VisibleStrips.ReplaceWith(visible);

            // One strip at most is flagged, the one at the pager's focus; with no focus none is.
            for (var i = 0; i < strips.Count; i++)
                strips[i].IsFocused = i == pager.Focus;

            // Page text, button visibility and enabled state all depend on the pager and are
            // raised together.
            OnPropertyChanged(nameof(PageText));
            OnPropertyChanged(nameof(PagingVisibility));
            OnPropertyChanged(nameof(CanPageBack));
            OnPropertyChanged(nameof(CanPageForward));
        }

        private void Focus(FaderStripViewModel strip)
        {
            // A strip not in the list, for example one raising an event after a rebuild, is
            // ignored.
            var index = strips.IndexOf(strip);
            if (index < 0)
                return;

            pager.FocusStrip(index);
            ShowPage();
        }

        /// <summary>
        /// Null when there is no focus or the focus index is past the end of the list.
        /// </summary>
        private FaderStripViewModel FocusedStrip => pager.Focus is int index && index < strips.Count ? strips[index] : null;

        // Releases direct control of the page's fixtures, after asking, so they go back to what presets
        // and cues are doing. Distinct fixtures only, and nothing at all when the page has none.
        private async Task ReleaseAsync()
        {
            // A fixture on several strips is released once.
            var fixtureIds = resolved.Where(x => x.FixtureInstanceId != null).Select(x => x.FixtureInstanceId.Value).Distinct().ToList();
            if (fixtureIds.Count == 0)
                return;

            // The dialog returns 1 for Release and 0 for Cancel; any result other than 1 leaves
            // everything as it was.
            if (await navigator.ShowMessageDialogAsync<int>(this,
                null,
                "Release direct control of the lights on this page? They go back to what presets and cues are doing.",
                "Release",
                null,
                1,
                1,
                new[] { new DialogAction("Release", null, 1), new DialogAction("Cancel", null, 0) }) != 1)
                return;

            // Fixture control is released for every listed fixture, and the activity is then
            // recorded as a success.
            fixtureManager.ReleaseFixtureControl(fixtureIds);
            sessionManager.RecordActivity($"Faders page > {page.Name} > Release", ActivityOutcomes.Success);
        }

        private async Task OpenDetailAsync(FaderStrip strip)
        {
            // Only fixture strips whose fixture was present at load have a detail page.
            if (strip.FixtureInstanceId is not int fixtureInstanceId || !fixtureData.TryGetValue(fixtureInstanceId, out var entry))
                return;

            // Current control data is read here rather than the data cached at load, so the detail
            // opens with the live modifier.
            var data = fixtureManager.GetFixtureControlData(fixtureInstanceId);
            if (data == null)
                return;

            var personality = data.Personality;
            // Functions the instance hides are left out of both function lists.
            var hidden = entry.instance.HiddenFunctions;
            var detail = new FixtureControlModel
            {
                Title = $"Fixture control for {entry.instance.Code} ({entry.instance.Name})",
                InstanceId = fixtureInstanceId,
                SingleFunctions = personality.GetSingleFunctions().Where(x => !hidden.Contains(x.Id)).ToList(),
                MultiFunctions = personality.GetMultiFunctions().Where(x => !hidden.Contains(x.Id)).ToList(),
                HasColor = personality.HasColor,
                CanBeDimmed = personality.CanBeDimmed,
                Modifier = data.Modifier
            };

            await navigator.NavigateViewModelAsync<FixtureControlViewModel>(this, data: detail);
        }

        private void OpenColor(FaderStripViewModel vm, FaderStrip strip)
        {
            // The focus moves to the strip even when no dialog opens.
            Focus(vm);

            // Only a strip with colour that is tied to a fixture opens the picker.
            if (!strip.HasColor || strip.FixtureInstanceId is not int fixtureId)
                return;

            var control = fixtureManager.GetFixtureControlData(fixtureId);
            if (control == null)
                return;

            // The target fixture is set before colorStrip, because writes go to colorFixtureId
            // once colorStrip is non-null.
            colorFixtureId = fixtureId;
            colorStrip = vm;

            // The fixture's colour, shown at full brightness.
            var r = Math.Clamp(control.Modifier.Red, 0, 1);
            var g = Math.Clamp(control.Modifier.Green, 0, 1);
            var b = Math.Clamp(control.Modifier.Blue, 0, 1);
            // Scaling by the brightest channel gives full brightness: (0.2, 0.4, 0.1) with a peak
            // of 0.4 becomes (128, 255, 64). An all-zero colour shows as white.
            var peak = Math.Max(r, Math.Max(g, b));
            if (peak <= 0)
                r = g = b = peak = 1;

            // Setting the field rather than the property means opening the dialog sends no write.
            pickerColor = new Color { A = 255, R = (byte)Math.Round(r / peak * 255), G = (byte)Math.Round(g / peak * 255), B = (byte)Math.Round(b / peak * 255) };
            openedColor = pickerColor;
            // Reset so that small rounding differences from the picker aren't sent until a real
            // pick.
            colorChanged = false;
            OnPropertyChanged(nameof(PickerColor));

            OnPropertyChanged(nameof(ColorDialogTitle));
            OnPropertyChanged(nameof(ColorDialogVisibility));
        }

        private void CloseColor()
        {
            // Any colour still waiting for the timer is written before the dialog closes.
            FlushColor();
            colorStrip = null;
            OnPropertyChanged(nameof(ColorDialogVisibility));
        }

        private void QueueColor(Color color)
        {
            // Colours arriving after the dialog closes are dropped.
            if (colorStrip == null)
                return;

            lock (colorLock)
            {
                // At once when the line is free, then at most one write every ColorWriteInterval, carrying the newest colour.
                var sinceWrite = DateTime.UtcNow - lastColorWriteUtc;
                // Example: if the last write was 40 ms ago and nothing is pending, this colour is
                // written immediately.
                if (sinceWrite >= ColorWriteInterval && pendingColor == null)
                {
                    WriteColor(color);
                    return;
                }

                var wasPending = pendingColor != null;
                pendingColor = color;

                // Only the first colour in a gap arms the timer; later ones just overwrite
                // pendingColor. If the last write was 10 ms ago, the timer fires in 15 ms with
                // whatever colour is newest then.
                if (!wasPending)
                    colorTimer.Change(sinceWrite >= ColorWriteInterval ? TimeSpan.Zero : ColorWriteInterval - sinceWrite, Timeout.InfiniteTimeSpan);
            }
        }

        private void FlushColor()
        {
            lock (colorLock)
            {
                // Called from the timer, on close and on disposal; with nothing pending it writes
                // nothing.
                if (pendingColor is Color color)
                {
                    pendingColor = null;
                    WriteColor(color);
                }
            }
        }

        private void WriteColor(Color color)
        {
            // Every caller holds colorLock, so the time stamp and the throttle check stay
            // consistent.
            lastColorWriteUtc = DateTime.UtcNow;

            log.LogDebug("Faders page color for fixture {FixtureId} → #{R:X2}{G:X2}{B:X2}", colorFixtureId, color.R, color.G, color.B);
            fixtureControlWebService.ApplyFixtureModifier(colorFixtureId, modifier =>
            {
                // Bytes map onto the modifier's 0..1 range, so 255 becomes 1.0 and 128 becomes
                // about 0.502.
                modifier.Red = color.R / 255d;
                modifier.Green = color.G / 255d;
                modifier.Blue = color.B / 255d;
            }, ControlSource);
        }

        // The name and colour of how a fixture is controlled now (directly, by a preset or by ambient), with any effect on it.
        private (string Name, Color Color)? FixtureStatus(int fixtureInstanceId)
        {
            // No control data means no chip status.
            var control = fixtureManager.GetFixtureControlData(fixtureInstanceId);
            if (control == null)
                return null;

            // The first code found, in the order modifier, intensity, colour, custom, names the
            // chip.
            var presetOrState = control.ModifierPresetCode ?? control.IntensityPresetCode ?? control.ColorPresetCode ?? control.CustomPresetCode;

            (string Name, Color Color)? status = control.ModifierControlledBy switch
            {
                ControlledBy.State => ("Direct", DirectColor),
                ControlledBy.Preset => (string.IsNullOrEmpty(presetOrState) ? "Preset" : presetOrState, PresetColor),
                ControlledBy.Ambient => (string.IsNullOrEmpty(presetOrState) ? "Ambient" : presetOrState, AmbientColor),
                _ => null
            };

            // An effect id or effect control appends " · FX", as in "Direct · FX". With no other
            // status the chip reads just "FX" in the preset colour.
            return control.EffectId is not null || control.EffectControlledBy != ControlledBy.None
                ? (status is { } s ? (s.Name + " · FX", s.Color) : ("FX", PresetColor))
                : status;
        }

        // The rotary belongs to the strip under the focus.
        public void TurnCW() { var strip = FocusedStrip; if (strip != null) strip.Level++; }
        /// <summary>
        /// One step per detent in either direction, and nothing when no strip holds the focus.
        /// </summary>
        public void TurnCCW() { var strip = FocusedStrip; if (strip != null) strip.Level--; }

        // Moves the focus to the next fader.
        public Task SelectorPressedShort(DependencyObject focusItem)
        {
            // Moving the focus may turn the page, so the window is shown again afterwards.
            pager.FocusNext();
            ShowPage();
            return Task.CompletedTask;
        }

        public async Task SelectorPressedLong(DependencyObject focusItem)
        {
            // A long press opens the detail for the focused strip, looked up in resolved by the
            // same index as strips.
            if (pager.Focus is int index && index < resolved.Count)
                await OpenDetailAsync(resolved[index]);
        }
    }
}
