/*
 * Edits a decimal value in a dialog through keys, rotary turns and buttons, all acting on the
 * InputDecimalViewModel in DataContext. The constructor registers the page with the focus manager,
 * which is refreshed once the dialog opens. The primary button navigates back with the current
 * value, the secondary with null data.
 */
using System;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Uno.Extensions;
using Uno.Extensions.Navigation;
using Uno.Extensions.Navigation.UI;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class InputDecimalPage : ContentDialog, IRotaryHandler
    {
        private readonly IMenuFocusManager menuFocusManager;

        public InputDecimalViewModel ViewModel => DataContext as InputDecimalViewModel;

        public InputDecimalPage()
        {
            InitializeComponent();
            menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
            menuFocusManager.SetCurrentPage(this);
            Opened += (_, _) => menuFocusManager.UpdateCurrentPage();
            Closing += (s, e) =>
            {
                // Only a result other than None and Primary, such as Secondary, cancels the view
                // model.
                if (e.Result != ContentDialogResult.None && e.Result != ContentDialogResult.Primary)
                {
                    ViewModel.Cancel();
                }
            };
        }

        /// <summary>
        /// Counterclockwise lowers and clockwise raises the value, running the commands with no
        /// parameter.
        /// </summary>
        public void TurnCCW() => ViewModel.ValueDownCommand.Execute(null);
        public void TurnCW() => ViewModel.ValueUpCommand.Execute(null);

        private async void ContentDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            try
            {
                // Wrapping the value in Some passes it back even when it is null.
                await sender.Navigator().NavigateBackWithResultAsync(this, data: Option<double?>.Some(ViewModel.Value));
            }
            catch { }
        }
        private async void ContentDialog_SecondaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            try
            {
                await sender.Navigator().NavigateBackWithResultAsync(this, data: null);
            }
            catch { }
        }

        private void ContentDialog_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Enter is handled first and stops here, so it never reaches the digit mapping.
            if (this.HandleEnterKey(e)) return;
            // Only digits and the decimal point map to AddDigit.
            menuFocusManager.GetKeyboardAction(e.Key, x => ViewModel.AddDigit(x), ViewModel.DeleteDigit, "0123456789.");
        }
    }
}
