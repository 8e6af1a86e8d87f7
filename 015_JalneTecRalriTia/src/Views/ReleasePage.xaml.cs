/*
 * Shows a list page whose loading ring stops once the view model reports its items, and works with
 * a shared menu focus manager. The footer back button and the list are offered as focus targets,
 * list clicks are passed to the manager as the clicked item's container, and a focused element is
 * scrolled into view without animation.
 */
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using JalneTec.RalriTia.Services;

namespace JalneTec.RalriTia.Views;

public sealed partial class ReleasePage : Page, IFocusableItemsProvider, ICanSetFocus
{
    /// <summary>
    /// Null when the DataContext is not a ReleaseViewModel.
    /// </summary>
    public ViewModels.ReleaseViewModel ViewModel => DataContext as ViewModels.ReleaseViewModel;
    private readonly IMenuFocusManager menuFocusManager;

    public ReleasePage()
    {
        this.InitializeComponent();

        menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();

        // Hide loading indicator when data actually loads
        this.DataContextChanged += (s, e) =>
        {
            if (e.NewValue is ViewModels.ReleaseViewModel viewModel)
            {
                viewModel.PropertyChanged += (sender, args) =>
                {
                    // Only a change to ReleaseItems stops the ring; other property changes leave
                    // it running.
                    if (args.PropertyName == nameof(viewModel.ReleaseItems))
                    {
                        this.LoadingRing.IsActive = false;
                    }
                };
            }
        };
    }

    /// <summary>
    /// A new list is built on each read, with the back button first and the list second.
    /// </summary>
    public IEnumerable<DependencyObject> FocusableItems => new List<DependencyObject>() { 
        this.Footer.BackButton,
        this.ListContainer
        };

    private void ListView_Clicked(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
    {
        // ContainerFromItem gives null when the item has no container, and the click is then
        // ignored.
        var item = ListContainer.ContainerFromItem(e.ClickedItem);
        if (item != null)
        {
            this.menuFocusManager.FocusItemTapped(item);
        }
    }

    /// <summary>
    /// Only scrolls the element into view; it does not move keyboard focus, and objects that are
    /// not UIElements are ignored.
    /// </summary>
    public void SetFocus(DependencyObject item)
    {
        (item as UIElement)?.StartBringIntoView(new BringIntoViewOptions()
        {
            AnimationDesired = false
        });
    }
}
