/*
 * Shows the panel of the attached PanelViewModel on a single PanelCanvas and redraws it on each
 * PanelChanged. Attachment follows DataContext changes, Loaded and Unloaded, and ShowPanel builds
 * a fresh PanelContext each time. Rotary turns move the canvas focus, a short selector press
 * activates the focused element, and a long press leaves. Holding a pointer two seconds in a top
 * corner also leaves, unless it is released, cancelled, loses capture or moves out first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Panels.Renderer;
using JalneTec.RalriTia.Panels.Renderer.Theming;
using JalneTec.RalriTia.Panels.State;
using JalneTec.RalriTia.Panels.Theming;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Uno.Extensions.Navigation.UI;
using Uno.Toolkit.UI;

namespace JalneTec.RalriTia.Views;

/// <summary>
/// Pagina del pannello: una singola canvas disegnata.
/// </summary>
public sealed partial class PanelPage : Page, IFocusableItemsProvider, IRotaryHandler, IItemSelector
{
	/// <summary>
	/// Lato della zona di uscita per tocco: tocco e tenuta negli angoli alti
	/// della schermata, sinistra e destra.
	/// </summary>
	private const double CornerSize = 64;
	
	private static readonly TimeSpan CornerHold = TimeSpan.FromSeconds(2);

	private readonly PanelCanvas canvas = new();
	private JalneTec.RalriTia.ViewModels.PanelViewModel? attached;
	/// <summary>
	/// Last view model loaded into the canvas; ShowPanel compares it with attached to choose Load
	/// or Reload.
	/// </summary>
	private PanelViewModel? shown;
	private readonly DispatcherTimer cornerTimer = new() { Interval = CornerHold };
	/// <summary>
	/// Id of the pointer holding a corner, or null when no hold is running; only that pointer can
	/// cancel the timer.
	/// </summary>
	private uint? cornerPointer;
	/// <summary>
	/// Taken on the constructing UI thread so rotary calls from other threads can be sent back to
	/// it.
	/// </summary>
	private readonly DispatcherQueue uiQueue = DispatcherQueue.GetForCurrentThread();

	public PanelPage()
	{
		InitializeComponent();
		Root.Children.Add(canvas);
		DataContextChanged += (_, _) => Attach(DataContext as PanelViewModel);
		Unloaded += (_, _) =>
		{
			cornerTimer.Stop();
			Attach(null);
		};
		Loaded += (_, _) =>
		{
			Attach(DataContext as PanelViewModel);
			Focus(FocusState.Programmatic);
		};
		IsTabStop = true;
		UseSystemFocusVisuals = false;

		// handledEventsToo keeps corner holds tracked even when canvas controls mark pointer
		// events handled.
		AddHandler(PointerPressedEvent, new PointerEventHandler(OnPointerPressed), handledEventsToo: true);
		AddHandler(PointerReleasedEvent, new PointerEventHandler(OnPointerEnded), handledEventsToo: true);
		AddHandler(PointerCanceledEvent, new PointerEventHandler(OnPointerEnded), handledEventsToo: true);
		AddHandler(PointerCaptureLostEvent, new PointerEventHandler(OnPointerEnded), handledEventsToo: true);
		AddHandler(PointerMovedEvent, new PointerEventHandler(OnPointerMoved), handledEventsToo: true);
		// Stopping makes the tick fire once per hold; clearing cornerPointer makes the later
		// release a no-op.
		cornerTimer.Tick += (_, _) =>
		{
			cornerTimer.Stop();
			cornerPointer = null;
			_ = attached?.LeaveAsync();
		};
	}
	
	public IEnumerable<DependencyObject> FocusableItems
	{
		get
		{
			// No XAML items are exposed; rotary focus is handled inside the canvas through TurnCW
			// and TurnCCW.
			return new List<DependencyObject>();
		}
	}

	/// <summary>Elemento successivo (senso orario).</summary>
	public void TurnCW() => OnUiThread(() => canvas.MoveFocus(+1));

	/// <summary>Elemento precedente (senso antiorario).</summary>
	public void TurnCCW() => OnUiThread(() => canvas.MoveFocus(-1));

	private void OnUiThread(Action action)
	{
		if (uiQueue.HasThreadAccess)
			action();
		else
			uiQueue.TryEnqueue(() => action());
	}

	public Task SelectorPressedShort(DependencyObject focusItem)
    {
        canvas.ActivateFocus();
        return Task.CompletedTask;
    }
	
	public Task SelectorPressedLong(DependencyObject focusItem)
    {
        return attached?.LeaveAsync() ?? Task.CompletedTask;
    }

    /// <summary>
    /// Returns early for the same instance so repeated Loaded and DataContextChanged calls do not
    /// subscribe twice; a view model without Source waits for PanelChanged.
    /// </summary>
    private void Attach(PanelViewModel? viewModel)
	{
		if (ReferenceEquals(attached, viewModel))
			return;
		if (attached is not null)
			attached.PanelChanged -= OnPanelChanged;
		attached = viewModel;
		if (viewModel is null)
			return;
		viewModel.PanelChanged += OnPanelChanged;
		if (viewModel.Source is not null)
			ShowPanel();
	}

	private void OnPanelChanged(object? sender, EventArgs e)
	{
		// PanelChanged may arrive off the UI thread, while the canvas must be touched on it.
		if (DispatcherQueue.HasThreadAccess)
			ShowPanel();
		else
			DispatcherQueue.TryEnqueue(ShowPanel);
	}

	private void ShowPanel()
	{
		var source = attached?.Source;
		if (source is null)
			return;

		var document = source.Panel.Document;
		// Assets use the main-unit image when set, else the image folder; KnobAcceleration is read
		// on each use, falling back to Balanced once detached.
		var context = new PanelContext
		{
			Document = document,
			Theme = PanelTheme.Load(document.Theme),
			State = source,
			Hardware = PanelHardware.Detect(),
			Assets = attached!.MainUnitImagePath is { } image
				? new ResolvedPanelAssetSource(image)
				: new FolderPanelAssetSource(attached!.ImageFolder),
			IsUnitDisplay = true,
			KnobAcceleration = () => attached?.KnobAcceleration ?? PanelKnobAcceleration.Balanced,
		};
		var fontsReady = PanelFonts.IsReady;
		// A first load or a different view model gets a full Load; the same view model gets
		// Reload.
		if (canvas.Context is null || !ReferenceEquals(shown, attached))
			canvas.Load(context);
		else
			canvas.Reload(context);
		shown = attached;

		// Misura degli effetti dopo il layout: le shadow si contano sui figli
		// del layer dedicato e sui wrapper per-file.
		var viewModel = attached;
		// Low priority lets layout finish before counting shadows; if the view model changed
		// meanwhile, nothing is logged.
		DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
		{
			if (!ReferenceEquals(viewModel, attached) || canvas.Context is not { } current)
				return;
			var (layerShadows, fileShadows) = canvas.CountShadowElements();
			viewModel!.LogFonts(fontsReady, PanelFonts.LoadTime);
			viewModel!.LogEffects(
				current.Hardware.Class.ToString(), current.Effects.Shadows.ToString(), current.Effects.Glow, current.Effects.LiveBlur,
				layerShadows, fileShadows);
		});
	}

	// === Uscita per tocco: tocco prolungato negli angoli alti
	private bool InCorner(PointerRoutedEventArgs e)
	{
		var p = e.GetCurrentPoint(this).Position;
		// With ActualWidth 800, (30, 40) and (750, 10) are in a corner; (400, 10) and (30, 70) are
		// not.
		return p.Y >= 0 && p.Y <= CornerSize
		                && (p.X <= CornerSize || p.X >= ActualWidth - CornerSize);
	}

	private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
	{
		if (!InCorner(e))
			return;
		// A new corner press takes over tracking and restarts the countdown.
		cornerPointer = e.Pointer.PointerId;
		cornerTimer.Stop();
		cornerTimer.Start();
	}

	private void OnPointerMoved(object sender, PointerRoutedEventArgs e)
	{
		if (cornerPointer == e.Pointer.PointerId && !InCorner(e))
			OnPointerEnded(sender, e);
	}

	private void OnPointerEnded(object sender, PointerRoutedEventArgs e)
	{
		// Events from other pointers leave the hold running.
		if (cornerPointer != e.Pointer.PointerId)
			return;
		cornerPointer = null;
		cornerTimer.Stop();
	}
}
