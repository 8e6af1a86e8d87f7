/*
 * A dialog that takes text input through an on-screen keyboard and chooses which key layout to
 * show from the view model's keyboard type and the last character typed. When a view model is
 * assigned as DataContext, the page subscribes ViewModel_PropertyChanged to it and picks an
 * initial layout with EvaluateKeyboardLayout. When the dialog opens, it focuses the text box with
 * the caret at the end.
 */
using JalneTec.RalriTia.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views;

public sealed partial class InputTextPage : ContentDialog
{
    /// <summary>
    /// Null whenever DataContext is absent or is not an InputTextViewModel, so callers use
    /// null-conditional access.
    /// </summary>
    public JalneTec.RalriTia.ViewModels.InputTextViewModel ViewModel => this.DataContext as JalneTec.RalriTia.ViewModels.InputTextViewModel;

    /// <summary>
    /// The layout currently shown; the Normal and Propercase branches read it so they do not leave
    /// the Digits layout.
    /// </summary>
    InputTextPage.KeyboardLayouts keyboardLayout;
    readonly Microsoft.Extensions.Logging.ILogger log;

    string previousValue;

    public InputTextPage()
    {
        log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger<InputTextPage>();

        InitializeComponent();
        // Registers this dialog as the current page with the focus manager as soon as the controls
        // exist.
        App.Host.Services.GetRequiredService<IMenuFocusManager>().SetCurrentPage(this);

        DataContextChanged += (s, e) =>
        {
            if (e.NewValue is JalneTec.RalriTia.ViewModels.InputTextViewModel viewModel)
            {
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
                // Runs once per assigned view model so the first layout matches the starting
                // value.
                EvaluateKeyboardLayout(viewModel.KeyboardType, viewModel.Value);
            }
        };

        Opened += (s, e) =>
        {
            // Queued on the dispatcher so focus and caret placement run after the Opened handler
            // returns, not inside it.
            this.DispatcherQueue.TryEnqueue(() =>
            {
                this.InputTextBox.Focus(FocusState.Programmatic);
                // Puts the caret after the last character; a null Text gives position 0.
                this.InputTextBox.SelectionStart = InputTextBox.Text?.Length ?? 0;
                this.InputTextBox.SelectionLength = 0;
            });
        };
    }

    void EvaluateKeyboardLayout(JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes keyboardType, string value)
    {
        // A space stands in for an empty value, so an empty field is treated like the start of a
        // new word.
        var last = ' ';
        if (!string.IsNullOrEmpty(value))
        {
            last = value[value.Length - 1];
        }
        switch (keyboardType)
        {
            case JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.HostEntry:
                SetKeyboardLayout(KeyboardLayouts.HostEntry);
                NormalLayout.Visibility = Visibility.Collapsed;
                HostEntryLayout.Visibility = Visibility.Visible;
                break;
            case JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.IpAddress:
                SetKeyboardLayout(KeyboardLayouts.IpAddress);
                IpAddressPeriodButton.Visibility = Visibility.Visible;
                NormalLayout.Visibility = Visibility.Collapsed;
                IpAddressLayout.Visibility = Visibility.Visible;
                break;
            case JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.IpAddressList:
                SetKeyboardLayout(KeyboardLayouts.IpAddress);
                IpAddressPeriodButton.Visibility = Visibility.Visible;
                IpAddressCommaButton.Visibility = Visibility.Visible;
                NormalLayout.Visibility = Visibility.Collapsed;
                IpAddressLayout.Visibility = Visibility.Visible;
                break;
            case JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.Integer:
                // Integer input reuses the IP address keypad with the period hidden, leaving only
                // digits.
                SetKeyboardLayout(KeyboardLayouts.IpAddress);
                IpAddressPeriodButton.Visibility = Visibility.Collapsed;
                NormalLayout.Visibility = Visibility.Collapsed;
                IpAddressLayout.Visibility = Visibility.Visible;
                break;
            default:
                // Keyboard types not named in either switch leave the layout unchanged.
                switch (keyboardType)
                {
                    case JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.Normal:
                        // While the Digits layout is showing, typing does not switch it back to
                        // letters.
                        if (keyboardLayout != KeyboardLayouts.Digits)
                        {
                            // StartLowercase applies only while the value is empty; a null
                            // ViewModel counts as no modifier.
                            if ((ViewModel?.KeyboardModifiers.HasFlag(JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.StartLowercase) ?? false) && (string.IsNullOrEmpty(value)))
                            {
                                SetKeyboardLayout(KeyboardLayouts.LowerCase);
                            }
                            else
                            {
                                // && binds tighter than ||, so after "Hi " the space gives
                                // UpperCase, after "HI" the 'I' keeps caps on, and after "don'" or
                                // "hi" the result is LowerCase.
                                SetKeyboardLayout(char.IsUpper(last) || !char.IsLetterOrDigit(last) && last != '\'' ? KeyboardLayouts.UpperCase : KeyboardLayouts.LowerCase);
                            }
                        }
                        break;
                    case JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.Uppercase:
                        SetKeyboardLayout(KeyboardLayouts.UpperCase);
                        // Both shift keys are disabled so the case cannot be toggled away from the
                        // forced layout.
                        ShiftButton1.IsEnabled = false;
                        ShiftButton2.IsEnabled = false;
                        break;
                    case JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.Propercase:
                        if (keyboardLayout != KeyboardLayouts.Digits)
                        {
                            if ((ViewModel?.KeyboardModifiers.HasFlag(JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.StartLowercase) ?? false) && (string.IsNullOrEmpty(value)))
                            {
                                SetKeyboardLayout(KeyboardLayouts.LowerCase);
                            }
                            else
                            {
                                // Capitalises each word: "john " ends in a space and gives
                                // UpperCase, while "JOHN" or "o'" gives LowerCase.
                                SetKeyboardLayout(char.IsLetterOrDigit(last) || last == '\'' ? KeyboardLayouts.LowerCase : KeyboardLayouts.UpperCase);
                            }
                        }
                        break;
                    case JalneTec.RalriTia.Models.InputTextModel.KeyboardTypes.Lowercase:
                        SetKeyboardLayout(KeyboardLayouts.LowerCase);
                        ShiftButton1.IsEnabled = false;
                        ShiftButton2.IsEnabled = false;
                        break;
                }
                break;
        }
    }
}
