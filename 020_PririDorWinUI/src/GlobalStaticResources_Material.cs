/*
 * Builds a Material-styled Style for CalendarView from a resource dictionary and returns it as an
 * object. Get_17 creates the Style, sets its TargetType, then adds one Setter per property, and
 * each property is set once. A setter gets its value in one of two ways. Most resolve a resource
 * key through the Uno resource resolver with this dictionary's __ParseContext_, and the key is
 * also handed to ApplyThemeResourceUpdateValues. The rest hold literal numbers, thicknesses,
 * alignments or a brush. The last setter supplies the control template, built from a builder
 * method and tied to __ResourceOwner.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media.Media3D;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Resources;
using Windows.UI;

using Uno;
using Uno.UI;
using Uno.UI.Xaml;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Controls;
using Uno.UI.Media;
namespace PririDor.WinUI
{
	partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// These two attributes silence the trimming analyzer warnings IL2026 and IL2111 for
			/// this method only; they do not change what the method does at run time.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_17(object __ResourceOwner)
			{
				// A new Style and new Setter objects are built on every call, so two calls never
				// return the same instance. Only the resolver singleton and __ParseContext_ are
				// shared between calls.
				Style e = new Style();
				// TargetType must be CalendarView because most setters below use
				// CalendarView-specific dependency properties. A Style with a different target
				// type could not carry them.
				e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CalendarView);
				// Each resource-backed setter follows the same pattern. The Setter is created with
				// only its Property. ApplyThemeResourceUpdateValues records the resource key
				// together with the parse context. The XamlApply helper then runs the handler
				// lambda on the setter, and that lambda fills Value. Changing a key means editing
				// both places, the ApplyThemeResourceUpdateValues argument and the
				// ResolveResourceStatic string, or the two will disagree.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								// The keyboard focus border uses PrimaryFocusedBrush, a different
								// key from the PrimaryBrush used by the selected and pressed
								// borders below.
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.FocusBorderBrushProperty
							}
							.ApplyThemeResourceUpdateValues("PrimaryFocusedBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							// __p1 is the Setter passed back by the XamlApply helper. Passing
							// typeof(object) as the target type means the found resource is
							// assigned as is, with no conversion to Brush at lookup time.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryFocusedBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Hovering over a selected day keeps the PrimaryBrush border, so a selected day
				// looks the same under the pointer.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedHoverBorderBrushProperty
							}
							.ApplyThemeResourceUpdateValues("PrimaryBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							// The same lookup runs separately for every setter that names
							// PrimaryBrush. Changing that one resource therefore recolours every
							// selected, pressed and selected-background state together.
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Pressing a selected day also keeps the PrimaryBrush border.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedPressedBorderBrushProperty
							}
							.ApplyThemeResourceUpdateValues("PrimaryBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// The resting border of a selected day is PrimaryBrush. It matches the
				// SelectedBackground fill set further down, so the border and fill read as one
				// shape.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedBorderBrushProperty
							}
							.ApplyThemeResourceUpdateValues("PrimaryBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// An unselected day under the pointer gets PrimaryHoverBrush. Selected days
				// instead keep PrimaryBrush through SelectedHoverBorderBrush above.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.HoverBorderBrushProperty
							}
							.ApplyThemeResourceUpdateValues("PrimaryHoverBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryHoverBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Pressing an unselected day gives it the same PrimaryBrush border as a selected
				// one.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.PressedBorderBrushProperty
							}
							.ApplyThemeResourceUpdateValues("PrimaryBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// The calendar item border brush comes from a CalendarView-prefixed key rather
				// than a Material colour key. It is paired with CalendarItemBorderThickness, which
				// is set to zero further down.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemBorderBrushProperty
							}
							.ApplyThemeResourceUpdateValues("CalendarViewCalendarItemRevealBorderBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewCalendarItemRevealBorderBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Unlike its neighbours, this setter has no ApplyThemeResourceUpdateValues call.
				// Its value therefore comes only from the single lookup made when the handler
				// runs.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.TodayForegroundProperty
							}
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCalendarViewTodayForeground", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Blackout dates follow the same one-lookup pattern as the today foreground. Only
				// the handler resolves MaterialCalendarViewBlackoutForeground.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.BlackoutForegroundProperty
							}
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCalendarViewBlackoutForeground", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// OnPrimaryBrush is the text colour for a selected day. It is drawn over the
				// PrimaryBrush SelectedBackground, so these two keys must stay a matching pair for
				// the text to remain readable.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedForegroundProperty
							}
							.ApplyThemeResourceUpdateValues("OnPrimaryBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnPrimaryBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// The remaining foreground and background brushes for pressed, out-of-scope and
				// ordinary items resolve CalendarView-prefixed keys. They reach the same resolver
				// as the Material keys.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.PressedForegroundProperty
							}
							.ApplyThemeResourceUpdateValues("CalendarViewPressedForeground", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewPressedForeground", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Out-of-scope items are those outside the current view's range, such as days from
				// neighbouring months. They get their own foreground key.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.OutOfScopeForegroundProperty
							}
							.ApplyThemeResourceUpdateValues("CalendarViewOutOfScopeForeground", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewOutOfScopeForeground", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// This brush colours ordinary calendar items. It is separate from the
				// control-level Foreground set below, which comes from OnSurfaceBrush.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemForegroundProperty
							}
							.ApplyThemeResourceUpdateValues("CalendarViewCalendarItemForeground", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewCalendarItemForeground", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Out-of-scope items also get their own background key, so they can be set apart
				// from in-scope items by fill as well as by text colour.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.OutOfScopeBackgroundProperty
							}
							.ApplyThemeResourceUpdateValues("CalendarViewOutOfScopeBackground", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewOutOfScopeBackground", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// The item background key is separate from the control Background (SurfaceBrush).
				// Items and the surrounding surface can therefore differ.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemBackgroundProperty
							}
							.ApplyThemeResourceUpdateValues("CalendarViewCalendarItemRevealBackground", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarViewCalendarItemRevealBackground", typeof(object), __ParseContext_);
							}
							))
					)
				);
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								// The control-level Foreground and Background are the surface
								// pair, OnSurfaceBrush on SurfaceBrush, so a selected day's
								// PrimaryBrush fill stands out from the rest of the calendar.
								Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
							}
							.ApplyThemeResourceUpdateValues("OnSurfaceBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnSurfaceBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
							}
							.ApplyThemeResourceUpdateValues("SurfaceBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// BorderBrush resolves the same SurfaceBrush key as Background. Any border later
				// given a nonzero thickness is drawn in the surface colour.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty
							}
							.ApplyThemeResourceUpdateValues("SurfaceBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Day items, the first-of-month label, month and year items, the
				// first-of-year/decade label and the control's own FontFamily all resolve
				// BodyLargeFontFamily. One resource change moves every text element to another
				// font.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.DayItemFontFamilyProperty
							}
							.ApplyThemeResourceUpdateValues("BodyLargeFontFamily", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontFamily", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Literal setters such as this one skip the XamlApply helper entirely. Their Value
				// is fixed when the setter is constructed and never looked up.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								// The value is written as a double literal to match the double
								// type of the font-size properties.
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.DayItemFontSizeProperty
								, Value= 14d 
							}
							)
				);
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.FirstOfMonthLabelFontFamilyProperty
							}
							.ApplyThemeResourceUpdateValues("BodyLargeFontFamily", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontFamily", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// The first-of-month label gets a size of 0 while its font family is still set
				// above. The label text is therefore laid out at zero size.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.FirstOfMonthLabelFontSizeProperty
								, Value= 0d 
							}
							)
				);
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.MonthYearItemFontFamilyProperty
							}
							.ApplyThemeResourceUpdateValues("BodyLargeFontFamily", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontFamily", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// FontFamily here is the Control-level property, separate from the
				// CalendarView-specific font families around it.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
							}
							.ApplyThemeResourceUpdateValues("BodyLargeFontFamily", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontFamily", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Month/year items use 14, the same size as day items, so all three calendar views
				// share one text size.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.MonthYearItemFontSizeProperty
								, Value= 14d 
							}
							)
				);
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.FirstOfYearDecadeLabelFontFamilyProperty
							}
							.ApplyThemeResourceUpdateValues("BodyLargeFontFamily", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontFamily", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Thickness(0d) sets all four sides to 0. Neither the calendar items nor the
				// control draws a border unless a local value overrides these setters. Local
				// values take precedence over style setters.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemBorderThicknessProperty
								, Value = new global::Microsoft.UI.Xaml.Thickness(0d)
							}
							)
				);
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty
								, Value = new global::Microsoft.UI.Xaml.Thickness(0d)
							}
							)
				);
				// With Left alignment the calendar does not stretch horizontally when its
				// container leaves it free to size itself. It sits at the left edge of the space
				// it is given and is centred vertically.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty
								, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left
							}
							)
				);
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty
								, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
							}
							)
				);
				// The template content, by contrast, stretches to fill whatever size the control
				// ends up with.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty
								, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
							}
							)
				);
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty
								, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
							}
							)
				);
				// With IsTabStop false, the CalendarView control itself is skipped in tab order.
				// This setter says nothing about elements inside its template.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty
								, Value= false 
							}
							)
				);
				// UseSystemFocusVisuals is resolved once from a resource key, with no theme update
				// call. Because the lookup type is object, the resource must already hold a value
				// of the property's boolean type.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty
							}
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("UseSystemFocusVisuals", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// The control's outer corner radius comes from the shared ControlCornerRadius
				// resource. The day and calendar item radii below are literals instead.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
							}
							.ApplyThemeResourceUpdateValues("ControlCornerRadius", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlCornerRadius", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// CornerRadius(20d) gives all four corners of a day item a radius of 20. Changing
				// the day item size without this value changes how rounded the selection shape
				// looks.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.DayItemCornerRadiusProperty
								, Value = new global::Microsoft.UI.Xaml.CornerRadius(20d)
							}
							)
				);
				// Calendar items get a uniform radius of 40, twice the day item radius.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.CalendarItemCornerRadiusProperty
								, Value = new global::Microsoft.UI.Xaml.CornerRadius(40d)
							}
							)
				);
				// SelectedBackground and TodaySelectedBackground both resolve PrimaryBrush. A
				// selected day is filled the same way whether or not it is today.
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.SelectedBackgroundProperty
							}
							.ApplyThemeResourceUpdateValues("PrimaryBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				e.Setters.Add(
					__PreserveProperties(
						mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.
						mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.TodaySelectedBackgroundProperty
							}
							.ApplyThemeResourceUpdateValues("PrimaryBrush", __ParseContext_, true, false)
							, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1=>
							{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryBrush", typeof(object), __ParseContext_);
							}
							))
					)
				);
				// Today's date gets a new Transparent SolidColorBrush as its unselected
				// background. It has no fill of its own and is set apart only by TodayForeground,
				// until it is selected and TodaySelectedBackground takes over.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.CalendarView.TodayBackgroundProperty
								, Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent)
							}
							)
				);
				// The template is the last setter. The Style is complete before it is returned,
				// and no setter here depends on another's value.
				e.Setters.Add(
					__PreserveProperties(
							new global::Microsoft.UI.Xaml.Setter
							{
								// The builder method is passed to FrameworkTemplateBuilder as a
								// delegate rather than called here. The template's elements are
								// therefore produced from it when a CalendarView applies the
								// template, not when this Style is built. __ResourceOwner is
								// handed to CreateControlTemplate along with the builder.
								Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty
								, Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner,
									new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ16_StyΞ40_Set_ValΞ0_ConTem)))
							}
							)
				);
				// The caller receives the Style typed as object, as the method signature requires.
				// It is not cast back to Style here.
				return __PreserveProperties(e);
			}
		}
	}
}
