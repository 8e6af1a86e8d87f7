/*
 * Dialog that registers itself with the app's menu focus manager when constructed and runs its
 * view model's unlock command when the icon is tapped.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views
{
	public sealed partial class LockPage : ContentDialog
	{
		/// <summary>
		/// Yields null when DataContext is unset or holds another type.
		/// </summary>
		public global::JalneTec.RalriTia.ViewModels.LockViewModel ViewModel => DataContext as global::JalneTec.RalriTia.ViewModels.LockViewModel;

		public LockPage()
		{
			this.InitializeComponent();

			(App.Host.Services.GetRequiredService<global::JalneTec.RalriTia.Services.IMenuFocusManager>()).SetCurrentPage(this);
		}

		private void FontIcon_Tapped(object sender, Microsoft.UI.Xaml.Input.TappedRoutedEventArgs e)
		{
			// Passes a null command parameter.
			ViewModel.UnlockCommand.Execute(null);
		}
	}
}
