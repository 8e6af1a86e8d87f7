/*
 * Shows the about page list. Tapping an entry or clicking its link runs that entry's own action.
 * For focus handling, the page offers the footer back button and the list, and it scrolls a
 * focused element to the vertical middle.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using Windows.UI.Popups;
using JalneTec.RalriTia.Services;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Views;

public sealed partial class AboutPage : Page, IFocusableItemsProvider, ICanSetFocus
{
    public AboutPage()
    {
        this.InitializeComponent();
        // This runs after InitializeComponent because RepeaterScrollViewer, a named element, is
        // only set once the markup has loaded.
        JalneTec.RalriTia.UnoHost.Extensions.ScrollbarTweak.Tweak(this, RepeaterScrollViewer);
    }

    /// <summary>
    /// The back button comes first here, then the list.
    /// </summary>
    public IEnumerable<DependencyObject> FocusableItems =>
        [
            Footer.BackButton,
            ListContainer 
        ];

    public void SetFocus(DependencyObject item)
    {
        // Items that are not UIElements are ignored. A ratio of 0.5 centres the item vertically,
        // with no animation.
        if (item is UIElement uiElement)
            uiElement.StartBringIntoView(new BringIntoViewOptions
            {
                AnimationDesired = false,
                VerticalAlignmentRatio = 0.5
            });
    }
    private void AboutItem_Tapped(object sender, TappedRoutedEventArgs e)
    {
        // Nothing happens if the DataContext is not an AboutItem or has no TappedAction.
        if (sender is FrameworkElement fe && fe.DataContext is { } context)
            if (context is JalneTec.RalriTia.Models.AboutItem item)
                item.TappedAction?.Invoke();
    }
    /// <summary>
    /// This handler dispatches the same way as AboutItem_Tapped.
    /// </summary>
    private void AboutLink_Click(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement fe && fe.DataContext is { } context)
            if (context is JalneTec.RalriTia.Models.AboutItem item)
                item.TappedAction?.Invoke();
    }
}
