/*
 * Builds four WinUI Style objects: a MediaTransportControls style that hides most optional
 * buttons, a second MediaTransportControls style whose only content is a base style looked up by
 * key, a SplitView style and a NavigationView style. Each getter creates a new Style with its
 * TargetType set, appends setters one at a time, and returns the result as object. A setter whose
 * value comes from a resource key is built in two steps: the theme-update helper receives the
 * setter, the key and the shared parse context, and then a lambda resolves the same key through
 * the resolver singleton and stores the result in Value. Control templates are not built inline;
 * each style wraps a builder method, together with the resource owner argument, into a
 * ControlTemplate. Every lookup uses the instance's __ParseContext_ field.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Builds a MediaTransportControls style that fixes the control's layout, hides nearly
			/// every optional button and sets its template. The resource owner argument is used
			/// only when the template is created. A new Style and new brush are made on every call,
			/// and nothing here caches them.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_121(object __ResourceOwner_1)
			{
				var rootStyle = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MediaTransportControls) };
				// Takes the control itself out of the tab order.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty ), Value = false }));
				// The background is a fixed red brush rather than a theme resource, so it does not
				// change when the theme switches.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty ), Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Red) }));
				// Fixing the flow direction to left-to-right stops the transport layout from
				// mirroring when the app runs in a right-to-left language.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.FrameworkElement.FlowDirectionProperty ), Value = (global::Microsoft.UI.Xaml.FlowDirection.LeftToRight) }));
				// Margin, MaxWidth and MinWidth are each built the same way. For Margin, the
				// setter is first linked to the key MediaTransportControlsMargin, and the lambda
				// then resolves that key with typeof(object). Whatever the resource holds is
				// stored uncast, so it must already suit the Thickness property.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty ) }, "MediaTransportControlsMargin", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MediaTransportControlsMargin", typeof(object), this.__ParseContext_); })));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.FrameworkElement.MaxWidthProperty ) }, "MediaTransportControlsMaxWidth", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MediaTransportControlsMaxWidth", typeof(object), this.__ParseContext_); })));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty ) }, "MediaTransportControlsMinWidth", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MediaTransportControlsMinWidth", typeof(object), this.__ParseContext_); })));
				// Unlike the three setters above, this one skips the theme-update helper. The
				// lambda resolves UseSystemFocusVisuals once, so the setter is not linked to the
				// key the way Margin is.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty ) }, (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("UseSystemFocusVisuals", typeof(object), this.__ParseContext_); })));
				// The eleven setters that end with the stop button switch off optional transport
				// buttons. Fast forward and fast rewind are both hidden and disabled. Next track,
				// previous track, repeat, skip backward, skip forward, playback rate and stop are
				// only hidden. Buttons not named here, such as volume or full window, keep the
				// values the control or its template gives them.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsFastForwardButtonVisibleProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsFastForwardEnabledProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsFastRewindButtonVisibleProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsFastRewindEnabledProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsNextTrackButtonVisibleProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsPreviousTrackButtonVisibleProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsRepeatButtonVisibleProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsSkipBackwardButtonVisibleProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsSkipForwardButtonVisibleProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsPlaybackRateButtonVisibleProperty ), Value = false }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.MediaTransportControls.IsStopButtonVisibleProperty ), Value = false }));
				// With text scaling off, the system text size setting does not enlarge text inside
				// the control.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.IsTextScaleFactorEnabledProperty ), Value = false }));
				// No property is set twice in this style, so placing the template setter last does
				// not change the outcome. CreateControlTemplate receives the resource owner and
				// the builder method, and the template it returns is wrapped like every other
				// object here.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty ), Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ120_StyΞ19_Set_ValΞ0_ConTem)) }));
				// The caller receives an object and must cast it back to Style.
				return GlobalStaticResources.__PreserveProperties(rootStyle);
			}
			/// <summary>
			/// Produces a second MediaTransportControls style that has no setters of its own. All
			/// of its values come from the base style named MaterialMediaTransportControlsStyle,
			/// which is looked up when the apply helper runs the lambda.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_122(object __ResourceOwner_1)
			{
				var outerStyle = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MediaTransportControls) };
				// The resolved resource is cast to Style. A resource of another type under that
				// key therefore throws InvalidCastException here. A null result leaves BasedOn
				// null, and the style then sets nothing.
				var rootStyle = GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(outerStyle, (global::Microsoft.UI.Xaml.Style __p1) => {__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMediaTransportControlsStyle", typeof(global::Microsoft.UI.Xaml.Style), this.__ParseContext_); }));
				return rootStyle;
			}
			/// <summary>
			/// Builds the SplitView style. Border, pane lengths and pane background come from theme
			/// keys, both content alignments are fixed to Stretch, and the template comes from its
			/// own builder method.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_123(object __ResourceOwner_1)
			{
				var rootStyle = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.SplitView) };
				// The pane border brush and the pane background reuse NavigationView resource
				// keys. A SplitView styled this way therefore takes its pane colours from the same
				// resources as the navigation pane.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty ) }, "NavigationViewDefaultPaneBorderBrush", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewDefaultPaneBorderBrush", typeof(object), this.__ParseContext_); })));
				// BorderThickness takes whatever Thickness SplitViewLeftBorderThemeThickness
				// holds, linked to the key through the same two-step pattern as the brush above.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty ) }, "SplitViewLeftBorderThemeThickness", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SplitViewLeftBorderThemeThickness", typeof(object), this.__ParseContext_); })));
				// Both content alignments are Stretch, so content fills the control instead of
				// sizing to itself.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty ), Value = (global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch) }));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty ), Value = (global::Microsoft.UI.Xaml.VerticalAlignment.Stretch) }));
				// The open and compact pane widths come from separate keys. Each resource is
				// stored uncast, so each must hold a value the double-typed length properties
				// accept.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.SplitView.OpenPaneLengthProperty ) }, "SplitViewOpenPaneThemeLength", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SplitViewOpenPaneThemeLength", typeof(object), this.__ParseContext_); })));
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.SplitView.CompactPaneLengthProperty ) }, "SplitViewCompactPaneThemeLength", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SplitViewCompactPaneThemeLength", typeof(object), this.__ParseContext_); })));
				// PaneBackground reads NavigationViewDefaultPaneBackground, the same key family as
				// the border brush, so both follow one set of theme resources.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.SplitView.PaneBackgroundProperty ) }, "NavigationViewDefaultPaneBackground", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewDefaultPaneBackground", typeof(object), this.__ParseContext_); })));
				// The SplitView template uses its own builder method and is created with the same
				// resource owner that was passed in.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty ), Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ122_StyΞ7_Set_ValΞ0_ConTem)) }));
				return GlobalStaticResources.__PreserveProperties(rootStyle);
			}
			/// <summary>
			/// Builds the NavigationView style. It mixes theme keys for the background and compact
			/// pane width, a style resolved by key for the pane toggle button, and literal values
			/// for corners, open pane width and tab stop.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_124(object __ResourceOwner_1)
			{
				var rootStyle = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationView) };
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty ) }, "NavigationViewBackground", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewBackground", typeof(object), this.__ParseContext_); })));
				// CornerRadius(0.0) sets all four corners to zero, which gives square corners
				// whatever corner radius the theme uses.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty ), Value = new global::Microsoft.UI.Xaml.CornerRadius(0.0) }));
				// The open pane width is the literal 360.0 rather than a theme key, so the open
				// pane stays 360 wide under every theme. The double literal matters because the
				// boxed setter value must match the property's double type, and an int would not.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.NavigationView.OpenPaneLengthProperty ), Value = 360.0 }));
				// Only the compact width follows a theme key. With the open width fixed at 360,
				// changing NavigationViewCompactPaneLength resizes the collapsed pane but never
				// the open one.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.NavigationView.CompactPaneLengthProperty ) }, "NavigationViewCompactPaneLength", this.__ParseContext_, true, false), (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewCompactPaneLength", typeof(object), this.__ParseContext_); })));
				// The pane toggle button style is resolved once from
				// MaterialNavigationViewIconTextButtonStyle, without the theme-update link.
				// Because the lookup uses typeof(object), the result is stored uncast.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.NavigationView.PaneToggleButtonStyleProperty ) }, (global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewIconTextButtonStyle", typeof(object), this.__ParseContext_); })));
				// As with the media controls, the NavigationView itself is removed from the tab
				// order.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty ), Value = false }));
				// The NavigationView template comes from its own builder method, created with the
				// resource owner passed in.
				rootStyle.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = (global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty ), Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ123_StyΞ6_Set_ValΞ0_ConTem)) }));
				// Like the other getters, this returns the wrapped style as object, and the caller
				// casts it back.
				return GlobalStaticResources.__PreserveProperties(rootStyle);
			}
		}
	}
}
