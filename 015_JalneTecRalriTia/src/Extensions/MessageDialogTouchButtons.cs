using System.Diagnostics.CodeAnalysis;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace JalneTec.RalriTia.Extensions;

/// <summary>
/// Replaces a <see cref="ContentDialog"/>'s default-button emphasis with focus: the dialog's
/// <see cref="ContentDialog.DefaultButton"/> is remembered and cleared, and when the dialog opens
/// the remembered button gets programmatic focus.
/// </summary>
public static class MessageDialogTouchButtons
{
    /// <summary>Enables moving the dialog's default button onto focus.</summary>
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(MessageDialogTouchButtons), new PropertyMetadata(false, OnIsEnabledChanged));

    public static bool GetIsEnabled(DependencyObject obj) => (bool)obj.GetValue(IsEnabledProperty);
    public static void SetIsEnabled(DependencyObject obj, bool value) => obj.SetValue(IsEnabledProperty, value);

    // The dialog's default button, kept here while the dialog's own DefaultButton is cleared;
    // it is focused when the dialog opens.
    private static readonly DependencyProperty FocusButtonProperty =
        DependencyProperty.RegisterAttached("FocusButton", typeof(ContentDialogButton), typeof(MessageDialogTouchButtons), new PropertyMetadata(ContentDialogButton.None));

    /// <summary>
    /// Acts only when a ContentDialog gets true. Setting false does nothing here.
    /// </summary>
    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ContentDialog dialog || e.NewValue is not true)
            return;

        dialog.RegisterPropertyChangedCallback(ContentDialog.DefaultButtonProperty, OnDefaultButtonChanged);
        dialog.Opened += OnOpened;
        // Runs once now so that a DefaultButton set before this property is moved too.
        OnDefaultButtonChanged(dialog, ContentDialog.DefaultButtonProperty);
    }

    private static void OnDefaultButtonChanged(DependencyObject sender, DependencyProperty dp)
    {
        var dialog = (ContentDialog)sender;
        // None is ignored, so the callback raised by the reset below does not wipe the remembered
        // button.
        if (dialog.DefaultButton == ContentDialogButton.None)
            return;

        sender.SetValue(FocusButtonProperty, dialog.DefaultButton);
        // Clearing it removes the default-button emphasis. It also raises this callback again, and
        // the None check above stops that.
        dialog.DefaultButton = ContentDialogButton.None;
    }

    private static void OnOpened(ContentDialog sender, ContentDialogOpenedEventArgs args)
    {
        // Maps to the template part names of the three dialog buttons. None, or nothing
        // remembered, means no focus change.
        string? name = (ContentDialogButton)sender.GetValue(FocusButtonProperty) switch { ContentDialogButton.Primary => "PrimaryButton", ContentDialogButton.Secondary => "SecondaryButton", ContentDialogButton.Close => "CloseButton", _ => null };
        if (name is not null && UiControlHelper.FindChild<Button>(sender, name) is { } b)
            b.Focus(FocusState.Programmatic);
    }
}
