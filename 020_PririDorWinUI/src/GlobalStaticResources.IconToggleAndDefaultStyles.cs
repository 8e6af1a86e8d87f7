/*
 * Builds the style and converter objects that a merged resource dictionary hands out on request,
 * one private Get_ method per entry, each taking the resource owner and returning the finished
 * object typed as object. Two styles, one for ToggleButton and one for ToggleSwitch, are assembled
 * in full: setters whose values are looked up by resource key, setters with literal values, and a
 * control template whose tree comes from a separate builder method. The remaining styles each
 * target one control type and set no values of their own, inheriting everything through BasedOn
 * from a named Material style. A value converter between them chooses between two thumb-size
 * resources. Every lookup goes through ResourceResolverSingleton with the shared __ParseContext_.
 */
#pragma warning disable 1591

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Full ToggleButton style. Six setters take their values from keys prefixed
			/// IconToggleButton, three set literal focus and alignment values, and the last
			/// installs the control template. __ResourceOwner_1 is passed only to the template
			/// factory.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_197(object __ResourceOwner_1)
			{
				// TargetType is ToggleButton, and every property set below is declared on Control,
				// FrameworkElement or UIElement, which ToggleButton derives from.
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton);
				// Each key-linked setter is built in two steps on the same key.
				// ApplyThemeResourceUpdateValues associates the bare Setter with the key, and the
				// XamlApply lambda then fills Value with that key's current static resolution and
				// returns the setter, which is cast back to SetterBase for the Setters collection.
				// For example, Foreground gets whatever IconToggleButtonForeground resolves to
				// when this method runs. Keep both key strings identical when renaming a resource,
				// or the linked key and the initial value will come from different resources.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "IconToggleButtonForeground", __ParseContext_, true, false), (__p1) =>
				{
					// The lookup asks for typeof(object), so the stored resource must already have
					// a type the property accepts, such as a Brush for Foreground.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IconToggleButtonForeground", typeof(object), __ParseContext_);
				})));
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "IconToggleButtonBackground", __ParseContext_, true, false), (__p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IconToggleButtonBackground", typeof(object), __ParseContext_);
				})));
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, "IconToggleButtonBorderBrush", __ParseContext_, true, false), (__p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IconToggleButtonBorderBrush", typeof(object), __ParseContext_);
				})));
				// BorderThicknessProperty holds a Thickness, so IconToggleButtonBorderThickness
				// must resolve to a Thickness value.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty}, "IconToggleButtonBorderThickness", __ParseContext_, true, false), (__p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IconToggleButtonBorderThickness", typeof(object), __ParseContext_);
				})));
				// MinHeight and MinWidth hold doubles, so the two IconToggleButtonMin keys must
				// resolve to numeric double resources.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty}, "IconToggleButtonMinHeight", __ParseContext_, true, false), (__p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IconToggleButtonMinHeight", typeof(object), __ParseContext_);
				})));
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty}, "IconToggleButtonMinWidth", __ParseContext_, true, false), (__p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IconToggleButtonMinWidth", typeof(object), __ParseContext_);
				})));
				// Literal setters have no key, so their values never follow a resource change.
				// This one turns off the system focus visual for controls using this style.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, Value = false}));
				// Together with the next setter, this centers the content horizontally and
				// vertically inside the control's area.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center}));
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center}));
				// The Template setter wraps Build_ResDicΞ196_StyΞ9_Set_ValΞ0_ConTem in a
				// FrameworkTemplateBuilder, and that method produces the visual tree when a
				// control applies the template. CreateControlTemplate receives __ResourceOwner_1
				// along with the builder.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ196_StyΞ9_Set_ValΞ0_ConTem)))}));
				// The style is returned as object, which matches the signature shared by every
				// Get_ method here so callers can handle any entry in the same way.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(rd);
			}

			/// <summary>
			/// ToggleButton style with no setters of its own: everything is inherited from the
			/// MaterialIconToggleButtonStyle resource through BasedOn.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_198(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton);
				// BasedOn is assigned inside the XamlApply lambda after TargetType is already set.
				// WinUI expects the base style's TargetType to be ToggleButton or one of its
				// ancestors.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					// The direct cast to Style throws InvalidCastException if the key resolves to
					// an object of another type. A null result is assigned as is and leaves the
					// style without a base.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialIconToggleButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// Converter whose two output values are thumb sizes looked up by key. It has no
			/// setters and no target type.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_201(object __ResourceOwner_1)
			{
				// XamlApply sets both values on the new converter and returns it, so the converter
				// is complete before __PreserveProperties receives it.
				return __PreserveProperties<global::Uno.Themes.FromNullToValueConverter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Uno.Themes.FromNullToValueConverter(), (__p1) =>
				{
					// A null input to the converter yields the SmallThumbOffSize resource, and any
					// non-null input yields MediumThumbOffSize. Both sizes are resolved once, when
					// this method builds the converter, not on each conversion.
					__p1.NullValue = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SmallThumbOffSize", typeof(object), __ParseContext_);
					__p1.NotNullValue = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MediumThumbOffSize", typeof(object), __ParseContext_);
				}));
			}

			/// <summary>
			/// Full ToggleSwitch style: seven literal setters for alignment, manipulation, focus
			/// margin and on/off content, one key-linked MinWidth setter, and the template.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_203(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ToggleSwitch);
				// The control aligns to the left and centers vertically in its container, and the
				// next setter also aligns its content to the left.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left}));
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center}));
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left}));
				// ManipulationModes is a flags enum, so the bitwise OR enables both members
				// together: System plus horizontal translation through TranslateX. Vertical
				// translation is not included.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.UIElement.ManipulationModeProperty, Value = global::Microsoft.UI.Xaml.Input.ManipulationModes.System | global::Microsoft.UI.Xaml.Input.ManipulationModes.TranslateX}));
				// A zero Thickness on all four sides places the focus visual flush against the
				// control's bounds.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0)}));
				// This setter and the next set OnContent and OffContent to null, so the style
				// supplies no content for either state. A control can still set its own value,
				// which takes precedence over a style setter.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.ToggleSwitch.OnContentProperty, Value = null}));
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.ToggleSwitch.OffContentProperty, Value = null}));
				// MinWidth follows the ToggleSwitchThemeMinWidth key through the same two-step
				// pattern as the ToggleButton setters, so that resource must resolve to a double.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty}, "ToggleSwitchThemeMinWidth", __ParseContext_, true, false), (__p1) =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ToggleSwitchThemeMinWidth", typeof(object), __ParseContext_);
				})));
				// The template is built from Build_ResDicΞ202_StyΞ8_Set_ValΞ0_ConTem, with
				// __ResourceOwner_1 passed to CreateControlTemplate in the same way as for the
				// ToggleButton template.
				rd.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ202_StyΞ8_Set_ValΞ0_ConTem)))}));
				// All eight setters are in place before the style is returned, so callers receive
				// a complete style.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(rd);
			}

			/// <summary>
			/// ToggleSwitch style that adds no setters and inherits the MaterialToggleSwitchStyle
			/// resource. It is a separate entry from the full ToggleSwitch style built above.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_204(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ToggleSwitch);
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					// The same cast rule applies here: the key must resolve to a Style whose
					// TargetType is ToggleSwitch or one of its base types.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialToggleSwitchStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// From here to the end, each method builds a style for one control type and sets only
			/// TargetType and BasedOn. The methods differ only in that type and in the
			/// MaterialDefault key they inherit from, so a new entry of this kind follows the same
			/// three steps.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_205(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				// AppBarButton is the target, and the base style must target AppBarButton or one
				// of its ancestors. Changing one without the other breaks the inheritance.
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.AppBarButton);
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					// MaterialDefaultAppBarButtonStyle is resolved once, while this style is being
					// built, and is not looked up again afterward.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultAppBarButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// Default Button style. Every visual value comes from MaterialDefaultButtonStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_206(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					// A missing or differently typed MaterialDefaultButtonStyle resource affects
					// only this entry, not the other styles here.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// Default CalendarDatePicker style based on MaterialDefaultCalendarDatePickerStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_207(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CalendarDatePicker);
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultCalendarDatePickerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// Default CalendarView style based on MaterialDefaultCalendarViewStyle. CalendarView
			/// and CalendarDatePicker are distinct types, so each has its own entry.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_208(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CalendarView);
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultCalendarViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// Default CheckBox style based on MaterialDefaultCheckBoxStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_209(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CheckBox);
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultCheckBoxStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// Default ComboBox style based on MaterialDefaultComboBoxStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_210(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ComboBox);
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultComboBoxStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// Default CommandBar style based on MaterialDefaultCommandBarStyle. This is the last
			/// entry and follows the same pattern as the others.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_211(object __ResourceOwner_1)
			{
				var rd = new global::Microsoft.UI.Xaml.Style();
				rd.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CommandBar);
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(rd, (__p1) =>
				{
					// As in every BasedOn lambda here, the cast requires the resolved resource to
					// be a Style.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultCommandBarStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
		}
	}
}
