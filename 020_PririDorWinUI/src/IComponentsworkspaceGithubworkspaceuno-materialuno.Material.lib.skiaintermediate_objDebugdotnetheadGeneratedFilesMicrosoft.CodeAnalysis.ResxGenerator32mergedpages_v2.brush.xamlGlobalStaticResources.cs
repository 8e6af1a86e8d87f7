#pragma warning disable 1591
using Uno.UI.Helpers.Xaml;

namespace PririDor.WinUI
{
	#pragma warning disable 114
	public sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Get_25 returns a ComboBox style with 24 setters. Its object argument is the owner
			/// handed to MarkupHelper when the ItemsPanel and Template values are created, and it
			/// is not read anywhere else. The two suppression attributes affect only the trimming
			/// analyzer's IL2026 and IL2111 warnings, not run-time behaviour, and every Get_ method
			/// carries the same pair.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_25(object __ResourceOwner_1)
			{
				// The setters fall into three groups. The first ten pair a theme key with a
				// property: the key goes to ApplyThemeResourceUpdateValues, then the XamlApply
				// lambda sets Value from ResolveResourceStatic with the same key, so Padding, for
				// example, starts as whatever "ComboBoxPadding" resolves to under __ParseContext_.
				// The font settings use BodyLarge keys rather than ComboBox keys. The next ten are
				// literal values: tab navigation once, horizontal scrolling disabled, vertical
				// scrolling automatic, and stretched alignment. Last, ItemContainerStyle is
				// resolved without ApplyThemeResourceUpdateValues, Icon is cleared to null, and
				// both templates are built from named builder methods.
				var __parsedValue = new global::Microsoft.UI.Xaml.Style{TargetType=typeof(global::Microsoft.UI.Xaml.Controls.ComboBox), Setters={__PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}.ApplyThemeResourceUpdateValues("ComboBoxForeground", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxForeground", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}.ApplyThemeResourceUpdateValues("ComboBoxBackground", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxBackground", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}.ApplyThemeResourceUpdateValues("ComboBoxBorderBrush", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxBorderBrush", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty}.ApplyThemeResourceUpdateValues("ComboBoxBorderThickness", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxBorderThickness", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty}.ApplyThemeResourceUpdateValues("ComboBoxPadding", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxPadding", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty}.ApplyThemeResourceUpdateValues("BodyLargeFontFamily", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontFamily", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty}.ApplyThemeResourceUpdateValues("BodyLargeFontWeight", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontWeight", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty}.ApplyThemeResourceUpdateValues("BodyLargeFontSize", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontSize", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty}.ApplyThemeResourceUpdateValues("BodyLargeCharacterSpacing", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeCharacterSpacing", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty}.ApplyThemeResourceUpdateValues("ComboBoxMinHeight", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxMinHeight", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.TabNavigationProperty,Value=global::Microsoft.UI.Xaml.Input.KeyboardNavigationMode.Once}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty,Value=global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Disabled}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ScrollViewer.VerticalScrollBarVisibilityProperty,Value=global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Auto}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ScrollViewer.HorizontalScrollModeProperty,Value=global::Microsoft.UI.Xaml.Controls.ScrollMode.Disabled}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ScrollViewer.VerticalScrollModeProperty,Value=global::Microsoft.UI.Xaml.Controls.ScrollMode.Auto}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ScrollViewer.IsVerticalRailEnabledProperty,Value=true}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ScrollViewer.IsDeferredScrollingEnabledProperty,Value=false}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ScrollViewer.BringIntoViewOnFocusChangeProperty,Value=true}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,Value=global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,Value=global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch}), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemContainerStyleProperty}).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialComboBoxItemStyle", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Uno.Themes.ControlExtensions.IconProperty,Value=null}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemsPanelProperty,Value=__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateItemsPanelTemplate(__ResourceOwner_1, Build_ResDicΞ24_StyΞ22_Set_ValΞ0_ItePanTem))}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,Value=__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ24_StyΞ23_Set_ValΞ0_ConTem))})}};

				// __parsedValue is wrapped by __PreserveProperties on return, just as each setter
				// and template value was wrapped inside the initializer, so every object this
				// method creates passes through that helper.
				return __PreserveProperties(__parsedValue);
			}


			/// <summary>
			/// Get_26 yields a ComboBox style whose only content is BasedOn. It adds no setters, so
			/// a control using it gets exactly the setters of the base style found under
			/// "MaterialComboBoxStyle". The owner argument is unused.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_26(object __ResourceOwner_1)
			{
				// The lookup asks for typeof(Style) and the result is cast, so a null result
				// leaves BasedOn null, while a resource of another type would make the cast throw
				// InvalidCastException. BasedOn is set after construction through the XamlApply
				// lambda rather than in the initializer, and the style is returned through
				// __PreserveProperties on the same line.
				var __parsedValue = new global::Microsoft.UI.Xaml.Style{TargetType=typeof(global::Microsoft.UI.Xaml.Controls.ComboBox)};return __PreserveProperties((__parsedValue).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialComboBoxStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));}

			
			/// <summary>
			/// Get_27 yields a CommandBar style of six setters with no BasedOn, so it inherits from
			/// no other style. Two colors follow theme keys and four alignments are fixed values;
			/// the owner argument is not read.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_27(object __ResourceOwner_1)
			{
				// Background and Foreground use the same two-step pattern as the ComboBox setters,
				// with the keys "SurfaceBrush" and "OnSurfaceBrush" both resolved through
				// __ParseContext_. The bar stretches horizontally and sits at the top of its slot,
				// while its content aligns left and is centered vertically. The comma after the
				// last setter is allowed by C# collection initializer syntax and adds no element.
				var __parsedValue = new global::Microsoft.UI.Xaml.Style{TargetType=typeof(global::Microsoft.UI.Xaml.Controls.CommandBar), Setters={__PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}.ApplyThemeResourceUpdateValues("SurfaceBrush", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties((new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}.ApplyThemeResourceUpdateValues("OnSurfaceBrush", __ParseContext_, true, false)).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnSurfaceBrush", typeof(global::System.Object), __ParseContext_);})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,Value=global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,Value=global::Microsoft.UI.Xaml.VerticalAlignment.Top}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,Value=global::Microsoft.UI.Xaml.HorizontalAlignment.Left}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,Value=global::Microsoft.UI.Xaml.VerticalAlignment.Center}), }};

				// As in Get_25, the returned style is wrapped by __PreserveProperties.
				return __PreserveProperties(__parsedValue);
			}


			/// <summary>
			/// Get_28 and Get_29 differ only in their base key: this one derives from
			/// "MaterialBaseCommandBarStyle" and the next from "MaterialCommandBarStyle". Both
			/// target CommandBar and add no setters of their own.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_28(object __ResourceOwner_1)
			{
				// The cast to Style and the BasedOn assignment behave as in Get_26, and the owner
				// argument is ignored.
				var __parsedValue = new global::Microsoft.UI.Xaml.Style{TargetType=typeof(global::Microsoft.UI.Xaml.Controls.CommandBar)};return __PreserveProperties((__parsedValue).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseCommandBarStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));}

			
			/// <summary>
			/// Get_29 returns a CommandBar style whose content comes only from the style resolved
			/// under "MaterialCommandBarStyle", so every setter a CommandBar gets from it comes
			/// from that base.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_29(object __ResourceOwner_1)
			{
				// Resolution uses the shared __ParseContext_ like every other lookup in these
				// methods, so which "MaterialCommandBarStyle" is found depends on that context
				// rather than on the owner argument, which is not read.
				var __parsedValue = new global::Microsoft.UI.Xaml.Style{TargetType=typeof(global::Microsoft.UI.Xaml.Controls.CommandBar)};return __PreserveProperties((__parsedValue).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1=>{__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCommandBarStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));}
		}
	}
}
#pragma warning restore 1591
