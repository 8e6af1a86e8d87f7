#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace PririDor.WinUI
{
    public sealed partial class GlobalStaticResources 
    {
        internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
        {
            /// <summary>
            /// These suppressions cover the whole body of Get_193, so trimming analysis reports
            /// neither warning for any of the setter, resolver or template calls inside it.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification="Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification="Generated code")]
            private object Get_193(object __ResourceOwner_1)
            {
                // Each call builds a brand new Style rather than reusing one, so two calls return
                // two distinct objects with equal setters. TargetType is set in the initializer
                // before any setter is added, which means every property added below is checked
                // against TextBox or one of its base classes.
                var __That_3 = new global::Microsoft.UI.Xaml.Style() {TargetType=typeof(global::Microsoft.UI.Xaml.Controls.TextBox)};
                ((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "FilledTextBoxForeground", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// The key string here is also the key passed to ApplyThemeResourceUpdateValues
					// on the line above. If a key is renamed, both places must change together, or
					// the setter's first value and its theme registration will point at different
					// resources. The value is requested as object, so the setter receives whatever
					// the key resolves to.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.TextBox.PlaceholderForegroundProperty}, "FilledTextBoxPlaceholderForeground", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// PlaceholderForegroundProperty belongs to TextBox itself, unlike most targets
					// here, which come from Control or FrameworkElement. It is valid only because
					// the style's TargetType is TextBox.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxPlaceholderForeground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "FilledTextBoxBackground", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// The same pattern repeats here: the setter is built for BackgroundProperty
					// and linked to its key, then the lambda fills Value from that key.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxBackground", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, "FilledTextBoxBorderBrush", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// After this setter, two setters are added with literal values and no resource
					// key: HorizontalContentAlignment is Left and VerticalContentAlignment is
					// Center. They skip ApplyThemeResourceUpdateValues, so they are not tied to
					// any resource entry.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxBorderBrush", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,Value=global::Microsoft.UI.Xaml.HorizontalAlignment.Left}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,Value=global::Microsoft.UI.Xaml.VerticalAlignment.Center}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty}, "FilledTextBoxCornerRadius", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// CornerRadius is resolved from "FilledTextBoxCornerRadius" in the same way as
					// the brushes. The resolver has no special handling for a non-brush value,
					// because every lookup here asks for typeof(object).
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxCornerRadius", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty}, "FilledTextBoxFontFamily", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// The font family comes from its own resource key. It could point at a value
					// different from any font set elsewhere, since nothing in this method links
					// the keys to one another.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxFontFamily", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty}, "FilledTextBoxFontWeight", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// Font weight is another keyed value. It is resolved through the shared
					// `__ParseContext_` like the rest, so all eleven lookups use the same context.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxFontWeight", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty}, "FilledTextBoxFontSize", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// Font size follows the same two-step setup: the setter is first linked to its
					// key, and then the key is resolved into Value.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxFontSize", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty}, "FilledTextBoxCharacterSpacing", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// CharacterSpacing is resolved from its matching key, like the other keyed
					// setters.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxCharacterSpacing", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty}, "FilledTextBoxPadding", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// Padding is looked up by key like the rest, so this spacing comes from the
					// resource and is not fixed in this method.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxPadding", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty}, "FilledTextBoxMinHeight", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __ApplyParameter___2_11)=>
				{
					// MinHeight targets FrameworkElement, and it is the last keyed setter. After
					// it, IconProperty from Uno.Themes.ControlExtensions is set explicitly to
					// null. The template setter follows, and its ControlTemplate is created by
					// MarkupHelper from `__ResourceOwner_1` and the Build delegate, so the
					// template is tied to the owner this method received.
					__ApplyParameter___2_11.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledTextBoxMinHeight", typeof(object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property=global::Uno.Themes.ControlExtensions.IconProperty,Value=null}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<Microsoft.UI.Xaml.SetterBase>)__That_3.Setters).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property=global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,Value=GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ192_StyΞ14_Set_ValΞ0_ConTem))}));
				// The finished Style goes through `__PreserveProperties` once more, matching how
				// each setter and the template were passed through it. It is returned as object,
				// so callers must cast it back to Style.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(__That_3);
			}
		}
	}
}
