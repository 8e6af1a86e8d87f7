/*
 * Code-behind that feeds the strip area's width to the page view model and turns taps on a strip's
 * name or fader into that strip's commands. Width is pushed on resize and again when the
 * DataContext changes, so a newly set view model need not wait for a resize.
 */
using System.Collections.Generic;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views;

public sealed partial class FadersPage : Page, IFocusableItemsProvider
{
    public FadersPage()
    {
        this.InitializeComponent();
        this.DataContextChanged += (_, _) =>
        {
            // Before the first layout ActualWidth is 0, so nothing is sent here and SizeChanged
            // supplies the width later.
            if (StripArea.ActualWidth > 0)
            {
                ViewModel?.SetAvailableWidth(StripArea.ActualWidth);
            }
        };
    }

    public FadersPageViewModel? ViewModel => DataContext as FadersPageViewModel;
    public IEnumerable<DependencyObject> FocusableItems => [];

    private void StripArea_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        ViewModel?.SetAvailableWidth(e.NewSize.Width);
    }

    private void Name_Tapped(object sender, Microsoft.UI.Xaml.Input.TappedRoutedEventArgs e)
    {
        // The strip comes from the tapped element's DataContext; taps on elements bound to
        // anything else do nothing.
        if (sender is FrameworkElement { DataContext: FaderStripViewModel strip })
        {
            strip.NameCommand?.Execute(null);
        }
    }

    private void Fader_Tapped(object sender, Microsoft.UI.Xaml.Input.TappedRoutedEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: FaderStripViewModel strip })
        {
            strip.SelectCommand?.Execute(null);
        }
    }
}
