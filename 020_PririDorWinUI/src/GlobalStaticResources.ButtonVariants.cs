/*
 * Builds four Button styles, one per method from Get_5 to Get_8, whose values are looked up by
 * resource key and layered on a common base style. Each method creates a Style for Button and adds
 * one setter per keyed property. Each of those keys is passed to ApplyThemeResourceUpdateValues
 * and then resolved again by ResourceResolverSingleton into the setter's Value. A Template setter
 * follows, built from a template builder and the owner passed in. Last, BasedOn is set to the
 * style stored under MaterialBaseButtonStyle. Every lookup uses the shared __ParseContext_, and
 * each call returns a new Style.
 */
using global::Microsoft.UI.Xaml.Data;
using global::Uno.UI.DataBinding;
using global::Uno.UI.Helpers.Xaml;
using global::Uno.UI.Xaml;
using global::Uno.UI;
using global::Microsoft.UI.Xaml;
using global::Microsoft.UI.Xaml.Controls;
using global::Windows.UI;
using global::Microsoft.UI.Xaml.Media;
using global::Microsoft.UI.Xaml.Media.Imaging;
using global::Windows.UI.Text;
using global::Microsoft.UI.Xaml.Shapes;
using global::Windows.Foundation;
using global::Uno.Extensions.Markup;
using PririDor.WinUI.Controls;
using Uno.Extensions;
using Uno;
using Uno.UI.Converters;
using Microsoft.UI.Xaml.Markup;
namespace PririDor.WinUI
{
#pragma warning disable CK0001
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// The two trimming suppressions cover the type-based lookups below, which pass typeof
			/// values and property fields into resource and template helpers.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_5(object __ResourceOwner_1)
			{
				// A fresh Style is made on every call, so callers never share a Style instance
				// through this method.
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style();
				// With TargetType set to Button, every setter below must name a property that
				// applies to Button. That includes the attached Elevation property, which is
				// declared on another class.
				e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "ElevatedButtonForeground", __ParseContext_, true, false), __p1 =>
				{
					// Within each setter, the key in ApplyThemeResourceUpdateValues and the key
					// resolved here must match. If one is renamed without the other, the setter is
					// tagged with one resource but holds the value of another.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ElevatedButtonForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "ElevatedButtonBackground", __ParseContext_, true, false), __p1 =>
				{
					// Uses the same two-step pattern as the Foreground setter, keyed by
					// ElevatedButtonBackground. Only the key and the target property differ.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ElevatedButtonBackground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Uno.Themes.ControlExtensions.ElevationProperty}, "ElevatedButtonElevation", __ParseContext_, true, false), __p1 =>
				{
					// This setter is found only in the Elevated variant. It targets the attached
					// ElevationProperty from Uno.Themes.ControlExtensions rather than a property
					// of Control, so the elevation value is carried by the style.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ElevatedButtonElevation", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, "ElevatedButtonBorderBrush", __ParseContext_, true, false), __p1 =>
				{
					// The BorderBrush setter is the last keyed setter in this variant. No
					// BorderThickness setter is added here, so any thickness must come from the
					// base style or the button itself.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ElevatedButtonBorderBrush", typeof(object), __ParseContext_);
				})));
				// add is only another name for e.Setters, so the Template setter lands in the same
				// collection as the keyed setters before it.
				global::Microsoft.UI.Xaml.SetterBaseCollection add = e.Setters;
				add.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					// Unlike the setters above, the Template setter is not tagged with a resource
					// key. Its value is a ControlTemplate made from __ResourceOwner_1 and the
					// builder method named on the next line.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ4_StyΞ4_Set_ValΞ0_ConTem))
				}));
				// BasedOn is assigned in a lambda against the finished style rather than in the
				// setters. Under WinUI style rules, setters added here override the base style's
				// setters for the same property. Any property not set here keeps the value from
				// MaterialBaseButtonStyle.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(e, __p1 =>
				{
					// The base style is resolved by key with Style as the requested type, and the
					// result is cast to Style. All four variants in this file point at this same
					// key.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
			/// <summary>
			/// Get_6 follows the same steps as Get_5 but uses the FilledButton keys and its own
			/// template builder. It has no Elevation setter.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_6(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style();
				// As in Get_5, the style targets Button. Its keyed setters cover Foreground,
				// Background and BorderBrush only.
				e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "FilledButtonForeground", __ParseContext_, true, false), __p1 =>
				{
					// The key FilledButtonForeground is written twice in this setter, once for
					// tagging and once for resolving, and both copies must stay the same.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "FilledButtonBackground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonBackground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, "FilledButtonBorderBrush", __ParseContext_, true, false), __p1 =>
				{
					// BorderBrush is the last keyed setter. Filled has neither an Elevation nor a
					// BorderThickness setter, so those values come from the base style.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonBorderBrush", typeof(object), __ParseContext_);
				})));
				// on refers to the same e.Setters collection, so the Template setter is appended
				// after the three keyed setters.
				global::Microsoft.UI.Xaml.SetterBaseCollection on = e.Setters;
				on.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					// The template is built by Build_ResDicΞ5_StyΞ3_Set_ValΞ0_ConTem, with the
					// owner passed to Get_6. Changing the builder changes only this variant's
					// visual tree.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ5_StyΞ3_Set_ValΞ0_ConTem))
				}));
				// BasedOn is set last, on the complete style, and points at
				// MaterialBaseButtonStyle, exactly as in Get_5.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(e, __p1 =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
			/// <summary>
			/// Get_7 repeats the Get_6 layout with the FilledTonalButton key prefix and a separate
			/// template builder.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_7(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style();
				e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "FilledTonalButtonForeground", __ParseContext_, true, false), __p1 =>
				{
					// Foreground, Background and BorderBrush each resolve from a FilledTonalButton
					// key. Each key appears twice in its setter, and the two copies must agree.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTonalButtonForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "FilledTonalButtonBackground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTonalButtonBackground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, "FilledTonalButtonBorderBrush", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTonalButtonBorderBrush", typeof(object), __ParseContext_);
				})));
				// on is again an alias for e.Setters. The Template setter is the fourth and final
				// entry in the collection.
				global::Microsoft.UI.Xaml.SetterBaseCollection on = e.Setters;
				on.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					// Build_ResDicΞ6_StyΞ3_Set_ValΞ0_ConTem supplies this template, together with
					// __ResourceOwner_1 as the owner.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ6_StyΞ3_Set_ValΞ0_ConTem))
				}));
				// The same base style key is applied here. If MaterialBaseButtonStyle is changed,
				// all four variants in this file change with it.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(e, __p1 =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
			/// <summary>
			/// Get_8 is the only variant that sets BorderThickness, so it has four keyed setters
			/// before the template. It uses the OutlinedButton key prefix.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_8(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style();
				e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "OutlinedButtonForeground", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedButtonForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "OutlinedButtonBackground", __ParseContext_, true, false), __p1 =>
				{
					// OutlinedButtonBackground is resolved like every other keyed setter. Only the
					// key decides what this variant's background looks like.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedButtonBackground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty}, "OutlinedButtonBorderThickness", __ParseContext_, true, false), __p1 =>
				{
					// This BorderThickness setter is found only in the Outlined variant. The other
					// three leave thickness to the base style, so a border drawn by BorderBrush
					// may depend on it there.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedButtonBorderThickness", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, "OutlinedButtonBorderBrush", __ParseContext_, true, false), __p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedButtonBorderBrush", typeof(object), __ParseContext_);
				})));
				// add is the same e.Setters collection again. The Template setter is appended
				// fifth, after the four keyed setters.
				global::Microsoft.UI.Xaml.SetterBaseCollection add = e.Setters;
				add.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					// Build_ResDicΞ7_StyΞ4_Set_ValΞ0_ConTem builds this variant's template, and
					// the owner is passed through as in the other methods.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ7_StyΞ4_Set_ValΞ0_ConTem))
				}));
				// BasedOn is assigned on the completed style, so properties that the Outlined
				// setters leave unset still come from the base style.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(e, __p1 =>
				{
					// This is the same MaterialBaseButtonStyle lookup as in the other three
					// methods, resolved with the shared __ParseContext_.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
		}
	}
#pragma warning restore CK0001
}
