/*
 * Builds style objects for a resource dictionary provider: an outlined style for PasswordBox, a
 * PasswordBox style derived from a keyed base style, and a Button style keyed to PipsPager
 * navigation values. Each getter creates a new Style, fills its Setters collection and returns it
 * as object. Most setters take their value from a named resource, which is looked up through
 * ResourceResolverSingleton with the shared __ParseContext_ field. The remaining setters hold
 * literal values. Control templates are not built inline; a builder method and the resource owner
 * are handed to MarkupHelper.CreateControlTemplate.
 */
using Uno.UI;
using Uno.UI.Helpers;
using Uno.UI.Xaml;
using Uno.UI.Helpers.Xaml;
using Setter=global::Microsoft.UI.Xaml.Setter;
using Style=global::Microsoft.UI.Xaml.Style;

namespace PririDor.WinUI
{
	/// <summary>
	/// GlobalStaticResources
	/// </summary>
	public sealed  partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// The two suppressions silence the trimming warnings IL2026 and IL2111 for this method
			/// only. Those warnings concern reflection-dependent members and
			/// DynamicallyAccessedMembers annotations. The method's behaviour is not changed by
			/// them.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_144(object __ResourceOwner_1)
			{
				
				// Each call creates a fresh Style instance. Callers that need one shared instance
				// must cache the returned object themselves.
				Style st_348 = new Style();
				// TargetType must match the control the style is applied to. A Style targeting
				// PasswordBox cannot be assigned to, for example, a TextBox.
				st_348.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PasswordBox);
				// Every resource-backed setter follows the same two steps. First the Setter is
				// created with only its Property set and passed, together with the resource key
				// and __ParseContext_, to SetterExtensions.ApplyThemeResourceUpdateValues. The
				// XamlApply extension then runs the lambda on the returned setter, and the lambda
				// assigns Value by resolving the same key statically. If the key string in the
				// call and in the lambda ever differ, the two steps refer to different resources.
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "OutlinedPasswordBoxBackground", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxBackground",typeof(object),__ParseContext_); }));
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, "OutlinedPasswordBoxForeground", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxForeground",typeof(object),__ParseContext_); }));
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, "OutlinedPasswordBoxBorderBrush", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxBorderBrush",typeof(object),__ParseContext_); }));
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty }, "OutlinedPasswordBoxBorderThickness", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxBorderThickness",typeof(object),__ParseContext_); }));
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty }, "OutlinedPasswordBoxCornerRadius", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxCornerRadius",typeof(object),__ParseContext_); }));
				// Literal setters skip resource lookup entirely. Content is left-aligned
				// horizontally here, and the next setter centers it vertically.
				st_348.Setters.Add(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left });
				st_348.Setters.Add(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center });
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty }, "OutlinedPasswordBoxPadding", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxPadding",typeof(object),__ParseContext_); }));
				// MinHeight is declared on FrameworkElement rather than Control. Any dependency
				// property reachable from the target type can be used in a setter.
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty }, "OutlinedPasswordBoxMinHeight", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxMinHeight",typeof(object),__ParseContext_); }));
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty }, "OutlinedPasswordBoxFontFamily", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxFontFamily",typeof(object),__ParseContext_); }));
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty }, "OutlinedPasswordBoxFontWeight", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxFontWeight",typeof(object),__ParseContext_); }));
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty }, "OutlinedPasswordBoxFontSize", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxFontSize",typeof(object),__ParseContext_); }));
				st_348.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty }, "OutlinedPasswordBoxCharacterSpacing", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedPasswordBoxCharacterSpacing",typeof(object),__ParseContext_); }));
				// The Icon attached property from Uno.Themes ControlExtensions is explicitly set
				// to null. A PasswordBox using this style therefore starts without an icon unless
				// a local value overrides it.
				st_348.Setters.Add(new Setter { Property = global::Uno.Themes.ControlExtensions.IconProperty, Value = null });
				// The Template setter is added last. Its value comes from
				// MarkupHelper.CreateControlTemplate, which receives __ResourceOwner_1 and the
				// builder method Build_ResDicΞ143_StyΞ14_Set_ValΞ0_ConTem. This is the only use of
				// the owner parameter in the method.
				st_348.Setters.Add(new Setter {
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ143_StyΞ14_Set_ValΞ0_ConTem)
				});
				// The style is returned as object, so a caller expecting a Style has to cast it.
				return st_348;
			}
		
			/// <summary>
			/// Same trimming suppressions as the other getters, scoped to this method.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_145(object __ResourceOwner_1)
			{
				
				// The style adds no setters of its own. All behaviour comes from BasedOn, which is
				// resolved under the key "MaterialOutlinedPasswordBoxStyle" and then cast to
				// Style. If that key resolves to an object of another type, the cast throws
				// InvalidCastException. A null result passes the cast and leaves BasedOn empty.
				// The base style's TargetType has to be compatible with PasswordBox for the
				// derived style to be valid.
				return new Style{TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PasswordBox), BasedOn = (global::Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOutlinedPasswordBoxStyle",typeof(global::Microsoft.UI.Xaml.Style),__ParseContext_)};
			}
		
			/// <summary>
			/// Builds the Button style used for PipsPager navigation buttons, in the same pattern
			/// as the PasswordBox style above.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_146(object __ResourceOwner_1)
			{
				
				// As with the PasswordBox getter, a new Style object is created on every call.
				Style st_387 = new Style();
				st_387.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				// The four brush and border setters resolve PipsPagerNavigationButton keys through
				// the same two-step update-and-resolve sequence described for the PasswordBox
				// style.
				st_387.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "PipsPagerNavigationButtonBackground", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerNavigationButtonBackground",typeof(object),__ParseContext_); }));
				st_387.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, "PipsPagerNavigationButtonForeground", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerNavigationButtonForeground",typeof(object),__ParseContext_); }));
				st_387.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, "PipsPagerNavigationButtonBorderBrush", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerNavigationButtonBorderBrush",typeof(object),__ParseContext_); }));
				st_387.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty }, "PipsPagerNavigationButtonBorderThickness", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerNavigationButtonBorderThickness",typeof(object),__ParseContext_); }));
				// UseSystemFocusVisuals is declared on UIElement. Its value is resolved from a key
				// that carries no PipsPager prefix, so it comes from a shared resource rather than
				// a pager-specific one.
				st_387.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty }, "UseSystemFocusVisuals", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("UseSystemFocusVisuals",typeof(object),__ParseContext_); }));
				// Thickness(0d) sets all four sides to zero, so the focus visual sits exactly on
				// the button's bounds.
				st_387.Setters.Add(new Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0d) });
				// The button itself is centered inside its layout slot. The next two setters
				// center its content inside the button.
				st_387.Setters.Add(new Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center });
				st_387.Setters.Add(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center });
				st_387.Setters.Add(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center });
				// Width and Height both come from resources, giving the navigation button a fixed
				// size rather than one sized to its content.
				st_387.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty }, "PipsPagerNavigationButtonWidth", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerNavigationButtonWidth",typeof(object),__ParseContext_); }));
				st_387.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty }, "PipsPagerNavigationButtonHeight", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerNavigationButtonHeight",typeof(object),__ParseContext_); }));
				st_387.Setters.Add(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(SetterExtensions.ApplyThemeResourceUpdateValues(new Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty }, "PipsPagerNavigationButtonPadding", __ParseContext_, true, false), (Setter __p1) => { __p1.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic("PipsPagerNavigationButtonPadding",typeof(object),__ParseContext_); }));
				// Builds the template in the same way as the PasswordBox style, but with the
				// builder Build_ResDicΞ145_StyΞ12_Set_ValΞ0_ConTem.
				st_387.Setters.Add(new Setter {
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ145_StyΞ12_Set_ValΞ0_ConTem)
				});
				// Returns the finished style; nothing in this method stores it.
				return st_387;
			}
		}
	}
}
