/*
 * Builds Style objects for Button and PipsPager on demand, and each Get_ method creates a new
 * Style every time it is called. Setters with fixed values carry them as literals. The other
 * setters get their values by looking up a resource key through ResourceResolverSingleton.Instance
 * with the shared __ParseContext_, so those keys must be resolvable at the moment the method runs.
 * Where a style extends another, BasedOn is looked up and assigned only after the Setters
 * collection is filled. Three of the styles also attach a control template made from a Build_
 * delegate and the method's resource owner.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Uno.Extensions;
using Uno.UI;
using Uno.UI.Xaml;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns a Button style whose content is whatever is stored under the previous-page
			/// data key, aligned to the bottom. The return type is object, which matches the
			/// signature of the other Get_ methods here.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_147(object __ResourceOwner_1)
			{

				// Passing Button as the target type means this style can only be applied to Button
				// or to controls derived from it.
				var __rootInstance = new global::Microsoft.UI.Xaml.Style(typeof(global::Microsoft.UI.Xaml.Controls.Button))
				{
					Setters =
					{
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter
						{
							// The Setter is created with only its Property. XamlApply then runs
							// the lambda on it to fill in Value from a lookup, and the finished
							// setter is what goes into Setters.
							Property = global::Microsoft.UI.Xaml.Controls.ContentControl.ContentProperty,
						}, __p1 => 
						{
							// The lookup is typed as object, so the resource is used as Content in
							// whatever form the key holds, with no conversion here.
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerPreviousPageButtonData", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Bottom,
						}),
					},
					
				};
				// BasedOn is set through XamlApply on the root after it is fully built, so this
				// style's own setters already exist when the base is linked. Those setters
				// override the base style's values for Content and VerticalContentAlignment.
				return __PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance, __p1 => 
				{

					// The explicit cast requires the key to resolve to a Style and throws
					// InvalidCastException for any other type. A null result passes the cast and
					// leaves the style without a base.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerNavigationButtonBaseStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_148(object __ResourceOwner_1)
			{

				// Same shape as Get_147. The only differences are the next-page data key and Top
				// alignment in place of Bottom.
				var __rootInstance = new global::Microsoft.UI.Xaml.Style(typeof(global::Microsoft.UI.Xaml.Controls.Button))
				{
					Setters =
					{
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.ContentControl.ContentProperty,
						}, __p1 => 
						{
							// Looked up as object and assigned unchanged, exactly as the
							// previous-page content is.
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerNextPageButtonData", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// With Get_147 using Bottom and this style using Top, the two
							// navigation buttons align their content toward opposite edges.
							Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Top,
						}),
					},
					
				};
				return __PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance, __p1 => 
				{

					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerNavigationButtonBaseStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_149(object __ResourceOwner_1)
			{

				// Unlike its neighbours, this style sets no BasedOn, so its setters form the whole
				// style. Colours and border come from keys, and alignment and focus margin are
				// literals.
				var __rootInstance = new global::Microsoft.UI.Xaml.Style(typeof(global::Microsoft.UI.Xaml.Controls.Button))
				{
					Setters =
					{
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
						{
							// ApplyThemeResourceUpdateValues is given the same key that the lambda
							// looks up. The setter therefore gets an initial value from the lambda
							// and is also registered for updates to that theme resource. If only
							// one of the two keys is edited, the initial value and the updated
							// value would come from different resources.
							Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
						}, "PipsPagerSelectionIndicatorBackground", __ParseContext_, applyUpdate: true, isThemeLookupContext: false), __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerSelectionIndicatorBackground", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
						}, "PipsPagerSelectionIndicatorForeground", __ParseContext_, applyUpdate: true, isThemeLookupContext: false), __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerSelectionIndicatorForeground", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
						}, "PipsPagerSelectionIndicatorBorderBrush", __ParseContext_, applyUpdate: true, isThemeLookupContext: false), __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerSelectionIndicatorBorderBrush", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
						{
							// Border thickness uses a button-level key, while the three brush
							// setters above use selection-indicator keys.
							Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
						}, "PipsPagerButtonBorderThickness", __ParseContext_, applyUpdate: true, isThemeLookupContext: false), __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerButtonBorderThickness", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Content is centred on both axes by literal values, so no resource
							// lookup is needed for these two setters.
							Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
						}),
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter
						{
							// This setter uses a plain static lookup with no theme-update
							// registration, so its value is read once when the style is built.
							Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
						}, __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("UseSystemFocusVisuals", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Thickness(0) is a uniform margin of 0 on the left, top, right and
							// bottom sides, so the focus visual sits right at the control's edges.
							Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(0),
						}),
					},
					
				};
				// With no BasedOn to assign, the root is returned directly and XamlApply is not
				// used.
				return __PreserveProperties(__rootInstance);
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_150(object __ResourceOwner_1)
			{

				// Get_150 and Get_151 have the same structure: a theme-tracked Foreground, a
				// Template, and the same base style. They differ in the foreground key (the
				// Selected variant here, the plain one in Get_151) and in the Build_ delegate that
				// supplies the template.
				var __rootInstance = new global::Microsoft.UI.Xaml.Style(typeof(global::Microsoft.UI.Xaml.Controls.Button))
				{
					Setters =
					{
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
						}, "PipsPagerSelectionIndicatorForegroundSelected", __ParseContext_, applyUpdate: true, isThemeLookupContext: false), __p1 => 
						{
							// This key must match the one passed to ApplyThemeResourceUpdateValues
							// just above, so that the initial value and later theme updates agree.
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerSelectionIndicatorForegroundSelected", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// CreateControlTemplate receives the resource owner together with the
							// build delegate. The template's visual tree comes from that delegate
							// when the template is applied to a control, not while this style is
							// being built.
							Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
							Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ149_StyΞ1_Set_ValΞ0_ConTem)),
						}),
					},
					
				};
				return __PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance, __p1 => 
				{

					// The base style is resolved and cast in the same way as in Get_147, so it
					// must be a Style or null.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerButtonBaseStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_151(object __ResourceOwner_1)
			{

				var __rootInstance = new global::Microsoft.UI.Xaml.Style(typeof(global::Microsoft.UI.Xaml.Controls.Button))
				{
					Setters =
					{
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
						}, "PipsPagerSelectionIndicatorForeground", __ParseContext_, applyUpdate: true, isThemeLookupContext: false), __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerSelectionIndicatorForeground", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The template uses a different Build_ delegate from Get_150's, so the
							// two styles do not share a template definition even though their
							// setters match.
							Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
							Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ150_StyΞ1_Set_ValΞ0_ConTem)),
						}),
					},
					
				};
				return __PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance, __p1 => 
				{

					// Shares its base key with Get_150, so both pip styles inherit the same base
					// setters. Only their Foreground and Template differ.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerButtonBaseStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_152(object __ResourceOwner_1)
			{

				// This style targets PipsPager rather than Button. It combines literal layout
				// values with four style-valued properties that are looked up by key, plus a
				// template.
				var __rootInstance = new global::Microsoft.UI.Xaml.Style(typeof(global::Microsoft.UI.Xaml.Controls.PipsPager))
				{
					Setters =
					{
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// A new SolidColorBrush is created on each call, so separate calls
							// never share a brush object.
							Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
							Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Left and Top alignment are literals, so the pager keeps this
							// placement unless a control sets its own alignment.
							Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left,
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Top,
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Setting IsTabStop to false leaves the pager control itself out of
							// the tab order.
							Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty,
							Value = false,
						}),
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter
						{
							// This setter and the three after it resolve their keys while this
							// method runs. The named styles must therefore already be resolvable
							// before this PipsPager style is built.
							Property = global::Microsoft.UI.Xaml.Controls.PipsPager.PreviousButtonStyleProperty,
						}, __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerPreviousPageButtonStyle", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.PipsPager.NextButtonStyleProperty,
						}, __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerNextPageButtonStyle", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter
						{
							// Selected and normal pips get separate style keys, so the appearance
							// of the current page and of the other pages can be changed
							// independently.
							Property = global::Microsoft.UI.Xaml.Controls.PipsPager.SelectedPipStyleProperty,
						}, __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerSelectedPipButtonStyle", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.PipsPager.NormalPipStyleProperty,
						}, __p1 => 
						{
							__p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerNormalPipButtonStyle", typeof(global::System.Object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The owner and a Build_ delegate are passed just as in the Button
							// styles. The delegate produces the pager's template tree when the
							// template is applied.
							Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
							Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ151_StyΞ8_Set_ValΞ0_ConTem)),
						}),
					},
					
				};
				// Like Get_149, this style has no BasedOn, so the populated root is returned
				// unchanged.
				return __PreserveProperties(__rootInstance);
			}
		}
	}
}
