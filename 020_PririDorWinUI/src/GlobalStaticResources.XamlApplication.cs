using System;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 606, 612, 618
namespace PririDor.WinUI
{
	/// <summary>Resource table cache for global resources</summary>
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 
			#if NET6_0_OR_GREATER
			: global::Uno.UI.IXamlResourceDictionaryProvider
			#endif

		{
#if NET6_0_OR_GREATER
			internal global::Microsoft.UI.Xaml.ResourceDictionary mergedpages_v2_44627d8de4433209f2b1934267892e44_ResourceDictionary => _mergedpages_v2_44627d8de4433209f2b1934267892e44_ResourceDictionary ??= new Func<global::Microsoft.UI.Xaml.ResourceDictionary>(
				() =>
				{
					var dict = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(259);
					dict.IsParsing = true;

					var MergedDictionaries = dict.MergedDictionaries;
					
					var local = new global::Microsoft.UI.Xaml.ResourceDictionary()
					{
						["MaterialDeterminateAnimation_Uno"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::CommunityToolkit.WinUI.Lottie.LottieVisualSource()
						{
							UriSource = new global::System.Uri("embedded://PririDor.WinUI/PririDor.WinUI.Assets.MaterialDeterminate.json", global::System.UriKind.RelativeOrAbsolute),
						}),
						["MaterialIndeterminateAnimation_Uno"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::CommunityToolkit.WinUI.Lottie.LottieVisualSource()
						{
							UriSource = new global::System.Uri("embedded://PririDor.WinUI/PririDor.WinUI.Assets.MaterialIndeterminate.json", global::System.UriKind.RelativeOrAbsolute),
						}),
					};
					MergedDictionaries.Add(local);
					dict.MergedDictionaries.Add(
						global::Uno.UI.ResourceResolver.RetrieveDictionaryForSource(
							"ms-appx:///Uno.Themes.WinUI/Styles/Applications/Common/Converters.xaml", "Generated/mergedpages.v2.xaml"
							)
						);
					dict.MergedDictionaries.Add(
						global::Uno.UI.ResourceResolver.RetrieveDictionaryForSource(
							 __baseUri_Fonts_7490c83020061daa81014dbf4458506a, "Generated/mergedpages.v2.xaml"
							)
						);
					dict.ThemeDictionaries["Light"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, (__ResourceOwner_1) =>
						{
							return new global::Microsoft.UI.Xaml.ResourceDictionary()
							{
								["AppBarButtonHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(64.0),
								["AppBarButtonWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(64.0),
								["AppBarButtonTextWrapping"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.Xaml.TextWrapping.Wrap),
								["MaterialFabPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(20.0)),
								["MaterialFabContentWidthOrHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeSmall", __ParseContext_),
								["MaterialFabCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius400CornerRadius", __ParseContext_),
								["MaterialSmallFabPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12.0)),
								["MaterialSmallFabContentWidthOrHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeSmall", __ParseContext_),
								["MaterialSmallFabCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius300CornerRadius", __ParseContext_),
								["MaterialLargeFabPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(36.0)),
								["MaterialLargeFabContentWidthOrHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialLargeFabCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius700CornerRadius", __ParseContext_),
								["MaterialFabIconTextPadding"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150", __ParseContext_),
								["MediaTransportControlsBackgroundColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB((byte)0xFF, (byte)0x00, (byte)0x00, (byte)0x00)),
								["MediaTransportControlsBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
									this,
									Get_274
								),
								["MediaTransportControlsAppBarButtonColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB((byte)0xFF, (byte)0xFF, (byte)0xFF, (byte)0xFF)),
								["MediaTransportControlsAppBarButtonBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
									this,
									Get_276
								),
								["MediaTransportControlsTitleSafeBounds"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(48.0, 0.0, 48.0, 27.0)),
								["MediaTransportControlsCommandBarBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsPanelBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsFlyoutBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsThumbBorderBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsFillTimeElapsedText"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsAppBarButtonBrush", __ParseContext_),
								["MediaTransportControlsFillMediaText"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsAppBarButtonBrush", __ParseContext_),
								["MediaTransportControlsBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0.0)),
								["MediaTransportControlsProgressSliderMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(7.0, 2.0, 7.0, 1.0)),
								["MediaTransportControlsProgressSliderCompactMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12.0, -1.0, 8.0, 1.0)),
								["MediaTransportControlsBorderThickness"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1.0),
								["MediaTransportControlsAppBarButtonHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightMedium", __ParseContext_),
								["MediaTransportControlsAppBarButtonWidth"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightMedium", __ParseContext_),
								["MediaTransportControlsSliderHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightSmall", __ParseContext_),
								["MediaTransportControlsSliderWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(190.0),
								["MediaTransportControlsMinWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(296.0),
								["MediaTransportControlsMaxWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(720.0),
								["MaterialNavigationViewSplitViewCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(0)),
								["MaterialNavigationViewContentGridCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(0)),
								["MaterialNavigationViewSplitViewPadding"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150VerticalThickness", __ParseContext_),
								["MaterialNavigationViewButtonWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(56.0),
								["MaterialNavigationViewButtonHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightSmall", __ParseContext_),
								["MaterialNavigationViewButtonCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius400CornerRadius", __ParseContext_),
								["MaterialNavigationViewButtonIconLength"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationViewButtonIconSymbolFontSize"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationViewButtonMarginWhenStackedVertically"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150HorizontalThickness", __ParseContext_),
								["MaterialNavigationItemHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(56.0),
								["MaterialNavigationItemHeightCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightSmall", __ParseContext_),
								["MaterialNavigationItemMarginCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150", __ParseContext_),
								["MaterialNavigationViewItemCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius700CornerRadius", __ParseContext_),
								["MaterialNavigationViewItemCornerRadiusLeftOnly"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(28, 0, 0, 28)),
								["MaterialNavigationViewItemCornerRadiusCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius400CornerRadius", __ParseContext_),
								["MaterialNavigationItemLeftMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12.0, 0.0)),
								["MaterialNavigationItemIconLength"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationItemContentMargin"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150LeftThickness", __ParseContext_),
								["MaterialNavigationItemContentMarginWithoutIcon"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0.0)),
								["MaterialNavigationItemContentPaddingCompact"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(16.0, 4.0)),
								["DownscaledHeaderHeaderCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(-11.0),
								["DownscaledHeaderPlaceholderTextCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(8.0),
								["DownscaledHeaderPasswordCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(8.0),
								["DownscaledHeaderCompositeTransformScaleX"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(0.7),
								["DownscaledHeaderCompositeTransformScaleY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(0.7),
								["MaterialPipsPagerVisualStateEllipseFill"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
								["MaterialPipsPagerVisualStateEllipseFillPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryHoverBrush", __ParseContext_),
								["MaterialPipsPagerVisualStateEllipseFillPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryPressedBrush", __ParseContext_),
								["MaterialPipsPagerVisualStateEllipseFillFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryFocusedBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFill"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFillPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryHoverBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFillPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryPressedBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFillFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryFocusedBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFillUnfocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
								["MaterialSliderThumbDisabledColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB((byte)0xFF, (byte)0xB8, (byte)0xB4, (byte)0xBC)),
								["MaterialSliderThumbDisabledBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
									this,
									Get_330
								),
								["DownscaledHeaderTextCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(8.0),
								["DisplayLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplayLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(57.0),
								["DisplayLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(-17),
								["DisplayMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplayMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(45.0),
								["DisplaySmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplaySmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(36.0),
								["HeadlineLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(32.0),
								["HeadlineMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(28.0),
								["HeadlineSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(24.0),
								["TitleLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["TitleLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(22.0),
								["TitleMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["TitleMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16.0),
								["TitleSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["TitleSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["LabelLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["LabelLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
								["LabelMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["LabelMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(41),
								["LabelSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["LabelSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(45),
								["LabelExtraSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelExtraSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["LabelExtraSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
								["BodyLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodyLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16.0),
								["BodyLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(9),
								["BodyMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodyMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["BodyMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(17),
								["BodySmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodySmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["BodySmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(33),
								["CaptionLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(13.0),
								["CaptionLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(-3),
								["CaptionMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["CaptionMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(33),
								["CaptionSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["CaptionSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
							};
						});
					dict.ThemeDictionaries["Default"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, (__ResourceOwner_1) =>
						{
							return new global::Microsoft.UI.Xaml.ResourceDictionary()
							{
								["AppBarButtonHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(64.0),
								["AppBarButtonWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(64.0),
								["AppBarButtonTextWrapping"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.Xaml.TextWrapping.Wrap),
								["MaterialFabPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(20.0)),
								["MaterialFabContentWidthOrHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeSmall", __ParseContext_),
								["MaterialFabCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius400CornerRadius", __ParseContext_),
								["MaterialSmallFabPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12.0)),
								["MaterialSmallFabContentWidthOrHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeSmall", __ParseContext_),
								["MaterialSmallFabCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius300CornerRadius", __ParseContext_),
								["MaterialLargeFabPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(36.0)),
								["MaterialLargeFabContentWidthOrHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialLargeFabCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius700CornerRadius", __ParseContext_),
								["MaterialFabIconTextPadding"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150", __ParseContext_),
								["MediaTransportControlsBackgroundColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB((byte)0xFF, (byte)0x00, (byte)0x00, (byte)0x00)),
								["MediaTransportControlsBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
									this,
									Get_395
								),
								["MediaTransportControlsAppBarButtonColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB((byte)0xFF, (byte)0xFF, (byte)0xFF, (byte)0xFF)),
								["MediaTransportControlsAppBarButtonBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
									this,
									Get_397
								),
								["MediaTransportControlsTitleSafeBounds"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(48.0, 0.0, 48.0, 27.0)),
								["MediaTransportControlsCommandBarBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsPanelBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsFlyoutBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsThumbBorderBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsFillTimeElapsedText"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsAppBarButtonBrush", __ParseContext_),
								["MediaTransportControlsFillMediaText"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsAppBarButtonBrush", __ParseContext_),
								["MediaTransportControlsBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MediaTransportControlsBackgroundBrush", __ParseContext_),
								["MediaTransportControlsMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0.0)),
								["MediaTransportControlsProgressSliderMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(7.0, 2.0, 7.0, 1.0)),
								["MediaTransportControlsProgressSliderCompactMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12.0, -1.0, 8.0, 1.0)),
								["MediaTransportControlsBorderThickness"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1.0),
								["MediaTransportControlsAppBarButtonHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightMedium", __ParseContext_),
								["MediaTransportControlsAppBarButtonWidth"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightMedium", __ParseContext_),
								["MediaTransportControlsSliderHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightSmall", __ParseContext_),
								["MediaTransportControlsSliderWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(190.0),
								["MediaTransportControlsMinWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(296.0),
								["MediaTransportControlsMaxWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(720.0),
								["MaterialNavigationViewSplitViewCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(0)),
								["MaterialNavigationViewContentGridCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(0)),
								["MaterialNavigationViewSplitViewPadding"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150VerticalThickness", __ParseContext_),
								["MaterialNavigationViewButtonWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(56.0),
								["MaterialNavigationViewButtonHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightSmall", __ParseContext_),
								["MaterialNavigationViewButtonCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius400CornerRadius", __ParseContext_),
								["MaterialNavigationViewButtonIconLength"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationViewButtonIconSymbolFontSize"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationViewButtonMarginWhenStackedVertically"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150HorizontalThickness", __ParseContext_),
								["MaterialNavigationItemHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(56.0),
								["MaterialNavigationItemHeightCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightSmall", __ParseContext_),
								["MaterialNavigationItemMarginCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150", __ParseContext_),
								["MaterialNavigationViewItemCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius700CornerRadius", __ParseContext_),
								["MaterialNavigationViewItemCornerRadiusLeftOnly"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(28, 0, 0, 28)),
								["MaterialNavigationViewItemCornerRadiusCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius400CornerRadius", __ParseContext_),
								["MaterialNavigationItemLeftMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12.0, 0.0)),
								["MaterialNavigationItemIconLength"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationItemContentMargin"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150LeftThickness", __ParseContext_),
								["MaterialNavigationItemContentMarginWithoutIcon"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0.0)),
								["MaterialNavigationItemContentPaddingCompact"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(16.0, 4.0)),
								["DownscaledHeaderHeaderCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(-11.0),
								["DownscaledHeaderPlaceholderTextCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(8.0),
								["DownscaledHeaderPasswordCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(8.0),
								["DownscaledHeaderCompositeTransformScaleX"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(0.7),
								["DownscaledHeaderCompositeTransformScaleY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(0.7),
								["MaterialPipsPagerVisualStateEllipseFill"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
								["MaterialPipsPagerVisualStateEllipseFillPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryHoverBrush", __ParseContext_),
								["MaterialPipsPagerVisualStateEllipseFillPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryPressedBrush", __ParseContext_),
								["MaterialPipsPagerVisualStateEllipseFillFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryFocusedBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFill"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFillPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryHoverBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFillPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryPressedBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFillFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryFocusedBrush", __ParseContext_),
								["MaterialPipsPagerNavigationButtonVisualStateEllipseFillUnfocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
								["MaterialSliderThumbDisabledColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB((byte)0xFF, (byte)0x68, (byte)0x5C, (byte)0x64)),
								["MaterialSliderThumbDisabledBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
									this,
									Get_451
								),
								["DownscaledHeaderTextCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(8.0),
								["DisplayLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplayLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(57.0),
								["DisplayLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(-17),
								["DisplayMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplayMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(45.0),
								["DisplaySmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplaySmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(36.0),
								["HeadlineLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(32.0),
								["HeadlineMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(28.0),
								["HeadlineSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(24.0),
								["TitleLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["TitleLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(22.0),
								["TitleMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["TitleMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16.0),
								["TitleSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["TitleSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["LabelLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["LabelLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
								["LabelMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["LabelMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(41),
								["LabelSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["LabelSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(45),
								["LabelExtraSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["LabelExtraSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["LabelExtraSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
								["BodyLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodyLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16.0),
								["BodyLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(9),
								["BodyMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodyMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["BodyMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(17),
								["BodySmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodySmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["BodySmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(33),
								["CaptionLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(13.0),
								["CaptionLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(-3),
								["CaptionMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["CaptionMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(33),
								["CaptionSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["CaptionSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
							};
						});
					dict.ThemeDictionaries["HighContrast"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, (__ResourceOwner_1) =>
						{
							return new global::Microsoft.UI.Xaml.ResourceDictionary()
							{
								["MaterialNavigationViewSplitViewCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(0)),
								["MaterialNavigationViewContentGridCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(0)),
								["MaterialNavigationViewSplitViewPadding"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150VerticalThickness", __ParseContext_),
								["MaterialNavigationViewButtonWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(56.0),
								["MaterialNavigationViewButtonHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightSmall", __ParseContext_),
								["MaterialNavigationViewButtonCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius400CornerRadius", __ParseContext_),
								["MaterialNavigationViewButtonIconLength"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationViewButtonIconSymbolFontSize"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationViewButtonMarginWhenStackedVertically"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150HorizontalThickness", __ParseContext_),
								["MaterialNavigationItemHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(56.0),
								["MaterialNavigationItemHeightCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightSmall", __ParseContext_),
								["MaterialNavigationItemMarginCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150", __ParseContext_),
								["MaterialNavigationViewItemCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius700CornerRadius", __ParseContext_),
								["MaterialNavigationViewItemCornerRadiusLeftOnly"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(28, 0, 0, 28)),
								["MaterialNavigationViewItemCornerRadiusCompact"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius400CornerRadius", __ParseContext_),
								["MaterialNavigationItemLeftMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12.0, 0.0)),
								["MaterialNavigationItemIconLength"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeMedium", __ParseContext_),
								["MaterialNavigationItemContentMargin"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space150LeftThickness", __ParseContext_),
								["MaterialNavigationItemContentMarginWithoutIcon"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0.0)),
								["MaterialNavigationItemContentPaddingCompact"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(16.0, 4.0)),
								["DisplayLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplayLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(57.0),
								["DisplayLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(-17),
								["DisplayMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplayMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(45.0),
								["DisplaySmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["DisplaySmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(36.0),
								["HeadlineLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(32.0),
								["HeadlineMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(28.0),
								["HeadlineSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["HeadlineSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(24.0),
								["TitleLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Normal"),
								["TitleLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(22.0),
								["TitleMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["TitleMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16.0),
								["TitleSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["TitleSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["LabelLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["LabelLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
								["LabelMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["LabelMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(41),
								["LabelSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["LabelSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(45),
								["LabelExtraSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["LabelExtraSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["LabelExtraSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
								["BodyLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodyLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16.0),
								["BodyLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(9),
								["BodyMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodyMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14.0),
								["BodyMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(17),
								["BodySmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["BodySmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["BodySmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(33),
								["CaptionLargeFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionLargeFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(13.0),
								["CaptionLargeCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(-3),
								["CaptionMediumFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionMediumFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12.0),
								["CaptionMediumCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(33),
								["CaptionSmallFontWeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("Medium"),
								["CaptionSmallFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(11.0),
								["CaptionSmallCharacterSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(7),
							};
						});
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_AppBarButton_Available ? "MaterialAppBarButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_AppBarButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_1
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_AppBarButton_Available ? "MaterialDefaultAppBarButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_AppBarButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_2
						) : null;
					dict["NullToTextButtonMarginConverter"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromNullToValueConverter()
					{
						NotNullValue = @"0,0,2,0", NullValue = @"0",
					});
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialBaseButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_4
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialElevatedButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_5
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialFilledButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_6
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialFilledTonalButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_7
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialOutlinedButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_8
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialTextButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_9
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialIconButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_10
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialDefaultButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_11
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? "MaterialCalendarDatePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_12
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? "MaterialDefaultCalendarDatePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_13
						) : null;
					dict["MaterialDownArrowPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(@"M0,0L32,0 16,19.745z");
					dict["MaterialCalendarViewTodayForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_15
					);
					dict["MaterialCalendarViewBlackoutForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_16
					);
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? "MaterialCalendarViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_17
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? "MaterialDefaultCalendarViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_18
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? "MaterialCheckBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_19
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? "MaterialDefaultCheckBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_20
						) : null;
					dict["NullToContentTranslateYConverter"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromNullToValueConverter()
					{
						NotNullValue = @"5", NullValue = @"0",
					});
					dict["NullToVisible"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromNullToValueConverter()
					{
						NotNullValue = @"Collapsed", NullValue = @"Visible",
					});
					dict["NullToCollapsed"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromNullToValueConverter()
					{
						NotNullValue = @"Visible", NullValue = @"Collapsed",
					});
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBoxItem_Available ? "MaterialComboBoxItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBoxItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_24
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBox_Available ? "MaterialComboBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_25
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBox_Available ? "MaterialDefaultComboBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_26
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? "MaterialBaseCommandBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_27
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? "MaterialCommandBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_28
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? "MaterialDefaultCommandBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_29
						) : null;
					dict["MaterialContentDialogMinWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(288.0);
					dict["MaterialContentDialogMinHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(132.0);
					dict["MaterialContentDialogMaxWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(560.0);
					dict["MaterialContentDialogMaxHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(560.0);
					dict["MaterialContentDialogEdgeMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(56.0));
					dict["MaterialContentDialogPanelPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(24.0));
					dict["MaterialContentDialogCornerRadius"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Radius700CornerRadius", __ParseContext_);
					dict["MaterialContentDialogButtonSpacing"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.GridLength(8.0, global::Microsoft.UI.Xaml.GridUnitType.Pixel));
					dict["MaterialContentDialogTitleToContentMargin"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space200BottomThickness", __ParseContext_);
					dict["MaterialContentDialogCommandSpaceToContentMargin"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("Space300TopThickness", __ParseContext_);
					dict["MaterialContentDialogBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SurfaceBrush", __ParseContext_);
					dict["MaterialContentDialogSmokeLayerBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceLowBrush", __ParseContext_);
					dict["MaterialContentDialogTitleForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceBrush", __ParseContext_);
					dict["MaterialContentDialogContentForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceVariantBrush", __ParseContext_);
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialContentDialogButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_44
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialContentDialogDefaultButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_45
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentDialog_Available ? "MaterialContentDialogStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentDialog_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_46
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentDialog_Available ? "MaterialDefaultContentDialogStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentDialog_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_47
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialDatePickerFlyoutButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_48
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePickerFlyoutPresenter_Available ? "MaterialDatePickerFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePickerFlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_49
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? "MaterialDatePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_50
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? "MaterialDefaultDatePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_51
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePickerFlyoutPresenter_Available ? "MaterialDefaultDatePickerFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePickerFlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_52
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_53
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSurfaceFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_54
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSecondaryFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_55
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialTertiaryFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_56
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSmallFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_57
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSurfaceSmallFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_58
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSecondarySmallFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_59
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialTertiarySmallFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_60
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialLargeFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_61
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSurfaceLargeFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_62
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSecondaryLargeFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_63
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialTertiaryLargeFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_64
						) : null;
					dict["MaterialFlyoutCheckGlyphPathStyle"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(@"M30.561941,0L31.997,1.393004 10.467954,23.597999 0,15.350999 1.2379759,13.780992 10.287961,20.909952z");
					dict["MaterialFlyoutRightArrowPathStyle"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(@"M0,0L25.194,16 0,32z");
					dict["MaterialFlyoutPresenterMinWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(112.0);
					dict["MaterialFlyoutPresenterMaxWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(280.0);
					dict["MaterialFlyoutMenuItemHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("ControlHeightLarge", __ParseContext_);
					dict["MaterialFlyoutMenuItemIconHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeSmall", __ParseContext_);
					dict["MaterialFlyoutMenuItemIconWidth"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeSmall", __ParseContext_);
					dict["MaterialFlyoutMenuToggleCheckGlyphWidth"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeSmall", __ParseContext_);
					dict["MaterialFlyoutMenuToggleCheckGlyphHeight"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("IconSizeSmall", __ParseContext_);
					dict["MaterialFlyoutMenuSeparatorHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1.0);
					dict["MaterialFlyoutMenuItemRightMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.GridLength(38.0, global::Microsoft.UI.Xaml.GridUnitType.Pixel));
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? "ToggleMenuFlyoutItemTemplate" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_76
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? "MaterialFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_77
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? "MaterialContentFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_78
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutPresenter_Available ? "MaterialMenuFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_79
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Available ? "MaterialMenuFlyoutItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_80
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? "MaterialToggleMenuFlyoutItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_81
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioMenuFlyoutItem_Available ? "MaterialRadioMenuFlyoutItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioMenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_82
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Available ? "MaterialMenuFlyoutSubItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_83
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSeparator_Available ? "MaterialMenuFlyoutSeparatorStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSeparator_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_84
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? "MaterialDefaultFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_85
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutPresenter_Available ? "MaterialDefaultMenuFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_86
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Available ? "MaterialDefaultMenuFlyoutItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_87
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? "MaterialDefaultToggleMenuFlyoutItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_88
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioMenuFlyoutItem_Available ? "MaterialDefaultRadioMenuFlyoutItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioMenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_89
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Available ? "MaterialDefaultMenuFlyoutSubItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_90
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSeparator_Available ? "MaterialDefaultMenuFlyoutSeparatorStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSeparator_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_91
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? "MaterialHyperlinkButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_92
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? "MaterialSecondaryHyperlinkButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_93
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? "MaterialDefaultHyperlinkButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_94
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListViewItem_Available ? "MaterialListViewItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_95
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? "MaterialListViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_96
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListViewItem_Available ? "MaterialDefaultListViewItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_97
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? "MaterialDefaultListViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_98
						) : null;
					dict["AspectRatioPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m19,12h-2v3h-3v2h5v-5Zm-12-3h3v-2h-5v5h2v-3Zm14-6H3c-1.1,0-2,.9-2,2v14c0,1.1.9,2,2,2h18c1.1,0,2-.9,2-2V5c0-1.1-.9-2-2-2Zm0,16.01H3V4.99h18v14.02Z");
					dict["AudioTracksSelectionPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m16.76,13.81c.08.08.12.17.12.27v4.54c0,.11-.04.2-.12.27-.07.07-.16.11-.26.11s-.19-.04-.26-.11l-1.39-1.4h-.59c-.1,0-.19-.04-.26-.11-.07-.08-.11-.17-.11-.27v-1.51c0-.11.04-.2.11-.27s.16-.11.26-.11h.59l1.39-1.4c.07-.07.16-.11.26-.11h0c.1-.01.19.03.26.1Zm1.87,1.74v-.05c-.04-.15-.08-.3-.13-.44-.04-.12-.09-.23-.13-.32,0-.02-.02-.04-.03-.06-.03-.06-.08-.11-.14-.15-.06-.04-.12-.06-.19-.06-.1,0-.19.04-.26.11s-.11.16-.11.27c0,.03,0,.07.02.13.02.05.04.1.06.16l.07.17s.02.05.03.07c.01.03.02.05.02.07.05.15.09.3.12.46.04.15.05.31.05.47s-.02.31-.05.47c-.03.16-.07.31-.12.46,0,.01-.01.03-.02.04,0,.02-.02.05-.03.09,0,.02-.02.04-.02.06-.02.04-.03.07-.05.11l-.06.17s-.02.09-.02.13c0,.1.04.19.11.27.07.07.16.11.26.11.07,0,.13-.02.19-.05.06-.04.11-.09.14-.15.06-.11.11-.24.16-.38.05-.15.09-.29.13-.44.04-.15.07-.3.09-.45v-.03c.02-.14.04-.27.04-.38,0-.12-.01-.26-.04-.41-.02-.15-.05-.3-.09-.45Zm.37-10.54H5c-1.11,0-2,.91-2,2.02v8.48c0,1.11.89,2.02,2,2.02h7.53v-1.51H4.5V6.52h15v5.45h1.5v-4.94c0-1.11-.9-2.02-2-2.02Zm.96,9.5v.02c-.03-.07-.06-.15-.1-.24l-.02-.05c-.03-.08-.07-.15-.11-.22-.05-.09-.11-.16-.18-.22-.07-.06-.14-.09-.23-.09-.11,0-.2.04-.27.11s-.11.16-.11.27c0,.05,0,.09.02.12.02.03.04.06.06.1.1.16.17.32.23.47.09.25.15.51.19.77.04.26.06.53.06.8s-.02.53-.06.8c-.04.26-.1.52-.19.77-.04.1-.08.19-.12.27-.05.08-.1.16-.15.25-.01.02-.02.05-.03.08v.09c0,.11.04.2.11.27.07.07.16.11.27.11.09,0,.16-.03.23-.09s.12-.13.18-.22c.05-.09.1-.18.13-.27.04-.09.07-.18.09-.24.11-.3.19-.6.23-.9.05-.31.07-.62.07-.93s-.02-.62-.07-.93-.12-.61-.23-.9Z");
					dict["CCSelectionOffPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m19,4H5c-1.11,0-2,.9-2,2v12c0,1.1.89,2,2,2h14c1.1,0,2-.9,2-2V6c0-1.1-.9-2-2-2Zm-8,7h-1.5v-.5h-2v3h2v-.5h1.5v1c0,.55-.45,1-1,1h-3c-.55,0-1-.45-1-1v-4c0-.55.45-1,1-1h3c.55,0,1,.45,1,1v1Zm7,0h-1.5v-.5h-2v3h2v-.5h1.5v1c0,.55-.45,1-1,1h-3c-.55,0-1-.45-1-1v-4c0-.55.45-1,1-1h3c.55,0,1,.45,1,1v1Z");
					dict["CCSelectionOnPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m19.5,5.5v13H4.5V5.5h15Zm-.5-1.5H5c-1.11,0-2,.9-2,2v12c0,1.1.89,2,2,2h14c1.1,0,2-.9,2-2V6c0-1.1-.9-2-2-2Zm-8,7h-1.5v-.5h-2v3h2v-.5h1.5v1c0,.55-.45,1-1,1h-3c-.55,0-1-.45-1-1v-4c0-.55.45-1,1-1h3c.55,0,1,.45,1,1v1Zm7,0h-1.5v-.5h-2v3h2v-.5h1.5v1c0,.55-.45,1-1,1h-3c-.55,0-1-.45-1-1v-4c0-.55.45-1,1-1h3c.55,0,1,.45,1,1v1Z");
					dict["ChromeCastPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m21,3H3c-1.1,0-2,.9-2,2v3h2v-3h18v14h-7v2h7c1.1,0,2-.9,2-2V5c0-1.1-.9-2-2-2ZM1,18v3h3c0-1.66-1.34-3-3-3Zm0-4v2c2.76,0,5,2.24,5,5h2c0-3.87-3.13-7-7-7Zm0-4v2c4.97,0,9,4.03,9,9h2c0-6.08-4.93-11-11-11Z");
					dict["CompactOverlayPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m4,5.11c-2.16,0-2,2-2,2v12.89c0,1.1.9,2,2,2h13.47s1.91.13,1.91-2H4V5.11ZM20,2h-12c-1.1,0-2,.9-2,2v12c0,1.1.9,2,2,2h12c1.1,0,2-.9,2-2V4c0-1.1-.9-2-2-2Zm-6.4,11.3c-.66.49-1.6.02-1.6-.8v-5c0-.82.94-1.29,1.6-.8l3.33,2.5c.53.4.53,1.2,0,1.6l-3.33,2.5Z");
					dict["ExitFullScreenPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m4,16.57h3.43v3.43h2.29v-5.71H4v2.29Zm3.43-9.14h-3.43v2.29h5.71v-5.71h-2.29v3.43Zm6.86,12.57h2.29v-3.43h3.43v-2.29h-5.71v5.71Zm2.29-12.57v-3.43h-2.29v5.71h5.71v-2.29h-3.43Z");
					dict["FastForwardPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m5.5,16.82c-.63.46-1.5,0-1.5-.81V7.99c0-.8.87-1.27,1.5-.81l5.5,4.01c.54.39.54,1.22,0,1.61l-5.5,4.01Zm7.08-8.83v8.02c0,.8.87,1.27,1.5.81l5.5-4.01c.54-.39.54-1.22,0-1.61l-5.5-4.01c-.63-.46-1.5,0-1.5.81Z");
					dict["FullScreenPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m6.29,14.29h-2.29v5.71h5.71v-2.29h-3.43v-3.43Zm-2.29-4.57h2.29v-3.43h3.43v-2.29H4v5.71Zm13.71,8h-3.43v2.29h5.71v-5.71h-2.29v3.43Zm-3.43-13.71v2.29h3.43v3.43h2.29v-5.71h-5.71Z");
					dict["MutePathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m16.18,12.59l-2.3-2.3v-.56c0-.7.74-1.13,1.21-.62.71.75,1.14,1.77,1.14,2.88,0,.21-.02.4-.05.59Zm-1.64-6.66c-.38-.16-.66-.52-.66-.94v-.06c0-.6.56-1.05,1.13-.84,3.19,1.21,5.45,4.29,5.45,7.9,0,1.41-.35,2.74-.97,3.9l-1.42-1.42c.32-.77.51-1.6.51-2.48,0-2.73-1.67-5.08-4.04-6.07Zm-2.54,4.88l8.46,8.46-1.19,1.19-1.92-1.93c-.7.57-1.49,1.03-2.34,1.36-.56.22-1.12-.23-1.12-.84v-.06c0-.41.28-.77.66-.94.52-.23,1.01-.52,1.46-.87l-3.99-3.99v4.06c0,.91-1.15,1.3-1.73.66l-2.97-2.82c-.18-.18-.42-.28-.66-.28h-2.69c-.52,0-.94-.42-.94-.94v-3.76c0-.52.42-.94.94-.94h4.05L3.54,4.73l1.19-1.19,7.27,7.27Zm0-2.4l-2.16-1.92.42-.39c.75-.64,1.79-.21,1.75.72v1.59Z");
					dict["NextTrackPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m16,7c0-.55.45-1,1-1s1,.45,1,1v10c0,.55-.45,1-1,1s-1-.45-1-1V7Zm-8.42,9.92l5.77-4.1c.56-.4.56-1.24,0-1.63l-5.77-3.89c-.66-.47-1.58,0-1.58.82v7.99c0,.81.91,1.28,1.58.82Z");
					dict["PausePathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m9,15c0,.55.45,1,1,1s1-.45,1-1v-6c0-.55-.45-1-1-1s-1,.45-1,1v6Zm3-13C6.48,2,2,6.48,2,12s4.48,10,10,10,10-4.48,10-10S17.52,2,12,2Zm0,18c-4.41,0-8-3.59-8-8s3.59-8,8-8,8,3.59,8,8-3.59,8-8,8Zm1-5c0,.55.45,1,1,1s1-.45,1-1v-6c0-.55-.45-1-1-1s-1,.45-1,1v6Z");
					dict["PlayPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m8.52,6.15c-.66-.41-1.52.05-1.52.82v10.06c0,.77.86,1.23,1.52.82l8.03-5.03c.61-.38.61-1.26,0-1.64l-8.03-5.03Z");
					dict["PlaybackRatePathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m18.18,13.66c.14-.53.22-1.08.22-1.66s-.08-1.13-.22-1.66c-.15-.55-.36-1.06-.64-1.54-.56-.97-1.37-1.78-2.34-2.34-.48-.28-1-.49-1.54-.64-.53-.14-1.08-.22-1.66-.22s-1.13.08-1.66.22l-.41-1.55c.66-.18,1.36-.27,2.07-.27s1.41.09,2.07.27c.68.18,1.33.45,1.93.8,1.21.7,2.22,1.71,2.93,2.93.35.6.62,1.25.8,1.93.18.66.27,1.36.27,2.07s-.09,1.41-.27,2.07c-.18.68-.45,1.33-.8,1.93-.7,1.21-1.71,2.22-2.93,2.93-.6.35-1.25.62-1.93.8-.66.18-1.36.27-2.07.27s-1.41-.09-2.07-.27l.41-1.55c.53.14,1.08.22,1.66.22s1.13-.08,1.66-.22c.55-.15,1.06-.36,1.54-.64.97-.56,1.78-1.37,2.34-2.34.28-.48.49-1,.64-1.54Zm-9.38-7.2l-.8-1.38c-1.21.7-2.22,1.71-2.93,2.93l1.38.8c.56-.97,1.37-1.78,2.34-2.34Zm-2.98,3.89c-.14.53-.22,1.08-.22,1.66s.08,1.13.22,1.66l-1.55.41c-.18-.66-.27-1.36-.27-2.07s.09-1.41.27-2.07l1.55.41Zm.64,4.86l-1.38.8c.7,1.21,1.71,2.22,2.93,2.93l.8-1.38c-.97-.56-1.78-1.37-2.34-2.34Zm7.75-2.82l-3.08,2.19c-.35.25-.84,0-.84-.44v-4.26c0-.43.49-.69.84-.44l3.08,2.08c.3.21.3.66,0,.87Z");
					dict["PreviousTrackPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m7,6c-.55,0-1,.45-1,1v10c0,.55.45,1,1,1s1-.45,1-1V7c0-.55-.45-1-1-1Zm3.66,6.82l5.77,4.07c.66.47,1.58,0,1.58-.82v-8.07c0-.81-.91-1.28-1.58-.82l-5.77,4c-.56.4-.56,1.24,0,1.63Z");
					dict["RepeatPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m12,4.23v-1.74c0-.43-.54-.65-.85-.34l-2.79,2.71c-.2.19-.2.5,0,.69l2.79,2.71c.31.31.85.09.85-.34v-1.74c3.31,0,6,2.61,6,5.83,0,.72-.14,1.42-.39,2.06-.16.4-.1.87.22,1.17l.05.05c.45.44,1.21.36,1.47-.21.42-.94.66-1.98.66-3.07,0-4.29-3.58-7.77-8-7.77Zm0,13.6c-3.31,0-6-2.61-6-5.83,0-.72.14-1.42.39-2.06.16-.4.1-.87-.22-1.17l-.05-.05c-.45-.44-1.21-.36-1.47.21-.42.94-.66,1.98-.66,3.07,0,4.29,3.58,7.77,8,7.77v1.74c0,.43.54.65.85.34l2.79-2.71c.2-.19.2-.5,0-.69l-2.79-2.71c-.31-.31-.85-.09-.85.34v1.74Z");
					dict["RepeatOnePathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m12,4.23v-1.74c0-.43-.54-.65-.85-.34l-2.79,2.71c-.2.19-.2.5,0,.69l2.79,2.71c.31.31.85.09.85-.34v-1.74c3.31,0,6,2.61,6,5.83,0,.72-.14,1.42-.39,2.06-.16.4-.1.87.22,1.17l.05.05c.45.44,1.21.36,1.47-.21.42-.94.66-1.98.66-3.07,0-4.29-3.58-7.77-8-7.77Zm0,13.6c-3.31,0-6-2.61-6-5.83,0-.72.14-1.42.39-2.06.16-.4.1-.87-.22-1.17l-.05-.05c-.45-.44-1.21-.36-1.47.21-.42.94-.66,1.98-.66,3.07,0,4.29,3.58,7.77,8,7.77v1.74c0,.43.54.65.85.34l2.79-2.71c.2-.19.2-.5,0-.69l-2.79-2.71c-.31-.31-.85-.09-.85.34v1.74Zm.66-3.930h-.85v-3.26l-1.01.31v-.69l1.77-.63h.09v4.27Z".Replace("3.930h", "3.93h"));
					dict["RewindPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m11.41,16.01c0,.8-.87,1.27-1.5.81l-5.5-4.01c-.54-.39-.54-1.22,0-1.61l5.5-4.01c.63-.46,1.5,0,1.5.81v8.02Zm1.58-3.21l5.5,4.01c.63.46,1.5,0,1.5-.81V7.99c0-.8-.87-1.27-1.5-.81l-5.5,4.01c-.54.39-.54,1.22,0,1.61Z");
					dict["SkipBackwardPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m11.97,5.51v-2.51c0-.45-.54-.67-.86-.35l-3.81,3.51c-.2.2-.2.51,0,.71l3.81,3.53c.32.31.86.09.86-.35v-2.53c3.32,0,6.02,2.69,6.02,6s-2.7,6-6.02,6c-2.98,0-5.46-2.17-5.940-5-.09-.54-.53-1-1.09-1s-1.01.45-.94,1c.49,3.95,3.870,7,7.97,7,4.44,0,8.03-3.58,8.03-8s-3.59-8-8.03-8Zm3.15,8.6c0,.32-.03.6-.1.82-.07.22-.17.42-.29.57-.12.15-.28.26-.45.33-.17.07-.37.1-.59.1s-.41-.03-.59-.1c-.18-.07-.33-.18-.46-.33-.13-.15-.23-.34-.3-.57-.07-.23-.11-.5-.11-.82v-.74c0-.32.03-.6.1-.82.07-.22.17-.42.29-.57.12-.15.28-.26.45-.33.17-.07.37-.1.59-.1s.41.03.59.1c.18.07.33.18.46.33.13.15.23.34.3.57.07.23.11.5.11.82v.74Zm-.88-1.3s0-.03,0-.04c-.03-.13-.07-.23-.12-.31s-.11-.14-.19-.17c-.06-.02-.11-.04-.17-.05-.02,0-.05,0-.08,0-.06,0-.11,0-.17.02-.01,0-.03,0-.04.01-.01,0-.03.01-.04.02-.07.03-.14.09-.19.17-.05.08-.09.18-.12.31-.03.13-.04.29-.04.48v.97c0,.19,0,.35.04.48.03.13.07.24.12.32.05.08.11.14.19.17.08.03.16.05.25.05.04,0,.08,0,.12-.01.05,0,.09-.02.13-.04.07-.03.14-.09.19-.17s.09-.19.11-.32c.02-.13.04-.29.04-.48v-.97h0c0-.15,0-.28-.02-.39,0-.02,0-.04,0-.05Zm-3.4,3.06h-.85v-3.26l-1.01.31v-.69l1.77-.63h.09v4.27Z".Replace("5.940-5", "5.94-5").Replace("3.870,7", "3.87,7"));
					dict["SkipForwardPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m12.03,3v2.51c-4.44,0-8.03,3.58-8.03,8s3.59,8,8.03,8c4.1,0,7.47-3.05,7.97-7,.07-.55-.39-1-.94-1s-.99.45-1.09,1c-.48,2.84-2.96,5-5.94,5-3.32,0-6.02-2.69-6.02-6s2.7-6,6.02-6v2.53c0,.45.54.67.86.35l3.81-3.53c.2-.2.2-.51,0-.71l-3.81-3.51c-.32-.31-.86-.09-.86.35Zm1.74,8.5h.02s.02,0,.02,0c.21,0,1.43-.02,1.42,1.82v.74c0,1.84-1.21,1.82-1.42,1.82h-.02s-.02,0-.02,0c-.19,0-1.42.02-1.42-1.82v-.74c0-1.84,1.22-1.82,1.42-1.82Zm.03,3.7c.38,0,.59-.26.59-1.03v-.97c0-.75-.22-1.01-.6-1.01s-.59.26-.59,1.01v.97c0,.77.22,1.03.6,1.03Zm-4.42-.54c0,.37.33.54.62.54.44,0,.65-.27.65-.59,0-.22-.05-.64-.7-.64h-.45v-.66h.46c.22,0,.63-.07.63-.59h0c0-.05,0-.54-.58-.54-.26,0-.57.14-.57.48h-.85c0-.81.78-1.16,1.4-1.16,1.39,0,1.44,1.01,1.44,1.22,0,.6-.54.87-.65.92.26.1.71.34.71,1,0,.79-.64,1.25-1.51,1.25-.55,0-1.45-.26-1.45-1.23h.85Z");
					dict["StopPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m18,7.5v9c0,.83-.67,1.5-1.5,1.5H7.5c-.83,0-1.5-.67-1.5-1.5V7.5c0-.83.67-1.5,1.5-1.5h9c.83,0,1.5.67,1.5,1.5Z");
					dict["VolumePathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("m4,9.17c-.55,0-1,.42-1,.94v3.78c0,.52.45.94,1,.94h2.59c.27,0,.52.1.71.28l3,2.83c.63.6,1.71.17,1.71-.67V6.72c0-.84-1.08-1.26-1.71-.67l-3,2.83c-.19.18-.44.28-.71.28h-2.59Zm12.5,2.83c0-1.12-.46-2.14-1.21-2.9-.51-.51-1.29-.08-1.29.62v4.56c0,.7.78,1.13,1.29.62.75-.76,1.21-1.77,1.21-2.9Zm-1.3-7.95c-.6-.22-1.2.24-1.2.84v.06c0,.42.29.78.7.94,2.52,1,4.3,3.36,4.3,6.1s-1.77,5.1-4.3,6.1c-.41.16-.7.52-.7.94v.06c0,.61.6,1.06,1.2.84,3.39-1.22,5.8-4.32,5.8-7.95s-2.41-6.73-5.8-7.95Z");
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MediaTransportControls_Available ? "MaterialMediaTransportControlsStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MediaTransportControls_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_121
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MediaTransportControls_Available ? "MaterialDefaultMediaTransportControlsStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MediaTransportControls_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_122
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_SplitView_Available ? "ResetDefaultSplitViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_SplitView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_123
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? "MaterialNavigationViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_124
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialNavigationViewIconButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_125
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialNavigationViewIconTextButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_126
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "NavigationViewPaneSearchButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_127
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "NavigationViewOverflowButtonStyleWhenPaneOnTop" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_128
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "NavigationViewOverflowButtonNoLabelStyleWhenPaneOnTop" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_129
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? "MaterialNavigationViewItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_130
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? "MUX_NavigationViewSettingsItemStyleWhenOnTopPane" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_131
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_132
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? "MUX_NavigationViewItemPresenterStyleWhenOnLeftPane" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_133
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? "MUX_NavigationViewItemPresenterStyleWhenOnTopPane" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_134
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? "MUX_NavigationViewItemPresenterStyleWhenOnTopPaneOverflow" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_135
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItemHeader_Available ? typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemHeader) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItemHeader_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_136
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItemSeparator_Available ? typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItemSeparator_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_137
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "NavigationViewItemHeaderTextStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_138
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentControl_Available ? "NavigationViewTitleHeaderContentControlTextStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentControl_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_139
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? "MaterialDefaultNavigationViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_140
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? "MaterialDefaultNavigationViewItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_141
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialRevealButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_142
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? "MaterialFilledPasswordBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_143
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? "MaterialOutlinedPasswordBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_144
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? "MaterialDefaultPasswordBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_145
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialPipsPagerNavigationButtonBaseStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_146
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialPipsPagerPreviousPageButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_147
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialPipsPagerNextPageButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_148
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialPipsPagerButtonBaseStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_149
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialPipsPagerSelectedPipButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_150
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialPipsPagerNormalPipButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_151
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PipsPager_Available ? "BaseMaterialPipsPagerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PipsPager_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_152
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PipsPager_Available ? "MaterialPipsPagerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PipsPager_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_153
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PipsPager_Available ? "MaterialDefaultPipsPagerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PipsPager_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_154
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? "MaterialProgressBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_155
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? "MaterialDefaultProgressBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_156
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? "MaterialProgressRingStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_157
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? "MaterialDefaultProgressRingStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_158
						) : null;
					dict["RadioButtonIsCheckedStateCircleVisible"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromBoolToValueConverter()
					{
						TrueValue = @"Visible", FalseValue = @"Collapsed", NullValue = @"Collapsed",
					});
					dict["RadioButtonIsCheckedToStateCircleCollapsed"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromBoolToValueConverter()
					{
						TrueValue = @"Collapsed", FalseValue = @"Visible", NullValue = @"Collapsed",
					});
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? "MaterialRadioButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_161
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? "MaterialDefaultRadioButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_162
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? "MaterialRatingControlStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_163
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? "SecondaryRatingControlStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_164
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? "MaterialDefaultRatingControlStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_165
						) : null;
					dict[ __LinkerHints.Is_PririDor_Ripple_Available ? "MaterialRippleStyle" : null] = __LinkerHints.Is_PririDor_Ripple_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_166
						) : null;
					dict[ __LinkerHints.Is_PririDor_Ripple_Available ? "MaterialDefaultRippleStyle" : null] = __LinkerHints.Is_PririDor_Ripple_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_167
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_Thumb_Available ? "MaterialSliderThumbStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_Thumb_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_168
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? "MaterialSliderStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_169
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? "MaterialDefaultSliderStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_170
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialBaseTextBlockStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_171
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialDisplayLarge" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_172
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialDisplayMedium" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_173
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialDisplaySmall" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_174
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadlineLarge" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_175
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadlineMedium" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_176
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadlineSmall" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_177
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialTitleLarge" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_178
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialTitleMedium" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_179
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialTitleSmall" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_180
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialLabelLarge" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_181
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialLabelMedium" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_182
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialLabelSmall" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_183
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialLabelExtraSmall" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_184
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialBodyLarge" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_185
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialBodyMedium" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_186
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialBodySmall" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_187
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialCaptionLarge" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_188
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialCaptionMedium" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_189
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialCaptionSmall" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_190
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialDefaultTextBlockStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_191
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialDeleteButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_192
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? "MaterialFilledTextBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_193
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? "MaterialOutlinedTextBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_194
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? "MaterialDefaultTextBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_195
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? "MaterialTextToggleButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_196
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? "MaterialIconToggleButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_197
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? "MaterialDefaultToggleButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_198
						) : null;
					dict["ToggleSwitchIsOnToOpacity"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromBoolToValueConverter()
					{
						TrueValue = @"1", FalseValue = @"0",
					});
					dict["ToggleSwitchIsOffToOpacity"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromBoolToValueConverter()
					{
						TrueValue = @"0", FalseValue = @"1",
					});
					dict["ToggleSwitchOffContentToContentSize"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_201
					);
					dict["ToggleSwitchOffContentToContentMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromNullToValueConverter()
					{
						NullValue = @"0,0,6,0", NotNullValue = @"0,0,2,0",
					});
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? "MaterialToggleSwitchStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_203
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? "MaterialDefaultToggleSwitchStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_204
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_AppBarButton_Available ? typeof(global::Microsoft.UI.Xaml.Controls.AppBarButton) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_AppBarButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_205
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? typeof(global::Microsoft.UI.Xaml.Controls.Button) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_206
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? typeof(global::Microsoft.UI.Xaml.Controls.CalendarDatePicker) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_207
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? typeof(global::Microsoft.UI.Xaml.Controls.CalendarView) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_208
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? typeof(global::Microsoft.UI.Xaml.Controls.CheckBox) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_209
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBox_Available ? typeof(global::Microsoft.UI.Xaml.Controls.ComboBox) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_210
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? typeof(global::Microsoft.UI.Xaml.Controls.CommandBar) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_211
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentDialog_Available ? typeof(global::Microsoft.UI.Xaml.Controls.ContentDialog) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentDialog_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_212
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? typeof(global::Microsoft.UI.Xaml.Controls.DatePicker) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_213
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePickerFlyoutPresenter_Available ? typeof(global::Microsoft.UI.Xaml.Controls.DatePickerFlyoutPresenter) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePickerFlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_214
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? typeof(global::Microsoft.UI.Xaml.Controls.FlyoutPresenter) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_215
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? typeof(global::Microsoft.UI.Xaml.Controls.HyperlinkButton) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_216
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListViewItem_Available ? typeof(global::Microsoft.UI.Xaml.Controls.ListViewItem) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_217
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? typeof(global::Microsoft.UI.Xaml.Controls.ListView) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_218
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MediaTransportControls_Available ? typeof(global::Microsoft.UI.Xaml.Controls.MediaTransportControls) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MediaTransportControls_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_219
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Available ? typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_220
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutPresenter_Available ? typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutPresenter) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_221
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSeparator_Available ? typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutSeparator) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSeparator_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_222
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Available ? typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_223
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? typeof(global::Microsoft.UI.Xaml.Controls.NavigationView) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_224
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_225
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? typeof(global::Microsoft.UI.Xaml.Controls.PasswordBox) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_226
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PipsPager_Available ? typeof(global::Microsoft.UI.Xaml.Controls.PipsPager) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PipsPager_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_227
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_228
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_229
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? typeof(global::Microsoft.UI.Xaml.Controls.RadioButton) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_230
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioMenuFlyoutItem_Available ? typeof(global::Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioMenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_231
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? typeof(global::Microsoft.UI.Xaml.Controls.RatingControl) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_232
						) : null;
					dict[ __LinkerHints.Is_PririDor_Ripple_Available ? typeof(global::PririDor.Ripple) : null] = __LinkerHints.Is_PririDor_Ripple_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_233
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? typeof(global::Microsoft.UI.Xaml.Controls.Slider) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_234
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? typeof(global::Microsoft.UI.Xaml.Controls.TextBlock) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_235
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? typeof(global::Microsoft.UI.Xaml.Controls.TextBox) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_236
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_237
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? typeof(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_238
						) : null;
					dict[ __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? typeof(global::Microsoft.UI.Xaml.Controls.ToggleSwitch) : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_239
						) : null;
					dict["DefaultMaterialCalendarViewStyle"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialDefaultCalendarViewStyle", __ParseContext_);
					dict["MaterialEaseInOutFunction"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.Animation.CubicEase()
					{
						EasingMode = global::Microsoft.UI.Xaml.Media.Animation.EasingMode.EaseInOut,
					});
					dict["MaterialEaseOutFunction"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.Animation.CubicEase()
					{
						EasingMode = global::Microsoft.UI.Xaml.Media.Animation.EasingMode.EaseOut,
					});
					dict["MaterialAnimationDuration"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Duration(global::System.TimeSpan.FromTicks(2500000)));
					dict["MaterialTextBoxAnimationDuration"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Duration(global::System.TimeSpan.FromTicks(2500000)));
					dict["MaterialDelayedBeginTime"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("0:0:0.15");
					dict["MaterialToggleSwitchFastOutSlowInKeySpline"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("0.5,0,0.5,1");
					dict["MaterialToggleSwitchNormalAnimationDuration"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("00:00:00.225");
					dict["MaterialToggleSwitchFasterAnimationDuration"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("00:00:00.180");
					dict["TextBoxLabelDefaultColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceMediumBrush", __ParseContext_);
					dict["TextBoxLabelFocusColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryBrush", __ParseContext_);
					dict["TextBoxIconColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceMediumBrush", __ParseContext_);
					dict["TextBoxFocusStrokeWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(2.0);
					dict["TextBoxFilledBackgroundColorBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
						this,
						Get_253
					);
					dict["TextBoxFilledIndicatorColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceMediumBrush", __ParseContext_);
					dict["TextBoxFilledFocusIndicatorColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryBrush", __ParseContext_);
					dict["TextBoxOutlinedStrokeHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1.0);
					dict["TextBoxOutlinedStrokeColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceMediumBrush", __ParseContext_);
					dict["TextBoxOutlinedFocusStrokeColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryBrush", __ParseContext_);
					dict["TextBoxOutlinedCorderRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(4.0);
					dict.Source = new global::System.Uri("ms-resource:///Files/Generated/mergedpages.v2.xaml");
					dict.CreationComplete();
					return dict;
				}
			)();
#endif
		}
	}
}
#pragma warning restore 606, 612, 618
