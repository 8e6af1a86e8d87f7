/*
 * A WinUI page exposing its footer's back button as the only focusable item and, on a focus
 * request, scrolling the element into view without animation.
 */
namespace JalneTec.RalriTia.Views;

using System.Collections.Generic;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Shapes;
using Windows.UI.Text;
using Microsoft.UI.Xaml.Controls;
using JalneTec.RalriTia.Services;

public sealed partial class AssociateAppliancePage : global::Microsoft.UI.Xaml.Controls.Page, IFocusableItemsProvider, ICanSetFocus
{
    /// <summary>
    /// Null whenever DataContext is unset or holds another type.
    /// </summary>
    public global::JalneTec.RalriTia.ViewModels.AssociateApplianceViewModel ViewModel => DataContext as global::JalneTec.RalriTia.ViewModels.AssociateApplianceViewModel;

    public AssociateAppliancePage()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// A new list is built on each read.
    /// </summary>
    public IEnumerable<DependencyObject> FocusableItems => new List<DependencyObject>() { Footer.BackButton };
    /// <summary>
    /// Only scrolls into view; it does not move keyboard focus, and non-UIElement items are
    /// ignored.
    /// </summary>
    public void SetFocus(DependencyObject item) => (item as UIElement)?.StartBringIntoView(new Microsoft.UI.Xaml.BringIntoViewOptions { AnimationDesired = false });
}
