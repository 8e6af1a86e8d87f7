/*
 * Builds the home page's visual tree in code: a logo button holding a static image and an animated
 * logo, a call-to-action panel, and a card showing playback details. Content and visibility all
 * come from one-way bindings against the page's data context, so the view model's property names
 * decide what shows. The animated logo is kept in a field so the unload handler can stop it. The
 * page offers focusable items only while the home playlist holds patterns.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.IO;
using Common;
using JalneTec.RalriTia.Controls;
using JalneTec.RalriTia.Messages;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using SkiaSharp;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Uno.Extensions.Navigation;
using Uno.Extensions.Navigation.Regions;
using Uno.Toolkit.UI;
using JalneTec.WelvaLio;
using Uno;
using Uno.UI.Xaml;
using Windows.Foundation;

namespace JalneTec.RalriTia.Views;

public sealed partial class HomePage : PageBase, IFocusableItemsProvider
{
    private Color backgroundColor;

    /// <summary>
    /// Assigned only in InitializeLayout, which must run before the unload handler uses it.
    /// </summary>
    private AnimatedLogo HomeLogoAnimation;

    /// <summary>
    /// Reads the shared home playlist on every access, so counts reflect its current contents.
    /// </summary>
    public ObservableCollection<MediaPatternModel> Patterns
        => App.ViewModel.HomePlaylist.Playlist;

    public IReadOnlyList<IFocusableItemInfo> GetFocusableItems()
    {
        var items = new List<IFocusableItemInfo>();

        // An empty playlist yields an empty list. Otherwise the summary item comes first, then the
        // thumbnails.
        if (Patterns.Count > 0)
        {
            var randomSummaryItemInfo = new FocusableItemInfo(RandomSummaryItem);
            var thumbsListBoxInfo = new FocusableItemInfo(ThumbsListBox);

            items.Add(randomSummaryItemInfo);
            items.Add(thumbsListBoxInfo);
        }

        return items;
    }

    partial void OnHomePageUnloaded(object sender, RoutedEventArgs e)
    {
        // The page is cached, so the animation is stopped here rather than left running while the
        // page is off screen.
        HomeLogoAnimation.Stop();
    }

    private void InitializeLayout()
    {
        // Keeps this page instance across navigations, so the tree and bindings built below are
        // reused.
        NavigationCacheMode = NavigationCacheMode.Required;

        var staticLogo = new Microsoft.UI.Xaml.Controls.Image();
        BindOneWay(staticLogo, Microsoft.UI.Xaml.Controls.Image.SourceProperty, "LogoPath");
        // The static logo falls back to Visible and the animated one to Collapsed. With no
        // resolvable data, only the static logo shows.
        BindOneWay(staticLogo, UIElement.VisibilityProperty, "StaticLogoVisible", Visibility.Visible);

        HomeLogoAnimation = new AnimatedLogo { Name = "HomeLogoAnimation" };
        BindOneWay(HomeLogoAnimation, AnimatedLogo.SourceProperty, "AnimatedLogoPath");
        BindOneWay(HomeLogoAnimation, UIElement.VisibilityProperty, "AnimatedLogoVisible", Visibility.Collapsed);

        var logoGrid = new Grid();
        logoGrid.Children.Add(staticLogo);
        // Both logos share one cell, and the later child draws on top.
        logoGrid.Children.Add(HomeLogoAnimation);

        var logoButton = new Button { Content = logoGrid };
        logoButton.Tapped += Logo_Tapped;

        var emptyHomeCtaPanel = new StackPanel();
        BindOneWay(emptyHomeCtaPanel, UIElement.VisibilityProperty, "EmptyHomeCtaVisible", Visibility.Collapsed);

        var playDetailsCard = new Card
        {
            SubHeaderContentTemplate = new DataTemplate(CreatePlayDetailsView)
        };
        playDetailsCard.Tapped += PlayerDetails_Tapped;

        var playDetailsPanel = new StackPanel();
        BindOneWay(playDetailsPanel, UIElement.VisibilityProperty, "PlayDetailsVisible", Visibility.Collapsed);
        playDetailsPanel.Children.Add(playDetailsCard);

        // With no rows or columns, all three children overlap in one cell, and their visibility
        // bindings choose which appear.
        var root = new Grid();
        root.Children.Add(logoButton);
        root.Children.Add(emptyHomeCtaPanel);
        root.Children.Add(playDetailsPanel);

        Content = root;
    }

    private static UIElement CreatePlayDetailsView()
    {
        var outputTypeText = new TextBlock();
        BindOneWay(outputTypeText, TextBlock.TextProperty, nameof(PlayDetailsModel.OutputType));

        var outputContentText = new TextBlock();
        BindOneWay(outputContentText, TextBlock.TextProperty, nameof(PlayDetailsModel.OutputContent));

        var durationText = new TextBlock();
        BindOneWay(durationText, TextBlock.TextProperty, nameof(PlayDetailsModel.PlayerDurationText));

        var positionText = new TextBlock();
        BindOneWay(positionText, TextBlock.TextProperty, nameof(PlayDetailsModel.PlayerPositionText));

        var positionBar = new ProgressBar();
        BindOneWay(positionBar, RangeBase.ValueProperty, nameof(PlayDetailsModel.PlayerPositionInt));
        // No fallback is passed, so a failed lookup leaves Visibility at its default.
        BindOneWay(positionBar, UIElement.VisibilityProperty, nameof(PlayDetailsModel.PlayerPositionVisible));

        var panel = new StackPanel();
        panel.Children.Add(outputTypeText);
        panel.Children.Add(outputContentText);
        panel.Children.Add(durationText);
        panel.Children.Add(positionText);
        panel.Children.Add(positionBar);

        return panel;
    }

    /// <summary>
    /// When a fallback is given, it applies both when the path fails to resolve and when the source
    /// value is null. A null argument sets neither.
    /// </summary>
    private static void BindOneWay(FrameworkElement target, DependencyProperty property, string path, object fallbackValue = null)
    {
        var binding = new Binding { Path = new PropertyPath(path), Mode = BindingMode.OneWay };

        if (fallbackValue != null)
        {
            binding.FallbackValue = fallbackValue;
            binding.TargetNullValue = fallbackValue;
        }

        target.SetBinding(property, binding);
    }
}
