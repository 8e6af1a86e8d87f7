/*
 * Runs a PIN-entry dialog that passes rotary turns, selector presses and keyboard keys to an
 * InputPinViewModel and shows its state. When such a view model becomes the DataContext, the page
 * listens to its property changes. A digit-position change moves a black border among four digit
 * panels, and the error flag paints the input grid red or transparent. Enabling the primary button
 * moves focus to it. Clicking that button with an invalid PIN keeps the dialog open, and a long
 * selector press closes it.
 */
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class InputPinPage : ContentDialog, IRotaryHandler, IItemSelector
    {
        private readonly IMenuFocusManager menuFocusManager;

        public InputPinPage()
        {
            InitializeComponent();

            menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
            // The page registers itself with the shared focus manager, which KeyDown also uses to
            // map keys.
            menuFocusManager.SetCurrentPage(this);

            DataContextChanged += (s, e) =>
            {
                // Only an InputPinViewModel is hooked, and any other DataContext is ignored.
                if (e.NewValue is ViewModels.InputPinViewModel viewModel)
                {
                    viewModel.PropertyChanged += (d, f) =>
                    {
                        if (f.PropertyName == "CurrentDigitPos")
                        {
                            ShowCurrentDigit();
                        }
                        else if (f.PropertyName == "IsInError")
                        {
                            InputGrid.Background = ViewModel.IsInError ? new SolidColorBrush(Windows.UI.Color.FromArgb(255, 255, 0, 0)) : new SolidColorBrush(Windows.UI.Color.FromArgb(0, 0, 0, 0));
                        }
                        else if (f.PropertyName == "IsPrimaryButtonEnabled")
                        {
                            if (ViewModel?.IsPrimaryButtonEnabled ?? false)
                            {
                                FocusPrimaryButton();
                            }
                        }
                    };
                    // The borders are drawn once up front, because no CurrentDigitPos change has
                    // fired yet for a new view model.
                    ShowCurrentDigit();
                }
            };
        }

        /// <summary>
        /// This is null when the DataContext is not an InputPinViewModel, and the handlers below
        /// dereference it with ! on the assumption that one is set.
        /// </summary>
        public ViewModels.InputPinViewModel? ViewModel => DataContext as ViewModels.InputPinViewModel;

        public void TurnCCW()
        {
            ViewModel!.TurnCCW();
        }

        public void TurnCW()
        {
            ViewModel!.TurnCW();
        }

        /// <summary>
        /// Exactly one panel gets the opaque black border, so a position outside 1 to 4, such as 0,
        /// leaves all four transparent.
        /// </summary>
        private void ShowCurrentDigit()
        {
            var notselectedBrush = new SolidColorBrush(Windows.UI.Color.FromArgb(0, 0, 0, 0));
            var selectedBrush = new SolidColorBrush(Windows.UI.Color.FromArgb(255, 0, 0, 0));
            var digit = ViewModel!.CurrentDigitPos;
            Digit1Panel.BorderBrush = digit == 1 ? selectedBrush : notselectedBrush;
            Digit2Panel.BorderBrush = digit == 2 ? selectedBrush : notselectedBrush;
            Digit3Panel.BorderBrush = digit == 3 ? selectedBrush : notselectedBrush;
            Digit4Panel.BorderBrush = digit == 4 ? selectedBrush : notselectedBrush;
        }

        private void ContentDialog_PrimaryButtonClick(Microsoft.UI.Xaml.Controls.ContentDialog sender, Microsoft.UI.Xaml.Controls.ContentDialogButtonClickEventArgs args)
        {
            // If the validation fails, the dialog won't close
            if (!ViewModel!.IsValid(out _))
            {
                args.Cancel = true;
                // With Cancel set, the dialog stays open while the test command runs on the
                // current input.
                ViewModel!.TestPinCommand.Execute(null);
            }
        }

        public Task SelectorPressedShort(DependencyObject focusItem)
        {
            // A short press does nothing here.
            return Task.CompletedTask;
        }

        public Task SelectorPressedLong(DependencyObject focusItem)
        {
            Hide();
            return Task.CompletedTask;
        }

        private void ContentDialog_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (this.HandleEnterKey(e))
            {
                return;
            }
            // Enter is handled first, and other keys go to the focus manager with add-digit and
            // delete callbacks and the allowed digit characters.
            menuFocusManager.GetKeyboardAction(e.Key, x => ViewModel!.AddDigit(x), ViewModel!.DeleteDigit, "0123456789");
        }

        private void FocusPrimaryButton()
        {
            // Building the template first lets GetTemplateChild find PrimaryButton, and focus
            // moves only if the button is enabled.
            ApplyTemplate(); // make sure the button is created
            if (GetTemplateChild("PrimaryButton") is Microsoft.UI.Xaml.Controls.Button button && button.IsEnabled)
            {
                button.Focus(FocusState.Programmatic);
            }
        }
    }
}
