/*
 * Builds one merged Material resource dictionary on first access and caches it for every later
 * read on the same provider. The single getter first creates the dictionary. It then merges in
 * Lottie animation sources, font and color dictionaries and shared converters, attaches Light,
 * Default and HighContrast theme dictionaries, and finally adds the keyed resources. Plain values
 * are stored directly, and aliases go through the shared Uno resolver with the parse context.
 * Styles, several brushes and one converter are wrapped in WeakResourceInitializer delegates over
 * Get_N methods. Style keys are guarded by __LinkerHints flags, so styles for control types marked
 * unavailable are not registered under their names.
 */
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns the merged dictionary. It builds the dictionary on the first read and caches
			/// it in the backing field, so later reads return that same instance without filling it
			/// again.
			/// </summary>
			internal global::Microsoft.UI.Xaml.ResourceDictionary mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary
			{
				get
				{
					// The cast to object forces a plain reference comparison. Any == operator that
					// ResourceDictionary might overload is bypassed, so only an unassigned field
					// starts a build.
					if ((object)_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary == null)
					{
						// The new dictionary is stored in the field before any entry is added. A
						// read of this property while the entries below are being filled therefore
						// gets this partly built instance back instead of starting a second build.
						// CreateWithCapacity presizes storage for the entries that follow.
						_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(283);
						// A short local name for the same instance. Every add below goes through
						// it, and the field and the local refer to the one object for the rest of
						// the block.
						var dictionary = _mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary;
						// Marks the dictionary as being filled before any merged dictionary, theme
						// dictionary or key is added. It is paired with CreationComplete at the
						// very end, which runs only after everything is in place, so new entries
						// belong between these two calls.
						dictionary.IsParsing = true;

						// An unnamed inline dictionary, merged first, holds the two Lottie
						// animation sources. In WinUI lookup, merged dictionaries added later are
						// consulted before earlier ones. A same-named key in the font, color,
						// converter or Fonts dictionaries would therefore be found before these
						// entries.
						dictionary.MergedDictionaries.Add(
						new global::Microsoft.UI.Xaml.ResourceDictionary()
						{
							// Each entry holds a LottieVisualSource whose only set property is
							// UriSource. The object passes through __PreserveProperties before it
							// is stored under the key that other resources can reference.
							["MaterialDeterminateAnimation_Uno"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(
							new global::CommunityToolkit.WinUI.Lottie.LottieVisualSource()
							{
								UriSource = new global::System.Uri("embedded://PririDor.WinUI/PririDor.WinUI.Assets.MaterialDeterminate.json", global::System.UriKind.RelativeOrAbsolute),
							}),
							["MaterialIndeterminateAnimation_Uno"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(
							new global::CommunityToolkit.WinUI.Lottie.LottieVisualSource()
							{
								// Built the same way as the determinate source but pointing at the
								// indeterminate JSON asset. The two keys differ only in this
								// string, so renaming the asset means changing this literal and
								// nothing else in the block.
								UriSource = new global::System.Uri("embedded://PririDor.WinUI/PririDor.WinUI.Assets.MaterialIndeterminate.json", global::System.UriKind.RelativeOrAbsolute),
							}),
						});

						// A new MaterialFonts instance is created for this dictionary. Because the
						// population block runs once per cached dictionary, one font dictionary is
						// built per provider instance that reaches this getter.
						dictionary.MergedDictionaries.Add(new global::PririDor.WinUI.MaterialFonts());
						// Colors are merged after fonts, so under last-added-first lookup a key
						// present in both resolves to the color dictionary's value. Many aliases
						// below, such as MaterialOnSurfaceLowBrush, are not keyed anywhere in this
						// dictionary and must be found through lookup elsewhere, for example in
						// these merged dictionaries.
						dictionary.MergedDictionaries.Add(new global::PririDor.WinUI.MaterialColorsV1());
						// Fetches the shared converter dictionary by its ms-appx package path. The
						// second argument is the label of this dictionary's own source, so the
						// resolver knows which dictionary asked for it.
						dictionary.MergedDictionaries.Add(global::Uno.UI.ResourceResolver.RetrieveDictionaryForSource("ms-appx:///Uno.Themes.WinUI/Styles/Applications/Common/Converters.xaml", "Generated/mergedpages.v1.xaml"));
						// Same retrieval, but the source address comes from a
						// GlobalStaticResources constant rather than a literal. This dictionary is
						// merged last, so it is consulted first among the merged dictionaries.
						dictionary.MergedDictionaries.Add(global::Uno.UI.ResourceResolver.RetrieveDictionaryForSource(global::PririDor.WinUI.GlobalStaticResources.__baseUri_Fonts_7490c83020061daa81014dbf4458506a, "Generated/mergedpages.v1.xaml"));
						// The Light theme dictionary is not built here. The lambda is wrapped in a
						// WeakResourceInitializer tied to this provider, and each time it runs it
						// returns a brand-new ResourceDictionary. The ___ResourceOwner argument is
						// not used inside the lambda body.
						dictionary.ThemeDictionaries["Light"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, ___ResourceOwner =>
						{
							// Every entry except the first is an alias: its value is whatever the
							// shared resolver returns for a system key, looked up with
							// __ParseContext_. Item backgrounds at rest, checked, selected and
							// disabled, and every border key, use SystemControlTransparentBrush.
							// Pointer-over states use SystemControlHighlightListLowBrush and
							// pressed states use SystemControlHighlightListMediumBrush.
							return new global::Microsoft.UI.Xaml.ResourceDictionary()
							{
							// Opaque gray: alpha 0xFF, with red, green and blue all 0x9F, which is
							// 159 of 255. The Default dictionary stores 0x60 (96) under the same
							// key, so Light gets the lighter of the two grays.
							["ButtonFabLowFabBackgroundColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB(0xFF, 0x9F, 0x9F, 0x9F)),
							["MaterialMUXNavigationViewDefaultPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemChromeMediumColor", __ParseContext_),
							["MaterialMUXNavigationViewExpandedPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemChromeMediumColor", __ParseContext_),
							["MaterialMUXNavigationViewTopPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemChromeMediumHighColor", __ParseContext_),
							["MaterialMUXNavigationViewItemBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemSeparatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewSelectionIndicatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundAccentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealBackgroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAccentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealIconForegroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltChromeWhiteBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealContentForegroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltChromeWhiteBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemSeparatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlBackgroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							};
						});
						// Default theme dictionary, built lazily like Light. This dictionary has
						// no Dark key, and WinUI falls back to the Default entry for a theme
						// without its own dictionary, so this one serves the dark theme.
						dictionary.ThemeDictionaries["Default"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, ___ResourceOwner =>
						{
							// Apart from ButtonFabLowFabBackgroundColor, the aliases here repeat
							// the Light ones key for key. A change to one navigation alias usually
							// has to be made in both dictionaries to keep the two themes aligned.
							return new global::Microsoft.UI.Xaml.ResourceDictionary()
							{
							// Opaque gray with red, green and blue all 0x60, which is 96 of 255.
							// It is darker than the 0x9F that Light uses for the same key.
							["ButtonFabLowFabBackgroundColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB(0xFF, 0x60, 0x60, 0x60)),
							["MaterialMUXNavigationViewDefaultPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemChromeMediumColor", __ParseContext_),
							["MaterialMUXNavigationViewExpandedPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemChromeMediumColor", __ParseContext_),
							["MaterialMUXNavigationViewTopPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemChromeMediumHighColor", __ParseContext_),
							["MaterialMUXNavigationViewItemBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemSeparatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewSelectionIndicatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundAccentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealBackgroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAccentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealIconForegroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltChromeWhiteBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealContentForegroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltChromeWhiteBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemSeparatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlBackgroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							};
						});
						// HighContrast theme dictionary, again created lazily and anew each time
						// its initializer runs. It has no ButtonFabLowFabBackgroundColor entry.
						// Under high contrast, a lookup for that key is not answered by any theme
						// dictionary defined here.
						dictionary.ThemeDictionaries["HighContrast"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, ___ResourceOwner =>
						{
							// Differences from Light and Default: ExpandedPaneBackground uses
							// SystemColorWindowColor, and item backgrounds at rest and disabled
							// use SystemControlBackgroundBaseLowBrush. Selected items get
							// HighlightListLow and the selection indicator uses
							// SystemColorHighlightTextColor. Top-pane item backgrounds for
							// pointer-over, pressed and selected use
							// SystemControlHighlightAccentBrush instead of the transparent brush.
							return new global::Microsoft.UI.Xaml.ResourceDictionary()
							{
							// One alias further down, MaterialMUXTopNavigationViewItemForeground,
							// targets MaterialMUXNavigationViewItemForeground rather than a system
							// key. That is a key of this same theme dictionary, so renaming or
							// retargeting the latter changes what the former resolves to.
							["MaterialMUXNavigationViewDefaultPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemChromeMediumColor", __ParseContext_),
							["MaterialMUXNavigationViewExpandedPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemColorWindowColor", __ParseContext_),
							["MaterialMUXNavigationViewTopPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemChromeMediumHighColor", __ParseContext_),
							["MaterialMUXNavigationViewItemBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlBackgroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlBackgroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBackgroundSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemForegroundSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemBorderBrushSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlTransparentBrush", __ParseContext_),
							["MaterialMUXNavigationViewItemSeparatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewSelectionIndicatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemColorHighlightTextColor", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialMUXNavigationViewItemForeground", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAccentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAccentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemBackgroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAccentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealBackgroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAccentBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealIconForegroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltChromeWhiteBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemRevealContentForegroundFocused"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltChromeWhiteBrush", __ParseContext_),
							["MaterialMUXTopNavigationViewItemSeparatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlForegroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightListMediumBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonBackgroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlBackgroundBaseLowBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlHighlightAltBaseHighBrush", __ParseContext_),
							["MaterialMUXNavigationViewButtonForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_),
							};
						});
						// Thickness arguments run left, top, right, bottom, so buttons get 16
						// units of horizontal and 8 units of vertical padding. ToggleButtonPadding
						// further down repeats the same four values under its own key.
						dictionary["MaterialButtonPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(16, 8, 16, 8));
						// Uniform 4-unit corner radius. The same CornerRadius(4, 4, 4, 4) recurs
						// for combo boxes, navigation items and toggle buttons, each under its own
						// key, so changing one key leaves the others as they are.
						dictionary["MaterialButtonCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(4, 4, 4, 4));
						// The d suffix makes 14 a double, the numeric type font sizes use. An int
						// literal here would be stored boxed as Int32 instead and would not match
						// a double-typed property.
						dictionary["MaterialButtonFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14d);
						// All four low-emphasis button keys alias the single
						// MaterialOnSurfaceLowBrush, including both the background and the
						// foreground of the contained low button. All four always track that one
						// brush.
						dictionary["MaterialContainedButtonLowBackgroundBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceLowBrush", __ParseContext_);
						dictionary["MaterialContainedButtonLowForegroundBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceLowBrush", __ParseContext_);
						dictionary["MaterialOutlinedButtonLowBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceLowBrush", __ParseContext_);
						dictionary["MaterialTextButtonLowBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceLowBrush", __ParseContext_);
						// Styles use a guarded pattern. When
						// Is_Microsoft_UI_Xaml_Controls_Button_Available is true, the key is the
						// style name and the value is a WeakResourceInitializer around Get_8. When
						// it is false, both the key and the value expressions evaluate to null,
						// the style name is not stored and Get_8 is not referenced. The style
						// itself is built by Get_8 only when the initializer runs.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialContainedButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_8) : null;
						// The secondary, outlined and text variants follow the same guard and
						// differ only in the Get_N method they wrap. Pointing a key at a different
						// Get_N changes which style that key yields.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialContainedSecondaryButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_9) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialOutlinedButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_10) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialOutlinedSecondaryButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_11) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialTextButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_12) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialTextSecondaryButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_13) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialButtonIconStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_14) : null;
						// SeeStyleFlyoutButtonStyle is guarded by the Button hint too, so it is
						// registered or dropped together with the other button styles above.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "SeeStyleFlyoutButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_15) : null;
						// Calendar date picker styles depend on their own CalendarDatePicker hint,
						// independent of the Button hint. Both a Default and a plain variant are
						// registered, through Get_16 and Get_17.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? "DefaultMaterialCalendarDatePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_16) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? "MaterialCalendarDatePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarDatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_17) : null;
						// A path-data string: M moves to 0,0, L draws to 32,0 and then to
						// 16,19.745, and z closes the figure. The result is a three-point shape 32
						// units wide. It is stored as a string, not as a Geometry object.
						dictionary["DownArrowPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M0,0L32,0 16,19.745z");
						// Non-style brush keys go through WeakResourceInitializer without any hint
						// guard. Get_19 and Get_20 build these brushes on demand, and the keys are
						// registered whatever the hint flags say.
						dictionary["MaterialCalendarTodayForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_19);
						dictionary["MaterialCalendarBlackoutForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_20);
						// CalendarView styles carry their own hint. Where CalendarView is
						// unavailable, both of these keys are lost while the brushes just above
						// are kept.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? "DefaultMaterialCalendarViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_21) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? "MaterialCalendarViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CalendarView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_22) : null;
						// Despite the Style suffix in both key names, the values are path-data
						// strings. The hyphen is a closed rectangle from 0,0 to 32,5.3.
						dictionary["CheckBoxHyphenGlyphPathStyle"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M0,0L32,0 32,5.3 0,5.3z");
						// A closed six-point path for the check glyph, drawn on the same 32-unit
						// width as the hyphen beside it, and likewise kept as a string.
						dictionary["CheckBoxCheckGlyphPathStyle"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M28.718018,0L32,3.2819897 10.666016,24.616999 0,13.951997 3.2810059,10.670007 10.666016,18.055033z");
						// A GridLength in fixed pixels (GridUnitType.Pixel) rather than Auto or
						// star. It fits only where a GridLength is expected, such as a column
						// width, while the plain doubles next to it suit Width and Height.
						dictionary["CheckAreaLength"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.GridLength(40, global::Microsoft.UI.Xaml.GridUnitType.Pixel));
						// FocusAreaSize 40 matches the 40-pixel CheckAreaLength, while
						// CheckAreaSize 18 is the inner box. When the box is centered in that
						// area, (40 - 18) / 2 = 11 units remain on each side.
						dictionary["FocusAreaSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						dictionary["CheckAreaSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(18d);
						dictionary["CheckAreaCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(4, 4, 4, 4));
						// The check box border aliases MaterialOnSurfaceMediumBrush, the same
						// target as MaterialRadioButtonBorderBrush and ComboBoxBorderBrush further
						// down.
						dictionary["MaterialCheckBoxBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceMediumBrush", __ParseContext_);
						// Both check box styles are guarded by the CheckBox hint. They are built
						// by Get_30 and Get_31 only when their initializers run.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? "MaterialCheckBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_30) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? "MaterialSecondaryCheckBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CheckBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_31) : null;
						// FromNullToValueConverter picks between two values. A null input yields
						// NullValue "1", and anything else yields NotNullValue "0.7". Both are
						// kept as strings, not doubles.
						dictionary["NullToScaleConverter"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromNullToValueConverter()
						{
							NotNullValue = "0.7",
							NullValue = "1",
						});
						// Same converter type with NullValue "0" and NotNullValue "-11". A
						// non-null input produces a negative value, for example "-11" for any
						// bound object and "0" for null.
						dictionary["NullToPlaceholderTranslateYConverter"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromNullToValueConverter()
						{
							NotNullValue = "-11",
							NullValue = "0",
						});
						// NullValue "0" and NotNullValue "5". The three converters in this group
						// are created eagerly during this build, and each key holds one instance
						// shared by every user of that key.
						dictionary["NullToContentTranslateYConverter"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromNullToValueConverter()
						{
							NotNullValue = "5",
							NullValue = "0",
						});
						// Unlike the three converters above, this one is wrapped in a
						// WeakResourceInitializer. Get_35 creates it on demand instead of during
						// this build.
						dictionary["NullToPlaceholderThemeBrushConverter"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_35);
						// ComboBox brushes are aliases. The selected, selected-pointer-over,
						// pressed-highlight and pressed-background keys all resolve to
						// MaterialOnSurfaceHoverBrush, so those four states share one brush.
						dictionary["ComboBoxBackgroundColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialSurfaceBrush", __ParseContext_);
						dictionary["ComboBoxSelectedBackgroundThemeBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceHoverBrush", __ParseContext_);
						dictionary["ComboBoxSelectedPointerOverBackgroundThemeBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceHoverBrush", __ParseContext_);
						dictionary["ComboBoxPressedHighlightThemeBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceHoverBrush", __ParseContext_);
						dictionary["ComboBoxPressedBackgroundThemeBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceHoverBrush", __ParseContext_);
						dictionary["ComboBoxBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceMediumBrush", __ParseContext_);
						// Focused border, arrow foreground and plain foreground all resolve to
						// MaterialOnBackgroundBrush.
						dictionary["ComboBoxFocusedBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnBackgroundBrush", __ParseContext_);
						dictionary["ComboBoxArrowForegroundThemeBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnBackgroundBrush", __ParseContext_);
						dictionary["ComboBoxForegroundThemeBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnBackgroundBrush", __ParseContext_);
						// The focused placeholder uses MaterialPrimaryBrush and the disabled
						// background uses MaterialOnSurfaceFocusedBrush. The unfocused placeholder
						// brush two lines below is built by Get_47 instead of being an alias.
						dictionary["ComboBoxPlaceholderFocusedThemeBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						dictionary["ComboBoxDisabledBackgroundBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceFocusedBrush", __ParseContext_);
						// Built lazily by Get_47. Its value comes from that method, not from a
						// single existing key.
						dictionary["ComboBoxPlaceholderForegroundThemeBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_47);
						dictionary["MaterialComboBoxCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(4, 4, 4, 4));
						// A path-data triangle with its apex at 15.995972,0 and its base from
						// 32,21.478999 to 0,21.478999. Compare DownArrowPathData, whose apex is at
						// the bottom and whose height is 19.745 rather than about 21.48.
						dictionary["UpArrowPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M15.995972,0L32,21.478999 0,21.478999z");
						// ComboBoxItem and ComboBox styles use separate hints, so either one can
						// be registered without the other.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBoxItem_Available ? "MaterialComboBoxItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBoxItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_50) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBox_Available ? "MaterialComboBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ComboBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_51) : null;
						// Height as a 48-unit double. It sits outside any guard, so it stays
						// present even where the CommandBar styles below are dropped.
						dictionary["MaterialCommandBarHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(48d);
						// The AppBarButton style has its own hint. The command bar template and
						// the two command bar styles share the CommandBar hint, with the base and
						// final styles as separate keys built by Get_55 and Get_56.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_AppBarButton_Available ? "MaterialAppBarButton" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_AppBarButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_53) : null;
						// The template entry is keyed by name like a style and guarded by the
						// CommandBar hint, so it disappears together with the command bar styles.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? "XamlMaterialCommandBarTemplate" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_54) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? "BaseMaterialCommandBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_55) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? "MaterialCommandBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_CommandBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_56) : null;
						// Border thickness and spacer width for date pickers are 1-unit doubles.
						// The flyout elevation a few lines down is also a double, 8.
						dictionary["MaterialDateTimeFlyoutBorderThickness"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1d);
						dictionary["MaterialDatePickerSpacerThemeWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1d);
						dictionary["MaterialDatePickerFlyoutPresenterBackgroundBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialSurfaceBrush", __ParseContext_);
						// Thickness(24, 24, 8, 8) gives 24 on the left and top but 8 on the right
						// and bottom, so the host padding is asymmetric.
						dictionary["MaterialDatePickerHostPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(24, 24, 8, 8));
						dictionary["MaterialDatePickerFlyoutPresenterBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceFocusedBrush", __ParseContext_);
						// The highlight fill is built by Get_62, while the presenter's background,
						// border and spacer fills around it are aliases. The border and the spacer
						// both resolve to MaterialOnSurfaceFocusedBrush.
						dictionary["MaterialDatePickerFlyoutPresenterHighlightFill"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_62);
						dictionary["MaterialDatePickerFlyoutElevation"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(8d);
						dictionary["MaterialDatePickerFlyoutPresenterSpacerFill"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceFocusedBrush", __ParseContext_);
						// DatePickerFlyoutButtonStyle depends on the Button hint, while the
						// presenter and picker styles below depend on their own hints. The button
						// style can therefore be registered while those are dropped, or the other
						// way round.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "DatePickerFlyoutButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_65) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePickerFlyoutPresenter_Available ? "MaterialDatePickerFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePickerFlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_66) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? "MaterialDatePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_67) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? "MaterialSecondaryDatePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_DatePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_68) : null;
						// The FAB focus overlay background and the low-FAB background brush are
						// built by Get_69 and Get_70, while the focus border aliases
						// MaterialOnPrimaryBrush.
						dictionary["ButtonFabFocusOverlayBackgroundColor"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_69);
						dictionary["ButtonFabLowFabBackgroundColorBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_70);
						dictionary["ButtonFabFocusOverlayBorderColor"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnPrimaryBrush", __ParseContext_);
						dictionary["MaterialFabFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14d);
						// Large FAB: corner radius 28 with padding 20 on each side. With the
						// 16-unit MaterialFabContentWidthOrHeight, 20 + 16 + 20 = 56, and 28 is
						// half of 56.
						dictionary["MaterialFabLargeCorderRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(28, 28, 28, 28));
						dictionary["MaterialFabLargePadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(20, 20, 20, 20));
						// Small FAB: 12 + 16 + 12 = 40, and the corner radius of 20 is half of
						// that, the same ratio as the large variant.
						dictionary["MaterialFabSmallCorderRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(20, 20, 20, 20));
						dictionary["MaterialFabSmallPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12, 12, 12, 12));
						dictionary["MaterialFabContentWidthOrHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16d);
						// MaterialFabIconTextPadding is a bare double of 12, not a Thickness. It
						// fits properties typed as double but not a Padding or Margin.
						dictionary["MaterialFabIconTextPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12d);
						// Five FAB styles, all behind the Button hint, each built by its own Get_N
						// method from Get_79 to Get_83.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_79) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSmallFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_80) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSecondaryFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_81) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialPrimaryInvertedFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_82) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialSecondaryInvertedFabStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_83) : null;
						// The check glyph for flyout menus is path data distinct from the check
						// box glyph. The next key is a closed triangle from 0,0 to 25.194,16 to
						// 0,32.
						dictionary["FlyoutCheckGlyphPathStyle"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M30.561941,0L31.997,1.393004 10.467954,23.597999 0,15.350999 1.2379759,13.780992 10.287961,20.909952z");
						dictionary["FlyoutRightArrowPathStyle"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M0,0L25.194,16 0,32z");
						// Flyout sizing values are doubles, except FlyoutMenuItemRightMargin,
						// which is a 38-pixel GridLength meant for a grid column.
						dictionary["FlyoutPresenterMinWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(112d);
						dictionary["FlyoutMenuItemHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(48d);
						dictionary["FlyoutMenuItemRightMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.GridLength(38, global::Microsoft.UI.Xaml.GridUnitType.Pixel));
						// Icon and toggle-check glyph boxes are all 16 by 16, and the separator
						// height is 1.
						dictionary["FlyoutMenuItemIconHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16d);
						dictionary["FlyoutMenuItemIconWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16d);
						dictionary["FlyoutMenuToggleCheckGlyphWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16d);
						dictionary["FlyoutMenuToggleCheckGlyphHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(16d);
						dictionary["FlyoutMenuSeparatorHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1d);
						// Each flyout presenter and menu flyout item type has its own hint. The
						// seven flyout-related styles can therefore be registered or dropped
						// independently of one another.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? "MaterialFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_94) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? "MaterialContentFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_FlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_95) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutPresenter_Available ? "MaterialMenuFlyoutPresenterStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_96) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Available ? "MaterialMenuFlyoutItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_97) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? "MaterialToggleMenuFlyoutItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_98) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Available ? "MaterialMenuFlyoutSubItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_99) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSeparator_Available ? "MaterialMenuFlyoutSeparatorStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_MenuFlyoutSeparator_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_100) : null;
						// Stored as a boxed bool true.
						dictionary["HyperlinkUnderlineVisible"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(true);
						// Both hyperlink button styles share the HyperlinkButton hint.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? "MaterialHyperlinkButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_102) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? "MaterialSecondaryHyperlinkButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_HyperlinkButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_103) : null;
						// Opaque warning color: red 0xFF (255), green 0xCC (204) and blue 0x44
						// (68).
						dictionary["InfoBarWarningSeverityColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB(0xFF, 0xFF, 0xCC, 0x44));
						// Opaque success color: red 0x85 (133), green 0xD1 (209) and blue 0x74
						// (116).
						dictionary["InfoBarSuccessSeverityColor"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Microsoft.UI.ColorHelper.FromARGB(0xFF, 0x85, 0xD1, 0x74));
						// The close glyph is a closed 12-point path inside a 32 by 32 box, stored
						// as a string.
						dictionary["CloseGlyphPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M1.442037,0L16.002031,14.585751 30.588022,0.025996563 32.001024,1.4409965 17.414783,16.001002 31.97503,30.587006 30.560022,32 15.999268,17.413969 1.4130009,31.973999 0,30.558998 14.586494,15.998742 0.027028472,1.4140019z");
						// The two severity brushes are built by Get_107 and Get_108. They are kept
						// separate from the two color keys above, which are stored as Color values
						// rather than brushes.
						dictionary["InfoBarWarningSeverityBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_107);
						dictionary["InfoBarSuccessSeverityBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_108);
						// InfoBar, ListViewItem and ListView styles each have their own hint. The
						// three ListView styles are a base style and two variants, built by
						// Get_111 to Get_113.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_InfoBar_Available ? "MaterialInfoBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_InfoBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_109) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListViewItem_Available ? "MaterialListViewItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_110) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? "BaseMaterialListViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_111) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? "MaterialListViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_112) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? "MaterialListViewDetailsStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ListView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_113) : null;
						// Navigation view metrics start here. These Thickness values pass explicit
						// double literals, while the int arguments used earlier convert
						// implicitly; both follow the same left, top, right, bottom order.
						dictionary["MaterialMUXNavigationViewAutoSuggestBoxMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(10d, 0d, 16d, 0d));
						dictionary["MaterialMUXTopNavigationViewAutoSuggestBoxMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12d, 0d, 12d, 0d));
						// Pane toggle button size, height and width, compact pane length and top
						// pane height are all 40. The overflow button width and the custom content
						// minimum width are 48.
						dictionary["MaterialMUXNavigationViewPaneToggleButtonSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						dictionary["MaterialMUXNavigationViewPaneToggleButtonHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						dictionary["MaterialMUXNavigationViewPaneToggleButtonWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						dictionary["MaterialMUXNavigationViewCompactPaneLength"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						dictionary["MaterialMUXNavigationViewTopPaneHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						dictionary["MaterialMUXTopNavigationViewPaneCustomContentMinWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(48d);
						dictionary["MaterialMUXTopNavigationViewOverflowButtonWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(48d);
						dictionary["MaterialMUXTopNavigationViewOverflowButtonHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						dictionary["MaterialMUXNavigationViewItemOnLeftMinHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						// The pane header row minimum height is only 4, far below the 40-unit
						// heights around it.
						dictionary["MaterialMUXNavigationViewPaneHeaderRowMinHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(4d);
						dictionary["MaterialMUXNavigationViewItemSeparatorHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1d);
						dictionary["MaterialMUXTopNavigationViewItemSeparatorWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1d);
						// The toggle border and item border are a 1-unit Thickness on all four
						// sides. The pane border thickness further down is 1 only on the right.
						dictionary["MaterialMUXNavigationViewToggleBorderThickness"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(1d, 1d, 1d, 1d));
						dictionary["MaterialMUXNavigationViewItemBorderThickness"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(1d, 1d, 1d, 1d));
						dictionary["MaterialMUXNavigationViewItemOnLeftIconBoxMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12d, 0d, 12d, 0d));
						dictionary["MaterialMUXNavigationViewItemInnerHeaderMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(10d, 0d, 0d, 0d));
						dictionary["MaterialMUXNavigationViewMinimalHeaderMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(8d, 5d, 0d, 0d));
						dictionary["MaterialMUXNavigationViewHeaderMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12d, 5d, 0d, 11d));
						dictionary["MaterialMUXNavigationViewPaneTitlePresenterMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(8d, 4d, 0d, 0d));
						// Zero on every side for both item margins here and for the overflow
						// button margin a few lines below.
						dictionary["MaterialMUXNavigationViewItemMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 0d, 0d));
						dictionary["MaterialMUXTopNavigationViewItemMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 0d, 0d));
						dictionary["MaterialMUXNavigationViewItemSeparatorMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(16d, 10d, 16d, 10d));
						dictionary["MaterialMUXNavigationViewCompactItemSeparatorMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(16d, 10d, 16d, 10d));
						dictionary["MaterialMUXTopNavigationViewItemSeparatorMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(10d, 0d, 10d, 0d));
						dictionary["MaterialMUXTopNavigationViewOverflowButtonMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 0d, 0d));
						dictionary["MaterialMUXNavigationViewItemContentPresenterMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 20d, 0d));
						dictionary["MaterialMUXNavigationViewCompactItemContentPresenterMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 0d, 0d));
						dictionary["MaterialMUXTopNavigationViewItemContentPresenterMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(8d, 0d, 16d, 0d));
						dictionary["MaterialMUXTopNavigationViewItemContentOnlyContentPresenterMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12d, 0d, 12d, 0d));
						// A negative left margin of -20 shifts the chevron 20 units left of where
						// layout would place it, into space used by preceding content. The right
						// margin of 6 keeps a gap after it.
						dictionary["MaterialMUXNavigationViewItemExpandChevronMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(-20d, 0d, 6d, 0d));
						dictionary["MaterialMUXTopNavigationViewItemExpandChevronMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(-16d, 0d, 0d, 0d));
						dictionary["MaterialMUXTopNavigationViewItemIconOnlyExpandChevronMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 0d, 0d));
						// Top-pane chevron margins vary by item layout: -16 on the left in the
						// normal case, 0 when icon-only, and -12 when content-only.
						dictionary["MaterialMUXTopNavigationViewItemContentOnlyExpandChevronMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(-12d, 0d, 0d, 0d));
						// Overflow items get 12 left padding with an icon and 16 without, both
						// with 20 on the right.
						dictionary["MaterialMUXTopNavigationViewItemOnOverflowContentPresenterMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12d, 0d, 20d, 0d));
						dictionary["MaterialMUXTopNavigationViewItemOnOverflowNoIconContentPresenterMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(16d, 0d, 20d, 0d));
						dictionary["MaterialMUXTopNavigationViewItemOnOverflowExpandChevronMargin"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(-4d, 0d, 6d, 0d));
						dictionary["MaterialMUXTopNavigationViewItemOnOverflowExpandChevronPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(12d, 0d, 12d, 0d));
						dictionary["MaterialMUXTopNavigationViewOverflowMenuPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 8d, 0d, 8d));
						dictionary["MaterialMUXNavigationViewItemChildrenMenuFlyoutPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 8d, 0d, 8d));
						dictionary["MaterialMUXNavigationViewItemExpandedGlyphFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(12d);
						// A one-character string whose code point lies in the Unicode private-use
						// range. The glyph it shows depends entirely on the icon font applied
						// where it is used.
						dictionary["MaterialMUXNavigationViewItemExpandedGlyph"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("\uE70D");
						// Both the pointer-over and pressed opacities are 0.12, as unsuffixed
						// double literals.
						dictionary["MaterialMUXNavigationViewItemBackgroundPointerOverOpacity"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(0.12);
						dictionary["MaterialMUXNavigationViewItemBackgroundPressedOpacity"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(0.12);
						// These keys also exist in every theme dictionary above with system-brush
						// targets, while the entries here point at Material brushes. When changing
						// a navigation color, check both places to see which one lookup reaches.
						dictionary["MaterialMUXNavigationViewDefaultPaneBackground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialSurfaceBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewSelectionIndicatorForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewPaneBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceLowVariantBrush", __ParseContext_);
						// Thickness(0, 0, 1, 0) gives only the right edge of the pane a 1-unit
						// border.
						dictionary["MaterialMUXNavigationViewPaneBorderThickness"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 1d, 0d));
						// The six pointer-over and pressed backgrounds, covering the plain,
						// checked and selected states, come from Get_163 to Get_168 rather than
						// from aliases.
						dictionary["MaterialMUXNavigationViewItemBackgroundPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_163);
						dictionary["MaterialMUXNavigationViewItemBackgroundPressed"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_164);
						dictionary["MaterialMUXNavigationViewItemBackgroundCheckedPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_165);
						dictionary["MaterialMUXNavigationViewItemBackgroundCheckedPressed"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_166);
						dictionary["MaterialMUXNavigationViewItemBackgroundSelectedPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_167);
						dictionary["MaterialMUXNavigationViewItemBackgroundSelectedPressed"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_168);
						// The foreground at rest aliases MaterialOnSurfaceMediumBrush.
						// Pointer-over, pressed, checked and selected states use
						// MaterialPrimaryBrush.
						dictionary["MaterialMUXNavigationViewItemForeground"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceMediumBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						// Plain disabled uses MaterialOnSurfaceLowBrush, unlike the
						// checked-disabled and selected-disabled keys below.
						dictionary["MaterialMUXNavigationViewItemForegroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceLowBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundChecked"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundCheckedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundCheckedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						// Checked-disabled, and selected-disabled further down, alias
						// MaterialOnSecondaryLowBrush rather than the surface brush used by plain
						// disabled.
						dictionary["MaterialMUXNavigationViewItemForegroundCheckedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSecondaryLowBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundSelected"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundSelectedPointerOver"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundSelectedPressed"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						dictionary["MaterialMUXNavigationViewItemForegroundSelectedDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSecondaryLowBrush", __ParseContext_);
						// Ripple feedback for navigation aliases MaterialPrimaryFocusedBrush.
						dictionary["MaterialMUXNavigationViewRippleFeedback"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryFocusedBrush", __ParseContext_);
						// Item padding is 8 horizontally and 2 vertically. The corner radius on
						// the next line is another uniform 4.
						dictionary["MaterialMUXNavigationViewItemPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(8d, 2d, 8d, 2d));
						dictionary["MaterialMUXNavigationViewItemCornerRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(4, 4, 4, 4));
						// Four navigation pane and overflow buttons use the Button hint. They
						// disappear along with every other Button style if that flag is false.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialMUXNavigationViewPaneToggleButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_184) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialMUXNavigationViewPaneSearchButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_185) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialMUXNavigationViewOverflowButtonStyleWhenPaneOnTop" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_186) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "MaterialMUXNavigationViewOverflowButtonNoLabelStyleWhenPaneOnTop" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_187) : null;
						// The header text style is guarded by the TextBlock hint and the title
						// header by ContentControl, not by the NavigationView hint.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialMUXNavigationViewItemHeaderTextStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_188) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentControl_Available ? "MaterialMUXNavigationViewTitleHeaderContentControlTextStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentControl_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_189) : null;
						// The navigation styles use three different hints: NavigationView,
						// Primitives.NavigationViewItemPresenter and NavigationViewItem. Any of
						// the three groups can be dropped alone.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? "MaterialMUXNavigationViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_190) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? "MaterialMUXNavigationViewItemPresenterStyleWhenOnLeftPane" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_191) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? "MaterialMUXNavigationViewItemPresenterStyleWhenOnLeftPaneWithRevealFocus" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_192) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? "MaterialMUXNavigationViewSettingsItemStyleWhenOnTopPane" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_193) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? "MaterialMUXNavigationViewItemPresenterStyleWhenOnTopPane" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_194) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? "MaterialMUXNavigationViewItemPresenterStyleWhenOnTopPaneWithRevealFocus" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_195) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? "MaterialMUXNavigationViewItemPresenterStyleWhenOnTopPaneOverflow" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_NavigationViewItemPresenter_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_196) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? "MaterialMUXNavigationViewItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_197) : null;
						// MaterialNavigationViewStyle and MaterialNavigationViewItemStyle are
						// keyed separately from the MUX-prefixed styles and built by Get_198 and
						// Get_199.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? "MaterialNavigationViewStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationView_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_198) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? "MaterialNavigationViewItemStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_NavigationViewItem_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_199) : null;
						// Path data for the reveal glyph, made of three subpaths each started by
						// an M command and drawn with C curves. It is stored as a plain string.
						dictionary["RevealGlyphPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M16,5.5999984C17.699951,5.5999984 19.099976,6.9999918 19.099976,8.6999893 19.099976,10.400001 17.699951,11.799994 16,11.799994 14.299988,11.799994 12.899963,10.400001 12.899963,8.6999893 12.899963,6.9999918 14.299988,5.5999984 16,5.5999984z M16,2.1999893C12.399963,2.1999893 9.5,5.0999984 9.5,8.6999893 9.5,12.299994 12.399963,15.199988 16,15.199988 19.599976,15.199988 22.5,12.299994 22.5,8.6999893 22.5,5.0999984 19.599976,2.1999893 16,2.1999893z M16,0C24.799988,5.2249334E-08 32,8.6999893 32,8.6999893 32,8.6999893 24.799988,17.400001 16,17.400001 7.1999512,17.400001 0,8.6999893 0,8.6999893 0,8.6999893 7.1999512,5.2249334E-08 16,0z");
						// RevealButtonStyle is a Button style, guarded by the Button hint rather
						// than by the PasswordBox hint of the styles that follow.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "RevealButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_201) : null;
						// The filled and outlined password box styles share the PasswordBox hint.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? "MaterialFilledPasswordBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_202) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? "MaterialOutlinedPasswordBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_PasswordBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_203) : null;
						// Progress bar and progress ring styles each have a primary and a
						// secondary variant, behind separate ProgressBar and ProgressRing hints.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? "MaterialProgressBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_204) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? "MaterialSecondaryProgressBarStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressBar_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_205) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? "MaterialProgressRingStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_206) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? "MaterialSecondaryProgressRingStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ProgressRing_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_207) : null;
						// Radio button metrics repeat the check box values: a 40-pixel GridLength
						// area, a focus size of 40 and a check size of 18. They add a 2-unit
						// border thickness.
						dictionary["RadioCheckAreaLength"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.GridLength(40, global::Microsoft.UI.Xaml.GridUnitType.Pixel));
						dictionary["RadioFocusAreaSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(40d);
						dictionary["RadioCheckAreaSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(18d);
						dictionary["RadioBorderThickness"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(2d);
						// The radio border aliases the same MaterialOnSurfaceMediumBrush as
						// MaterialCheckBoxBorderBrush.
						dictionary["MaterialRadioButtonBorderBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceMediumBrush", __ParseContext_);
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? "MaterialRadioButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_213) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? "MaterialSecondaryRadioButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RadioButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_214) : null;
						// Rating control styles have a primary and a secondary variant under the
						// RatingControl hint.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? "MaterialRatingControlStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_215) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? "MaterialSecondaryRatingControlStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_RatingControl_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_216) : null;
						// This entry is keyed by typeof(Ripple) instead of a string, which in
						// WinUI makes it the implicit style for Ripple controls that set no Style.
						// When the Ripple hint is false, the key is null and no implicit style is
						// stored.
						dictionary[__LinkerHints.Is_PririDor_Ripple_Available ? typeof(Ripple) : null] = __LinkerHints.Is_PririDor_Ripple_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_217) : null;
						// The slider track brush is built by Get_218, while the tick bar fills and
						// the disabled thumb background are aliases. The disabled tick bar and the
						// disabled thumb point at system brushes rather than Material ones.
						dictionary["MaterialSliderTrackBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_218);
						dictionary["MaterialSliderTickBarFill"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSecondaryLowBrush", __ParseContext_);
						dictionary["MaterialSliderTickBarFillDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledBaseMediumLowBrush", __ParseContext_);
						dictionary["MaterialSliderInlineTickBarFill"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlBackgroundAltHighBrush", __ParseContext_);
						dictionary["MaterialSliderThumbBackgroundDisabled"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("SystemControlDisabledChromeDisabledHighBrush", __ParseContext_);
						// The thumb style uses the Primitives.Thumb hint, independent of the two
						// Slider styles after it.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_Thumb_Available ? "MaterialSliderThumbStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_Thumb_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_223) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? "MaterialSliderStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_224) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? "MaterialSecondarySliderStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Slider_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_225) : null;
						// All typography styles use the TextBlock hint. MaterialBaseTextBlockStyle
						// comes first, and each headline, subtitle, body, button, caption and
						// overline style has its own method from Get_227 to Get_239.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialBaseTextBlockStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_226) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadline1" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_227) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadline2" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_228) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadline3" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_229) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadline4" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_230) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadline5" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_231) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialHeadline6" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_232) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialSubtitle1" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_233) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialSubtitle2" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_234) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialBody1" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_235) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialBody2" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_236) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialButtonText" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_237) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialCaption" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_238) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? "MaterialOverline" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_239) : null;
						// FromEmptyStringToValueConverter maps null or an empty string to "0" and
						// any other string to "7". An empty text gives "0", while a text of "Name"
						// gives "7".
						dictionary["EmptyToCompositeTransformTranslateY"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Uno.Themes.FromEmptyStringToValueConverter()
						{
							NotNullOrEmptyValue = "7",
							NullOrEmptyValue = "0",
						});
						// The clear glyph has two subpaths. The second runs through 15.997,0, then
						// 31.995,16, then 15.997,32 and 0,16 with C commands, and the whole path
						// is kept as a string.
						dictionary["ClearGlyphPathData"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("M10.661012,7.5689991L7.5990001,10.650999 12.939089,15.997999 7.5990001,21.336999 10.661012,24.405 16.007082,19.065 21.369997,24.405 24.430058,21.336999 24.429081,21.336 19.088991,15.998999 24.429081,10.662001 21.345095,7.5819996 16.007082,12.919001z M15.997072,0C24.828983,0 31.994999,7.1770013 31.994999,15.999998 31.994999,24.826997 24.828007,31.999999 15.997072,31.999999 7.1569835,31.999999 1.5270052E-07,24.826997 0,15.999998 1.5270052E-07,7.1799997 7.1569835,0 15.997072,0z");
						// DeleteButtonStyle is a Button style, while the two text box styles that
						// follow use the TextBox hint.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "DeleteButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_242) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? "MaterialFilledTextBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_243) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? "MaterialOutlinedTextBoxStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBox_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_244) : null;
						// TimePickerFlyoutButtonStyle uses the Button hint while
						// MaterialTimePickerStyle uses TimePicker, so either can be registered
						// without the other.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? "TimePickerFlyoutButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_245) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TimePicker_Available ? "MaterialTimePickerStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_TimePicker_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_246) : null;
						// The toggle button label brush is built by Get_247, and the foreground
						// aliases MaterialOnSurfaceBrush.
						dictionary["ToggleButtonTextLabelBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_247);
						dictionary["ToggleButtonForegroundThemeBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceBrush", __ParseContext_);
						// Radius 4, font size 14 and padding 16,8,16,8 match the plain button
						// values at the top, stored again under toggle-specific keys.
						dictionary["ToggleButtonBorderRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.CornerRadius(4, 4, 4, 4));
						dictionary["ToggleButtonFontSize"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(14d);
						dictionary["ToggleButtonPadding"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Thickness(16, 8, 16, 8));
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? "MaterialTextToggleButtonStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_252) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? "MaterialToggleButtonIconStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_253) : null;
						// These four toggle switch brushes are built lazily. Two later aliases,
						// MaterialToggleSwitchOffButtonBrush and
						// MaterialToggleSwitchOnLowButtonBrush, point back at keys defined in this
						// group.
						dictionary["MaterialPrimaryVariantLowThumbColorBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_254);
						dictionary["MaterialSurfaceVariantBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_255);
						dictionary["MaterialToggleSwitchOnButtonBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_256);
						dictionary["MaterialToggleSwitchOnBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_257);
						// Aliases MaterialSurfaceVariantBrush, which this same dictionary
						// registers through Get_255 a few lines up. Its value therefore depends on
						// that method.
						dictionary["MaterialToggleSwitchOffButtonBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialSurfaceVariantBrush", __ParseContext_);
						dictionary["MaterialToggleSwitchOffBackgroundBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceLowVariantBrush", __ParseContext_);
						// An ordinary lazy entry built by Get_260. There is no platform check
						// around it in this block.
						dictionary["AndroidSelectControlToggleOffButtonBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_260);
						// Aliases MaterialPrimaryVariantLowThumbColorBrush, built by Get_254
						// above. The background on the next line goes to
						// MaterialPrimaryDraggedBrush, which is not keyed in this dictionary.
						dictionary["MaterialToggleSwitchOnLowButtonBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryVariantLowThumbColorBrush", __ParseContext_);
						dictionary["MaterialToggleSwitchOnLowBackgroundBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryDraggedBrush", __ParseContext_);
						// Primary and secondary toggle switch styles, both behind the ToggleSwitch
						// hint.
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? "MaterialToggleSwitchStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_263) : null;
						dictionary[__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? "MaterialSecondaryToggleSwitchStyle" : null] = __LinkerHints.Is_Microsoft_UI_Xaml_Controls_ToggleSwitch_Available ? new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_264) : null;
						// Two shared CubicEase instances that differ only in EasingMode: EaseInOut
						// here and EaseOut below.
						dictionary["MaterialEaseInOutFunction"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.Animation.CubicEase()
						{
							EasingMode = global::Microsoft.UI.Xaml.Media.Animation.EasingMode.EaseInOut,
						});
						dictionary["MaterialEaseOutFunction"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.Animation.CubicEase()
						{
							EasingMode = global::Microsoft.UI.Xaml.Media.Animation.EasingMode.EaseOut,
						});
						// Durations are given in ticks of 100 nanoseconds: 2,500,000 × 100 ns =
						// 0.25 seconds, the same for this key and the text box duration on the
						// next line.
						dictionary["MaterialAnimationDuration"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Duration(global::System.TimeSpan.FromTicks(2500000L)));
						dictionary["MaterialTextBoxAnimationDuration"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Duration(global::System.TimeSpan.FromTicks(2500000L)));
						// Unlike the Duration values above, this is the string "0:0:0.15", 0.15
						// seconds, stored as text rather than as a TimeSpan or Duration.
						dictionary["MaterialDelayedBeginTime"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("0:0:0.15");
						// Four comma-separated numbers stored as a string. Read as two control
						// points, they give (0.5, 0) and (0.5, 1).
						dictionary["MaterialToggleSwitchFastOutSlowInKeySpline"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("0.5,0,0.5,1");
						// Strings for 225 and 180 milliseconds, both shorter than the
						// 250-millisecond Duration objects above and stored as text.
						dictionary["MaterialToggleSwitchNormalAnimationDuration"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("00:00:00.225");
						dictionary["MaterialToggleSwitchFasterAnimationDuration"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties("00:00:00.180");
						// Text box brushes alias unprefixed keys such as OnSurfaceMediumBrush and
						// PrimaryBrush. These are different keys from the Material-prefixed ones
						// used elsewhere in this dictionary.
						dictionary["TextBoxLabelDefaultColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceMediumBrush", __ParseContext_);
						dictionary["TextBoxLabelFocusColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryBrush", __ParseContext_);
						dictionary["TextBoxIconColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceMediumBrush", __ParseContext_);
						// The focus stroke width is 2, while the outlined stroke height at rest,
						// further down, is 1.
						dictionary["TextBoxFocusStrokeWidth"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(2d);
						// The filled background is built by Get_277. The indicators alias
						// OnSurfaceMediumBrush at rest and PrimaryBrush when focused, the same
						// pair used by the outlined stroke below.
						dictionary["TextBoxFilledBackgroundColorBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, this.Get_277);
						dictionary["TextBoxFilledIndicatorColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceMediumBrush", __ParseContext_);
						dictionary["TextBoxFilledFocusIndicatorColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryBrush", __ParseContext_);
						dictionary["TextBoxOutlinedStrokeHeight"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(1d);
						dictionary["TextBoxOutlinedStrokeColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("OnSurfaceMediumBrush", __ParseContext_);
						dictionary["TextBoxOutlinedFocusStrokeColorBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("PrimaryBrush", __ParseContext_);
						// Despite the corner radius name, the value is a plain double of 4, not a
						// CornerRadius like the other radius entries.
						dictionary["TextBoxOutlinedCorderRadius"] = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(4d);
						// Source is set only after every entry is added, and it records the
						// ms-resource address of this dictionary.
						dictionary.Source = new global::System.Uri("ms-resource:///Files/Generated/mergedpages.v1.xaml");
						// CreationComplete is the last step of the build and runs once per
						// dictionary. New entries belong before this call.
						dictionary.CreationComplete();
					}
					// Returns the cached field, so the population block runs only on the first
					// read for each provider instance.
					return _mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary;
				}
			}
		}
	}
}
