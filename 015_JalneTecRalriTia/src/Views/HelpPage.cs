/*
 * Page that reports its footer back button and two page buttons, in that order, as its focusable
 * items.
 */
namespace JalneTec.RalriTia.Views
{
    /// <summary>
    /// Help
    /// </summary>
    public sealed partial class HelpPage : global::Microsoft.UI.Xaml.Controls.Page, global::JalneTec.RalriTia.Services.IFocusableItemsProvider
    {
        /// <summary>
        /// HelpPage()
        /// </summary>
        public HelpPage()
        {
            // Assigns the named controls that FocusableItems reads.
            this.InitializeComponent();
        }

        /// <summary>
        /// Each read builds a new list, so callers never share one instance.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<global::Microsoft.UI.Xaml.DependencyObject> FocusableItems => new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.DependencyObject>()
        {
            this.Footer.BackButton,
            this.OpenWebUiButton,
            this.SupportUrlButton };
    }
}
