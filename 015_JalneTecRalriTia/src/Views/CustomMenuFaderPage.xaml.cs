/*
 * Page whose view model comes from its data context and which, as a focusable-items provider,
 * reports no items.
 */
namespace JalneTec.RalriTia.Views
{
    public sealed partial class CustomMenuFaderPage : global::Microsoft.UI.Xaml.Controls.Page, JalneTec.RalriTia.Services.IFocusableItemsProvider
    {
        /// <summary>
        /// Null when DataContext is unset or another type, due to the as cast.
        /// </summary>
        public JalneTec.RalriTia.ViewModels.CustomMenuFaderViewModel ViewModel => DataContext as JalneTec.RalriTia.ViewModels.CustomMenuFaderViewModel;

        public CustomMenuFaderPage()
        {
            this.InitializeComponent();
        }
        public global::System.Collections.Generic.IEnumerable<global::Microsoft.UI.Xaml.DependencyObject> FocusableItems
        {
            // Returns a fresh empty list on each get, so callers find nothing to focus.
            get => new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.DependencyObject>();
        }
    }
}
