/*
 * Builds the contents of an OK/Cancel text-entry dialog in code: a text box plus a row of
 * on-screen letter keys, a delete key and a second letter row. Each control takes its data and
 * commands by binding against the dialog's DataContext, which must expose Value, MaxLength,
 * AlphaCommand, DeleteCommand and ClearCommand. The text binding is Explicit, so typed text
 * reaches Value only when UpdateSource is called on that binding.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Shapes;
using JalneTec.RalriTia.Controls;
using JalneTec.RalriTia.Receivers;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class InputTextPage : ContentDialog
    {
        private void BuildLayout()
        {
            PrimaryButtonText = "OK";
            SecondaryButtonText = "Cancel";
            Width = 900d;

            // MaxLength uses the default one-way binding, so the source caps how many characters
            // can be typed.
            InputTextBox = new TextBox();
            InputTextBox.SetBinding(
                TextBox.TextProperty,
                new Binding() { Path = new PropertyPath("Value"), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit });
            InputTextBox.SetBinding(
                TextBox.MaxLengthProperty,
                new Binding() { Path = new PropertyPath("MaxLength") });

            // Keys are created in on-screen order; each letter key gets an identical binding and
            // style from CreateAlphaButton, and nothing here sets a key's label or parameter.
            ButtonQ = CreateAlphaButton();
            ButtonW = CreateAlphaButton();
            ButtonE = CreateAlphaButton();
            ButtonR = CreateAlphaButton();
            ButtonT = CreateAlphaButton();
            ButtonY = CreateAlphaButton();
            ButtonU = CreateAlphaButton();
            ButtonI = CreateAlphaButton();
            ButtonO = CreateAlphaButton();
            ButtonP = CreateAlphaButton();

            // One key carries two actions: Command runs DeleteCommand and SecondaryCommand runs
            // ClearCommand.
            _deleteButton = new ButtonSecondary();
            _deleteButton.SetBinding(
                ButtonBase.CommandProperty,
                new Binding() { Path = new PropertyPath("DeleteCommand") });
            _deleteButton.Style = (Style)Application.Current.Resources["TouchButtonAlpha"];
            _deleteButton.SetBinding(
                ButtonSecondary.SecondaryCommandProperty,
                new Binding() { Path = new PropertyPath("ClearCommand") });

            ButtonA = CreateAlphaButton();
            ButtonS = CreateAlphaButton();
            ButtonD = CreateAlphaButton();
            ButtonF = CreateAlphaButton();
            ButtonG = CreateAlphaButton();
            ButtonH = CreateAlphaButton();
            ButtonJ = CreateAlphaButton();
            ButtonK = CreateAlphaButton();
        }

        /// <summary>
        /// Shared factory so every letter key binds AlphaCommand and uses the TouchButtonAlpha
        /// style.
        /// </summary>
        private static Button CreateAlphaButton()
        {
            var button = new Button();
            button.SetBinding(
                ButtonBase.CommandProperty,
                new Binding() { Path = new PropertyPath("AlphaCommand") });
            button.Style = (Style)Application.Current.Resources["TouchButtonAlpha"];
            return button;
        }
    }
}
