/*
 * Builds three Style objects that this resource dictionary returns through private getter methods:
 * two for NavigationViewItem and one for NavigationViewItemPresenter. Each getter creates a new
 * Style, sets its TargetType, adds setters in a fixed order, and passes the result through
 * GlobalStaticResources.__PreserveProperties before returning it as object. A setter whose value
 * comes from a named theme resource is built in two steps. First it is bound to the key using the
 * shared __ParseContext_ field, and then a lambda fills its Value by resolving that same key. The
 * Template setter gets a ControlTemplate from MarkupHelper.CreateControlTemplate, built from the
 * caller's resource owner and a named builder method.
 */
#pragma warning disable 105

using System.Resources;
using global::Microsoft.UI.Xaml;
using global::Microsoft.UI.Xaml.Media;
using global::Microsoft.UI.Xaml.Controls;
using global::Windows.UI;
using global::Microsoft.UI.Text;
using global::Windows.Foundation;


#pragma warning restore 105

namespace PririDor.WinUI;

	/// <summary>
	/// Provides statically available resources for the assembly.
	/// </summary>
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns a new NavigationViewItem style on every call, because nothing here is
			/// cached; two calls give two separate Style instances. __ResourceOwner_1 is used only
			/// as the owner handed to CreateControlTemplate for the Template setter. The two
			/// attributes silence the trimming analyzer warnings IL2026 and IL2111 for the whole
			/// method body.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_130(object __ResourceOwner_1)
			{
				// The variable starts at default and is assigned right away; every later step
				// changes this one instance before it is returned.
				global::Microsoft.UI.Xaml.Style e = default(global::Microsoft.UI.Xaml.Style);
				e = new global::Microsoft.UI.Xaml.Style();
				// TargetType restricts the style to NavigationViewItem. The Control and
				// FrameworkElement properties named by the setters below must exist on that type.
				e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, "NavigationViewItemForeground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Resolves the key when the lambda runs and stores the result as a plain
					// object, so its type is not checked here. The key string must match the one
					// given to ApplyThemeResourceUpdateValues just above; otherwise the starting
					// value and the key tied to the setter would name different resources.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemForeground", typeof(object), __ParseContext_);
					// The lambda has no result; it only assigns Value on the setter it receives.
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "NavigationViewItemBackground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Background follows the same two-step pattern with its own key, so the key
					// appears twice in this call and both copies must be changed together.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBackground", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, "NavigationViewItemBorderBrush", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// The border brush key is handled like the foreground and background keys;
					// renaming the resource means editing both string literals in this statement.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderBrush", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty }, "NavigationViewItemBorderThickness", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Border thickness is also resolved as an object, so a resource under this key
					// that is not a Thickness is not caught at this point.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderThickness", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty }, "ContentControlThemeFontFamily", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Font family uses a shared content-control key rather than a
					// NavigationView-specific one. Any other style that reads
					// ContentControlThemeFontFamily shares this resource by name.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ContentControlThemeFontFamily", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty, Value = global::Microsoft.UI.Text.FontWeights.Normal }));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty }, "ControlContentThemeFontSize", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Font size reads the shared ControlContentThemeFontSize key. The FontWeight
					// setter just above is a literal Normal and is not tied to any resource key.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlContentThemeFontSize", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty }, "NavigationViewItemMargin", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Margin is the only FrameworkElement property set in this style. Get_131 has
					// no Margin setter, so this resource affects only items that use the style
					// from Get_130.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemMargin", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, Value = true }));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch }));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.TabNavigationProperty, Value = global::Microsoft.UI.Xaml.Input.KeyboardNavigationMode.Once }));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() {Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(
					__ResourceOwner_1,
					Build_ResDicΞ129_StyΞ11_Set_ValΞ0_ConTem)) }));
				// __PreserveProperties wraps the finished Style just as it wraps each setter and
				// the template. The object return type gives these getters one shared signature.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(e);
			}
			/// <summary>
			/// Builds a second NavigationViewItem style whose theme-resource setters match Get_130,
			/// with three differences: it has no Margin setter, it has no TabNavigation setter, and
			/// its Template comes from Build_ResDicΞ130_StyΞ9_Set_ValΞ0_ConTem instead. Like
			/// Get_130, it creates a new Style on each call and uses __ResourceOwner_1 only for the
			/// template.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_131(object __ResourceOwner_1)
			{
				// Starts from default and is replaced on the next line, as in Get_130.
				global::Microsoft.UI.Xaml.Style e = default(global::Microsoft.UI.Xaml.Style);
				e = new global::Microsoft.UI.Xaml.Style();
				// Same target type as Get_130, so both styles can be applied to the same control
				// type. Which one applies depends on the key or lookup used by the code that calls
				// these getters.
				e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, "NavigationViewItemForeground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Same foreground key and resolution as in Get_130, so both styles read one
					// shared resource.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemForeground", typeof(object), __ParseContext_);
					// Returns after assigning Value; nothing else is done inside the lambda.
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "NavigationViewItemBackground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Background key, resolved the same way. As above, the string literal appears
					// in both the binding call and the lambda.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBackground", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, "NavigationViewItemBorderBrush", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Border brush resolution. It must stay in step with the key passed to
					// ApplyThemeResourceUpdateValues in the same statement.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderBrush", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty }, "NavigationViewItemBorderThickness", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Border thickness is resolved as an object, without a type check here, as in
					// Get_130.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderThickness", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty }, "ContentControlThemeFontFamily", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Font family uses the same shared content-control key as Get_130, not a key
					// specific to this style.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ContentControlThemeFontFamily", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty, Value = global::Microsoft.UI.Text.FontWeights.Normal }));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty }, "ControlContentThemeFontSize", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Font size key. It is followed by the literal setters for focus visuals and
					// horizontal content alignment, and then by the Template setter. There is no
					// Margin or TabNavigation setter in between, unlike in Get_130.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlContentThemeFontSize", typeof(object), __ParseContext_);
					return;
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, Value = true }));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch }));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() {Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(
					__ResourceOwner_1,
					Build_ResDicΞ130_StyΞ9_Set_ValΞ0_ConTem)) }));
				// Returns the wrapped Style typed as object. The caller has to cast it back to
				// Style if it needs the typed instance.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(e);
			}
			/// <summary>
			/// Returns a Style for NavigationViewItemPresenter that holds no setters, so it
			/// supplies no property values or template of its own. __ResourceOwner_1 is accepted
			/// for the shared getter signature but is not read here.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_132(object __ResourceOwner_1)
			{
				// Starts from default and is replaced immediately, as in the other two getters.
				global::Microsoft.UI.Xaml.Style e = default(global::Microsoft.UI.Xaml.Style);
				e = new global::Microsoft.UI.Xaml.Style();
				// Only TargetType is set. Its type comes from the Controls.Primitives namespace,
				// not from Controls like the other two styles.
				e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter);
				// Wrapped and returned with an empty Setters collection. Adding setters here would
				// give presenters values that this style currently leaves untouched.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(e);
			}
		}
	}
