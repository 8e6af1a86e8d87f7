/*
 * Builds the DatePicker and DatePickerFlyoutPresenter styles for this resource dictionary
 * provider. Each Get_ method creates a new Style on every call and returns it wrapped by
 * GlobalStaticResources.__PreserveProperties. Get_49 and Get_50 fill in full setter lists, mostly
 * through CreateThemeResourceSetter, which ties a property to a named resource key, and both end
 * with a Template setter made from a template builder method. Get_51 and Get_52 add no setters;
 * their BasedOn is looked up by key, so they take everything from the styles named there. All
 * lookups share the __ParseContext_ field.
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
			/// Makes a Setter for a property whose value comes from the resource key, in two steps.
			/// First the setter is registered through ApplyThemeResourceUpdateValues with the key
			/// and parse context. Then a value is resolved for it straight away. Every themed
			/// setter in Get_49 and Get_50 goes through here, so a change to this path changes all
			/// of them.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::Microsoft.UI.Xaml.Setter CreateThemeResourceSetter(global::Microsoft.UI.Xaml.DependencyProperty property, string resourceKey)
			{
				// The Setter starts with only Property filled in. Its Value is assigned further
				// down, so the setter is not left empty after this registration.
				var themeSetter = global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter { Property = property },
					resourceKey,
					__ParseContext_,
					true,
					false);

				// The lambda passed to the apply helper fills Value by a static lookup of the same
				// key. The setter therefore carries a resolved value as well as the theme
				// registration made above.
				return mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					themeSetter,
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) =>
					{
						// The lookup asks for typeof(object), so nothing is checked against the
						// property's type here. A resource of the wrong type would only show up
						// when the setter is applied.
						__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(resourceKey, typeof(object), __ParseContext_);
					}));
			}

			/// <summary>
			/// Returns a style for DatePickerFlyoutPresenter. Sizes, font family and size,
			/// background, border and corner radius are bound to resource keys. A few values are
			/// fixed literals. The control template is added last.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_49(object __ResourceOwner_1)
			{
				var style = new global::Microsoft.UI.Xaml.Style();
				style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.DatePickerFlyoutPresenter);

				var setters = style.Setters;
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty, "DatePickerFlyoutPresenterWidth")));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty, "DatePickerFlyoutPresenterMinWidth")));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.FrameworkElement.MaxHeightProperty, "DatePickerFlyoutPresenterMaxHeight")));
				// IsTabStop, FontWeight and AutomationId are set to literal values with no key
				// lookup. Themes therefore cannot change them through resources.
				setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty, Value = false }));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty, "DatePickerFlyoutPresenterFontFamily")));
				setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty, Value = global::Microsoft.UI.Text.FontWeights.Normal }));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty, "DatePickerFlyoutPresenterFontSize")));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, "DatePickerFlyoutPresenterBackground")));
				// Tests or automation tools that look for the presenter by automation ID rely on
				// this exact string.
				setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Automation.AutomationProperties.AutomationIdProperty, Value = "DatePickerFlyoutPresenter" }));
				// The key here is "DatePickerFlyoutBorderThickness", without the "Presenter" part
				// that the neighbouring keys have. A resource added under the longer name would
				// not be picked up.
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty, "DatePickerFlyoutBorderThickness")));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty, "DatePickerFlyoutPresenterBorderBrush")));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty, "DatePickerFlyoutPresenterCornerRadius")));

				// The Template value is a control template whose content is produced by
				// Build_ResDicΞ48_StyΞ12_Set_ValΞ0_ConTem. __ResourceOwner_1 is passed along as
				// its owner.
				var templateSetter = new global::Microsoft.UI.Xaml.Setter();
				templateSetter.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				templateSetter.Value = GlobalStaticResources.__PreserveProperties(
					global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ48_StyΞ12_Set_ValΞ0_ConTem)));
				setters.Add(GlobalStaticResources.__PreserveProperties(templateSetter));

				return GlobalStaticResources.__PreserveProperties(style);
			}

			/// <summary>
			/// Returns a style for DatePicker. It themes the button brushes, height and corner
			/// radius, stretches the picker horizontally, chooses the flyout presenter style and
			/// sets the control template.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_50(object __ResourceOwner_1)
			{
				var style = new global::Microsoft.UI.Xaml.Style();
				style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.DatePicker);

				var setters = style.Setters;
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, "DatePickerButtonBackground")));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty, "DatePickerButtonForeground")));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty, "DatePickerButtonBorderBrush")));
				// HorizontalAlignment is fixed to Stretch, so the picker fills its slot's width
				// unless an element sets the property itself.
				setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch }));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty, "DatePickerHeight")));
				setters.Add(GlobalStaticResources.__PreserveProperties(CreateThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty, "DatePickerCornerRadius")));
				// FlyoutPresenterStyle does not go through CreateThemeResourceSetter. Its value
				// comes only from the static lookup below, with no ApplyThemeResourceUpdateValues
				// registration.
				setters.Add(GlobalStaticResources.__PreserveProperties(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.DatePicker.FlyoutPresenterStyleProperty },
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) =>
						{
							// "MaterialDatePickerFlyoutPresenterStyle" is the same key that Get_52
							// uses for BasedOn. The picker's flyout and the presenter style built
							// there therefore share one source.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDatePickerFlyoutPresenterStyle", typeof(object), __ParseContext_);
						}))));

				var templateSetter = new global::Microsoft.UI.Xaml.Setter();
				templateSetter.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// The picker's template content comes from Build_ResDicΞ49_StyΞ7_Set_ValΞ0_ConTem,
				// a different builder from the one used for the presenter in Get_49.
				templateSetter.Value = GlobalStaticResources.__PreserveProperties(
					global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ49_StyΞ7_Set_ValΞ0_ConTem)));
				setters.Add(GlobalStaticResources.__PreserveProperties(templateSetter));

				return GlobalStaticResources.__PreserveProperties(style);
			}

			/// <summary>
			/// Returns a DatePicker style with no setters of its own. All of its values come from
			/// the style it is based on.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_51(object __ResourceOwner_1)
			{
				var style = new global::Microsoft.UI.Xaml.Style();
				style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.DatePicker);

				return GlobalStaticResources.__PreserveProperties(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						style,
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((global::Microsoft.UI.Xaml.Style __p1) =>
						{
							// The result is cast to Style. A null lookup result leaves BasedOn
							// null. A resource under this key that is not a Style throws
							// InvalidCastException when the lambda runs.
							__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDatePickerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
						})));
			}

			/// <summary>
			/// Returns a DatePickerFlyoutPresenter style with no setters of its own, based on the
			/// style found under the key below.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_52(object __ResourceOwner_1)
			{
				var style = new global::Microsoft.UI.Xaml.Style();
				style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.DatePickerFlyoutPresenter);

				return GlobalStaticResources.__PreserveProperties(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						style,
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((global::Microsoft.UI.Xaml.Style __p1) =>
						{
							// This uses the same key and the same cast rules as Get_51. A
							// non-Style resource throws and a null result leaves BasedOn unset.
							__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDatePickerFlyoutPresenterStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
						})));
			}
		}
	}
}
#pragma warning restore 108 // new keyword hiding
#pragma warning restore 114 // new keyword hiding
