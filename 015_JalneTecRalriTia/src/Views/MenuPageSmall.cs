/*
 * Code-behind for the compact menu page. It scrolls the menu list back to the top when a different
 * view model is bound or when the page is navigated to other than from a dialog. It exposes the
 * back button and the list as focus targets, and it brings a focused element into view. Taps,
 * right-taps and holds on cards are routed to the shared menu focus manager through the list item
 * that holds the card.
 */
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UnoHost;
using JalneTec.RalriTia.UnoHost.Extensions;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System.Collections.Generic;
using System.Threading.Tasks;
using Uno.Extensions.Navigation;
using Uno.Toolkit.UI;

namespace JalneTec.RalriTia.Views;

public sealed partial class MenuPageSmall : Page, IFocusableItemsProvider, ICanSetFocus, INotifyOfNavigatingTo, IForceBindingsUpdate
{
    private readonly ILogger log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger<MenuPageSmall>();
    private readonly IMenuFocusManager menuFocusManager;
    public MenuSmallViewModel ViewModel => DataContext as MenuSmallViewModel;
    /// <summary>
    /// The last view model that caused a scroll reset, so a repeated DataContext change to the same
    /// instance keeps the scroll position.
    /// </summary>
    private MenuSmallViewModel? boundViewModel;
    public MenuPageSmall()
    {
        this.InitializeComponent();
        InstantExpander.Attach(TopExpander);
        menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
        DataContextChanged += (_, e) =>
        {
            if (e.NewValue is MenuSmallViewModel vm && vm != boundViewModel)
            {
                boundViewModel = vm;
                ResetScrollToTop();
            }
        };
        ScrollbarTweak.Tweak(this, ListContainer);
    }

    public void NavigatingTo(bool wasInDialog)
    {
        // Coming back from a dialog keeps the current scroll position.
        if (!wasInDialog)
        {
            ResetScrollToTop();
        }
    }

    // Reset to the top of the menu, and again in a dispatcher pass for when the list
    // is laid out later.
    private void ResetScrollToTop()
    {
        ApplyScrollReset();
        ListContainer.DispatcherQueue.TryEnqueue(ApplyScrollReset);
    }

    private void ApplyScrollReset()
    {
        // Scrolls vertically to offset 0 without animation. Nothing happens if the list has no
        // ScrollViewer yet.
        ListContainer.FindChild<ScrollViewer>()?.ChangeView(null, 0, null, true);
    }

    /// <summary>
    /// The back button comes first and the list second.
    /// </summary>
    public IEnumerable<DependencyObject> FocusableItems =>
    [
        Footer.BackButton,
        ListContainer,
    ];

    public void SetFocus(DependencyObject item)
    {
        // Items that are not UIElements are ignored.
        if (item is UIElement element)
            element.StartBringIntoView(new BringIntoViewOptions { AnimationDesired = false });
    }

    private void Card_Tapped(object sender, RoutedEventArgs e)
    {
        if (sender is Card card)
            log.LogTrace("Tap on card {CardHeader}", card.HeaderContent);
        // Cards outside a ListViewItem are not passed to the focus manager.
        var listViewItem = (sender as DependencyObject).FindParent<ListViewItem>();
        if (listViewItem != null)
        {
            menuFocusManager.FocusItemTapped(listViewItem);
        }
    }

    /// <summary>
    /// A right-tap is treated the same as a hold.
    /// </summary>
    private void Card_RightTapped(object sender, Microsoft.UI.Xaml.Input.RightTappedRoutedEventArgs e)
    {
        var listViewItem = (sender as DependencyObject).FindParent<ListViewItem>();
        if (listViewItem != null)
        {
            menuFocusManager.FocusItemHeld(listViewItem);
        }
    }
    private void Card_Holding(object sender, HoldingRoutedEventArgs e)
    {
        // Holding also fires for the completed and canceled states. Acting only on Started gives
        // one call per hold.
        if (e.HoldingState == HoldingState.Started)
        {
            var listViewItem = (sender as DependencyObject).FindParent<ListViewItem>();
            if (listViewItem != null)
            {
                menuFocusManager.FocusItemHeld(listViewItem);
            }
        }
    }

    ValueTask IForceBindingsUpdate.ForceBindingsUpdateAsync()
    {
        // Re-evaluates the page's compiled x:Bind bindings.
        Bindings?.Update();
        return ValueTask.CompletedTask;
    }
}
