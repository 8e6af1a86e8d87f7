/*
 * Builds and wires HomePage's UI elements in code: each Setup method fills in text, images or tap
 * handlers, applies theme resources looked up in the application's resource dictionary, and
 * attaches one-way bindings to view-model properties. Most bindings carry no Source and resolve
 * against the element's DataContext, while the schedule text binds through the page's own
 * ViewModel property. The button setups also name the button and store it in the page's members.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Runtime.InteropServices.JavaScript;
using JalneTec.RalriTia.Controls;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using JalneTec.RalriTia.ViewModels.Navigation;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Helpers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Serilog;
using Uno.Extensions.Navigation;
using Uno.Toolkit.UI;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Graphics;

namespace JalneTec.RalriTia.Views;

public sealed partial class HomePage : PageBase, IFocusableItemsProvider, INotifyPropertyChanged, IForceBindingsUpdate
{
    /// <summary>
    /// Accepts the "OnBackgroundColor" resource as a Brush directly or wraps a Color in a
    /// SolidColorBrush; a missing key or any other resource type leaves the foreground unchanged.
    /// </summary>
    private static void ApplyOnBackgroundForeground(TextBlock textBlock)
    {
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("OnBackgroundColor", out var resource))
        {
            if (resource is Brush brush)
            {
                textBlock.Foreground = brush;
            }
            else if (resource is Windows.UI.Color color)
            {
                textBlock.Foreground = new SolidColorBrush(color);
            }
        }
    }

    private static void ApplyStyle(FrameworkElement element, string key)
    {
        // The style is assigned only when the key resolves to a Style, so a missing or mistyped
        // resource leaves the element's current style without any error.
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var resource) && resource is Style style)
        {
            element.Style = style;
        }
    }

    private void SetupInfoText(TextBlock textBlock, string text, Visibility? visibility)
    {
        ApplyOnBackgroundForeground(textBlock);
        textBlock.Text = text;
        // A null visibility hides the text rather than showing it.
        textBlock.Visibility = visibility ?? Visibility.Collapsed;
    }

    private void SetupLogoButton(Button button, TappedEventHandler tapped)
    {
        // Each call adds another handler, so setting up the same button twice makes one tap run
        // the handler twice.
        button.Tapped += tapped;
        // With no Source, this resolves against the button's DataContext; if "LogoVisible" cannot
        // be resolved or is null, the logo stays visible.
        button.SetBinding(UIElement.VisibilityProperty, new Binding
        {
            Path = new PropertyPath("LogoVisible"),
            Mode = BindingMode.OneWay,
            FallbackValue = Visibility.Visible,
            TargetNullValue = Visibility.Visible
        });
    }

    private void SetupImage(Image image, ImageSource source)
    {
        image.Source = source;
    }

    private void SetupText(TextBlock textBlock, string text)
    {
        ApplyOnBackgroundForeground(textBlock);
        textBlock.Text = text;
    }

    private void SetupLabel(TextBlock textBlock)
    {
        ApplyOnBackgroundForeground(textBlock);
    }

    private void SetupOpenWebUiButton(LinkButton button)
    {
        button.Name = "OpenWebUiButton";
        // Storing the button keeps it reachable from the page's member alongside its Name.
        OpenWebUiButton = button;
        button.SetBinding(ButtonBase.CommandProperty, new Binding { Path = new PropertyPath("OpenWebUiCommand") });
        ApplyStyle(button, "JalneTecLinkButtonStyle");
    }

    private void SetupGettingStartedButton(LinkButton button)
    {
        button.Name = "GettingStartedButton";
        GettingStartedButton = button;
        button.SetBinding(ButtonBase.CommandProperty, new Binding { Path = new PropertyPath("GettingStartedCommand") });
        // Unlike the logo, this defaults to Collapsed, so the button is hidden until
        // "GettingStartedVisible" resolves to a value.
        button.SetBinding(UIElement.VisibilityProperty, new Binding
        {
            Path = new PropertyPath("GettingStartedVisible"),
            Mode = BindingMode.OneWay,
            FallbackValue = Visibility.Collapsed,
            TargetNullValue = Visibility.Collapsed
        });
        ApplyStyle(button, "JalneTecLinkButtonStyle");
    }

    private void SetupCard(Card card, object subHeaderContent, TappedEventHandler tapped)
    {
        card.SubHeaderContent = subHeaderContent;
        ApplyStyle(card, "JalneTecOutlinedCardStyle");
        // As with the logo button, repeated setup of one card subscribes the tap handler again.
        card.Tapped += tapped;
    }

    private void SetupScheduleText(TextBlock textBlock)
    {
        // Row index 1 is the second row of the parent Grid.
        Grid.SetRow(textBlock, 1);
        // Source = this routes the path through the page's ViewModel property instead of the
        // DataContext, so the text follows whatever view model the page currently holds.
        textBlock.SetBinding(TextBlock.TextProperty, new Binding
        {
            Source = this,
            Path = new PropertyPath("ViewModel.ScheduleInfo"),
            Mode = BindingMode.OneWay
        });
        textBlock.SetBinding(UIElement.VisibilityProperty, new Binding
        {
            Source = this,
            Path = new PropertyPath("ViewModel.ScheduleInfoVisible"),
            Mode = BindingMode.OneWay,
            FallbackValue = Visibility.Collapsed,
            TargetNullValue = Visibility.Collapsed
        });
    }
}
