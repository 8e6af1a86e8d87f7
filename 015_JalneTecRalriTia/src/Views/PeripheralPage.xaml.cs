/*
 * A page that exposes its footer back button and list container as focusable items, and scrolls a
 * requested item into view.
 */
using JalneTec.BusinessObject;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Services.PageProviders;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using Uno.Extensions;
using Windows.Foundation;

namespace JalneTec.RalriTia.Views;

public sealed partial class PeripheralPage : Microsoft.UI.Xaml.Controls.Page, IFocusableItemsProvider, ICanSetFocus {
    public PeripheralPage()
    {
        this.InitializeComponent();
        // This runs after InitializeComponent, which is what assigns the named element
        // RepeaterScrollViewer.
        UnoHost.Extensions.ScrollbarTweak.Tweak(this, RepeaterScrollViewer);
    }

    public IEnumerable<DependencyObject> FocusableItems => [ Footer.BackButton, ListContainer, ];
    /// <summary>
    /// Items that are not UIElements are ignored. A ratio of 0.5 centres the item vertically, with
    /// no animation.
    /// </summary>
    public void SetFocus(DependencyObject item) => (item as UIElement)?.StartBringIntoView(new BringIntoViewOptions { AnimationDesired = false, VerticalAlignmentRatio = 0.5 });
}
