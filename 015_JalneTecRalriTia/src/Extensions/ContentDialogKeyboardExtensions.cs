using System.Diagnostics.CodeAnalysis;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Serilog;
using Windows.System;

namespace JalneTec.RalriTia.Extensions;

/// <summary>Keyboard helpers for <see cref="ContentDialog"/>.</summary>
public static class ContentDialogKeyboardExtensions
{
    /// <summary>
    /// Handles Enter by invoking the dialog's primary button, if it is enabled, through its
    /// automation <c>Invoke</c> pattern.
    /// </summary>
    public static bool HandleEnterKey(this ContentDialog dialog, KeyRoutedEventArgs e)
    {
        if (e.Key != VirtualKey.Enter)
            return false;

        // Makes sure the template parts exist before the lookup by name, in case Enter arrives
        // before the template was built.
        dialog.ApplyTemplate();
        var button = UiControlHelper.FindChild<Button>(dialog, "PrimaryButton");
        if (button is { IsEnabled: true } &&
            FrameworkElementAutomationPeer.CreatePeerForElement(button) is IInvokeProvider provider)
            provider.Invoke();

        // Enter is consumed even when the button is missing or disabled.
        e.Handled = true;
        return true;
    }
}
