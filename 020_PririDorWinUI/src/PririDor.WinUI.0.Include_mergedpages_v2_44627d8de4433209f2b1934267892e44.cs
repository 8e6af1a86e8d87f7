#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace PririDor.WinUI
{
	public  sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Suppresses the trimming analyzer's IL2026 and IL2111 warnings for Get_18; each
			/// factory below carries the same pair. The owner argument is not read in this method.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_18( object __ResourceOwner_1)
			{
				// The Style is created with TargetType CalendarView, then the lambda fills in
				// BasedOn, and the result is passed through __PreserveProperties before it is
				// returned.
				return GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CalendarView)}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				// BasedOn comes from a one-time static lookup of the MaterialCalendarViewStyle
				// key, cast to Style. A null result leaves BasedOn null, while a result of any
				// other type fails the cast.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)((object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "MaterialCalendarViewStyle" , typeof(global::Microsoft.UI.Xaml.Style), (object)__ParseContext_));				return;
			}))
				;			}
			/// <summary>
			/// Builds the full CheckBox style: setters are added in order to the Setters collection
			/// of one Style, __owner_, which is returned once the template setter is in place.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_19( object __ResourceOwner_1)
			{
				// Each theme-bound setter takes the same two steps. ApplyThemeResourceUpdateValues
				// first ties the setter to a resource key, here CheckBoxBackgroundUnchecked, with
				// initialization forced and not inactive. Only then does the lambda give Value its
				// first value from a static lookup of that same key. Both key strings must match,
				// or the initial value and the theme-tracked value would come from different
				// resources.
				var __owner_ = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CheckBox)};					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}.ApplyThemeResourceUpdateValues( "CheckBoxBackgroundUnchecked", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				// The key is resolved as object so that any resource type, whether a brush, font,
				// number or thickness, fits the setter's untyped Value.
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxBackgroundUnchecked" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}.ApplyThemeResourceUpdateValues( "CheckBoxForegroundUnchecked", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxForegroundUnchecked" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty}.ApplyThemeResourceUpdateValues( "CheckBoxFontFamily", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				// FontFamily, FontWeight, FontSize and CharacterSpacing each follow their own
				// CheckBox key, so text styling can differ from other controls.
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxFontFamily" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty}.ApplyThemeResourceUpdateValues( "CheckBoxFontWeight", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxFontWeight" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty}.ApplyThemeResourceUpdateValues( "CheckBoxFontSize", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxFontSize" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty}.ApplyThemeResourceUpdateValues( "CheckBoxCharacterSpacing", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxCharacterSpacing" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}.ApplyThemeResourceUpdateValues( "CheckBoxBorderBrushUnchecked", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				// The unchecked border brush is themed like the background. These unchecked keys
				// only supply the style's starting values.
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxBorderBrushUnchecked" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty}.ApplyThemeResourceUpdateValues( "CheckBoxCheckAreaPadding", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				// Padding is taken from the check-area padding key rather than a general content
				// padding key.
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxCheckAreaPadding" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty}.ApplyThemeResourceUpdateValues( "CheckBoxCheckAreaCornerRadius", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				// CornerRadius also uses a check-area key, matching the padding above.
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxCheckAreaCornerRadius" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left }));
				// The alignment setters below carry literal enum values and are not tied to any
				// resource key, unlike the setters above.
				__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch }));
				__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left }));
				__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center }));
				// The cast boxes a double, not an int, so the value matches the type of MinWidth.
				// MinWidth stays fixed at 0.
				__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty, Value = (double)(0) }));
				// MinHeight, by contrast, is theme-bound to CheckBoxCheckAreaSize, so the
				// control's minimum height follows that resource.
				__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty}.ApplyThemeResourceUpdateValues( "CheckBoxCheckAreaSize", __ParseContext_ , doNotSkipInitialization: true, initializeAsInactive: false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				// Same static lookup pattern as the other theme-bound setters, giving MinHeight
				// its first value before any theme update.
				__p1.Value =  global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "CheckBoxCheckAreaSize" , typeof(object), (object)__ParseContext_);				return;
			})))
				;					__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, Value = false }));
				// Focus visuals from the system are turned off. The template is the last setter.
				// CreateControlTemplate is handed the resource owner and the builder method
				// Build_ResDicΞ18_StyΞ16_Set_ValΞ0_ConTem as a delegate rather than a built
				// element tree. This is the only factory here that reads __ResourceOwner_1.
				__owner_.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties( Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ18_StyΞ16_Set_ValΞ0_ConTem)) }));				return GlobalStaticResources.__PreserveProperties(__owner_);
			}
			/// <summary>
			/// Same attribute pair and shape as Get_18, but for CheckBox.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_20( object __ResourceOwner_1)
			{
				// A second CheckBox style, separate from the one built in Get_19. It adds no
				// setters of its own and takes everything from its BasedOn.
				return GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CheckBox)}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(             __p1 =>
             {
				// MaterialCheckBoxStyle is resolved when Get_20 runs, so that key must be
				// reachable through __ParseContext_ by then. It is cast to Style exactly as in
				// Get_18.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)((object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( (object) "MaterialCheckBoxStyle" , typeof(global::Microsoft.UI.Xaml.Style), (object)__ParseContext_));				return;
			}))
				;			}
		}
	}
 #pragma warning restore 109
}
#pragma warning restore 108
#pragma warning restore 114
