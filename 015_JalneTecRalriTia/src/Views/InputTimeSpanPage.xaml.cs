/*
 * Lets the user enter a time span through hour and minute panels, with an optional checkbox when
 * the view model allows a null value. On construction the page registers itself with the menu
 * focus manager. Once an InputTimeSpanViewModel arrives as DataContext, the page listens to its
 * property changes to redraw the focus border and the dimmed background. Rotary turns and the Up
 * and Down keys are forwarded to the view model, while Left and Right move CurrentFocusIndex
 * between 1 and 2. The primary button navigates back with the value, and the secondary button
 * navigates back without one.
 */
namespace JalneTec.RalriTia.Views;

using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Uno.Extensions.Navigation;
using Windows.System;

public sealed partial class InputTimeSpanPage : ContentDialog, IRotaryHandler, IItemSelector, IFocusableItemsProvider, IFocusManagerReady
{
    public InputTimeSpanViewModel? ViewModel => DataContext as InputTimeSpanViewModel;

    public InputTimeSpanPage()
    {
        InitializeComponent();

        // Set the CurrentPage in the MenuFocusManager Service
        App.Host.Services
            .GetRequiredService<IMenuFocusManager>()
            .SetCurrentPage(this);

        // Runs on every DataContext change and adds a new PropertyChanged subscription each time a
        // view model is assigned. The direct calls after the subscription sync the visuals without
        // waiting for a property to change.
        DataContextChanged += (s, e) =>
        {
            if (e.NewValue is InputTimeSpanViewModel vm)
            {
                vm.PropertyChanged += (d, f) =>
                {
                    if (f.PropertyName == nameof(vm.CurrentFocusIndex))
                    {
                        ShowCurrentDigit();
                    }
                    else if (f.PropertyName == nameof(vm.IsNull))
                    {
                        ShowPanelBackground();
                    }
                };

                ShowCurrentDigit();
                ShowPanelBackground();
                NullCheckbox.Visibility = vm.AllowNull ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;
            }
        };
    }

    private void ShowPanelBackground()
    {
        // Reached only from the DataContextChanged handler, after a view model has been set, so
        // ViewModel is not null here.
        if (ViewModel.IsNull)
        {
            // Alpha 128 black lays a half-transparent dark overlay over both panels while the
            // value is null. Setting the backgrounds to null removes it.
            HourPanel.Background = MinutePanel.Background = new Microsoft.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(128, 0, 0, 0));
        }
        else
        {
            HourPanel.Background = MinutePanel.Background = null;
        }
    }

    public IEnumerable<Microsoft.UI.Xaml.DependencyObject> FocusableItems
    {
        get {
            // Keeps only tab-stop buttons whose content is non-empty, so the primary and secondary
            // buttons are then looked up by name among those.
            var allButtons = this.FindAllChildren<Button>().Where(x => x.Content is not null && x.Content.ToString() != string.Empty && x.IsTabStop).ToList();

            var primaryButton = allButtons.FirstOrDefault(x => x.Name == "PrimaryButton");
            var secondaryButton = allButtons.FirstOrDefault(x => x.Name == "SecondaryButton");

            // Panels and checkbox
            var panelsAndCheckbox = new List<DependencyObject>()
            {
                HourPanel,
                MinutePanel
            };

            if (this.ViewModel.AllowNull)
            {
                panelsAndCheckbox.Add(NullCheckbox);
            }

            // Concatenate lists in correct order
            return panelsAndCheckbox.Concat(new List<DependencyObject>() { primaryButton, secondaryButton });
        }
    }

    public void TurnCCW()
    {
        ViewModel.TurnCCW();
    }
    public void TurnCW()
    {
        ViewModel.TurnCW();
    }

    private void ShowCurrentDigit()
    {
        var myBlackBrush = new Microsoft.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(255, 0, 0, 0));
        var index = ViewModel.CurrentFocusIndex;
        // Index 1 outlines the hour panel and 2 the minute panel. Any other value, such as 0,
        // clears both borders.
        HourPanel.BorderBrush = index == 1 ? myBlackBrush : null;
        MinutePanel.BorderBrush = index == 2 ? myBlackBrush : null;
    }

    #region IItemSelector

    public Task SelectorPressedShort(Microsoft.UI.Xaml.DependencyObject focusItem)
    {
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(Microsoft.UI.Xaml.DependencyObject focusItem)
    {
        // A long press closes the dialog without navigating back with a result, and a short press
        // does nothing.
        Hide();
        return Task.CompletedTask;
    }

    #endregion IItemSelector

    // Handler for PrimaryButton Click
    private async void ContentDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        try
        {
            // An empty Value is sent back as TimeSpan.MinValue, so the caller always receives a
            // TimeSpan. Any exception from navigation is swallowed.
            await sender.Navigator().NavigateBackWithResultAsync(this, string.Empty, ViewModel.Value.HasValue ? ViewModel.Value : TimeSpan.MinValue);
        }
        catch
        { }
    }

    // Handler for SecondaryButton Click
    private async void ContentDialog_SecondaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        try
        {
            // Navigates back without passing any result value.
            await sender.Navigator().NavigateBackWithResultAsync(this, string.Empty);
        }
        catch
        { }
    }

    #region IFocusManagerReady

    public void FocusManagerReady()
    {
        // Waits for the focus manager to be ready before asking the view model to show its current
        // focus.
        ViewModel.ShowCurrentFocus();
    }

    #endregion


    private void ContentDialog_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        // HandleEnterKey gets the first chance at the key. If it handles the key, the arrow keys
        // are not examined.
        if (this.HandleEnterKey(e))
        {
            return;
        }

        switch (e.Key)
        {
            case VirtualKey.Up:
                {
                    // Calls EnterEditModeIfNull before the turn, and Down repeats this pattern
                    // with TurnCCW.
                    ViewModel.EnterEditModeIfNull();
                    ViewModel.TurnCW();
                    e.Handled = true;
                    break;
                }

            case VirtualKey.Down:
                {
                    ViewModel.EnterEditModeIfNull();
                    ViewModel.TurnCCW();
                    e.Handled = true;
                    break;
                }

            case VirtualKey.Left:
                {
                    // Left stops at 1 and Right at 2, so focus stays on the two panels. For
                    // example, Left from 2 gives 1, and a second Left leaves it at 1. The key is
                    // marked handled even at the boundary.
                    if (ViewModel.CurrentFocusIndex > 1)
                    {
                        ViewModel.CurrentFocusIndex--;
                    }
                    e.Handled = true;
                    break;
                }

            case VirtualKey.Right:
                {
                    if (ViewModel.CurrentFocusIndex < 2)
                    {
                        ViewModel.CurrentFocusIndex++;
                    }
                    e.Handled = true;
                    break;
                }
        }
    }
}
