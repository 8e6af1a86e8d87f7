/*
 * Shows a list of input options in a dialog and turns gamepad, keyboard or tap input into a
 * choice. The constructor registers the page with the shared menu focus manager, which then
 * queries it for focusable items, the default focus item and selector presses. A short selector
 * press or Enter runs the view model's ChooseItemCommand with the InputOption stored in the
 * focused element's Tag. A long press hides the dialog without a choice, and the primary button
 * navigates back with the dialog as the result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Infrastructure.Services;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Uno.Extensions.Navigation;
using Uno.UI.Xaml;
using Uno.WinRT;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.System;

namespace JalneTec.RalriTia.Views;
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Generated event handlers always have two parameters.")]
public sealed partial class InputChoicePage : ContentDialog, IItemSelector, IFocusableItemsProvider, IProvidesDefaultFocusItem, ICanSetFocus
{
    public InputChoicePage()
    {
        InitializeComponent();
        // Resolves the focus manager from App.Host and registers this page, so App.Host must
        // already be built when the dialog is constructed.
        menuFocusManager = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<JalneTec.RalriTia.Services.IMenuFocusManager>(App.Host.Services);
        menuFocusManager.SetCurrentPage(this);
    }
    private readonly IMenuFocusManager menuFocusManager;
    public InputChoiceViewModel ViewModel
        => DataContext as InputChoiceViewModel;
    public void SetFocus(DependencyObject item)
    {
        // Scroll when a gamepad/keyboard focus move leaves the button off-screen.
        if (item is UIElement element)
        {
            // The 0.5 ratio centres the element vertically, and animation is off so the scroll
            // keeps pace with repeated focus moves.
            element.StartBringIntoView(new BringIntoViewOptions
            {
                AnimationDesired = false,
                VerticalAlignmentRatio = 0.5,
            });
        }
    }
    /// <summary>
    /// Focus order is the option list first, then the Cancel button. If no tab-stop button with
    /// non-empty content is named PrimaryButton, the second entry is null.
    /// </summary>
    public IEnumerable<DependencyObject> FocusableItems =>
    [
        ListContainer,
        // Cancel (the dialog's PrimaryButton). Tab Stop only — a fixed slot, not
        // one of the option buttons whose order can change.
        this.FindAllChildren<Button>()
        .Where(x => x.Content is not null && x.Content.ToString() != string.Empty && x.IsTabStop).ToList()
        .FirstOrDefault(x => x.Name == "PrimaryButton"),
    ];
    public DependencyObject DefaultFocusItem
    {
        get
        {
            // Yields null when there is no view model or no default option, or when that option is
            // not in SettingItems.
            if (ViewModel?.DefaultOption is not { } option) return null;
            var index = ViewModel.SettingItems.IndexOf(option);
            if (index < 0) return null;

            // TryGetElement returns null for an item that is not realised, for example one
            // scrolled out of a virtualised list, so no default focus is offered then.
            var template = ListContainer.TryGetElement(index);
            if (template is null) return null;

            // Seed and focus the inner FocusVisualContentControl, not the template
            // root, so the first highlight lands on the button like en-route moves.
            return template.FindChild<ContentControl>(null) ?? template;
        }
    }

    /// <summary>
    /// Option elements carry their InputOption in Tag. Any other element, such as the Cancel
    /// button, yields null.
    /// </summary>
    private static InputOption OptionFrom(DependencyObject item)
        => (item as FrameworkElement)?.Tag as InputOption;

    private void Item_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if (sender is not DependencyObject root) return;

        // Passes the inner ContentControl rather than the tapped root, so a tap highlights the
        // same element that keyboard and gamepad moves focus.
        var fg = root.FindChild<ContentControl>(null);
        if (fg is not null)
            menuFocusManager.FocusItemTapped(fg);
    }
    private async void ContentDialog_PrimaryButtonClick(
        ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        try
        {
            // Returns this dialog as the navigation result. Exceptions are discarded because an
            // async void handler would otherwise raise them on the UI thread.
            await sender.Navigator().NavigateBackWithResultAsync(this);
        }
        catch
        {
        }
    }

    public Task SelectorPressedShort(DependencyObject focusItem)
    {
        // A press on an element without an InputOption, such as Cancel, does nothing.
        if (OptionFrom(focusItem) is { } option)
            ViewModel.ChooseItemCommand.Execute(option);
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(DependencyObject focusItem)
    {
        // Cancel: close without choosing.
        Hide();
        return Task.CompletedTask;
    }

    private void ContentDialog_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Keys other than Enter are left unhandled so they reach normal navigation.
        if (e.Key != VirtualKey.Enter) return;

        // Enter activates the focused option directly. Focus is on the button
        // (or its inner FocusVisualContentControl) here, which carries Tag via
        // its TemplateBinding; fall back to walking up from a nested glyph.
        if (Microsoft.UI.Xaml.Input.FocusManager.GetFocusedElement(XamlRoot) is DependencyObject focused)
        {
            // For a glyph nested inside a button, its own Tag is null, so the option is read from
            // the nearest ContentControl ancestor instead.
            if ((OptionFrom(focused)
                ?? OptionFrom(focused.FindParent<ContentControl>())) is { } option)
            {
                ViewModel.ChooseItemCommand.Execute(option);
                e.Handled = true;
                return;
            }
        }

        // Enter is marked handled even when no option is found, so it does not propagate further.
        e.Handled = true;
    }
}
