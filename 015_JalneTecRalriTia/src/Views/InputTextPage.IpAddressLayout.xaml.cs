/*
 * Builds part of a text-input dialog in code rather than markup. Each initializer binds a
 * control's command to a property path on its data context, applies a style from the application
 * resources, or stores the control in a field. The IP address panel is placed in grid row 1. The
 * dialog is wired to its button-click and key-down handlers, and its title and primary-button
 * state are bound to the data context.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using CommunityToolkit.Mvvm.Input;
using JalneTec.BusinessObject.CoreObjects;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using JalneTec.RalriTia.UnoHost;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using JalneTec.BusinessObject.CoreObjects.Semaphores;
using JalneTec.RalriTia.Behaviors.Attached;
using JalneTec.RalriTia.Controls;
using Microsoft.UI.Xaml.Automation.Peers;

namespace JalneTec.RalriTia.Views;

public sealed partial class InputTextPage : ContentDialog
{
    /// <summary>
    /// Unknown is declared first, so it is the default value of any unassigned KeyboardLayouts.
    /// </summary>
    public enum KeyboardLayouts
    {
        Unknown,
        UpperCase,
        LowerCase,
        Digits,
        HostEntry,
        IpAddress

    }

    private void InitializeIpAddressCommaButton(Button button)
    {
        IpAddressCommaButton = button;
        // The comma key reuses AlphaCommand instead of having a command of its own.
        button.SetBinding(ButtonBase.CommandProperty, new Binding { Path = new PropertyPath("AlphaCommand") });
        button.Style = (Style)Application.Current.Resources["TouchButtonAlphaLarge"];
    }

    private void InitializeDeleteButton(ButtonSecondary button)
    {
        button.SetBinding(ButtonBase.CommandProperty, new Binding { Path = new PropertyPath("DeleteCommand") });
        button.Style = (Style)Application.Current.Resources["TouchButtonAlphaLarge"];
        // One ButtonSecondary carries two bindings: DeleteCommand as its ordinary command and
        // ClearCommand as its secondary command.
        button.SetBinding(ButtonSecondary.SecondaryCommandProperty, new Binding { Path = new PropertyPath("ClearCommand") });
    }

    private void InitializeIpAddressLayout(StackPanel panel)
    {
        IpAddressLayout = panel;
        // Row 1 is the second row, since rows count from zero.
        Grid.SetRow(panel, 1);
    }

    private void InitializeDialog(ContentDialog dialog)
    {
        // Each call adds another subscription, so this should run once per dialog to keep handlers
        // from firing twice.
        dialog.PrimaryButtonClick += ContentDialog_PrimaryButtonClick;
        dialog.SecondaryButtonClick += ContentDialog_SecondaryButtonClick;
        dialog.PrimaryButtonStyle = (Style)Application.Current.Resources["DialogButtonStyle"];
        dialog.SecondaryButtonStyle = (Style)Application.Current.Resources["DialogButtonStyle"];
        dialog.SetBinding(ContentDialog.TitleProperty, new Binding { Path = new PropertyPath("Title") });
        // The data context can disable the primary button through IsPrimaryButtonEnabled.
        dialog.SetBinding(ContentDialog.IsPrimaryButtonEnabledProperty, new Binding { Path = new PropertyPath("IsPrimaryButtonEnabled") });
        dialog.KeyDown += ContentDialog_KeyDown;
    }
}
