/*
 * Builds five Style objects for flyout and menu controls, each returned as an object by one of the
 * Get_94 to Get_98 members of the nested resource dictionary singleton. Every member follows the
 * same path: a local function creates a Style, sets its TargetType, appends setters in order, and
 * returns the style. Each setter and each finished style passes through __PreserveProperties.
 * Literal values such as alignments, sizes, thicknesses and corner radii are assigned directly,
 * while brushes and theme sizes are looked up by key through ResourceResolverSingleton, using the
 * shared __ParseContext_ field. Template setters pass __ResourceOwner_1 and a named builder method
 * to MarkupHelper.CreateControlTemplate, so each template is created against the same owner as the
 * style.
 */
namespace PririDor.WinUI
{
	using System;
    using Uno;
    using Uno.UI;
    using Uno.UI.Xaml;
    using Uno.UI.DataBinding;
    using Uno.UI.Converters;
    using Uno.Disposables;
    using Uno.Extensions;
    using Uno.UI.Media;
    using Windows.UI;
    using Windows.UI.Text;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Automation;
    using Microsoft.UI.Xaml.Automation.Peers;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Controls.Primitives;
    using Microsoft.UI.Xaml.Data;
    using Microsoft.UI.Xaml.Documents;
    using Microsoft.UI.Xaml.Input;
    using Microsoft.UI.Xaml.Media;
    using Microsoft.UI.Xaml.Media.Animation;
    using Microsoft.UI.Xaml.Shapes;
    using Microsoft.UI.Xaml.Markup;
    using System.Diagnostics.CodeAnalysis;

	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Produces a FlyoutPresenter style that takes away the presenter's own size limits and
			/// gives it a control template. The result is typed as object, so callers get a Style
			/// only by casting it. The style is built anew on each call to this member; nothing
			/// here caches it.
			/// </summary>
			[UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_94(object __ResourceOwner_1)
			{
				// The local function keeps construction in one expression scope; the outer method
				// only calls it once and returns what it builds.
				global::Microsoft.UI.Xaml.Style CreateStyle_ResDicΞ94_Sty_1()
				{
					var e = new global::Microsoft.UI.Xaml.Style();
					// Setting TargetType first ties the following setters to FlyoutPresenter, so
					// every dependency property below must exist on that type or one of its bases.
					e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.FlyoutPresenter);
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// Stretch on both the element and, further down, its content alignment
							// lets the presenter and its content fill the whole area the flyout
							// gives them rather than sizing to content.
							Property = FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// MinWidth and MinHeight of 0 together with infinite MaxWidth and
							// MaxHeight mean the presenter itself imposes no size bounds, so its
							// size comes from its container and content alone.
							Property = FrameworkElement.MinWidthProperty, Value = 0d
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = FrameworkElement.MinHeightProperty, Value = 0d
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = FrameworkElement.MaxWidthProperty, Value = double.PositiveInfinity
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = FrameworkElement.MaxHeightProperty, Value = double.PositiveInfinity
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// The template is created through MarkupHelper with __ResourceOwner_1
							// and the builder Build_ResDicΞ93_StyΞ8_Set_ValΞ0_ConTem; the template
							// object is itself wrapped in __PreserveProperties before it becomes
							// the setter's value.
							Property = Control.TemplateProperty, Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ93_StyΞ8_Set_ValΞ0_ConTem))
						}
					));
					return __PreserveProperties(e);
				}
				return CreateStyle_ResDicΞ94_Sty_1()
				;
			}



			/// <summary>
			/// Produces a second FlyoutPresenter style that themes the presenter with resource
			/// brushes, a resource-based minimum width, no horizontal scrolling, margins and
			/// rounded corners, and sets no template.
			/// </summary>
			[UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_95(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style CreateStyle_ResDicΞ95_Sty_1()
				{
					var e = new global::Microsoft.UI.Xaml.Style();
					e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.FlyoutPresenter);
					// Setters whose values come from resources are built in two steps: the Setter
					// is created with only its Property, then the XamlApply callback assigns Value
					// from a keyed lookup. Here the foreground comes from MaterialOnSurfaceBrush
					// and, below, the background from MaterialSurfaceBrush.
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = Control.ForegroundProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSurfaceBrush", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = Control.BackgroundProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSurfaceBrush", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								// MinWidth is taken from the FlyoutPresenterMinWidth resource
								// instead of a literal, so changing that one key alters the
								// minimum width of every style in this file that reads it.
								Property = FrameworkElement.MinWidthProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FlyoutPresenterMinWidth", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// Disabling both horizontal scroll mode and the horizontal scroll bar
							// keeps content from scrolling sideways inside the presenter's
							// ScrollViewer, so content is limited to the width it is given.
							Property = ScrollViewer.HorizontalScrollModeProperty, Value = global::Microsoft.UI.Xaml.Controls.ScrollMode.Disabled
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = ScrollViewer.HorizontalScrollBarVisibilityProperty, Value = global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Disabled
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = FrameworkElement.MarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(16d)
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// A CornerRadius of 4 rounds all four corners equally.
							Property = Control.CornerRadiusProperty, Value = new global::Microsoft.UI.Xaml.CornerRadius(4d)
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = FrameworkElement.MarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(16d, 0d)
						}
					));
					// The finished style is wrapped once more, just as each of its setters was,
					// before it is handed back.
					return __PreserveProperties(e);
				}
				return CreateStyle_ResDicΞ95_Sty_1()
				;
			}



			/// <summary>
			/// Produces a MenuFlyoutPresenter style with the same brush and minimum-width lookups
			/// used for FlyoutPresenter, a corner radius of 4 and a zero margin; no template is
			/// set.
			/// </summary>
			[UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_96(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style CreateStyle_ResDicΞ96_Sty_1()
				{
					var e = new global::Microsoft.UI.Xaml.Style();
					// Because this style targets MenuFlyoutPresenter rather than FlyoutPresenter,
					// it applies to menu flyouts, and the scroll settings of the previous style
					// are not part of it.
					e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutPresenter);
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = Control.ForegroundProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSurfaceBrush", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = Control.BackgroundProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSurfaceBrush", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = FrameworkElement.MinWidthProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FlyoutPresenterMinWidth", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = Control.CornerRadiusProperty, Value = new global::Microsoft.UI.Xaml.CornerRadius(4d)
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// A margin of zero on every side places the menu presenter with no
							// extra space around it, unlike the 16-unit margin in the
							// FlyoutPresenter style above.
							Property = FrameworkElement.MarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0d, 0d)
						}
					));
					return __PreserveProperties(e);
				}
				return CreateStyle_ResDicΞ96_Sty_1()
				;
			}



			/// <summary>
			/// Produces a MenuFlyoutItem style with resource brushes, a height taken from a
			/// resource, zero padding and a control template.
			/// </summary>
			[UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_97(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style CreateStyle_ResDicΞ97_Sty_1()
				{
					var e = new global::Microsoft.UI.Xaml.Style();
					// Only MenuFlyoutItem is targeted here; the toggle variant receives its own
					// style in the next member.
					e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem);
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = Control.ForegroundProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSurfaceBrush", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = Control.BackgroundProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSurfaceBrush", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								// Height comes from the FlyoutMenuItemHeight resource, so every
								// item styled this way has the same height no matter what content
								// it holds.
								Property = FrameworkElement.HeightProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FlyoutMenuItemHeight", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// Zero padding leaves all inner spacing to the template built below.
							Property = Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0d)
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// This template comes from Build_ResDicΞ96_StyΞ4_Set_ValΞ0_ConTem and
							// is created with the same resource owner as the style.
							Property = Control.TemplateProperty, Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ96_StyΞ4_Set_ValΞ0_ConTem))
						}
					));
					return __PreserveProperties(e);
				}
				return CreateStyle_ResDicΞ97_Sty_1()
				;
			}



			/// <summary>
			/// Produces a ToggleMenuFlyoutItem style whose setters match the MenuFlyoutItem style
			/// above, setter for setter, except that its template comes from a different builder.
			/// </summary>
			[UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_98(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style CreateStyle_ResDicΞ98_Sty_1()
				{
					var e = new global::Microsoft.UI.Xaml.Style();
					// A separate style is needed because a Style with this TargetType applies to
					// ToggleMenuFlyoutItem, so the MenuFlyoutItem style above does not cover it.
					e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem);
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = Control.ForegroundProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSurfaceBrush", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = Control.BackgroundProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSurfaceBrush", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply
						(
							new global::Microsoft.UI.Xaml.Setter
							{
								Property = FrameworkElement.HeightProperty
							},
							__p1 => __p1.Value =
							Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FlyoutMenuItemHeight", typeof (global::System.Object), __ParseContext_)
						)
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							Property = Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0d)
						}
					));
					e.Setters.Add(__PreserveProperties
					(
						new global::Microsoft.UI.Xaml.Setter
						{
							// The template comes from Build_ResDicΞ97_StyΞ4_Set_ValΞ0_ConTem;
							// changing the look of toggle items means changing that builder, not
							// the one used for plain items.
							Property = Control.TemplateProperty, Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ97_StyΞ4_Set_ValΞ0_ConTem))
						}
					));
					return __PreserveProperties(e);
				}
				// As in the other members, the style is created only when this member is called
				// and is returned as an object.
				return CreateStyle_ResDicΞ98_Sty_1()
				;
			}

		}
	}
}
