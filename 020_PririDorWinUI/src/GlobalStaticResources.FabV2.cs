/*
 * Builds two Button styles for a resource dictionary provider, one per method, each taking the
 * resource owner and returning a finished Style. Most setter values come from theme resource keys
 * rather than literals. For each such setter, an inner Setter for the same property is passed with
 * its key and the shared __ParseContext_ to ApplyThemeResourceUpdateValues. A XamlApply handler
 * then fills that inner Setter's Value from ResolveResourceStatic on the same key. The second
 * style has no font setters and gets a base style by key through a handler applied to the Style
 * itself, after its setters are built.
 */
#pragma warning disable 1591 // Do not warn about missing doc comments
#pragma warning disable 1998 // Async method lacks 'await' operators and will run synchronously
#pragma warning disable 105 // Using XX directive for previously defined namespace
#nullable disable
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Uno.UI.Xaml;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Builds a new Style object on every call, with thirteen setters for Button.
			/// Background, foreground, the three font properties, corner radius, padding, icon
			/// height and icon width are keyed theme values. Content alignment is fixed at Center
			/// both ways, Icon is fixed at null, and the template is built last. The style has no
			/// BasedOn, so every value it sets is its own.
			/// </summary>
			[UnconditionalSuppressMessage("Trimming", "IL2026",Justification="Generated code")]
			[UnconditionalSuppressMessage("Trimming", "IL2111",Justification="Generated code")]
			private object Get_53(object __ResourceOwner_1) => __PreserveProperties(new Microsoft.UI.Xaml.Style()
			{
				TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)
				,
				Setters = 
				{
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
						}), "FabBackground", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// The key is resolved with typeof(object), so no type conversion
							// happens in this code; what an absent key yields is up to
							// ResolveResourceStatic. The handler runs after
							// ApplyThemeResourceUpdateValues has received the same key, so the
							// setter has both the key and a value. A new key must be typed
							// identically in both places, or the two will disagree.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FabBackground",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
						}), "FabForeground", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// Follows the same pattern as the background setter, with only the key
							// changed. Get_54 uses FabSurfaceForeground at the same spot. That
							// key, with FabSurfaceBackground, is the only difference between the
							// two styles among the setters they share.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FabForeground",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
						}), "LabelLargeFontFamily", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// The font family, size and weight setters read three keys with a
							// common LabelLarge prefix, so all the button text typography comes
							// from one group of resources. Renaming one key without the others
							// would mix values from different groups.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontFamily",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty
						}), "LabelLargeFontSize", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// The font size comes from a keyed resource rather than a number, so
							// resizing the button text means changing the LabelLargeFontSize
							// resource, not this setter. Get_54 has no font size setter of its
							// own.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontSize",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty
						}), "LabelLargeFontWeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// This is the last keyed font setter. The two fixed alignment setters
							// that follow center the content. Because Get_54 has none of these
							// three font setters, its font weight and the other two font
							// properties come from its base style or from defaults.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontWeight",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty
						,
						Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty
						,
						Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
						}), "MaterialFabCornerRadius", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// MaterialFabCornerRadius is read again in Get_54 with the same key.
							// Both styles therefore get the same corner shape as long as that key
							// resolves to one value in their scope.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabCornerRadius",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
						}), "MaterialFabPadding", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// Padding uses the shared MaterialFabPadding key, also used by Get_54.
							// The Icon setter that follows sets the attached Icon property to null
							// rather than to a key, so a button using this style has no icon
							// unless one is set locally.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabPadding",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Uno.Themes.ControlExtensions.IconProperty
						,
						Value = null
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
						}), "MaterialFabContentWidthOrHeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// IconHeight and IconWidth both read MaterialFabContentWidthOrHeight,
							// so the icon area is always square. For example, a resource value of
							// 24 gives a 24 by 24 box. Changing only one of the two keys would
							// break that equality.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabContentWidthOrHeight",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
						}), "MaterialFabContentWidthOrHeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// After this setter comes the template setter. It is built by
							// CreateControlTemplate from __ResourceOwner_1 and
							// Build_ResDicΞ52_StyΞ12_Set_ValΞ0_ConTem. That is the only use of the
							// owner argument in this method, and it is the last item in the
							// Setters initializer.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabContentWidthOrHeight",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value= __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ52_StyΞ12_Set_ValΞ0_ConTem))})
				}
			});

			/// <summary>
			/// Builds a second Button style with ten setters. These are the same as Get_53's minus
			/// the three font setters, with different background and foreground keys. Unlike
			/// Get_53, the whole Style is passed through XamlApply with a handler that assigns
			/// BasedOn. The setter collection is therefore complete before the base style is
			/// attached. Setters here take precedence over the base style's setters for the same
			/// property.
			/// </summary>
			[UnconditionalSuppressMessage("Trimming", "IL2026",Justification="Generated code")]
			[UnconditionalSuppressMessage("Trimming", "IL2111",Justification="Generated code")]
			private object Get_54(object __ResourceOwner_1) => __PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new Microsoft.UI.Xaml.Style()
			{
				TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)
				,
				Setters = 
				{
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
						}), "FabSurfaceBackground", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// FabSurfaceBackground replaces Get_53's FabBackground. This is one of
							// the two keys that make the two styles differ visually, besides the
							// font setters and the template builder.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FabSurfaceBackground",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
						}), "FabSurfaceForeground", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// FabSurfaceForeground pairs with the background key above. If only
							// one of them changes, the text and fill colors can come from
							// different resource groups.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FabSurfaceForeground",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty
						,
						Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty
						,
						Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
						}), "MaterialFabCornerRadius", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// This uses the same corner radius key as Get_53, and the two fixed
							// Center alignment setters before it also match Get_53. Because these
							// setters live in this style, they override any corner radius or
							// alignment set by the base style.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabCornerRadius",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
						}), "MaterialFabPadding", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// This padding setter reads the same key as Get_53. Like every setter
							// in this Style, it wins over a padding setter in the style resolved
							// as BasedOn.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabPadding",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Uno.Themes.ControlExtensions.IconProperty
						,
						Value = null
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
						}), "MaterialFabContentWidthOrHeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// The Icon setter just before this one assigns null, which overrides
							// any icon the base style might set. The height and width setters read
							// one shared key, so the square icon-box rule from Get_53 holds here
							// too.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabContentWidthOrHeight",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter()
					{
						Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
						,
						Value = /*uid(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply)*/ mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues((new Microsoft.UI.Xaml.Setter()
						{
							Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
						}), "MaterialFabContentWidthOrHeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => 
						{

							
							// The template setter that follows uses
							// Build_ResDicΞ53_StyΞ9_Set_ValΞ0_ConTem, a different builder from
							// Get_53's. Since it is set on this style, it replaces any template
							// from the base style. The owner argument is used only for this
							// template, as in Get_53.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabContentWidthOrHeight",typeof( object), __ParseContext_);
						})/*XamlApply(global::Microsoft.UI.Xaml.Setter)*/)
					}),
					__PreserveProperties(new Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value= __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ53_StyΞ9_Set_ValΞ0_ConTem))})
				}
			},new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((__p1) => 
			{

				// MaterialFabStyle is resolved with typeof(Style) and then cast explicitly. A null
				// result leaves BasedOn null, and a result that is not a Style makes the cast
				// throw InvalidCastException. Font family, size and weight are not set in this
				// style, so their values can only come from this base style or from defaults.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})/*XamlApply(global::Microsoft.UI.Xaml.Style)*/));
		}
	}
}
