/*
 * Handles the buttons of a dialog whose view model comes from DataContext: each records the user's
 * choice, the browser actions also open the view model's NagUrl, and the two dialog buttons then
 * navigate back.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class LicenseNagPage : ContentDialog
    {
        public LicenseNagPage()
        {
            InitializeComponent();
        }

        public JalneTec.RalriTia.ViewModels.LicenseNagViewModel ViewModel
        {
            // Yields null when DataContext is unset or of another type, which is why callers use
            // null-conditional access.
            get => DataContext as JalneTec.RalriTia.ViewModels.LicenseNagViewModel;
        }

        private async void PrimaryButton_Click(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            // Exceptions, such as a NagUrl the Uri constructor rejects, are caught here because
            // this async void handler has no caller to await it.
            try
            {
                ViewModel?.LogOpenInBrowserSelected();

                if (ViewModel?.NagUrl != null)
                {
                    await Windows.System.Launcher.LaunchUriAsync(new Uri(ViewModel.NagUrl));
                }

                // Navigation back happens even when NagUrl is null, and passes the dialog itself
                // as the result.
                await sender.Navigator().NavigateBackWithResultAsync(this);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the primary button, this only opens the URL and leaves the dialog open.
        /// </summary>
        private async void Shortlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel?.LogOpenInBrowserSelected();

                if (ViewModel?.NagUrl != null)
                {
                    await Windows.System.Launcher.LaunchUriAsync(new Uri(ViewModel.NagUrl));
                }
            }
            catch
            {
            }
        }

        private async void SecondaryButton_Click(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            try
            {
                ViewModel?.LogRemindMeLaterSelected();

                await sender.Navigator().NavigateBackWithResultAsync(this);
            }
            catch
            {
            }
        }
    }
}
