/*
 * Page whose markup loads at construction and which offers only its footer's back button as a
 * focusable item.
 */
namespace JalneTec.RalriTia.Views
{
	public sealed partial class ImagePage : Microsoft.UI.Xaml.Controls.Page, JalneTec.RalriTia.Services.IFocusableItemsProvider
	{
		public ImagePage()
		{
			this.InitializeComponent();
		}

		public global::System.Collections.Generic.IEnumerable<Microsoft.UI.Xaml.DependencyObject> FocusableItems
		{
			get
			{
				// Each read builds a new list, so callers never share one stored collection.
				return new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.DependencyObject> { Footer.BackButton };
			}
		}
	}
}
