/*
 * Code-behind for a page listing release items: it gets the shared menu focus manager from the app
 * host, stops the loading ring once the view model reports its release list, and gives the focus
 * manager the back button and list to move between.
 */
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views;

public sealed partial class UpdatePage : Page, IFocusableItemsProvider, ICanSetFocus
{
    private readonly IMenuFocusManager menuFocusManager;

    public UpdatePage()
    {
        this.InitializeComponent();
        menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();

        // Only an UpdateViewModel data context is hooked, and any ReleaseItems change, empty or
        // not, turns the ring off for good.
        DataContextChanged += (s, e) =>
        {
            if (e.NewValue is UpdateViewModel viewModel)
            {
                viewModel.PropertyChanged += (d, f) =>
                {
                    if (f.PropertyName == nameof(UpdateViewModel.ReleaseItems))
                        LoadingRing.IsActive = false;
                };
            }
        };
    }

    public IEnumerable<DependencyObject> FocusableItems
    {
        get =>
        [
            Footer.BackButton,
            ListContainer,
        ];
    }

    /// <summary>
    /// Scrolls without animation; a null or non-UIElement item does nothing.
    /// </summary>
    public void SetFocus(DependencyObject? item)
    {
        (item as UIElement)?.StartBringIntoView(new BringIntoViewOptions { AnimationDesired = false });
    }

    private void ListView_Clicked(object sender, ItemClickEventArgs e)
    {
        // A click whose item has no realized container is ignored.
        if (ListContainer.ContainerFromItem(e.ClickedItem) is DependencyObject container)
        {
            // Set the focus on the clicked item
            menuFocusManager.FocusItemTapped(container);
        }
    }

    public UpdateViewModel? ViewModel => DataContext as UpdateViewModel;
}
