/*
 * Builds the Material color palette as a Uno XAML resource dictionary whose brushes are looked up
 * by key name, with the MaterialColors.xaml resource URI as its source. The first nested provider
 * fills the dictionary lazily on the first read of its property. Most entries are factories that
 * build a SolidColorBrush only when their key is resolved. Six entries are aliases to keys earlier
 * in the same list, and the factories resolve colors and opacities from other named resources when
 * they run. The second nested provider only exposes one lazily created shared instance of itself
 * through the same provider interface.
 */
namespace PririDor.WinUI
{
	#pragma warning disable 108 // new keyword hiding
	#pragma warning disable 114 // new keyword hiding

	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__MaterialColors_68402cf07d1fc7322bb23e31d0629d0e : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Static, so one name scope is shared by every instance of this provider.
			/// </summary>
			private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();

			/// <summary>
			/// Factory for the dragged on-surface brush. It creates a new brush whose Color follows
			/// the MaterialOnSurfaceColor theme resource and whose Opacity comes from the
			/// MaterialDraggedOpacity resource. The owner argument is not read here.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private global::System.Object Get_46(global::System.Object __ResourceOwner_1)
			{
				// The lambda passed to the apply helper sets two properties in order. Color is
				// applied as a theme resource, so it is evaluated again when the theme changes.
				// Opacity is applied as a static resource, so it is resolved once.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.GlobalStaticResources.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), __p1=>{Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnSurfaceColor", isThemeResourceExtension: true, isDictionaryOwner: false, context: __ParseContext_);Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialDraggedOpacity", isThemeResourceExtension: false, isDictionaryOwner: false, context: __ParseContext_);}));
			}

			/// <summary>
			/// Same shape as the dragged factory above, but Opacity comes from
			/// MaterialSelectedOpacity, so the two brushes share one color and differ only in
			/// transparency.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private global::System.Object Get_47(global::System.Object __ResourceOwner_1)
			{
				// Only the opacity resource name differs from the line in the factory above; the
				// color key and both flags are the same.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.GlobalStaticResources.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), __p1=>{Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnSurfaceColor", isThemeResourceExtension: true, isDictionaryOwner: false, context: __ParseContext_);Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialSelectedOpacity", isThemeResourceExtension: false, isDictionaryOwner: false, context: __ParseContext_);}));
			}

			/// <summary>
			/// Unlike the two factories above, this opacity is a fixed literal rather than a
			/// resource. The brush is created with Opacity 0.2 and only its Color is bound to
			/// MaterialOnSurfaceColor, so changing the shared opacity resources does not affect it.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private global::System.Object Get_48(global::System.Object __ResourceOwner_1)
			{
				// The object initializer runs while the argument is evaluated, before the apply
				// helper is called, so the themed color is applied to a brush that already has its
				// 0.2 opacity.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.GlobalStaticResources.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(){Opacity=0.2}, __p1=>{Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnSurfaceColor", isThemeResourceExtension: true, isDictionaryOwner: false, context: __ParseContext_);}));
			}

			/// <summary>
			/// Background brush for the bottom navigation. It keeps the default opacity, and its
			/// Color follows the MaterialBottomNavBackgroundColor theme resource.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private global::System.Object Get_55(global::System.Object __ResourceOwner_1)
			{
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.GlobalStaticResources.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), __p1=>{Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialBottomNavBackgroundColor", isThemeResourceExtension: true, isDictionaryOwner: false, context: __ParseContext_);}));
			}

			/// <summary>
			/// Foreground counterpart of the factory above, bound to
			/// MaterialBottomNavForegroundColor with the same theme-resource behaviour.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private global::System.Object Get_56(global::System.Object __ResourceOwner_1)
			{
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.GlobalStaticResources.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), __p1=>{Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialBottomNavForegroundColor", isThemeResourceExtension: true, isDictionaryOwner: false, context: __ParseContext_);}));
			}

			/// <summary>
			/// Fixed-color brush with no resource lookup, so it keeps the same color in every theme
			/// and never goes through the apply helper.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private global::System.Object Get_57(global::System.Object __ResourceOwner_1)
			{
				// FromARGB takes alpha first, so the leading 255 makes the brush fully opaque and
				// the remaining three values are the red, green and blue channels.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(){Color=global::Microsoft.UI.ColorHelper.FromARGB(255,207,102,121)});
			}

			/// <summary>
			/// Fixed opaque black, with all color channels at zero and alpha at 255. Like the
			/// factory above, it does not depend on the theme.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private global::System.Object Get_58(global::System.Object __ResourceOwner_1)
			{
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(){Color=global::Microsoft.UI.ColorHelper.FromARGB(255,0,0,0)});
			}

			/// <summary>
			/// Lazily built dictionary. The first read creates and fills it, and every later read
			/// returns the same object held in the backing field.
			/// </summary>
			internal global::Microsoft.UI.Xaml.ResourceDictionary MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary
			{
				get
				{
					// This null check makes construction happen once. A dictionary that already
					// exists is returned as is, without adding its keys again.
					if(_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary == null)
					{
						// Capacity 58 matches the entries added below: 48 factory entries for the
						// first keys, 6 alias entries and 4 bottom-navigation factories, so 48 + 6
						// + 4 = 58.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(58);
						// Parsing mode stays on while the keys are inserted, and CreationComplete
						// at the end of this block ends it.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary.IsParsing = true;
						// Each factory entry stores this provider and a Get method rather than a
						// brush, so the brush is built when the key is first resolved. The method
						// number matches the key's position in this list.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_1);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryVariantBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_2);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryVariantDarkBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_3);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryVariantLightBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_4);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_5);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryVariantDarkBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_6);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryVariantLightBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_7);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_8);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSurfaceBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_9);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialErrorBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_10);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnErrorBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_11);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_12);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOverlayBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_13);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryMediumBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_14);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryLowBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_15);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryHoverBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_16);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryFocusedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_17);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryPressedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_18);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimaryDraggedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_19);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialPrimarySelectedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_20);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryMediumBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_21);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryLowBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_22);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryHoverBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_23);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryFocusedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_24);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryPressedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_25);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondaryDraggedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_26);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSecondarySelectedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_27);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnPrimaryBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_28);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnPrimaryMediumBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_29);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnPrimaryLowBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_30);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnPrimaryHoverBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_31);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnPrimaryFocusedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_32);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnPrimaryPressedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_33);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnPrimaryDraggedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_34);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnPrimarySelectedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_35);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSecondaryBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_36);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSecondaryMediumBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_37);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSecondaryLowBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_38);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialSurfaceLowBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_39);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfaceBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_40);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfaceMediumBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_41);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfaceLowBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_42);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfaceHoverBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_43);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfaceFocusedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_44);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfacePressedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_45);
						// The dragged, selected and low-variant on-surface keys use the three
						// factories defined above in this class.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfaceDraggedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_46);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfaceSelectedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_47);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialOnSurfaceLowVariantBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_48);
						// These six keys are aliases. Each one is resolved through the
						// static-resource resolver to a key already added earlier in this list,
						// instead of getting its own factory. For example, the nav drawer
						// background shares MaterialSurfaceBrush. This is why the factory
						// numbering jumps from 48 to 55.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialWUXNavDrawersBackgroundBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialSurfaceBrush", __ParseContext_);
						// Text and icon point at the same target, MaterialOnSurfaceMediumBrush.
						// Likewise, selected text and selected icon below both point at
						// MaterialPrimaryBrush.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialWUXNavDrawersTextBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceMediumBrush", __ParseContext_);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialWUXNavDrawersIconBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialOnSurfaceMediumBrush", __ParseContext_);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialWUXNavDrawersSelectedBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimarySelectedBrush", __ParseContext_);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialWUXNavDrawersSelectedTextBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialWUXNavDrawersSelectedIconBrush"] = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveStaticResourceAlias("MaterialPrimaryBrush", __ParseContext_);
						// Numbering resumes at 55, which keeps each Get method aligned with its
						// entry's position; this is the 55th key.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialBottomNavBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_55);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialBottomNavForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_56);
						// The notification background and label use the two fixed-color factories,
						// so unlike the entries around them they do not change with the theme.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialBottomNavNotifBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_57);
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary["MaterialBottomNavNotifLabelBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_58);
						// Source is set after all keys are in place, so the finished dictionary
						// reports MaterialColors.xaml as its origin.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Styles/Application/v1/MaterialColors.xaml");
						// Ends the parsing mode started above. It runs only once, inside the null
						// check, because later reads skip this whole block.
						_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary.CreationComplete();
					}
					return _MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary;
				}
			}

			/// <summary>
			/// Interface entry point for obtaining the dictionary. It goes through the lazy
			/// property, so callers using the interface and direct callers get the same instance.
			/// </summary>
			global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary()
			{
				return MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary;
			}
		}

		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Shared instance behind Instance. It is null until the first read of that property.
			/// </summary>
			private static global::Uno.UI.IXamlResourceDictionaryProvider __that;

			/// <summary>
			/// Parse context for this provider. It is readonly, so it is fixed once the instance is
			/// constructed.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;

			/// <summary>
			/// Backing field for this provider's dictionary.
			/// </summary>
			private global::Microsoft.UI.Xaml.ResourceDictionary _mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary;

			/// <summary>
			/// Returns the shared provider, creating it on the first read and reusing it
			/// afterwards. Callers receive it typed as the provider interface, not as this class.
			/// </summary>
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance
			{
				get
				{
					if(__that == null)
					{
						// Created with no arguments. The instance stored here is what every later
						// read of Instance returns.
						__that = new global::PririDor.WinUI.GlobalStaticResources.ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa();
					}
					return __that;
				}
			}
		}
	}
}
