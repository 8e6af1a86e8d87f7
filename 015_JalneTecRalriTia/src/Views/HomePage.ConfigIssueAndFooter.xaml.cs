/*
 * Builds parts of the home page in code: a config-issue link button bound to view-model
 * properties, an app icon, a footer, and the page background, all styled from application
 * resources. The button and footer are kept in page fields and given grid rows 1 and 2, which take
 * effect once the caller adds them to a Grid.
 */
using System.Windows.Input;
using JalneTec.RalriTia.Controls;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Uno.Extensions.Navigation.UI;
using WinRT.Interop;

namespace JalneTec.RalriTia.Views;

public sealed partial class HomePage : PageBase, IFocusableItemsProvider
{
    private LinkButton CreateConfigIssueButton(ICommand configIssueCommand)
    {
        var button = new LinkButton { Name = "ConfigIssueButton" };
        ConfigIssueButton = button;
        Grid.SetRow(button, 1);

        button.Command = configIssueCommand;
        // Each binding uses the page as its source and goes through its ViewModel property, so the
        // text, brush and visibility resolve against whichever view model the page holds.
        button.SetBinding(ContentControl.ContentProperty, new Binding
        {
            Source = this,
            Path = new PropertyPath("ViewModel.ConfigIssueLinkText"),
            Mode = BindingMode.OneWay
        });
        button.SetBinding(Control.ForegroundProperty, new Binding
        {
            Source = this,
            Path = new PropertyPath("ViewModel.ConfigIssueLinkBrush"),
            Mode = BindingMode.OneWay
        });
        button.Style = (Style)Application.Current.Resources["JalneTecLinkButtonStyle"];
        // Using Collapsed as both the fallback and the null value keeps the link hidden while
        // ViewModel is null or the flag itself is null.
        button.SetBinding(UIElement.VisibilityProperty, new Binding
        {
            Source = this,
            Path = new PropertyPath("ViewModel.ConfigIssueLinkVisible"),
            Mode = BindingMode.OneWay,
            FallbackValue = Visibility.Collapsed,
            TargetNullValue = Visibility.Collapsed
        });

        return button;
    }

    private AppIcon CreateAppIcon()
    {
        var icon = new AppIcon();
        icon.Foreground = (Brush)Application.Current.Resources["ChromeForegroundBrush"];
        return icon;
    }

    private FooterControl CreateFooter()
    {
        var footer = new FooterControl { Name = "Footer" };
        Footer = footer;
        Grid.SetRow(footer, 2);
        return footer;
    }

    private void ApplyPageBackground()
    {
        Background = (Brush)Application.Current.Resources["ApplicationPageBackgroundThemeBrush"];
    }
}
