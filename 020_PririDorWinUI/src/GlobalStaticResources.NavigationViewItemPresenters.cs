/*
 * Builds WinUI Style objects on demand for navigation view items and their presenters, inside a
 * resource dictionary class that implements IXamlResourceDictionaryProvider. Each of the five
 * methods creates a fresh Style, sets its TargetType, adds setters in a fixed sequence and returns
 * it. Brush, thickness and font values come from resource keys looked up through
 * ResourceResolverSingleton.Instance with __ParseContext_. Focus visuals, alignment and font
 * weight are set as literal values. The last setter of every Style holds a ControlTemplate built
 * by CreateControlTemplate from the caller's owner object and a per-Style builder method.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Windows.UI;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Xaml;
using Uno.UI;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// IL2026 flags calls to members marked RequiresUnreferencedCode, and IL2111 flags
			/// reflection access to members annotated with DynamicallyAccessedMembers. Both are
			/// suppressed for this method, and the same pair appears on each Style method below.
			/// The method returns a new Style for NavigationViewItemPresenter on every call;
			/// nothing is cached here, so two calls yield two distinct objects.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::Microsoft.UI.Xaml.Style Get_192(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __owner_1 = new global::Microsoft.UI.Xaml.Style();
				// The alias points at the same instance as __owner_1, so assigning TargetType
				// through it sets the target of the Style that is returned.
				// NavigationViewItemPresenter derives from Control, so it carries the Control and
				// UIElement properties named by the setters below.
				global::Microsoft.UI.Xaml.Style __temp_IfPropertyTypeMatches_DgKsYb = __owner_1;
				__temp_IfPropertyTypeMatches_DgKsYb.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					// Foreground, Background and BorderBrush all follow one pattern.
					// ApplyThemeResourceUpdateValues ties the setter to the key as a theme
					// resource, then XamlApply runs the lambda on that same setter, filling Value
					// with a static lookup of the key. The key string appears twice, so both
					// copies must change together.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXNavigationViewItemForeground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					// Same theme-resource pattern as Foreground, keyed to the item background.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXNavigationViewItemBackground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBackground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					// Same pattern again, keyed to the item border brush.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXNavigationViewItemBorderBrush", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBorderBrush", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					// Unlike the three setters above, BorderThickness skips
					// ApplyThemeResourceUpdateValues. Its value comes only from the lambda's one
					// static lookup and is not tied to the key as a theme resource.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
				}, __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBorderThickness", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					// Literal setters need no resource lookup. System focus visuals are switched
					// on, and content stretches horizontally across the presenter.
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
				}));
				((global::Microsoft.UI.Xaml.SetterBaseCollection)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					// The template setter is added last, through a SetterBaseCollection cast
					// instead of the DependencyObjectCollection cast used above; both casts refer
					// to the same Setters collection. CreateControlTemplate receives
					// __ResourceOwner_1, which this method uses nowhere else, along with the
					// builder Build_ResDicΞ191_StyΞ6_Set_ValΞ0_ConTem that the template uses to
					// build its content.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, builder: Build_ResDicΞ191_StyΞ6_Set_ValΞ0_ConTem))
				}));
				// The finished Style passes through __PreserveProperties, as each setter and
				// template did, and that instance goes back to the caller.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(__owner_1);
			}

			/// <summary>
			/// Builds the Style for NavigationViewItem itself. It repeats the four brush and
			/// thickness setters of the presenter Style above, with the same keys, and adds font
			/// family, weight and size setters before the literal and template setters.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::Microsoft.UI.Xaml.Style Get_193(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __owner_1 = new global::Microsoft.UI.Xaml.Style();
				global::Microsoft.UI.Xaml.Style __temp_IfPropertyTypeMatches_dQTjvj = __owner_1;
				// This is the only method here whose TargetType is NavigationViewItem rather than
				// NavigationViewItemPresenter.
				__temp_IfPropertyTypeMatches_dQTjvj.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					// Foreground, Background, BorderBrush and BorderThickness appear in the same
					// order and with the same keys as in Get_192, so a key change meant for both
					// Styles needs edits in both methods.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXNavigationViewItemForeground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXNavigationViewItemBackground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBackground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXNavigationViewItemBorderBrush", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBorderBrush", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
				}, __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBorderThickness", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					// FontFamily, like BorderThickness, is filled by a single static lookup of
					// MaterialRegularFontFamily, with no ApplyThemeResourceUpdateValues call.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
				}, __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					// FontWeight is the fixed value Normal rather than a resource key, so changing
					// it means editing this line.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
					Value = global::Microsoft.UI.Text.FontWeights.Normal
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					// FontSize uses the theme-resource pattern with ControlContentThemeFontSize,
					// the one key in this file outside the Material-prefixed set.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				}
				.ApplyThemeResourceUpdateValues("ControlContentThemeFontSize", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlContentThemeFontSize", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					// Focus visuals and horizontal stretch match the literal setters of the
					// presenter Style.
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
				}));
				((global::Microsoft.UI.Xaml.SetterBaseCollection)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					// The builder Build_ResDicΞ192_StyΞ9_Set_ValΞ0_ConTem is passed only here.
					// Swapping builder names between methods would attach one Style's template
					// content to another Style.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, builder: Build_ResDicΞ192_StyΞ9_Set_ValΞ0_ConTem))
				}));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(__owner_1);
			}

			/// <summary>
			/// Builds a smaller Style for NavigationViewItemPresenter with only two setters:
			/// Foreground from MaterialMUXTopNavigationViewItemForeground, and the template.
			/// Get_195 and Get_196 build the same shape, and the three differ only in the builder
			/// passed to CreateControlTemplate.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::Microsoft.UI.Xaml.Style Get_194(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __owner_1 = new global::Microsoft.UI.Xaml.Style();
				global::Microsoft.UI.Xaml.Style __temp_IfPropertyTypeMatches_WkeYVI = __owner_1;
				// Background, BorderBrush, BorderThickness and the literal setters of Get_192 are
				// absent. Those properties therefore take their values from wherever else the
				// presenter gets them, under the usual dependency property precedence.
				__temp_IfPropertyTypeMatches_WkeYVI.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					// Foreground uses the Top-prefixed key instead of the one in Get_192. As in
					// the other theme-resource setters, the key appears once for
					// ApplyThemeResourceUpdateValues and once in the lambda.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXTopNavigationViewItemForeground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXTopNavigationViewItemForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.SetterBaseCollection)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					// Each call creates its own ControlTemplate from __ResourceOwner_1 and this
					// Style's builder, Build_ResDicΞ193_StyΞ1_Set_ValΞ0_ConTem.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, builder: Build_ResDicΞ193_StyΞ1_Set_ValΞ0_ConTem))
				}));
				// The returned Style holds exactly two setters, Foreground and Template, in that
				// order.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(__owner_1);
			}

			/// <summary>
			/// Same two-setter shape as Get_194, differing only in the template builder. A change
			/// to the Foreground key intended for all three presenter Styles needs an edit in each
			/// method, because the methods share no code.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::Microsoft.UI.Xaml.Style Get_195(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __owner_1 = new global::Microsoft.UI.Xaml.Style();
				global::Microsoft.UI.Xaml.Style __temp_IfPropertyTypeMatches_TqGaxQ = __owner_1;
				// TargetType is again NavigationViewItemPresenter, set through the alias in the
				// same way as in the methods above.
				__temp_IfPropertyTypeMatches_TqGaxQ.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXTopNavigationViewItemForeground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXTopNavigationViewItemForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.SetterBaseCollection)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					// Build_ResDicΞ194_StyΞ1_Set_ValΞ0_ConTem is the only argument here that
					// differs from Get_194 and Get_196.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, builder: Build_ResDicΞ194_StyΞ1_Set_ValΞ0_ConTem))
				}));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(__owner_1);
			}

			/// <summary>
			/// The third two-setter presenter Style. Like the others, it returns a new instance on
			/// every call, so a caller that needs one shared Style must keep the returned object
			/// itself.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::Microsoft.UI.Xaml.Style Get_196(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __owner_1 = new global::Microsoft.UI.Xaml.Style();
				global::Microsoft.UI.Xaml.Style __temp_IfPropertyTypeMatches_zvoott = __owner_1;
				// The TargetType and the Foreground setter below match Get_194 and Get_195
				// exactly, including the Top-prefixed key used in both the theme tie and the
				// lambda.
				__temp_IfPropertyTypeMatches_zvoott.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
				.ApplyThemeResourceUpdateValues("MaterialMUXTopNavigationViewItemForeground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXTopNavigationViewItemForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.SetterBaseCollection)__owner_1.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
					// The builder for this Style is Build_ResDicΞ195_StyΞ1_Set_ValΞ0_ConTem, and
					// the owner object is passed through unchanged, as in every other template
					// setter.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, builder: Build_ResDicΞ195_StyΞ1_Set_ValΞ0_ConTem))
				}));
				// As in every method here, the Style passes through __PreserveProperties before it
				// is returned.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(__owner_1);
			}
		}
	}
}
