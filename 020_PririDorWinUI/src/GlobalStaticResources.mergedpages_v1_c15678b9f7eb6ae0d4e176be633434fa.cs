/*
 * Builds one brush and three Button styles for the enclosing resource dictionary provider. Each
 * Get_ method takes the resource owner and creates fresh objects on every call. Values are either
 * literals or named keys looked up through Uno's ResourceResolverSingleton, and every lookup
 * passes the same shared __ParseContext_. A setter wrapped in ApplyThemeResourceUpdateValues is
 * registered for theme-resource updates and gets its first value from a static lookup in its
 * XamlApply callback; an unwrapped setter resolves its key only once, when the style is built. The
 * styles from Get_184 and Get_186 end with a Template setter whose ControlTemplate is built by a
 * separate builder method.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using System;
using Uno.UI;
using Uno.UI.Xaml;
using Uno.UI.Helpers;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Media;
using Uno.UI.Converters;
using Microsoft.UI.Xaml.Markup;
using RoutedEventArgs = Microsoft.UI.Xaml.RoutedEventArgs;
using Uno.UI.Xaml.Markup.Reader;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Produces a SolidColorBrush with no literal values: both its Color and its Opacity
			/// are assigned from resource keys. The owner argument is accepted but not used,
			/// because a plain brush needs no template.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_168( object __ResourceOwner_1 )
			{
				// XamlApply runs the callback on the new brush and returns that same instance, so
				// the method returns the configured brush rather than a copy.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
				{
					// The flag after the key is true here and false on the next line, so Color is
					// applied as a theme-resource reference and Opacity as a plain lookup; only
					// the colour is set up to follow theme changes.
					Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, @"MaterialPrimaryColor", true, false, __ParseContext_);
					// Opacity comes from its own key rather than from the colour, so the pressed
					// look can be made more or less transparent without editing the primary colour
					// resource.
					Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, @"MaterialMUXNavigationViewItemBackgroundPressedOpacity", false, false, __ParseContext_);
				}));
			}

			/// <summary>
			/// Returns a Button style whose values are literals, one-time lookups and theme-tracked
			/// lookups, in that order, followed by a Template setter. The owner argument is used
			/// only to create the ControlTemplate.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_184( object __ResourceOwner_1 )
			{
				// A new Style is created on every call, so two callers never share setters; any
				// caching has to happen in whatever calls this method.
				var __owner = new global::Microsoft.UI.Xaml.Style();
				// With TargetType set to Button, each setter's dependency property must be one
				// that Button has, such as the Control and FrameworkElement properties used below.
				__owner.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.FontSizeProperty, Value = 16d}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty}, (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// FontFamily is looked up once and has no ApplyThemeResourceUpdateValues
					// wrapper, so a later change to SymbolThemeFontFamily does not reach this
					// style. Get_185 wraps the same key and does track it.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"SymbolThemeFontFamily", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty}, (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Min sizes come from resource keys rather than literals, so the style's
					// smallest size follows whatever numbers those keys hold when the style is
					// built.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewPaneToggleButtonHeight", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty}, (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// The width key mirrors the height key on the line above; the two setters are
					// resolved separately, so a change to one key does not affect the other.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewPaneToggleButtonWidth", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0)}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = Microsoft.UI.Xaml.HorizontalAlignment.Center}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = Microsoft.UI.Xaml.VerticalAlignment.Top}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = Microsoft.UI.Xaml.HorizontalAlignment.Center}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = Microsoft.UI.Xaml.VerticalAlignment.Center}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, @"MaterialMUXNavigationViewItemBackground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// The wrapper on this setter registers the same key for theme updates, and
					// this callback supplies the first value. Without this line the setter would
					// carry no value until a theme update arrived.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemBackground", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, @"MaterialMUXNavigationViewItemForeground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Works like the Background setter above, using the foreground key.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemForeground", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty}, @"MaterialMUXNavigationViewToggleBorderThickness", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// The style uses the shared toggle border-thickness key, which Get_185 also
					// reads.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewToggleBorderThickness", typeof(global::System.Object), __ParseContext_);
				})));
				// Unlike the setters above, this one is built in separate steps so that its
				// template can be attached before the setter is added to the collection.
				var __setter_6 = new global::Microsoft.UI.Xaml.Setter();
				// Setting Template through a setter replaces the Button's default template for
				// every element that uses this style.
				__setter_6.Property = Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// CreateControlTemplate receives the resource owner together with the builder
				// method cast to FrameworkTemplateBuilder, so the template's visual tree is
				// created by that builder each time the template is applied, not here.
				__setter_6.Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ183_StyΞ12_Set_ValΞ0_ConTem));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(__setter_6));
				// The finished Style holds eight literal setters, three one-time lookups, three
				// theme-tracked lookups and one template setter.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(__owner);
			}

			/// <summary>
			/// Builds a Button style without a Template setter, so a Button using it keeps whatever
			/// template it would otherwise get and changes only size, content, font, border and
			/// colours. The owner argument is not used.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_185( object __ResourceOwner_1 )
			{
				// A new instance is created on each call, the same as in the other styles.
				var __owner = new global::Microsoft.UI.Xaml.Style();
				// The target type is Button, the same as for the other two styles.
				__owner.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty, Value = 40d}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.ContentControl.ContentProperty, Value = "\uE11A"}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty}, @"SymbolThemeFontFamily", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// This FontFamily setter is wrapped for theme updates, so the symbol font here
					// follows changes to SymbolThemeFontFamily. The one in Get_184 is resolved
					// only once.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"SymbolThemeFontFamily", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty}, @"MaterialMUXNavigationViewToggleBorderThickness", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// The style uses the same border-thickness key as Get_184, so both styles draw
					// the same outline thickness.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewToggleBorderThickness", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, @"MaterialMUXNavigationViewItemBackground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Every setter in this style after MinHeight and Content is theme-tracked, so
					// all of its font, border and colour values follow theme changes.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemBackground", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, @"MaterialMUXNavigationViewItemForeground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Foreground uses the same key as Get_184, while Get_186 uses a top-navigation
					// key for its foreground.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemForeground", typeof(global::System.Object), __ParseContext_);
				})));
				// The returned style has six setters and no template, so the Button's template
				// still decides how Content, Background and Foreground are shown.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(__owner);
			}

			/// <summary>
			/// Builds a fixed-size Button style with its own template. Height and Width are exact
			/// values from resources, not minimums, so the button does not grow with its content.
			/// Focus visuals are turned on with a zero margin.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_186( object __ResourceOwner_1 )
			{
				// A fresh Style is created for every call, so changes made to one instance do not
				// reach another.
				var __owner = new global::Microsoft.UI.Xaml.Style();
				// The target type is Button, the same as for the other two styles.
				__owner.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, @"MaterialMUXNavigationViewItemBackground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Background and Foreground are both theme-tracked here, but Foreground uses
					// the top-navigation key rather than the key used in Get_184 and Get_185.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemBackground", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, @"MaterialMUXTopNavigationViewItemForeground", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// This theme-tracked key differs from the foreground key used in the other two
					// styles.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXTopNavigationViewItemForeground", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, @"MaterialMUXNavigationViewItemBorderBrush", __ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Only this style sets BorderBrush; it is tracked for theme updates.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemBorderBrush", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty}, (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// BorderThickness here is a one-time lookup of the item key, while BorderBrush
					// above is theme-tracked. A theme change can therefore recolour the border but
					// does not change its thickness.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemBorderThickness", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.HeightProperty}, (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Height, unlike MinHeight, fixes the size exactly: if the key holds 40, the
					// button is 40 high whatever its content needs.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXTopNavigationViewOverflowButtonHeight", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.WidthProperty}, (global::Microsoft.UI.Xaml.Setter __p1) =>
				{
					// Width is fixed in the same way as Height, so the button's size comes
					// entirely from these two keys.
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXTopNavigationViewOverflowButtonWidth", typeof(global::System.Object), __ParseContext_);
				})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = Microsoft.UI.Xaml.HorizontalAlignment.Left}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = Microsoft.UI.Xaml.VerticalAlignment.Top}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, Value = true}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0)}));
				// The template setter is built in steps, the same as the template setter in
				// Get_184.
				var __setter_17 = new global::Microsoft.UI.Xaml.Setter();
				// The template property is replaced for every Button that uses this style.
				__setter_17.Property = Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// This uses a different builder method from Get_184, so the two styles give
				// Buttons different visual trees even though both are created from the same
				// resource owner.
				__setter_17.Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ185_StyΞ10_Set_ValΞ0_ConTem));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)__owner.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(__setter_17));
				// The returned style has eleven setters before the template: three theme-tracked
				// colour and brush setters, three one-time size lookups and five literals.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(__owner);
			}
		}
	}
}
