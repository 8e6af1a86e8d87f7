/*
 * Builds the WinUI resource values for toggle buttons and toggle switches: two ToggleButton
 * styles, one ToggleSwitch style, and several solid colour brushes. Each Get_ method takes the
 * resource owner object and returns a newly built instance typed as object. Styles first receive
 * their value setters, then a template setter whose ControlTemplate comes from
 * MarkupHelper.CreateControlTemplate, using the same owner and a named builder method. Keyed
 * values are looked up through ResourceResolverSingleton.Instance with the shared __ParseContext_
 * field. Brushes take their Color either from a keyed resource or from fixed channel bytes.
 */
#pragma warning disable 105 // ignoring the warning when using global alias to reference a global namespace that is also referenced via another using
#pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToString()' hides inherited member '{baseDto}.ToString()'. Use the new keyword if hiding was intended." when a DTO inherits from another DTO.
#pragma warning disable 114 // Disable "CS0114 '{derivedDto}.Clone()' hides inherited member '{baseDto}.Clone()'. To make the current member override that implementation, add the override keyword. Otherwise add the new keyword." when a DTO inherits from another DTO.
#pragma warning disable 162 // Disable "CS0162: Unrechable code detected" that can happen in switch statements according the the solution's configuration.
#pragma warning disable 219 // Disable "CS0219 The variable 'XXX' is assigned but its value is never used" following generator changes.
#pragma warning disable 414 // Disable "CS0414: The field '{name}' is assigned but its value is never used" that can happen depending on the generator options.
#pragma warning disable 649 // Disable "Field '{0}' is never assigned to, and will always have its default value null" that can happen depending on the generator options.
#pragma warning disable 1998 // Disable "CS1998: Async method lacks 'await' operators and will run synchronously" that happens when some 'Bindable' classes are generated as partial while not having multiple parts.
using global::Uno.UI.Helpers.Xaml;

namespace PririDor.WinUI
{
	/// <summary>
	/// A class that can create resource dictionaries and lookup values from them.
	/// </summary>
	public sealed partial class GlobalStaticResources 
	{

		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns a new ToggleButton Style on every call, so two calls never share a Style or
			/// its Background brush. The result is typed as object, so a caller that needs the
			/// Style must cast it. Value setters are added first and the template setter last, in
			/// one linear pass with no branches.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_252(object __ResourceOwner_1)
			{
				// TargetType is set in the initializer, before any setter is added. WinUI will
				// then apply this style only to ToggleButton or types derived from it.
				Microsoft.UI.Xaml.Style style = new global::Microsoft.UI.Xaml.Style() 
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)
				};
				// The Foreground value is not written in the initializer. The lambda given to
				// XamlApply assigns it from the "ToggleButtonTextLabelBrush" key. The setter that
				// comes back is then wrapped and added to the collection.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					// ResolveResourceStatic looks up the key against __ParseContext_ when this
					// lambda runs. The setter holds whatever object that key maps to at that
					// moment. typeof(object) asks for no conversion to a narrower type.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ToggleButtonTextLabelBrush", typeof(object), __ParseContext_);
				}
				))));
				// Each call creates a fresh transparent SolidColorBrush, so styles built by
				// separate calls do not share one brush instance.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
					Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent)
				}));
				// Thickness(0) gives one uniform value to all four sides: Left = Top = Right =
				// Bottom = 0. No border width is drawn, whatever BorderBrush is.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(0)
				}));
				// Unlike the Foreground and CornerRadius setters, Padding passes its key to
				// ApplyThemeResourceUpdateValues as well as resolving it in the lambda.
				// ApplyThemeResourceUpdateValues is called on the new setter first, and XamlApply
				// is then called on its result. Both calls must use the same key, or the tracked
				// key and the resolved value would disagree.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
				}
				.ApplyThemeResourceUpdateValues("ToggleButtonPadding", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ToggleButtonPadding", typeof(object), __ParseContext_);
				}
				))));
				// The key is "ToggleButtonBorderRadius", not a name matching CornerRadius. Any
				// rename of the resource must keep this string in step.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ToggleButtonBorderRadius", typeof(object), __ParseContext_);
				}
				))));
				// The d suffix stores a boxed double, which matches the double type of MinHeight.
				// A plain 40 would box an Int32 instead.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
					Value = 40d
				}));
				// FontFamily follows the same two-step pattern as Padding: the key is registered
				// with ApplyThemeResourceUpdateValues and also resolved at once in the lambda.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
				}
				.ApplyThemeResourceUpdateValues("MaterialRegularFontFamily", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_);
				}
				))));
				// FontSize uses the same registered-and-resolved pattern, with the
				// "ToggleButtonFontSize" key.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty
				}
				.ApplyThemeResourceUpdateValues("ToggleButtonFontSize", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ToggleButtonFontSize", typeof(object), __ParseContext_);
				}
				))));
				// A true value lets the framework draw its own focus visual when the button gets
				// keyboard focus.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true
				}));
				// setters is the same collection object as style.Setters. Adding through it
				// changes the style that is returned below.
				global::Microsoft.UI.Xaml.SetterBaseCollection setters = style.Setters;
				// The template setter is built in separate steps rather than in one initializer.
				// Property is assigned before Value.
				global::Microsoft.UI.Xaml.Setter templateSetter = new global::Microsoft.UI.Xaml.Setter();
				templateSetter.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// The ControlTemplate is created from __ResourceOwner_1 and the method group
				// Build_ResDicΞ251_StyΞ9_Set_ValΞ0_ConTem. That builder decides the template's
				// contents, so changing the button's visual structure means editing the builder,
				// not this setter.
				templateSetter.Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ251_StyΞ9_Set_ValΞ0_ConTem));
				setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(templateSetter));
				// The cast to Style does not change the value, because style is already a Style.
				// The method still returns it typed as object.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>((global::Microsoft.UI.Xaml.Style)style);
			}

			/// <summary>
			/// Builds a second ToggleButton Style, again new on each call. Compared with Get_252,
			/// it resolves a different Foreground key and adds MinWidth and centred content
			/// alignment. It also sets AlternateContent to null, and it has no Padding,
			/// CornerRadius or font setters.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_253(object __ResourceOwner_1)
			{
				Microsoft.UI.Xaml.Style style = new global::Microsoft.UI.Xaml.Style() 
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)
				};
				// Foreground is resolved once from "ToggleButtonForegroundThemeBrush". This key is
				// not passed to ApplyThemeResourceUpdateValues.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ToggleButtonForegroundThemeBrush", typeof(object), __ParseContext_);
				}
				))));
				// A new transparent brush is made per call, as in Get_252.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
					Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent)
				}));
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(0)
				}));
				// MinHeight here and MinWidth below are both 40d. Together they give a minimum
				// size of 40 by 40, unless a control sets these properties locally.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
					Value = 40d
				}));
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty,
					Value = 40d
				}));
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true
				}));
				// HorizontalContentAlignment and VerticalContentAlignment both set to Center place
				// the button's content in the middle of its content area on both axes.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center
				}));
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
				}));
				// The style sets the Uno.Themes ControlExtensions.AlternateContent attached
				// property explicitly to null. Controls using this style start with no alternate
				// content unless they set a local value, which takes precedence over a style
				// setter.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Uno.Themes.ControlExtensions.AlternateContentProperty,
					Value = null
				}));
				// The template is added last, as in Get_252, through the same collection object.
				global::Microsoft.UI.Xaml.SetterBaseCollection setters = style.Setters;
				global::Microsoft.UI.Xaml.Setter templateSetter = new global::Microsoft.UI.Xaml.Setter();
				templateSetter.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// The ControlTemplate comes from a different builder,
				// Build_ResDicΞ252_StyΞ9_Set_ValΞ0_ConTem. The two ToggleButton styles therefore
				// do not share a template.
				templateSetter.Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ252_StyΞ9_Set_ValΞ0_ConTem));
				setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(templateSetter));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>((global::Microsoft.UI.Xaml.Style)style);
			}

			/// <summary>
			/// Returns a new SolidColorBrush created with no Color. Inside XamlApply, ApplyResource
			/// writes the "MaterialPrimaryVariantLowThumbColor" resource into the brush's own
			/// ColorProperty. The key targets the Color dependency property rather than being
			/// assigned as a plain value.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_254(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>((new global::Microsoft.UI.Xaml.Media.SolidColorBrush() 
				{
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					// The brush itself (__p1) and the ColorProperty identifier are passed in, so
					// the resolver writes the Color on this brush instance.
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryVariantLowThumbColor", true, false, __ParseContext_);
				}
				)));
			}

			/// <summary>
			/// Uses the same ApplyResource pattern as Get_254, with the
			/// "MaterialSurfaceVariantLightColor" key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_255(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>((new global::Microsoft.UI.Xaml.Media.SolidColorBrush() 
				{
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSurfaceVariantLightColor", true, false, __ParseContext_);
				}
				)));
			}

			/// <summary>
			/// Uses the same ApplyResource pattern as Get_254, with the "MaterialPrimaryColor" key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_256(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>((new global::Microsoft.UI.Xaml.Media.SolidColorBrush() 
				{
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", true, false, __ParseContext_);
				}
				)));
			}

			/// <summary>
			/// Uses the same ApplyResource pattern as Get_254, with the
			/// "MaterialPrimaryVariantLightColor" key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_257(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>((new global::Microsoft.UI.Xaml.Media.SolidColorBrush() 
				{
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryVariantLightColor", true, false, __ParseContext_);
				}
				)));
			}

			/// <summary>
			/// Unlike the brushes above, this one gets a fixed Color in its initializer and does no
			/// resource lookup. Its colour therefore depends on no key or parse context.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_260(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>((new global::Microsoft.UI.Xaml.Media.SolidColorBrush() 
				{
					// ColorHelper.FromARGB takes alpha, red, green and blue bytes in that order.
					// The alpha byte of 255 makes the colour fully opaque.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)250, (byte)250, (byte)250)
				}
				));
			}

			/// <summary>
			/// Returns a new ToggleSwitch Style on every call. Fixed values are set for size,
			/// alignment, font size and manipulation mode. FontFamily, Foreground and Background
			/// are looked up once by key, and the template is appended last.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_263(object __ResourceOwner_1)
			{
				Microsoft.UI.Xaml.Style style = new global::Microsoft.UI.Xaml.Style() 
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ToggleSwitch)
				};
				// FontFamily is resolved statically here. Unlike Get_252, it is not registered
				// through ApplyThemeResourceUpdateValues.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_);
				}
				))));
				// Foreground and Background below come from the
				// "MaterialToggleSwitchOnButtonBrush" and "MaterialToggleSwitchOnBackgroundBrush"
				// keys. Each is resolved once, when its lambda runs.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialToggleSwitchOnButtonBrush", typeof(object), __ParseContext_);
				}
				))));
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>((new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialToggleSwitchOnBackgroundBrush", typeof(object), __ParseContext_);
				}
				))));
				// The d suffix keeps the boxed value a double, matching the double type of
				// MinWidth.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty,
					Value = 70d
				}));
				// HorizontalAlignment positions the switch within the slot its parent gives it.
				// HorizontalContentAlignment, set below, positions the content inside the switch;
				// both are Left.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left
				}));
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
				}));
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left
				}));
				// FontSize is a fixed 15d here, while the ToggleButton style in Get_252 looks its
				// font size up by key.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
					Value = 15d
				}));
				// ManipulationModes is a flags enum, so the bitwise or keeps both System and
				// TranslateX. Horizontal translation is requested, and vertical translation is
				// not.
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.UIElement.ManipulationModeProperty,
					Value = global::Microsoft.UI.Xaml.Input.ManipulationModes.System | global::Microsoft.UI.Xaml.Input.ManipulationModes.TranslateX
				}));
				style.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() 
				{
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true
				}));
				// The template setter is assembled the same way as in the ToggleButton styles and
				// added after every value setter.
				global::Microsoft.UI.Xaml.SetterBaseCollection setters = style.Setters;
				global::Microsoft.UI.Xaml.Setter templateSetter = new global::Microsoft.UI.Xaml.Setter();
				templateSetter.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// The ControlTemplate is built from __ResourceOwner_1 and
				// Build_ResDicΞ262_StyΞ10_Set_ValΞ0_ConTem. That builder sets the switch's visual
				// parts.
				templateSetter.Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ262_StyΞ10_Set_ValΞ0_ConTem));
				setters.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(templateSetter));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>((global::Microsoft.UI.Xaml.Style)style);
			}
		}
	}
}
