/*
 * A menu page whose view model lives on the DataContext of the page's Content rather than on the
 * page itself. Static fields are shared by all instances and hold a weak reference to the latest
 * page, the last root view model and a pending view model. PrepareRootAsync builds a root view
 * model and either pushes it into the live page and refreshes compiled bindings, or stores it for
 * the next constructor to pick up. The DataContextChanged handler then disposes the pending view
 * model once something else replaces it, and resets scrolling whenever a different MenuViewModel
 * arrives.
 */
using System.Threading.Tasks;
using JalneTec.RalriTia.Constants;
using JalneTec.RalriTia.Helpers;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UnoHost.Extensions;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.Logging;
using Uno.Extensions.Navigation;
using Uno.Toolkit.UI;
using System.Diagnostics;
using System.Runtime.Loader;
using Microsoft.UI.Dispatching;
using Application = Microsoft.UI.Xaml.Application;

namespace JalneTec.RalriTia.Views;

public sealed partial class MenuPage : PageBase, IFocusableItemsProvider, ICanSetFocus, INotifyOfNavigatingTo, IForceBindingsUpdate
{
    private readonly ILogger log;
    private readonly IMenuFocusManager menuFocusManager;

    private MenuViewModel? boundViewModel;

    /// <summary>
    /// Seeds the Content DataContext of each newly constructed page. It is updated whenever a root
    /// menu view model is bound.
    /// </summary>
    public static MenuViewModel? InitialViewModel;
    public MenuViewModel? ViewModel => ((FrameworkElement) Content).DataContext as MenuViewModel;

    private readonly Stopwatch renderDuration = new();

    /// <summary>
    /// Weak, so a page that has been discarded can still be collected. PrepareRootAsync then falls
    /// back to InitialViewModel.
    /// </summary>
    private static WeakReference<MenuPage>? cachedPage;
    /// <summary>
    /// The view model most recently built by PrepareRootAsync. It is disposed once a different
    /// DataContext replaces it, or when the next PrepareRootAsync builds a new one.
    /// </summary>
    private static MenuViewModel? placeholder;

    public MenuPage()
    {
        this.log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger<MenuPage>();
        InitializeComponent();

        InstantExpander.Attach(TopExpander);

        menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();

        ((FrameworkElement) Content).DataContext = InitialViewModel;                       

        this.log.LogDebug("MenuPage instance created");

        cachedPage = new WeakReference<MenuPage>(this);


        this.DataContextChanged += (_, e) =>
        {
            this.log.LogTrace("Data context assigned = {DC}, with id {InvocationId}",  ((FrameworkElement) Content).DataContext?.GetType().Name, (((FrameworkElement) Content).DataContext as BaseViewModel)?.InvokationId);

            // A false or null IsRootMenu leaves InitialViewModel unchanged.
            if (ViewModel?.IsRootMenu ?? false)
            {
                InitialViewModel = ViewModel;
            }
            
            renderDuration.Restart();
            // PrepareRootAsync sets placeholder before binding it, so binding that same object
            // does not dispose it here.
            if (placeholder != null && e.NewValue != placeholder)
            {
                placeholder.Dispose();
                placeholder = null;
            }
            // Rebinding the same view model keeps the scroll position; only a new instance scrolls
            // back to the top.
            if (e.NewValue is MenuViewModel newViewModel
                && newViewModel != boundViewModel)
            {
                boundViewModel = newViewModel;
                ResetScrollToTop();
            }
        };
        
        ScrollbarTweak.Tweak(this, RepeaterScrollViewer);
    }

    public static async Task PrepareRootAsync(INavigator navigator, IMenuManager menuManager)
    {
        var services = navigator.Get<IServiceProvider>();
        // Without a service provider nothing is built, and the existing view models are left
        // untouched.
        if (services is null)
        {
            return;
        }

        var menu = await menuManager.GetRootMenuItems(navigator);
        var newViewModel = ActivatorUtilities.CreateInstance<MenuViewModel>(services, menu);
        // Captured before being overwritten so that it can be disposed after the new view model is
        // bound.
        var oldPlaceholder = placeholder;
        placeholder = newViewModel;

        // With a live page, the new view model is set on both the page and its Content, and
        // compiled bindings are refreshed. Otherwise the next page picks it up through
        // InitialViewModel.
        if (cachedPage?.TryGetTarget(out var cachedPageInstance) == true)
        {
            ((FrameworkElement)cachedPageInstance.Content).DataContext = newViewModel;
            ((FrameworkElement)cachedPageInstance).DataContext = newViewModel;
            cachedPageInstance.Bindings.Update();
        }
        else
        {
            InitialViewModel = newViewModel;
        }

        // Skipped when it is the same instance, so a view model that is still bound is not
        // disposed.
        if (oldPlaceholder is not null && oldPlaceholder != newViewModel)
        {
            oldPlaceholder.Dispose();
        }
    }

    /// <summary>
    /// Returning from a dialog keeps the scroll position; any other navigation scrolls back to the
    /// top.
    /// </summary>
    public void NavigatingTo(bool wasInDialog)
    {
        if (!wasInDialog)
        {
            ResetScrollToTop();
        }
    }

    private void ResetScrollToTop()
    {
        ApplyScrollReset();

        // UniformGridLayout lays items out asynchronously, so an immediate reset can
        // be overridden once the repeater finishes measuring. Reapply on next dispatch.
        RepeaterScrollViewer.DispatcherQueue.TryEnqueue(() => ApplyScrollReset());
    }

    private void ApplyScrollReset()
    {
        RepeaterScrollViewer.ChangeView(null, 0, null, disableAnimation: true);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // Requests keyboard focus on the back button on every arrange pass, without awaiting the
        // result.
        FocusManager.TryFocusAsync(Footer.BackButton, FocusState.Keyboard);

        return base.ArrangeOverride(finalSize);
    }

    /// <summary>
    /// A new list is built on each access: the back button first, then the list container.
    /// </summary>
    public IEnumerable<DependencyObject> FocusableItems => new List<DependencyObject>() { Footer.BackButton, ListContainer };

    public void SetFocus(DependencyObject item)
    {
        if (item is UIElement uiElement)
        {
            // Scroll into view only — no focus stealing from the menu.
            uiElement.StartBringIntoView(new Microsoft.UI.Xaml.BringIntoViewOptions
            {
                AnimationDesired = false
            });
        }
    }

    void Card_Tapped(object sender, RoutedEventArgs e)
    {
        if (sender is Card card)
        {
            this.log.LogTrace("Tap on card {CardHeader}", card.HeaderContent);
        }

        if (sender is DependencyObject dependencyObject)
        {
            menuFocusManager.FocusItemTapped(dependencyObject);
        }
    }

    void Card_RightTapped(object sender, RightTappedRoutedEventArgs e)
    {
        if (sender is DependencyObject dependencyObject)
        {
            menuFocusManager.FocusItemHeld(dependencyObject);
        }
    }

    void Card_Holding(object sender, HoldingRoutedEventArgs e)
    {
        // Handles only the Started state, so a single hold calls FocusItemHeld once rather than
        // again when it completes.
        if (e.HoldingState == Microsoft.UI.Input.HoldingState.Started)
        {
            if (sender is DependencyObject dependencyObject)
            {
                menuFocusManager.FocusItemHeld(dependencyObject);
            }
        }
    }
}
