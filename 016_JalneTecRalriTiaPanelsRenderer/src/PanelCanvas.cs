/*
 * Renders a panel document's pages onto a XAML canvas and handles navigation, layer visibility,
 * knob focus and modal dialogs over them. Load or Reload attach a PanelContext and point its
 * Navigate, Confirm, Sheet and LayerVisible callbacks back at this canvas. ShowPage then builds a
 * PageView of nested canvases for the page, its layers and its widgets. MeasureOverride stores the
 * size to lay out at in lastSize, and Relayout asks PanelLayoutEngine for frames that ApplyLayout
 * places on every element, the focus ring and the dialog. During an animated page change the
 * leaving view is held in outgoing until its transition ends, or until the next change or a resize
 * ends it. A shared overlay grid, kept as the last child, holds the focus ring and any open
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.Panels.Layout;
using JalneTec.RalriTia.Panels.Renderer.Theming;
using JalneTec.RalriTia.Panels.Renderer.Widgets;
using JalneTec.RalriTia.Panels.State;
using JalneTec.RalriTia.Panels.Theming;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;

namespace JalneTec.RalriTia.Panels.Renderer;

/// <summary>
/// Derives from Canvas so pages, layers and the overlay are placed absolutely with SetLeft and
/// SetTop. The measure pass is overridden so the canvas reports the laid-out content height.
/// </summary>
public sealed class PanelCanvas : Microsoft.UI.Xaml.Controls.Canvas
{
    #region Views

    /// <summary>
    /// Everything built for one page. Root holds the background, a page host canvas and one wrapper
    /// per layer. Elements maps every id that can get a frame (the page, its layers and its
    /// widgets) to its element, so ApplyLayout can place them by id. Widgets is the widget subset
    /// used for state updates, focus and rebuilds.
    /// </summary>
    private sealed class PageView
    {
        public PageView(PanelPage page) => Page = page;
        public PanelPage Page { get; }
        public Microsoft.UI.Xaml.Controls.Canvas Root { get; } = new();
        public Dictionary<string, FrameworkElement> Elements { get; } = new(StringComparer.Ordinal);
        public Dictionary<string, PanelWidgetView> Widgets { get; } = new(StringComparer.Ordinal);
        public Dictionary<string, LayerEntry> Layers { get; } = new(StringComparer.Ordinal);
        public FrameworkElement? Background { get; set; }
        /// <summary>
        /// The effect set this view was last laid out with. ApplyLayout compares it against the
        /// context's effects to decide whether to restyle widgets and scrims, and Relayout sets it
        /// to null to force that after a pixel-ratio change.
        /// </summary>
        public PanelEffectSet? Effects { get; set; }
    }

    /// <summary>
    /// Host is the wrapper that fades and takes hit tests only while the layer is open. Content
    /// holds the layer's widgets and may be moved by a popup transition. Scrim exists only for
    /// popups that ask for one. Visible records whether the layer is open, whatever the opacity is
    /// mid-animation.
    /// </summary>
    private sealed class LayerEntry(PanelLayer layer, Microsoft.UI.Xaml.Controls.Canvas host,
        Microsoft.UI.Xaml.Controls.Canvas content, Rectangle? scrim)
    {
        public PanelLayer Layer { get; } = layer;
        public Microsoft.UI.Xaml.Controls.Canvas Host { get; } = host;
        public Microsoft.UI.Xaml.Controls.Canvas Content { get; } = content;
        public Rectangle? Scrim { get; } = scrim;
        public bool Visible { get; set; }
    }

    #endregion
    #region State

    /// <summary>
    /// Upper bound on how long Load holds the first paint while it waits for PanelFonts.Preload.
    /// </summary>
    private static readonly TimeSpan FontWait = TimeSpan.FromSeconds(2);
    /// <summary>
    /// Page ids for Back. Page navigation pushes them, Load and Home clear them, and Reload drops
    /// any that no longer resolve.
    /// </summary>
    private readonly Stack<string> history = new();
    /// <summary>
    /// Top-most child that holds the focus ring and dialogs. Hit testing is off except while a
    /// dialog is open, so taps otherwise reach the page.
    /// </summary>
    private readonly Microsoft.UI.Xaml.Controls.Grid overlay = new() { IsHitTestVisible = false };
    private PanelContext? context;
    private PageView? current;
    /// <summary>
    /// The page still animating out after a page change. FinishTransition removes it.
    /// </summary>
    private PageView? outgoing;
    /// <summary>
    /// Size of the last layout. Until the first measure it stays zero, which turns off transitions
    /// and the layout calls that are guarded on it.
    /// </summary>
    private Windows.Foundation.Size lastSize;
    private DispatcherQueue? dispatcher;
    /// <summary>
    /// Starts as NaN. MeasureOverride uses it only when positive, so NaN and zero both fall through
    /// to the document canvas height.
    /// </summary>
    private double viewportHeight = double.NaN;
    /// <summary>
    /// Bumped by every Load and Reload so that a delayed font wait can tell it has been superseded.
    /// </summary>
    private int loadGeneration;

    public PanelLayoutResult? LastLayout { get; private set; }
    public PanelPage? CurrentPage => current?.Page;
    public PanelContext? Context => context;

    /// <summary>
    /// The height to lay the page out in when the canvas has no height of its
    /// own; the canvas measures inside it.
    /// </summary>
    public double ViewportHeight
    {
        get => viewportHeight;
        set
        {
            // Changes under half a unit are ignored, so 600 to 600.3 does not re-measure. Any
            // comparison with NaN fails, so the first real value always passes.
            if (Math.Abs(value - viewportHeight) < 0.5) return;
            viewportHeight = value;
            InvalidateMeasure();
        }
    }

    /// <summary>
    /// Raised at the end of every ApplyLayout with the frames just applied.
    /// </summary>
    public event EventHandler<PanelLayoutResult>? LayoutResolved;
    public event EventHandler<PanelPage>? PageChanged;

    #endregion
    #region Navigation

    /// <summary>
    /// Starts fresh: history is emptied and the page found for pageId is shown. When Find returns
    /// nothing, the document's first page is shown instead.
    /// </summary>
    public void Load(PanelContext context, string? pageId = null)
    {
        Attach(context);
        history.Clear();
        // Captured before the asynchronous wait so ShowWhenFontsReadyAsync can discard itself if
        // another Load or Reload runs first.
        var generation = ++loadGeneration;
        var target = context.Document.Find<PanelPage>(pageId) ?? context.Document.Pages.FirstOrDefault();
        var fonts = PanelFonts.Preload;
        // With no preload task, or one already finished, there is nothing to wait for and the page
        // shows synchronously.
        if (fonts is null || fonts.IsCompleted)
        {
            ShowPage(target, animate: false);
            return;
        }
        // Wait for typography before first paint so text never flashes the
        // fallback face. The timeout is a safety net only: a font fetch can
        // stall or fail outright, and a panel that hangs on a black screen is
        // worse than one that renders in the fallback typeface.
        ShowPage(null, animate: false);
        // The task is not awaited. Meanwhile the null page shown just before has removed the
        // previous page, so only the theme background paints.
        _ = ShowWhenFontsReadyAsync(fonts, context, target, generation);
    }

    /// <summary>
    /// Waits for the font preload or FontWait, whichever ends first, then shows the target on the
    /// thread captured in Attach.
    /// </summary>
    private async Task ShowWhenFontsReadyAsync(Task fonts, PanelContext context, PanelPage? target, int generation)
    {
        // ConfigureAwait(false) lets the continuation run off the UI thread, which is why Finish
        // goes through the dispatcher. WhenAny does not rethrow a faulted preload, so a failed
        // font fetch still shows the page.
        await Task.WhenAny(fonts, Task.Delay(FontWait)).ConfigureAwait(false);
        if (dispatcher is null || dispatcher.HasThreadAccess) Finish();
        else dispatcher.TryEnqueue(Finish);

        // The generation check catches a later Load or Reload. The context check catches an Attach
        // to a different context.
        void Finish()
        {
            // The user may have navigated (or the view may have gone) while the
            // fonts were still loading.
            if (generation == loadGeneration && ReferenceEquals(this.context, context))
                ShowPage(target, animate: false);
        }
    }

    /// <summary>
    /// Reloads the document without losing the viewer's place. Layers that were
    /// open keep their state, and the focus ring goes back onto the same
    /// widget — otherwise a host that re-renders on a store change would snap
    /// back to page one while the viewer was using the panel.
    /// </summary>
    public void Reload(PanelContext context)
    {
        // The viewer's place is captured before Attach, because ShowPage below throws the current
        // view away.
        var pageId = current?.Page.Id;
        // Both open and closed sets are kept, so a layer that is new in the reloaded document is
        // in neither set and keeps its declared visibility.
        var open = current?.Layers.Where(x => x.Value.Visible).Select(x => x.Key)
            .ToHashSet(StringComparer.Ordinal);
        var closed = current?.Layers.Where(x => !x.Value.Visible).Select(x => x.Key)
            .ToHashSet(StringComparer.Ordinal);
        // ShowPage clears focusedId, so it is saved here first.
        var focused = focusedId;

        Attach(context);
        // Invalidates any font wait still pending from an earlier Load, so it cannot replace the
        // reloaded page later.
        loadGeneration++;
        // A popped-history id may no longer exist; keep the ones that do.
        var keep = history.Reverse().Where(id => context.Document.Find<PanelPage>(id) is not null).ToList();
        history.Clear();
        foreach (var id in keep) history.Push(id);

        ShowPage(context.Document.Find<PanelPage>(pageId) ?? context.Document.Pages.FirstOrDefault(),
            animate: false);

        // Layers and focus are restored only if the same page came back. If that page vanished and
        // the first page was shown instead, the first page keeps its defaults.
        if (current is null || current.Page.Id != pageId) return;
        foreach (var id in current.Layers.Keys.ToList())
        {
            // Applied without animation. SetLayerVisible returns early when the rebuilt layer
            // already matches.
            if (open is not null && open.Contains(id)) SetLayerVisible(id, true, animate: false);
            else if (closed is not null && closed.Contains(id)) SetLayerVisible(id, false, animate: false);
        }
        // Restored only if the widget still exists on the rebuilt page. SetFocus always draws the
        // ring, even if the widget had been selected by touch without one.
        if (focused is not null && current.Widgets.ContainsKey(focused)) SetFocus(focused);
    }

    /// <summary>
    /// Moves the StateChanged subscription from any previous context to the new one and installs
    /// this canvas's handlers as the context's callbacks.
    /// </summary>
    private void Attach(PanelContext context)
    {
        if (this.context is not null)
            this.context.State.StateChanged -= OnStateChanged;
        // Captured on the calling thread so state changes and the font wait can return to it. When
        // this is null, or already on that thread, those paths run inline.
        dispatcher = DispatcherQueue.GetForCurrentThread();
        this.context = context;
        context.Navigate = Navigate;
        context.Confirm = ConfirmAsync;
        context.Sheet = ShowSheetAsync;
        // Answers from the live view, so it reflects layers opened or closed since the page was
        // built.
        context.LayerVisible = id => current is not null && current.Layers.TryGetValue(id, out var layer) && layer.Visible;
        context.State.StateChanged += OnStateChanged;
        // Any dialog left from the previous context is dismissed with a false result.
        CloseDialog(false);
    }

    /// <summary>
    /// Replaces the current page with a freshly built view of target, or with nothing when target
    /// is null. Widget views are never reused between visits; the old view is kept only while it
    /// animates out.
    /// </summary>
    public void ShowPage(PanelPage? target, bool animate = true)
    {
        if (context is null) return;

        // A transition must never leave two pages intact on the canvas.
        FinishTransition();
        // Focus and any open dialog belong to the page being left.
        ClearFocus();
        CloseDialog(false);
        var leaving = current;
        current = null;
        // The canvas's own brush shows behind the page view and around pages during a transition.
        Background = new SolidColorBrush(context.Theme.Color("color.page.background"));
        // The root's theme drives every `{ThemeResource}` the widgets use.
        RequestedTheme = context.Theme.ElementTheme;

        if (target is not null)
        {
            current = BuildPage(target);
            // Added after any leaving root, so the entering page draws above the leaving one.
            Children.Add(current.Root);
        }

        // The overlay must always be the last child: a transitioning page stays
        // parented until its animation ends, and would otherwise paint over the
        // dialog and its scrim.
        Children.Remove(overlay);
        Children.Add(overlay);

        // A canvas still laying out has no frames yet; the first measure picks
        // the new page up.
        var transit = animate && leaving is not null && current is not null
            && lastSize.Width > 0 && lastSize.Height > 0;
        // The new page gets frames before its transition starts; before the first measure,
        // MeasureOverride does this instead.
        if (current is not null && lastSize.Width > 0 && lastSize.Height > 0) Relayout();
        if (transit)
        {
            var transition = target!.Transition;
            var old = leaving!;
            // Recorded so a later navigation, a resize or the completion callback can remove it
            // through FinishTransition.
            outgoing = old;
            // The leaving page would steal taps from the entering page mid-slide.
            old.Root.IsHitTestVisible = false;
            PanelTransitions.Run(current!.Root, transition, context.Theme, true,
                lastSize.Width, lastSize.Height, null);
            PanelTransitions.Run(old.Root, transition, context.Theme, false,
                lastSize.Width, lastSize.Height, () =>
                {
                    // Compared by reference: if a newer transition has replaced outgoing, this
                    // late callback must not end that one.
                    if (ReferenceEquals(outgoing, old)) FinishTransition();
                });
        }
        else if (leaving is not null)
        {
            // Without a transition, the old view leaves at once.
            Children.Remove(leaving.Root);
        }

        // Requests a measure so MeasureOverride reports the new page's content height.
        InvalidateMeasure();
        PageChanged?.Invoke(this, target!);
    }

    /// <summary>
    /// Ends a page transition, early or on completion. The outgoing view is removed, and the
    /// current root is reset to full opacity with no transform in case its entering animation was
    /// cut short.
    /// </summary>
    private void FinishTransition()
    {
        if (outgoing is null) return;
        Children.Remove(outgoing.Root);
        outgoing = null;
        if (current is not null) { current.Root.Opacity = 1; current.Root.RenderTransform = null; }
    }

    /// <summary>
    /// Builds the view in z-order: background, then the page host with page-level widgets, then one
    /// wrapper per layer. Regular layers sort before popups so popups draw above them. OrderBy is
    /// stable, so document order holds within each group.
    /// </summary>
    private PageView BuildPage(PanelPage target)
    {
        var view = new PageView(target);
        view.Background = BuildBackground(target);
        if (view.Background is not null) view.Root.Children.Add(view.Background);

        // Page-level widgets fill the viewport, below every layer.
        var pageHost = new Microsoft.UI.Xaml.Controls.Canvas();
        // The page host is keyed by the page id so it is positioned like any widget. If the layout
        // gives it no frame, ApplyLayout collapses it.
        view.Elements[target.Id] = pageHost;
        view.Root.Children.Add(pageHost);
        AddWidgets(view, target.Id, pageHost, false);

        foreach (var layer in context!.Document.LayersOf(target).OrderBy(x => x.Popup is null ? 0 : 1))
        {
            var wrapper = new Microsoft.UI.Xaml.Controls.Canvas();

            // The content scales with the viewport; the scrim keeps covering it
            // after it has been shrunk by a transition.
            var content = new Microsoft.UI.Xaml.Controls.Canvas();
            Rectangle? scrim = null;
            // A scrim is made only for popups that ask for one. It goes in before the content so
            // it paints underneath.
            if (layer.Popup is { Scrim: true } popup)
            {
                scrim = new Rectangle();
                wrapper.Children.Add(scrim);
                // A tap on the scrim closes the layer with its animation, and the release is
                // marked handled so it does not fall through.
                if (popup.CloseOnScrimTap)
                    scrim.PointerReleased += (_, e) => { SetLayerVisible(layer.Id, false); e.Handled = true; };
            }
            wrapper.Children.Add(content);

            view.Elements[layer.Id] = wrapper;
            // The entry starts from the document's declared visibility. From then on, only
            // SetLayerVisible changes Visible.
            view.Layers[layer.Id] = new LayerEntry(layer, wrapper, content, scrim) { Visible = layer.Visible };
            view.Root.Children.Add(wrapper);
            // The popup flag passes to every widget in the layer, nested ones included.
            AddWidgets(view, layer.Id, content, layer.Popup is not null);

            // Hidden layers stay in the tree at zero opacity without hit testing, so they can
            // animate in later without a rebuild.
            wrapper.Opacity = layer.Visible ? 1 : 0;
            wrapper.IsHitTestVisible = layer.Visible;
        }
        return view;
    }

    /// <summary>
    /// Shows or hides a layer of the current page, animated with the layer's
    /// transition.
    /// </summary>
    public void SetLayerVisible(string layerId, bool visible, bool animate = true)
    {
        // Does nothing when there is no page, when the layer is not on the current page, or when
        // it is already in the requested state. In those cases no LayersChanged is raised.
        if (context is null || current is null
            || !current.Layers.TryGetValue(layerId, out var entry) || entry.Visible == visible) return;

        entry.Visible = visible;
        entry.Host.IsHitTestVisible = visible;
        // The focused widget may sit on a layer that just closed, or be covered by one that just
        // opened, so any change drops focus.
        if (focusedId is not null) ClearFocus();

        // Before the first measure there are no dimensions to animate with, so the end state is
        // set directly and any partial transform on Content is reset.
        if (!animate || lastSize.Width <= 0 || lastSize.Height <= 0)
        {
            entry.Host.Opacity = visible ? 1 : 0;
            entry.Content.Opacity = 1;
            entry.Content.RenderTransform = null;
        }
        else if (entry.Layer.Popup is { } popup)
        {
            // Popups default to fading rather than inheriting the page transition.
            var transition = new PanelTransition { Kind = PanelTransitionKind.Modal, Duration = popup.Transition?.Duration };
            PanelTransitions.Run(entry.Host,
                popup.Transition is { Kind: PanelTransitionKind.None } ? popup.Transition : transition,
                context.Theme, visible, lastSize.Width, lastSize.Height, null);

            // Any other kind also runs that transition on Content while Host fades, for example a
            // slide. Content opacity is reset to 1 before that run and again when it ends.
            switch (popup.Transition?.Kind)
            {
                case null or PanelTransitionKind.None or PanelTransitionKind.Modal: break;
                case var kind:
                    entry.Content.Opacity = 1;
                    PanelTransitions.Run(entry.Content, popup.Transition, context.Theme, visible,
                        lastSize.Width, lastSize.Height, () => entry.Content.Opacity = 1);
                    break;
            }
        }
        else
        {
            // Regular layers animate their host with the page's transition.
            PanelTransitions.Run(entry.Host, current.Page.Transition, context.Theme, visible,
                lastSize.Width, lastSize.Height, null);
        }

        // Raised after every real change, animated or not.
        context.RaiseLayersChanged();
    }

    /// <summary>
    /// Installed as context.Navigate. Interprets a local action against the current page, its
    /// layers and the history.
    /// </summary>
    private void Navigate(PanelLocalAction action)
    {
        if (context is null) return;
        var document = context.Document;
        var layers = current?.Layers;
        switch (action.Kind)
        {
            case PanelLocalActionKind.Page:
                var page = document.Find<PanelPage>(action.Target);
                if (page is not null)
                {
                    if (current is not null)
                    {
                        // Navigating to the page already shown does nothing and pushes no history.
                        if (current.Page.Id == page.Id) break;
                        history.Push(current.Page.Id);
                    }
                    ShowPage(page, animate: true);
                }
                break;
            case PanelLocalActionKind.Back:
                // Back pops without pushing the page being left, so repeated Back walks down the
                // stack. If the popped id no longer resolves, ShowPage gets null and the canvas is
                // cleared.
                if (history.Count > 0) ShowPage(document.Find<PanelPage>(history.Pop()), animate: true);
                break;
            case PanelLocalActionKind.Home:
                history.Clear();
                var home = document.Pages.FirstOrDefault();
                // History is cleared first in both cases. When the home page is already shown,
                // Home instead closes every popup through a CloseLayer with no target.
                if (home?.Id != current?.Page.Id) ShowPage(home, animate: true);
                else Navigate(new PanelLocalAction { Kind = PanelLocalActionKind.CloseLayer });
                break;
            case PanelLocalActionKind.OpenLayer:
                if (action.Target is not null) SetLayerVisible(action.Target, true);
                break;
            case PanelLocalActionKind.CloseLayer:
                // With no target, CloseLayer closes only popup layers; regular layers stay as they
                // are.
                if (action.Target is not null) SetLayerVisible(action.Target, false);
                else if (layers is not null)
                    foreach (var (id, entry) in layers)
                        if (entry.Layer.Popup is not null) SetLayerVisible(id, false);
                break;
            case PanelLocalActionKind.ToggleLayer:
                // An unknown target or a missing page makes the toggle do nothing.
                if (action.Target is not null && layers is not null &&
                    layers.TryGetValue(action.Target, out var layer))
                    SetLayerVisible(action.Target, !layer.Visible);
                break;
            // A target whose ParentId is null changes nothing, not even its own visibility.
            // Otherwise the target is visited in the loop like its siblings and opened.
            case PanelLocalActionKind.SelectSibling:
                // A radio group: the target opens, the rest of its bank close.
                // A bank is its parent, so only non-popup layers that share a
                // parent take part — other layers on the page are untouched.
                if (action.Target is not null && layers is not null
                    && layers.TryGetValue(action.Target, out var selected))
                    foreach (var (id, entry) in layers)
                        if (entry.Layer.Popup is null && entry.Layer.ParentId == selected.Layer.ParentId
                            && selected.Layer.ParentId is not null)
                            SetLayerVisible(id, id == action.Target);
                break;
        }
    }

    /// <summary>
    /// Creates views for the children of parentId depth-first and registers each in Elements and
    /// Widgets. A widget's document children are built only when it exposes a ChildHost to put them
    /// in.
    /// </summary>
    private void AddWidgets(PageView view, string parentId, Microsoft.UI.Xaml.Controls.Canvas host, bool inPopup)
    {
        foreach (var record in context!.Document.WidgetsOf(parentId))
        {
            var widget = CreateWidget(record, inPopup);
            view.Elements[widget.Record.Id] = widget;
            view.Widgets[widget.Record.Id] = widget;
            host.Children.Add(widget);
            if (widget.ChildHost is not null) AddWidgets(view, widget.Record.Id, widget.ChildHost, inPopup);
        }
    }

    /// <summary>
    /// Maps the page's declared background to an element that never takes hit tests.
    /// </summary>
    private FrameworkElement BuildBackground(PanelPage target)
    {
        var theme = context!.Theme;
        var document = context.Document;
        switch (target.Background?.Kind)
        {
            case PanelBackgroundKind.Color:
            {
                var value = target.Background.Value;
                // A value that parses as hex is used directly. Otherwise a theme token of that
                // name is used, and failing that the theme's page background color.
                Brush brush = PanelTheme.TryParseHex(value, out var color) ? new SolidColorBrush(color)
                    : theme.Has(value) ? theme.Brush(value) : theme.Brush("color.page.background");
                return new Rectangle { Fill = brush, IsHitTestVisible = false };
            }
            case PanelBackgroundKind.Gradient:
                return new Rectangle
                {
                    Fill = theme.Has(target.Background.Value) ? theme.Gradient(target.Background.Value)
                        : theme.Gradient("gradient.page"),
                    IsHitTestVisible = false,
                };
            case PanelBackgroundKind.Blur:
            case PanelBackgroundKind.Image:
                // A blur background first looks for the asset whose id is the value plus ".blur",
                // then falls back to the plain asset.
                var id = target.Background.Value;
                // A blur picture is the same image under a companion name.
                var asset = target.Background.Kind == PanelBackgroundKind.Blur
                    ? document.Assets.FirstOrDefault(a => a.Id == id + ".blur") : null;
                asset ??= document.Assets.FirstOrDefault(a => a.Id == id);
                var image = new Image { Stretch = Microsoft.UI.Xaml.Media.Stretch.UniformToFill, IsHitTestVisible = false };
                // The image element is returned at once and gets its Source when the load
                // finishes. With no matching asset it stays blank.
                if (asset is not null) _ = LoadBackgroundAsync(image, asset.FileName);
                return image;
            default:
                // No background declared: the theme's page gradient.
                return new Rectangle { Fill = theme.Gradient("gradient.page"), IsHitTestVisible = false };
        }
    }

    /// <summary>
    /// Decodes the image at the current layout size rounded up, or at the document's canvas size
    /// before the first measure. The size is taken once, when loading starts.
    /// </summary>
    private async Task LoadBackgroundAsync(Microsoft.UI.Xaml.Controls.Image image, string fileName)
    {
        var context = this.context!;
        var width = lastSize.Width > 0 ? lastSize.Width : context.Document.Canvas.Width;
        var height = lastSize.Height > 0 ? lastSize.Height : context.Document.Canvas.Height;
        image.Source = await context.Assets.LoadAsync(fileName, (int)Math.Ceiling(width), (int)Math.Ceiling(height));
    }

    /// <summary>
    /// May be raised on any thread; Apply is sent to the dispatcher captured in Attach.
    /// </summary>
    private void OnStateChanged(object? sender, PanelStateChangedEventArgs e)
    {
        if (dispatcher is null || dispatcher.HasThreadAccess) Apply();
        else dispatcher.TryEnqueue(Apply);

        void Apply()
        {
            // The sender check drops events from a context that was replaced while this update
            // waited in the queue.
            if (current is null || !ReferenceEquals(sender, context?.State)) return;
            // An empty id list refreshes every widget on the page. Otherwise only the listed ids
            // found on the current page refresh, and the rest are ignored.
            if (e.WidgetIds.Count == 0)
            {
                foreach (var widget in current.Widgets.Values) widget.OnStateChanged();
                return;
            }
            foreach (var id in e.WidgetIds)
                if (current.Widgets.TryGetValue(id, out var widget)) widget.OnStateChanged();
        }
    }

    /// <summary>
    /// Restyles every layer scrim for the current effects: an acrylic brush at half tint when live
    /// blur is on, a flat scrim color otherwise. ApplyLayout calls it only when the effects
    /// changed.
    /// </summary>
    private void UpdateScrims(PageView view)
    {
        var theme = context!.Theme;
        foreach (var layer in view.Layers.Values)
        {
            if (layer.Scrim is null) continue;
            // A live blur samples what is behind the scrim; otherwise a flat tint.
            layer.Scrim.Fill = context.Effects.LiveBlur
                ? new AcrylicBrush { TintColor = theme.Color("color.surface.scrimTint"), TintOpacity = 0.5,
                    FallbackColor = theme.Color("color.surface.scrim") }
                : new SolidColorBrush(theme.Color("color.surface.scrim"));
        }
    }

    #endregion
    #region Layout

    /// <summary>
    /// Width is the available width, or the document canvas width when that is unbounded. Height is
    /// the available height, else ViewportHeight when positive, else the canvas height. Example:
    /// with infinite available height, as inside a vertical ScrollViewer, and ViewportHeight 720,
    /// the page lays out at 720 high and reports its ContentHeight, so taller content scrolls.
    /// </summary>
    protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
    {
        if (context is null || current is null) return base.MeasureOverride(availableSize);

        var canvas = context.Document.Canvas;
        var width = double.IsInfinity(availableSize.Width) || availableSize.Width <= 0 ? canvas.Width : availableSize.Width;
        var height = !double.IsInfinity(availableSize.Height) && availableSize.Height > 0
            ? availableSize.Height
            : viewportHeight > 0 ? viewportHeight : canvas.Height;
        var size = new Windows.Foundation.Size(width, height);
        // Layout runs only when the size changes. A resize first ends any running page transition,
        // which was started with the old dimensions.
        if (size != lastSize)
        {
            FinishTransition();
            lastSize = size;
            Relayout();
        }

        base.MeasureOverride(size);
        // Reports the resolved width and the content height, which exceeds the layout height when
        // the page is longer.
        return new Windows.Foundation.Size(width, LastLayout?.ContentHeight ?? height);
    }

    /// <summary>
    /// Resolves frames for the current page at lastSize. The size class comes from the context when
    /// it supplies one, otherwise from PanelLayoutEngine.Classify.
    /// </summary>
    private void Relayout()
    {
        if (context is null || current is null) return;

        var width = lastSize.Width;
        var height = lastSize.Height;
        var sizeClass = context.SizeClass ?? PanelLayoutEngine.Classify(width, height, context.IsUnitDisplay);

        // Runs before ApplyLayout so the comparison there sees the effects for this size.
        context.UpdateEffects(width, height);
        // The ratio the effect composite is re-rendered at; a zoom or a move
        // between displays changes it without changing the canvas size.
        var pixelRatio = XamlRoot?.RasterizationScale is { } ratio and > 0 ? ratio : 1;
        // A change larger than 0.001 is stored, and the view's effects are cleared. ApplyLayout's
        // comparison then fails whenever the context holds an effect set, so widgets and scrims
        // restyle at the new ratio.
        if (Math.Abs(pixelRatio - context.PixelRatio) > 0.001)
        {
            context.PixelRatio = pixelRatio;
            current.Effects = null;
        }

        // Only the live view is resolved. Every other page re-resolves when it
        // takes over, and skipping them keeps the work linear for a panel with
        // many screens.
        ApplyLayout(current, PanelLayoutEngine.ResolveFrames(context.Document, current.Page, width, height, sizeClass));
    }

    /// <summary>
    /// Applies a layout result to a view. It sizes the root and background to the viewport width by
    /// the content height, then places each element at its frame. It then sizes layers, scrims and
    /// the overlay, refreshes the focus ring and dialog, and raises LayoutResolved.
    /// </summary>
    private void ApplyLayout(PageView view, PanelLayoutResult layout)
    {
        LastLayout = layout;
        var effectsChanged = view.Effects != context!.Effects;
        view.Effects = context.Effects;
        view.Root.Width = layout.Viewport.W;
        view.Root.Height = layout.ContentHeight;
        if (view.Background is not null)
        {
            view.Background.Width = layout.Viewport.W;
            view.Background.Height = layout.ContentHeight;
        }

        foreach (var (id, element) in view.Elements)
        {
            // An id the layout leaves out is collapsed rather than removed, so it reappears when a
            // later layout gives it a frame.
            if (!layout.Frames.TryGetValue(id, out var frame)) { element.Visibility = Visibility.Collapsed; continue; }
            element.Visibility = Visibility.Visible;
            // Frames are relative to the element's parent host, which is why AbsoluteFrame adds
            // ancestor offsets.
            Microsoft.UI.Xaml.Controls.Canvas.SetLeft(element, frame.X);
            Microsoft.UI.Xaml.Controls.Canvas.SetTop(element, frame.Y);
            // Negative sizes from the layout are clamped to zero.
            element.Width = Math.Max(0, frame.W);
            element.Height = Math.Max(0, frame.H);
            if (element is PanelWidgetView widget)
            {
                // An effects change at an unchanged scale restyles the widget in
                // place; everything else goes through the scale path.
                if (effectsChanged && Math.Abs(widget.LayoutScale - layout.Scale) < 1e-4) widget.Refresh();
                else widget.ApplyScale(layout.Scale);
            }
        }
        foreach (var entry in view.Layers.Values)
        {
            // Layer content and scrims span the full content height, not just the viewport.
            entry.Content.Width = layout.Viewport.W;
            entry.Content.Height = layout.ContentHeight;
            if (entry.Scrim is not null) { entry.Scrim.Width = layout.Viewport.W; entry.Scrim.Height = layout.ContentHeight; }
        }
        // An effects change restyles every scrim.
        if (effectsChanged) UpdateScrims(view);

        // The overlay spans only the viewport height, and the dialog centers within it.
        overlay.Width = layout.Viewport.W;
        overlay.Height = layout.Viewport.H;
        UpdateFocusRing();
        LayoutDialog();
        LayoutResolved?.Invoke(this, layout);
    }

    /// <summary>
    /// The shadow elements on the current page, counted as live ShadowContainers
    /// and prerendered shadows.
    /// </summary>
    public (int Live, int Prerendered) CountShadowElements()
    {
        int live = 0, prerendered = 0;
        void Walk(DependencyObject node)
        {
            if (node is Uno.Toolkit.UI.ShadowContainer) live++;
            else if (node is PrerenderedShadow) prerendered++;
            var count = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(node);
            for (var i = 0; i < count; i++) Walk(Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChild(node, i));
        }
        if (current is not null) Walk(current.Root);
        return (live, prerendered);
    }

    /// <summary>The layers of the current page that are visible.</summary>
    public IReadOnlyList<string> VisibleLayerIds =>
        current?.Layers.Where(x => x.Value.Visible).Select(x => x.Key).ToList() ?? [];

    /// <summary>Re-lays the current page out at the current size.</summary>
    public void RefreshLayout()
    {
        if (current is null) return;
        // Before the first measure only the measure request is made, and MeasureOverride lays the
        // page out.
        if (lastSize.Width > 0 && lastSize.Height > 0) Relayout();
        InvalidateMeasure();
    }

    /// <summary>
    /// Replaces the views for <paramref name="ids"/> with fresh ones in place.
    /// Returns false — and changes nothing — when an id is unknown, has moved
    /// to another parent, or there is no page.
    /// </summary>
    public bool RebuildWidgets(IReadOnlyCollection<string> ids)
    {
        // Works in two passes. The first checks every id, so nothing changes unless all of them
        // can be rebuilt.
        if (context is null || current is null) return false;
        var view = current;
        foreach (var id in ids)
        {
            var record = context.Document.Find<PanelWidget>(id);
            // The old view must sit in a Panel so its index can be reused, and its parent id must
            // be unchanged, because a moved widget would belong in a different host.
            if (!view.Widgets.TryGetValue(id, out var old) || record is null || old.Parent is not Microsoft.UI.Xaml.Controls.Panel
                || !string.Equals(old.Record.ParentId, record.ParentId, StringComparison.Ordinal))
                return false;
        }

        foreach (var id in ids)
        {
            var old = view.Widgets[id];
            var host = (Microsoft.UI.Xaml.Controls.Panel)old.Parent;
            // Reusing the index keeps the new view at the same z-position among its siblings.
            var index = host.Children.IndexOf(old);
            // Removes the old view and all its nested descendants from the maps, and clears focus
            // if one of them held it. The nested children are rebuilt from the document below.
            ForgetWidget(view, old);
            host.Children.RemoveAt(index);

            // The popup flag carries over from the old view, since the host and its layer are
            // unchanged.
            var widget = CreateWidget(context.Document.Find<PanelWidget>(id)!, old.InPopup);
            view.Elements[id] = widget;
            view.Widgets[id] = widget;
            host.Children.Insert(index, widget);
            if (widget.ChildHost is not null) AddWidgets(view, id, widget.ChildHost, old.InPopup);
        }

        // The new views have no frames yet, so the page is laid out again.
        RefreshLayout();
        return true;
    }

    /// <summary>Every widget's resolved frame in page coordinates, layers included.</summary>
    public Dictionary<string, PanelFrame> AbsoluteWidgetFrames()
    {
        // Memoised recursion: each id in LastLayout.Order is offset by its parent widget's
        // absolute frame, which is computed first. Example: a child at (10, 5) inside a widget at
        // (100, 200) comes out at (110, 205).
        var result = new Dictionary<string, PanelFrame>(StringComparer.Ordinal);
        if (context is null || LastLayout is null) return result;
        foreach (var id in LastLayout.Order) Absolute(id, 0);
        return result;

        PanelFrame? Absolute(string id, int depth)
        {
            if (result.TryGetValue(id, out var known)) return known;
            // Depth beyond 32 or a missing frame yields null, and a null parent drops the child
            // too, so a cyclic parent chain ends.
            if (depth > 32 || !LastLayout.Frames.TryGetValue(id, out var frame)) return null;
            var document = context.Document;
            // Only a widget parent adds an offset; a child of a page or layer keeps its frame as
            // laid out.
            if (document.Find<PanelWidget>(id) is { } record && document.Find<PanelWidget>(record.ParentId) is { } parent)
            {
                if (Absolute(parent.Id, depth + 1) is not { } origin) return null;
                frame = frame with { X = frame.X + origin.X, Y = frame.Y + origin.Y };
            }
            result[id] = frame;
            return frame;
        }
    }

    /// <summary>
    /// The widget under a point in page coordinates. Widgets on hidden layers
    /// are skipped; overlaps resolve by layer rank, then layout order.
    /// </summary>
    public string? HitTest(double x, double y)
    {
        // Tests every laid-out id whose absolute frame contains the point, edges included, and
        // keeps the highest (rank, order) pair. Example: a page widget at order 7 (rank 0) loses
        // to a layer widget at order 2 (rank 1). Between two page widgets, the later one in Order
        // wins.
        if (context is null || current is null || LastLayout is null) return null;
        var frames = AbsoluteWidgetFrames();
        var document = context.Document;
        string? best = null;
        (int rank, int order) bestRank = (-1, -1);
        for (var i = 0; i < LastLayout.Order.Count; i++)
        {
            var id = LastLayout.Order[i];
            if (!frames.TryGetValue(id, out var frame) || x < frame.X || y < frame.Y || x > frame.Right || y > frame.Bottom) continue;
            var rank = LayerRank(document, id);
            // A negative rank means the widget is on a hidden layer or its container cannot be
            // classified.
            if (rank < 0) continue;
            if ((rank, i).CompareTo(bestRank) > 0) { bestRank = (rank, i); best = id; }
        }
        return best;
    }

    /// <summary>
    /// Walks up through nested widgets to the first page or layer. The rank is 0 for the page, 1
    /// for an open regular layer and 2 for an open popup. It is -1 for a closed or unbuilt layer,
    /// an unknown record, a chain longer than 32, or an id that is not a widget, such as a page or
    /// layer in Order.
    /// </summary>
    private int LayerRank(PanelDocument document, string widgetId)
    {
        var containerId = document.Find<PanelWidget>(widgetId)?.ParentId;
        for (var guard = 0; containerId is not null && guard < 32; guard++)
        {
            var container = document.Records.GetValueOrDefault(containerId);
            switch (container)
            {
                case PanelLayer layer:
                    if (current is null || !current.Layers.TryGetValue(layer.Id, out var entry) || !entry.Visible) return -1;
                    return layer.Popup is null ? 1 : 2;
                case PanelPage: return 0;
                case PanelWidget widget:
                    containerId = widget.ParentId;
                    continue;
                default: return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// A widget that can be adjusted points the knob at itself when touched, without drawing the
    /// focus ring.
    /// </summary>
    private PanelWidgetView CreateWidget(PanelWidget record, bool inPopup)
    {
        var widget = WidgetRegistry.Create(record, context!);
        widget.InPopup = inPopup;
        if (widget.CanAdjust)
        {
            var id = record.Id;
            widget.Touched = () => SelectForKnob(id);
        }
        return widget;
    }

    /// <summary>
    /// Recurses through the nested views found in ChildHost before removing this one.
    /// </summary>
    private void ForgetWidget(PageView view, PanelWidgetView widget)
    {
        if (widget.ChildHost is { } host)
            foreach (var child in host.Children.OfType<PanelWidgetView>()) ForgetWidget(view, child);
        view.Elements.Remove(widget.Record.Id);
        view.Widgets.Remove(widget.Record.Id);
        if (string.Equals(focusedId, widget.Record.Id, StringComparison.Ordinal)) ClearFocus();
    }

    #endregion
    #region Focus

    public string? FocusedWidgetId => focusedId;

    /// <summary>True while a widget is selected for the knob.</summary>
    public bool IsAdjusting => focusedId is not null;
    public bool IsDialogOpen => dialog is not null;

    /// <summary>
    /// Enabled interactive widgets in reading order. While a popup is open only
    /// the visible popups are searched; otherwise the page and its visible
    /// layers.
    /// </summary>
    public IReadOnlyList<string> FocusOrder =>
        Reachable(widget => widget.IsInteractive && widget.State.Enabled);

    /// <summary>
    /// Widgets that take the knob, in reading order, over the same regions as
    /// <see cref="FocusOrder"/>.
    /// </summary>
    public IReadOnlyList<string> KnobOrder => Reachable(widget => widget.TakesKnob);

    /// <summary>
    /// Collects ids in the engine's reading order and visits a widget's ChildHost children right
    /// after the widget itself. Only ids with a frame and a view count. A skipped widget's children
    /// are skipped too.
    /// </summary>
    private List<string> Reachable(Func<PanelWidgetView, bool> wanted)
    {
        if (current is null || LastLayout is null || context is null) return [];
        var document = context.Document;
        // While any popup is open, the page and regular layers are skipped and only open popups
        // are walked. Otherwise the page and its open regular layers are walked.
        var popup = current.Layers.Values.Any(x => x.Layer.Popup is not null && x.Visible);
        var sizeClass = LastLayout.SizeClass;

        var result = new List<string>();
        void Collect(string parentId)
        {
            foreach (var record in PanelLayoutEngine.ReadingOrder(document.WidgetsOf(parentId), sizeClass))
            {
                if (!LastLayout.Frames.ContainsKey(record.Id) || !current.Widgets.TryGetValue(record.Id, out var widget)) continue;
                if (wanted(widget)) result.Add(record.Id);
                if (widget.ChildHost is not null) Collect(record.Id);
            }
        }
        // A popup owns focus while it is on screen.
        if (!popup) Collect(current.Page.Id);
        // The comparison with popup picks popup layers in popup mode and regular layers otherwise.
        foreach (var entry in current.Layers.Values)
            if (entry.Visible && entry.Layer.Popup is not null == popup) Collect(entry.Layer.Id);
        return result;
    }

    /// <summary>
    /// Turns the knob by <paramref name="steps"/> detents (negative counts turn
    /// backward). Inside a dialog it picks Cancel or Confirm; otherwise it
    /// focuses the knob's target and adjusts it, faster on a quick run in one
    /// direction. Returns whether the input was taken.
    /// </summary>
    public bool MoveFocus(int steps)
    {
        // A zero turn, or no page, is not taken.
        if (steps == 0 || current is null) return false;

        if (dialog is not null)
        {
            // The dialog's two buttons toggle directly; widget focus never enters.
            dialogConfirmFocused = steps > 0;
            StyleDialogButtons();
            return true;
        }

        var order = KnobOrder;
        // PanelKnob.TurnTarget chooses from the knob order and the current focus. With no target,
        // focus clears and the turn is declined.
        var next = PanelKnob.TurnTarget(order, focusedId);
        if (next is null || !current.Widgets.TryGetValue(next, out var widget)) { ClearFocus(); return false; }

        var sameWidget = focusedId == next;
        // A new target, or one chosen by touch without a ring, gets the ring now, and the same
        // turn still adjusts it below.
        if (!sameWidget || !focusRingShown) SetFocus(next);

        // Consecutive clicks in the same direction speed up; a reversal or a
        // pause resets the run so the next detent is a single step.
        var now = Environment.TickCount64;
        var direction = Math.Sign(steps);
        // A run continues only on the same widget, in the same direction, after an earlier turn. A
        // lastKnobTicks of zero means no earlier turn.
        var sameRun = sameWidget && direction == lastKnobDirection && lastKnobTicks > 0;
        var gap = sameRun ? TimeSpan.FromMilliseconds(now - lastKnobTicks) : (TimeSpan?)null;
        knobRun = PanelKnob.NextRun(knobRun, sameRun, gap);
        lastKnobTicks = now;
        lastKnobDirection = direction;

        // The detent count is multiplied by StepSize from the gap, the run length and the
        // context's acceleration curve, which defaults to Linear when the context gives none.
        return widget.AdjustBy(steps * PanelKnob.StepSize(gap, knobRun, context?.KnobAcceleration?.Invoke() ?? PanelKnobAcceleration.Linear));
    }

    /// <summary>
    /// Presses the knob: an open dialog closes with the highlighted button,
    /// otherwise the focus ring moves to the press target. Returns false when
    /// there was nothing to focus.
    /// </summary>
    public bool ActivateFocus()
    {
        // A press in a dialog closes it with the highlighted button. Confirm dialogs start with
        // Cancel highlighted.
        if (dialog is not null) { CloseDialog(dialogConfirmFocused); return true; }
        string? next;
        if (current is null
            || (next = PanelKnob.PressTarget(KnobOrder, focusRingShown ? focusedId : null)) is null)
        { ClearFocus(); return false; }
        SetFocus(next);
        return true;
    }

    /// <summary>
    /// The id is not checked; one with no frame leaves the ring hidden.
    /// </summary>
    public void SetFocus(string widgetId)
    {
        focusedId = widgetId;
        focusRingShown = true;
        UpdateFocusRing();
    }

    /// <summary>Points the knob at a widget without drawing the focus ring.</summary>
    public void SelectForKnob(string widgetId)
    {
        focusedId = widgetId;
        focusRingShown = false;
        UpdateFocusRing();
    }

    /// <summary>
    /// Also ends the knob selection, so IsAdjusting becomes false.
    /// </summary>
    public void ClearFocus()
    {
        focusedId = null;
        focusRingShown = false;
        UpdateFocusRing();
    }

    /// <summary>Absolute frame of a widget, resolving widget nesting.</summary>
    public PanelFrame? AbsoluteFrame(string widgetId)
    {
        // Adds offsets up the chain of widget parents until a parent is not a widget or has no
        // frame. Unlike AbsoluteWidgetFrames, it keeps the partial sum instead of giving null.
        if (LastLayout is null || context is null || !LastLayout.Frames.TryGetValue(widgetId, out var frame)) return null;
        var x = frame.X;
        var y = frame.Y;
        var document = context.Document;
        var record = document.Find<PanelWidget>(widgetId);
        while (record?.ParentId is not null)
        {
            record = document.Find<PanelWidget>(record.ParentId);
            if (record is null || !LastLayout.Frames.TryGetValue(record.Id, out var parent)) break;
            x += parent.X;
            y += parent.Y;
        }
        return new PanelFrame(x, y, frame.W, frame.H);
    }

    /// <summary>
    /// The ring is created on first use and inserted at the bottom of the overlay, so a dialog
    /// added later draws above it.
    /// </summary>
    private void UpdateFocusRing()
    {
        var rect = focusedId is not null && focusRingShown ? AbsoluteFrame(focusedId) : null;
        if (rect is null || context is null || LastLayout is null)
        {
            if (focusRing is not null) focusRing.Visibility = Visibility.Collapsed;
            return;
        }
        if (focusRing is null)
        {
            // A passthrough border; it never receives input.
            focusRing = new Microsoft.UI.Xaml.Controls.Border { IsHitTestVisible = false,
                HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
            overlay.Children.Insert(0, focusRing);
        }
        var scale = LastLayout.Scale;
        // The ring sits 3 scaled units outside the widget on every side. Example: at scale 2, a
        // 100 by 40 widget at (50, 60) gets a 112 by 52 ring at (44, 54) with a 4-unit border.
        var gap = 3 * scale;
        var theme = context.Theme;
        focusRing.Visibility = Visibility.Visible;
        focusRing.BorderBrush = theme.Brush("color.accent.primary");
        focusRing.BorderThickness = new Thickness(Math.Max(2, 2 * scale));
        // The card radius plus the gap, scaled, keeps the ring's corners around the widget's
        // rounded corners.
        focusRing.CornerRadius = new CornerRadius((theme.Double("radius.card") + 3) * scale);
        focusRing.Width = rect.Value.W + 2 * gap;
        focusRing.Height = rect.Value.H + 2 * gap;
        focusRing.Margin = new Thickness(rect.Value.X - gap, rect.Value.Y - gap, 0, 0);
    }

    #endregion
    #region Sheets and dialogs

    /// <summary>
    /// A dialog text block in a theme typography token, scaled with the rest of
    /// the panel.
    /// </summary>
    private TextBlock DialogText(string text, string token, Brush foreground,
        Microsoft.UI.Xaml.TextAlignment alignment, bool wrap)
    {
        var theme = context!.Theme;
        // Font size is the token's size times the layout scale, but at least 1. LastLayout must be
        // set, and callers check that before building a dialog.
        var typography = theme.Typography(token);
        return new TextBlock
        {
            Text = text,
            Foreground = foreground,
            FontFamily = theme.Font(typography.FontFamily, typography.FontWeight),
            FontWeight = PanelTheme.Weight(typography.FontWeight),
            FontSize = Math.Max(1, typography.FontSize * LastLayout!.Scale),
            TextAlignment = alignment,
            TextWrapping = wrap ? TextWrapping.WrapWholeWords : TextWrapping.NoWrap,
            TextTrimming = TextTrimming.CharacterEllipsis,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Center,
            IsHitTestVisible = false,
        };
    }

    /// <summary>
    /// A bordered label that works as a button through pointer events. Its height is the theme's
    /// minimum touch size scaled. Press and release are marked handled, and tap runs on release.
    /// </summary>
    private Microsoft.UI.Xaml.Controls.Border DialogButton(string label, bool primary, Action tap)
    {
        var theme = context!.Theme;
        var scale = LastLayout!.Scale;
        var border = new Microsoft.UI.Xaml.Controls.Border
        {
            Height = theme.Double("size.touchMin") * scale,
            Padding = new Thickness(16 * scale, 0, 16 * scale, 0),
        };
        border.Child = DialogText(label, "typography.label",
            theme.Brush(primary ? "color.text.onFilled" : "color.text.primary"),
            Microsoft.UI.Xaml.TextAlignment.Center, wrap: false);
        border.PointerPressed += (_, e) => e.Handled = true;
        border.PointerReleased += (_, e) => { e.Handled = true; tap(); };
        return border;
    }

    /// <summary>Shows a sheet over the panel until it is dismissed.</summary>
    private Task ShowSheetAsync(PanelSheet sheet)
    {
        // Any open dialog is closed with a false result first. Without a context or a layout the
        // task completes at once and nothing is shown.
        CloseDialog(false);
        if (context is null || LastLayout is null) return Task.CompletedTask;
        var theme = context.Theme;
        var scale = LastLayout.Scale;
        var done = DialogButton("Done", true, () => CloseDialog(true));
        Surfaces.Style(done, context, scale, PanelSurfaceVariant.Filled, "primary", true, false,
            theme.Double("radius.button"), null, false);

        var column = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Vertical, Spacing = 14 * scale };
        // A blank title becomes a single space so the title row keeps its height.
        column.Children.Add(DialogText(string.IsNullOrWhiteSpace(sheet.Title) ? " " : sheet.Title,
            "typography.title", theme.Brush("color.text.primary"),
            Microsoft.UI.Xaml.TextAlignment.Center, wrap: false));
        var body = sheet.Build(scale);
        body.HorizontalAlignment = HorizontalAlignment.Center;
        column.Children.Add(body);
        column.Children.Add(done);

        // Done and a scrim tap both close through CloseDialog, which completes this source. The
        // returned Task drops the bool.
        var result = new TaskCompletionSource<bool>();
        OpenDialog(column, sheet.Width, result);
        return result.Task;
    }

    private Task<bool> ConfirmAsync(PanelConfirm confirm)
    {
        // Any open dialog is closed first. The result is true on Confirm, and false on Cancel, on
        // a scrim tap, or when a page change or Attach closes the dialog. Without a context or
        // layout it answers true at once, with no prompt.
        CloseDialog(false);
        if (context is null || LastLayout is null) return Task.FromResult(true);
        var theme = context.Theme;
        var scale = LastLayout.Scale;
        double Spacing(double units) => units * scale;

        var result = new TaskCompletionSource<bool>();

        // Cancel starts highlighted, so pressing the knob without turning it cancels.
        dialogConfirmFocused = false;
        dialogCancel = DialogButton("Cancel", false, () => CloseDialog(false));
        dialogOk = DialogButton(string.IsNullOrWhiteSpace(confirm.ConfirmLabel) ? "Confirm" : confirm.ConfirmLabel,
            true, () => CloseDialog(true));
        var buttons = new Grid { ColumnSpacing = Spacing(12) };
        buttons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        buttons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        buttons.Children.Add(dialogCancel);
        Grid.SetColumn(dialogOk, 1);
        buttons.Children.Add(dialogOk);

        var column = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Vertical, Spacing = Spacing(18) };
        column.Children.Add(DialogText(string.IsNullOrWhiteSpace(confirm.Text) ? "Are you sure?" : confirm.Text,
            "typography.title", theme.Brush("color.text.primary"),
            Microsoft.UI.Xaml.TextAlignment.Center, wrap: true));
        column.Children.Add(buttons);

        // Confirmation cards request 380 units of width; LayoutDialog caps that to the viewport.
        OpenDialog(column, 380, result);
        // Styling runs after OpenDialog has set up the card, using the current highlight flag.
        StyleDialogButtons();
        return result.Task;
    }

    /// <summary>
    /// Stores the pending result and width, and wraps the column in a styled card with a shadow
    /// over a full-overlay scrim. It then turns on overlay hit testing so the dialog takes input.
    /// </summary>
    private void OpenDialog(FrameworkElement column, double widthUnits, TaskCompletionSource<bool> result)
    {
        var theme = context!.Theme;
        var scale = LastLayout!.Scale;
        dialogResult = result;
        dialogWidth = widthUnits;

        dialogCard = new Microsoft.UI.Xaml.Controls.Border
        {
            Padding = new Thickness(22 * scale),
            Child = column,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        Surfaces.Style(dialogCard, context, scale, PanelSurfaceVariant.Regular, "primary", false, false,
            theme.Double("radius.card"), null, true);
        // The card swallows taps so the scrim only sees outside hits.
        dialogCard.PointerPressed += (_, e) => e.Handled = true;
        dialogCard.PointerReleased += (_, e) => e.Handled = true;

        var scrim = new Rectangle { Fill = new SolidColorBrush(theme.Color("color.surface.scrim")) };
        scrim.PointerPressed += (_, e) => e.Handled = true;
        // Only taps outside the card reach the scrim, and they close the dialog with false.
        scrim.PointerReleased += (_, e) => { e.Handled = true; CloseDialog(false); };

        dialog = new Microsoft.UI.Xaml.Controls.Grid();
        dialog.Children.Add(scrim);
        dialog.Children.Add(Surfaces.WithShadow(dialogCard, context, scale, "shadow.card", false));
        overlay.Children.Add(dialog);
        overlay.IsHitTestVisible = true;

        LayoutDialog();
        // The dialog fades in; CloseDialog removes it without an exit animation.
        PanelTransitions.Run(dialog, new PanelTransition { Kind = PanelTransitionKind.Modal },
            theme, true, lastSize.Width, lastSize.Height, null);
    }

    private void StyleDialogButtons()
    {
        // Sheets have no Cancel or Confirm button, so nothing is styled for them, although
        // MoveFocus still flips the flag while a sheet is open.
        if (context is null || LastLayout is null || dialogCancel is null || dialogOk is null) return;
        var scale = LastLayout.Scale;
        var radius = context.Theme.Double("radius.button");
        // The tonal Cancel shows as pressed while it holds the focus.
        Surfaces.Style(dialogCancel, context, scale, PanelSurfaceVariant.Tonal, "primary",
            !dialogConfirmFocused, false, radius, null, false);
        // Confirm keeps the filled primary look; focus shows as a ring-colored
        // border instead of an inverted fill with low-contrast label.
        Surfaces.Style(dialogOk, context, scale, PanelSurfaceVariant.Filled, "primary",
            true, false, radius, null, false);
        dialogOk.BorderBrush = context.Theme.Brush(
            dialogConfirmFocused ? "color.text.primary" : "color.accent.primary");
    }

    private void LayoutDialog()
    {
        if (dialogCard is null || LastLayout is null) return;
        var scale = LastLayout.Scale;
        // Requested units times scale, capped at the viewport width minus 32 scaled units.
        // Example: 380 units at scale 1 on a 300-wide viewport gives 268.
        dialogCard.Width = Math.Min(dialogWidth * scale, Math.Max(0, LastLayout.Viewport.W - 32 * scale));
    }

    /// <summary>
    /// All dialog state is cleared before the result is set, because TrySetResult can run awaiting
    /// code inline, and that code may open another dialog. TrySetResult also tolerates a source
    /// that has already completed.
    /// </summary>
    private void CloseDialog(bool result)
    {
        if (dialog is null) return;
        overlay.Children.Remove(dialog);
        overlay.IsHitTestVisible = false;
        dialog = null;
        dialogCard = null;
        dialogCancel = null;
        dialogOk = null;
        var pending = dialogResult;
        dialogResult = null;
        pending?.TrySetResult(result);
    }

    #endregion
    #region Dialog state

    private Microsoft.UI.Xaml.Controls.Border? focusRing;
    /// <summary>
    /// The knob's target, set whether or not the ring is drawn.
    /// </summary>
    private string? focusedId;
    /// <summary>
    /// False when the knob was aimed by touch; the ring then stays hidden until a knob turn or
    /// press shows it.
    /// </summary>
    private bool focusRingShown;

    // Rotary pacing: consecutive clicks the same way speed up.
    private long lastKnobTicks;
    /// <summary>
    /// Sign of the previous turn, compared with the next one to decide whether the run continues.
    /// </summary>
    private int lastKnobDirection;
    /// <summary>
    /// Length of the current run, fed back into PanelKnob.NextRun on each turn.
    /// </summary>
    private int knobRun;

    private Microsoft.UI.Xaml.Controls.Grid? dialog;
    private Microsoft.UI.Xaml.Controls.Border? dialogCard;
    /// <summary>
    /// Set by OpenDialog and completed once by CloseDialog.
    /// </summary>
    private TaskCompletionSource<bool>? dialogResult;
    private bool dialogConfirmFocused;
    private Microsoft.UI.Xaml.Controls.Border? dialogCancel;
    private Microsoft.UI.Xaml.Controls.Border? dialogOk;
    /// <summary>
    /// Requested width in layout units, kept so LayoutDialog can fit the card again on every
    /// relayout.
    /// </summary>
    private double dialogWidth = 380;

    #endregion
}
