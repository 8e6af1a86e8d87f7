using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Views;

/// <summary>
///  A page that displays configuration issues.
/// </summary>
public sealed partial class ConfigIssuePage : Page, IFocusableItemsProvider, ICanSetFocus, IForceBindingsUpdate
{
    private readonly IMenuFocusManager menuFocusManager;
    public ConfigIssueViewModel? ViewModel => DataContext as ConfigIssueViewModel;

    public ConfigIssuePage()
    {
        InitializeComponent();

        menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
    }

    /// <summary>
    /// Returns a list of focusable items in this page.
    /// </summary>
    public IEnumerable<DependencyObject> FocusableItems
    {
        get
        {
            // Order follows the on-screen layout, back button first, and a new list is built on
            // each read.
            return new List<DependencyObject>
            {
                Footer.BackButton,
                ListContainer,
                OpenWebUiDetailsButton
            };
        }
    }

    /// <summary>
    /// Sets the logical focus to the given item.
    /// </summary>
    /// <param name="item">The item to set the focus on.</param>
    public void SetFocus(DependencyObject item)
    {
        if (item is UIElement element)
        {
            // Only scrolls the element into view without animation; no keyboard focus is moved
            // here.
            element.StartBringIntoView(new BringIntoViewOptions { AnimationDesired = false });
        }
    }

    private void ListView_Clicked(object sender, ItemClickEventArgs e)
    {
        // Hands the focus manager the generated ListViewItem rather than the data item; a null
        // container is skipped.
        var container = ListContainer.ContainerFromItem(e.ClickedItem);

        if (container != null)
        {
            menuFocusManager.FocusItemTapped(container);
        }
    }

    /// <summary>
    /// Explicit interface implementation: reachable only through an IForceBindingsUpdate reference.
    /// Re-evaluates the page's x:Bind bindings such as SubTitleVisibility; the {Binding} ones react
    /// to DataContext on their own.
    /// </summary>
    ValueTask IForceBindingsUpdate.ForceBindingsUpdateAsync()
    {
        Bindings?.Update();

        return ValueTask.CompletedTask;
    }

}
