/*
 * Builds one Style for ComboBoxItem controls inside the resource dictionary provider nested in
 * GlobalStaticResources, and returns it as an object. Get_24 creates the Style, sets its target
 * type, then appends eleven setters to its Setters collection. Six setters take color and font
 * values from named resources, two set content alignment directly, two take padding and height
 * from resources, and the last supplies a control template. Each resource-backed setter is first
 * passed to ApplyThemeResourceUpdateValues under a key. It then gets its starting value by
 * resolving that same key through ResourceResolverSingleton with the shared __ParseContext_. The
 * owner argument is used only by the template factory.
 */
#pragma warning disable 1591

using global::Uno.UI.Helpers.Xaml;

namespace PririDor.WinUI
{
    public sealed partial class GlobalStaticResources 
	{
        internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
        {
            /// <summary>
            /// Returns a new Style on every call and caches nothing, so a caller that needs a
            /// single shared instance must keep the result itself. The two attributes suppress
            /// trimming warnings IL2026 and IL2111 for the calls below.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_24(object __ResourceOwner_1)
            {
            // Setters are appended in the order listed, through a cast of Setters to
            // DependencyObjectCollection<SetterBase> that exposes Add. Background is the first
            // resource-backed setter. Its initializer sets no Value, and the key
            // "ComboBoxItemBackground" appears twice: once in ApplyThemeResourceUpdateValues and
            // once in ResolveResourceStatic. Renaming the resource means changing both places.
            global::Microsoft.UI.Xaml.Style _24=new global::Microsoft.UI.Xaml.Style();_24.TargetType=typeof(global::Microsoft.UI.Xaml.Controls.ComboBoxItem);((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
					
				}.ApplyThemeResourceUpdateValues("ComboBoxItemBackground", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxItemBackground", typeof(object), __ParseContext_)))));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// Foreground follows the same pattern with "ComboBoxItemForeground". The
					// handler lambda assigns __p1.Value from ResolveResourceStatic, which is asked
					// for the type object rather than a brush type.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
					
				}.ApplyThemeResourceUpdateValues("ComboBoxItemForeground", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxItemForeground", typeof(object), __ParseContext_)))));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// FontFamily, FontWeight, FontSize and CharacterSpacing all read BodyLarge*
					// keys. Items styled here therefore share one set of text resources, and
					// editing one of those resources changes every such item.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
					
				}.ApplyThemeResourceUpdateValues("BodyLargeFontFamily", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontFamily", typeof(object), __ParseContext_)))));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// Weight uses "BodyLargeFontWeight", repeated in both the update call and the
					// resolve call, like the other resource-backed setters.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
					
				}.ApplyThemeResourceUpdateValues("BodyLargeFontWeight", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontWeight", typeof(object), __ParseContext_)))));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// Size uses "BodyLargeFontSize"; the value is whatever that resource holds
					// when it is resolved, and no number is fixed here.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
					
				}.ApplyThemeResourceUpdateValues("BodyLargeFontSize", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontSize", typeof(object), __ParseContext_)))));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// Character spacing uses "BodyLargeCharacterSpacing", the last of the four
					// typography setters.
					Property = global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty,
					
				}.ApplyThemeResourceUpdateValues("BodyLargeCharacterSpacing", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeCharacterSpacing", typeof(object), __ParseContext_)))));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// The alignment setters hold fixed enum values instead of resource keys. Their
					// Value is set directly in the initializer, and they skip both the
					// theme-update step and the resolve step.
					Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
					
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
					
				}));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// Stretch lets an item's content fill the width of the item.
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch,
					
				}));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// Padding and Height read ComboBox-level keys, not ComboBoxItem ones. Items
					// therefore follow the combo box's own padding and height resources, and
					// changing those resources also resizes the items.
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
					
				}.ApplyThemeResourceUpdateValues("ComboBoxPadding", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxPadding", typeof(object), __ParseContext_)))));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// Height goes on FrameworkElement.HeightProperty, unlike the other setters,
					// which target Control properties, because Height is declared on
					// FrameworkElement.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
					
				}.ApplyThemeResourceUpdateValues("ComboBoxHeight", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxHeight", typeof(object), __ParseContext_)))));((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)(_24.Setters)).Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					
					// The template setter passes __ResourceOwner_1 and the method group
					// Build_ResDicΞ23_StyΞ10_Set_ValΞ0_ConTem to
					// MarkupHelper.CreateControlTemplate. That builder is handed over here, not
					// invoked. Like each setter, the finished Style is wrapped by
					// __PreserveProperties before it is returned.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					
					Value = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ23_StyΞ10_Set_ValΞ0_ConTem)),
					
				}));return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(_24);
            }
        }
    }
}
