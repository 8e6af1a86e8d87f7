#pragma warning disable 1591
#pragma warning disable 1584
#pragma warning disable 1573
#pragma warning disable 824
#pragma warning disable 1574
#pragma warning disable 1580
#pragma warning disable 534
namespace PririDor.WinUI{
	/// <summary>
	/// GlobalStaticResources
	/// </summary>
	public sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Shared lookup context. Every theme-resource registration and every
			/// ResolveResourceStatic call in this class passes it, so all keys such as
			/// "OutlinedTextBoxForeground" and "TextToggleButtonPadding" resolve against the same
			/// scope. It is readonly and is not assigned anywhere in the code shown here.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;
			/// <summary>
			/// Single shared provider, created once when the type initializes and exposed only
			/// through the IXamlResourceDictionaryProvider interface. Callers should read this
			/// property rather than construct the class, so that every consumer shares one
			/// provider.
			/// </summary>
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance { get; } = new ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44();

			/// <summary>
			/// The trimming suppressions cover the reflection-sensitive resource lookups and
			/// template creation inside the method. Removing them would bring back trimming
			/// analysis warnings for this method only; it would not change what the method does at
			/// runtime.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_194(object __ResourceOwner_1)
			{
				// TextBox style with 16 setters, 11 of them themed. Each themed setter follows the
				// same pattern. A Setter is created with only Property set and registered with
				// ApplyThemeResourceUpdateValues under a key. It is then handed to XamlApply with
				// a lambda that assigns Value by resolving that same key. The remaining 5 setters
				// have fixed values: Background, the two content alignments, Icon and Template.
				global::Microsoft.UI.Xaml.Style res__Style_Src_2_3_27 = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBox),
				};
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Background is fixed rather than themed. It is a new Transparent
					// SolidColorBrush, and each call to Get_194 creates its own brush.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
					Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// First themed setter. Foreground is paired with the key
					// "OutlinedTextBoxForeground" in both the registration call and the lambda. If
					// one of the two strings is renamed without the other, the value resolved at
					// first and the theme registration would point to different resources.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}, "OutlinedTextBoxForeground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Resolves the key with typeof(object), so the result is assigned to Value
					// without a cast. Whether the resource fits the property's type is not checked
					// here.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxForeground",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// PlaceholderForeground is declared on TextBox, not on Control. This setter
					// therefore applies only because the style's TargetType is TextBox.
					Property = global::Microsoft.UI.Xaml.Controls.TextBox.PlaceholderForegroundProperty,
				}, "OutlinedTextBoxPlaceholderForeground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxPlaceholderForeground",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// Border brush, border thickness and corner radius are all themed under
					// "OutlinedTextBox*" keys. A theme dictionary that supplies this style needs
					// an entry for each of the three keys.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
				}, "OutlinedTextBoxBorderBrush", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxBorderBrush",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// BorderThickness is resolved as a plain object. A Thickness resource under
					// "OutlinedTextBoxBorderThickness" is assigned as is.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
				}, "OutlinedTextBoxBorderThickness", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxBorderThickness",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// CornerRadius follows the same key-pairing rule as the setters above:
					// property CornerRadiusProperty, key "OutlinedTextBoxCornerRadius" in both
					// places.
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
				}, "OutlinedTextBoxCornerRadius", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxCornerRadius",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// Font family, weight, size and character spacing are four consecutive themed
					// setters. Each one's key is "OutlinedTextBox" plus the property name.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
				}, "OutlinedTextBoxFontFamily", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxFontFamily",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// FontWeight comes from the "OutlinedTextBoxFontWeight" resource, looked up
					// through the shared parse context like the other themed values.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
				}, "OutlinedTextBoxFontWeight", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxFontWeight",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// FontSize is resolved as an object under "OutlinedTextBoxFontSize" and
					// assigned directly to Value.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				}, "OutlinedTextBoxFontSize", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxFontSize",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// CharacterSpacing is the last font-related setter, keyed
					// "OutlinedTextBoxCharacterSpacing".
					Property = global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty,
				}, "OutlinedTextBoxCharacterSpacing", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxCharacterSpacing",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Fixed value, not theme-driven: the content stretches horizontally. Changing
					// it here affects every TextBox that uses this style, whatever the theme.
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch,
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Content is centred vertically, also as a fixed value that does not follow
					// the theme.
					Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// Padding returns to the themed pattern under the key
					// "OutlinedTextBoxPadding".
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				}, "OutlinedTextBoxPadding", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxPadding",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// MinHeight is declared on FrameworkElement, unlike the Control-level
					// properties around it, and is keyed "OutlinedTextBoxMinHeight".
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
				}, "OutlinedTextBoxMinHeight", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"OutlinedTextBoxMinHeight",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// The attached Icon property from Uno.Themes ControlExtensions is set to
					// default(object), which is null. Elements using this style therefore start
					// with no icon unless they set one themselves.
					Property = global::Uno.Themes.ControlExtensions.IconProperty,
					Value = default(object),
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_2_3_27.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// The template is built from __ResourceOwner_1 and the builder method passed
					// with it. In Get_194 and Get_196, this call is the only use of the owner
					// argument.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ193_StyΞ15_Set_ValΞ0_ConTem)),
				}));
				// The finished Style is passed through __PreserveProperties before it is returned
				// as object, as are each setter and the template.
				return __PreserveProperties(res__Style_Src_2_3_27);
			}
			/// <summary>
			/// The same trimming suppressions as on Get_194 apply to the BasedOn resolution in this
			/// method.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_195(object __ResourceOwner_1)
			{
				// Second TextBox style. It adds no setters and takes all of its look from the
				// Style named "MaterialOutlinedTextBoxStyle" through BasedOn.
				global::Microsoft.UI.Xaml.Style res__Style_Src_3_2_28 = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBox),
				};
				// The Style is handed to XamlApply with a lambda that sets BasedOn. No setters are
				// added, so the base style supplies everything this style carries.
				return __PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(res__Style_Src_3_2_28, (global::Microsoft.UI.Xaml.Style __p1) =>
				{
					// Unlike the setter lambdas, this lookup asks for typeof(Style) and then
					// hard-casts the result. A resolved object that is not a Style would throw
					// InvalidCastException at this assignment, while null would pass through as a
					// null BasedOn.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"MaterialOutlinedTextBoxStyle",
						typeof(global::Microsoft.UI.Xaml.Style),
						__ParseContext_
					);;
				}
));
			}
			/// <summary>
			/// The same trimming suppressions apply to this method's resource lookups and template
			/// creation.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_196(object __ResourceOwner_1)
			{
				// ToggleButton style with 11 setters. Nine are themed under "TextToggleButton*"
				// keys, and two hold fixed values: UseSystemFocusVisuals and Template. Unlike the
				// outlined TextBox style, Background here is themed rather than fixed Transparent.
				global::Microsoft.UI.Xaml.Style res__Style_Src_4_3_29 = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton),
				};
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// Foreground is paired with "TextToggleButtonForeground" in both the
					// registration call and the lambda. Keep the two strings identical when
					// renaming.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}, "TextToggleButtonForeground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// The lookup uses the shared parse context and typeof(object), the same as the
					// themed setters in Get_194.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonForeground",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// Background is registered as a theme resource here, so this style's
					// background can follow the theme, whereas Get_194 fixes its TextBox
					// background to Transparent.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}, "TextToggleButtonBackground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonBackground",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
				}, "TextToggleButtonBorderBrush", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonBorderBrush",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// Border thickness uses the key "TextToggleButtonBorderThickness" and is
					// resolved as an untyped object.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
				}, "TextToggleButtonBorderThickness", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonBorderThickness",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// The setter order here (Padding, then CornerRadius, then MinHeight) differs
					// from Get_194. Each setter targets a different property, so the order of
					// these setters does not decide which value wins.
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				}, "TextToggleButtonPadding", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonPadding",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
				}, "TextToggleButtonCornerRadius", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonCornerRadius",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// MinHeight is the FrameworkElement property, keyed
					// "TextToggleButtonMinHeight".
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
				}, "TextToggleButtonMinHeight", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonMinHeight",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
				}, "TextToggleButtonFontFamily", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonFontFamily",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::PririDor.WinUI.mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// FontSize is the last themed setter in this style; there are no FontWeight or
					// CharacterSpacing setters here.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				}, "TextToggleButtonFontSize", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
						"TextToggleButtonFontSize",
						typeof(object),
						__ParseContext_
					);;
				}
)));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Fixed true, so the toggle button shows the system focus visual whatever the
					// theme.
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true,
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)res__Style_Src_4_3_29.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// The template comes from a different builder method than the one in Get_194,
					// but uses the same owner object passed into this call.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ195_StyΞ10_Set_ValΞ0_ConTem)),
				}));
				// As in Get_194, a new Style instance is returned on every call. Any caching of
				// styles would have to happen in the caller.
				return __PreserveProperties(res__Style_Src_4_3_29);
			}
		}
	}
}
#pragma warning restore 534
#pragma warning restore 1580
#pragma warning restore 1574
#pragma warning restore 824
#pragma warning restore 1573
#pragma warning restore 1584
#pragma warning restore 1591
