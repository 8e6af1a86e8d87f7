/*
 * Builds a CalendarView Style for the resource dictionary provider nested in
 * GlobalStaticResources: Get_21 creates the Style, fills its Setters collection and returns it.
 * Most setters take their value by resource key through
 * ResourceResolverSingleton.ResolveResourceStatic, and most of those also pass the same key to
 * ApplyThemeResourceUpdateValues with __ParseContext_. The rest hold literal values: font sizes,
 * zero thicknesses, alignments, corner radii, a transparent brush and the control template.
 * Colours come from Material brush keys and a few CalendarView keys, and every font family comes
 * from MaterialRegularFontFamily. __ResourceOwner is used only when the control template is
 * created.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
#pragma warning disable 162
#pragma warning disable 219
#pragma warning disable 414
#pragma warning disable 649
#pragma warning disable 1591
#pragma warning disable 8669
#nullable enable

using Uno.UI.Helpers.Xaml;

namespace PririDor.WinUI
{
	public  sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa
			: global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Creates a new Style on every call, so each caller gets its own Style, setters and
			/// brush instances; nothing is cached here. The two attributes suppress the IL2026 and
			/// IL2111 trimming warnings for this method, and the method itself touches no state
			/// beyond __ParseContext_ and the argument.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_21(object __ResourceOwner)
			{
				// The setters below cover 41 distinct properties, each set exactly once, so the
				// order of the list decides no value; a second setter for the same property would
				// make the result depend on how the Style resolves duplicates.
				var result = new global::Microsoft.UI.Xaml.Style()
				{
					// Every property set below belongs to CalendarView or to a base class it
					// inherits from (Control, FrameworkElement, UIElement), which the Style
					// requires of setters for this target type.
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CalendarView),
					Setters =
					{
						__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Pattern for keyed setters: the Setter starts with only Property,
							// ApplyThemeResourceUpdateValues ties it to the key through
							// __ParseContext_, and the XamlApply lambda then assigns Value from
							// ResolveResourceStatic with the same key and typeof(object). Both
							// strings must stay identical, or the first value and the
							// theme-tracked value would come from different resources. Here the
							// focus border uses the focused variant of the primary brush.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.FocusBorderBrushProperty,
						}.ApplyThemeResourceUpdateValues("MaterialPrimaryFocusedBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryFocusedBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Selected-hover, selected-pressed, selected and pressed borders (this
							// line and the three setters after it, except hover) all share
							// MaterialPrimaryBrush, so those states differ from one another only
							// by the matching background and foreground setters.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedHoverBorderBrushProperty,
						}.ApplyThemeResourceUpdateValues("MaterialPrimaryBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedPressedBorderBrushProperty,
						}.ApplyThemeResourceUpdateValues("MaterialPrimaryBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedBorderBrushProperty,
						}.ApplyThemeResourceUpdateValues("MaterialPrimaryBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Plain hover is the one border state that uses
							// MaterialPrimaryHoverBrush instead of the primary brush, giving it a
							// separate hover shade.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.HoverBorderBrushProperty,
						}.ApplyThemeResourceUpdateValues("MaterialPrimaryHoverBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryHoverBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.PressedBorderBrushProperty,
						}.ApplyThemeResourceUpdateValues("MaterialPrimaryBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemBorderBrushProperty,
						}.ApplyThemeResourceUpdateValues("CalendarViewCalendarItemRevealBorderBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewCalendarItemRevealBorderBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Unlike its neighbours, this setter has no
							// ApplyThemeResourceUpdateValues call, so its value comes only from
							// the single ResolveResourceStatic lookup of
							// MaterialCalendarTodayForeground. The same holds for the font family
							// setters and UseSystemFocusVisuals further down.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.TodayForegroundProperty,
						}, p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCalendarTodayForeground", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.BlackoutForegroundProperty,
						}.ApplyThemeResourceUpdateValues("MaterialCalendarBlackoutForeground", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCalendarBlackoutForeground", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedForegroundProperty,
						}.ApplyThemeResourceUpdateValues("MaterialOnPrimaryBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnPrimaryBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Pressed and out-of-scope foregrounds, and the calendar item
							// foreground below, come from CalendarView keys rather than Material
							// keys.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.PressedForegroundProperty,
						}.ApplyThemeResourceUpdateValues("CalendarViewPressedForeground", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewPressedForeground", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.OutOfScopeForegroundProperty,
						}.ApplyThemeResourceUpdateValues("CalendarViewOutOfScopeForeground", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewOutOfScopeForeground", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemForegroundProperty,
						}.ApplyThemeResourceUpdateValues("CalendarViewCalendarItemForeground", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewCalendarItemForeground", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.OutOfScopeBackgroundProperty,
						}.ApplyThemeResourceUpdateValues("CalendarViewOutOfScopeBackground", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewOutOfScopeBackground", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemBackgroundProperty,
						}.ApplyThemeResourceUpdateValues("CalendarViewCalendarItemRevealBackground", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewCalendarItemRevealBackground", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Foreground uses the on-surface brush and Background the surface
							// brush, so text set on the control stays readable against its own
							// background and a selected day's primary fill stands out from it.
							Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
						}.ApplyThemeResourceUpdateValues("MaterialOnSurfaceBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSurfaceBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
						}.ApplyThemeResourceUpdateValues("MaterialSurfaceBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSurfaceBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
						}.ApplyThemeResourceUpdateValues("MaterialSurfaceBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSurfaceBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Day numbers, first-of-month labels, month/year items,
							// first-of-year/decade labels and the control's own FontFamily all
							// resolve the one MaterialRegularFontFamily key, so changing that
							// resource changes every text part of the calendar at once.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.DayItemFontFamilyProperty,
						}, p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_))),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The D suffix makes the boxed value a double, matching the property's
							// type; a plain 14 would box as an int.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.DayItemFontSizeProperty,
							Value = 14D
						}),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.FirstOfMonthLabelFontFamilyProperty,
						}, p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_))),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.FirstOfMonthLabelFontSizeProperty,
							Value = 0D
						}),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.MonthYearItemFontFamilyProperty,
						}, p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Control.FontFamily covers text parts that the CalendarView-specific
							// font family properties do not name.
							Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
						}, p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_))),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Month/year items use the same 14 size as day items, so both views
							// draw text at one size.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.MonthYearItemFontSizeProperty,
							Value = 14D
						}),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.FirstOfYearDecadeLabelFontFamilyProperty,
						}, p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_))),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Thickness(0D) is a uniform thickness: 0 on the left, top, right and
							// bottom of each calendar item's border.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemBorderThicknessProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(0D)
						}),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(0D)
						}),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The control aligns left and vertically centred within the space its
							// parent gives it, while its content (next two setters) stretches to
							// fill the control's own area.
							Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left
						}),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
						}),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
						}),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
						}),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The CalendarView itself is skipped in tab order; this setter says
							// nothing about whether its inner parts can take focus.
							Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty,
							Value = false
						}),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Whether system focus visuals are used is read from the
							// UseSystemFocusVisuals resource key, not set as a literal here.
							Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
						}, p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("UseSystemFocusVisuals", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
						}.ApplyThemeResourceUpdateValues("ControlCornerRadius", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlCornerRadius", typeof(object), __ParseContext_))),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// A uniform radius of 20 applies to all four corners of each day item,
							// and calendar items below get 40, twice that.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.DayItemCornerRadiusProperty,
							Value = new global::Microsoft.UI.Xaml.CornerRadius(20D)
						}),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemCornerRadiusProperty,
							Value = new global::Microsoft.UI.Xaml.CornerRadius(40D)
						}),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// A selected day is filled with MaterialPrimaryBrush, the same brush
							// as the selected border states above, so fill and border match.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedBackgroundProperty,
						}.ApplyThemeResourceUpdateValues("MaterialPrimaryBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply( new global::Microsoft.UI.Xaml.Setter
						{
							// Today, when selected, uses the same primary fill as any other
							// selected day, so selection takes over from the today styling.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.TodaySelectedBackgroundProperty,
						}.ApplyThemeResourceUpdateValues("MaterialPrimaryBrush", __ParseContext_, true, false), p0 => p0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_))),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Today's background is a fixed transparent brush made here, not a
							// keyed resource, so an unselected today shows no fill and differs
							// from other days only through TodayForeground. A new brush is created
							// on each Get_21 call.
							Property = global::Microsoft.UI.Xaml.Controls.CalendarView.TodayBackgroundProperty,
							Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent)
						}),
												__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The template is made by MarkupHelper.CreateControlTemplate from
							// __ResourceOwner and a FrameworkTemplateBuilder wrapping
							// Build_ResDicΞ20_StyΞ40_Set_ValΞ0_ConTem, and the template object is
							// itself passed through __PreserveProperties before being stored as
							// the setter's value.
							Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
							Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ20_StyΞ40_Set_ValΞ0_ConTem)))
						}),
					}
				};
				// The Style goes through __PreserveProperties like each setter before it is
				// returned as object, so a caller must cast it back to Style.
				return   __PreserveProperties(result);
			}
		}
	}
}
