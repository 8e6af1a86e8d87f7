/*
 * Builds the style and brush objects that a resource dictionary provider hands out, with one
 * getter per resource that creates a fresh object on each call and returns it through
 * __PreserveProperties. Get_110 assembles a full ListViewItem style with fonts, theme colors,
 * sizing, focus visuals and a control template. Get_111 points a ListView's ItemContainerStyle at
 * the key "MaterialListViewItemStyle". Get_112 and Get_113 derive two ListView styles from
 * "BaseMaterialListViewStyle" that differ only in selection and click behaviour, and Get_163 to
 * Get_167 each build a SolidColorBrush from "MaterialPrimaryColor" plus an opacity key. Every
 * resource lookup goes through ResourceResolverSingleton.Instance with the shared __ParseContext_
 * field, and warning 108, a member hiding an inherited one, is silenced until the restore at the
 * end.
 */
#pragma warning disable 108

namespace PririDor.WinUI {
	public sealed partial class GlobalStaticResources {
			internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
	{
		/// <summary>
		/// Get_110 returns a Style targeting ListViewItem whose setters come in three kinds:
		/// literal values, keys resolved through ResolveResourceStatic alone, and keys that are
		/// also passed to ApplyThemeResourceUpdateValues before being resolved. The owner argument
		/// is used only by the template setter at the end, and this is the only getter here that
		/// reads it.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_110(global::System.Object __ResourceOwner_1)
		{
			// TargetType is ListViewItem, so every Control, UIElement and FrameworkElement
			// property set below applies to each item container that uses this style.
			Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style(){TargetType=typeof(global::Microsoft.UI.Xaml.Controls.ListViewItem)};
			// FontFamily reads "MaterialRegularFontFamily" through ResolveResourceStatic only,
			// with no ApplyThemeResourceUpdateValues wrapper, unlike the font-size, color, size
			// and focus-brush setters that follow.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_);
			})));

			// For each wrapped setter the key string appears twice, once for
			// ApplyThemeResourceUpdateValues and once in the lambda's ResolveResourceStatic call,
			// here "ControlContentThemeFontSize"; renaming a resource means changing both strings,
			// or the two calls will name different resources.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty
			}, "ControlContentThemeFontSize", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlContentThemeFontSize", typeof(object), __ParseContext_);
			})));

			// Background and Foreground follow the same double-key pattern with
			// "ListViewItemBackground" and "ListViewItemForeground".
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
			}, "ListViewItemBackground", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemBackground", typeof(object), __ParseContext_);
			})));

			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
			}, "ListViewItemForeground", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemForeground", typeof(object), __ParseContext_);
			})));

			// KeyboardNavigationMode.Local makes Tab order inside the item follow TabIndex values
			// local to the item's subtree rather than the page-wide order.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.TabNavigationProperty,
				Value = global::Microsoft.UI.Xaml.Input.KeyboardNavigationMode.Local
			}));

			// IsHoldingEnabled true lets the item raise Holding events for press-and-hold input.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.UIElement.IsHoldingEnabledProperty,
				Value = true
			}));

			// Thickness(12, 0, 12, 0) is left, top, right, bottom, so content is inset 12 units on
			// each side and not at all vertically; the padding adds 24 to the item's width and
			// nothing to its height.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(12, 0, 12, 0)
			}));

			// Content stretches across the full width inside that padding but is centered
			// vertically, which shows when MinHeight makes the item taller than its content.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
				Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
			}));

			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
				Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
			}));

			// MinWidth and MinHeight use the same double-key pattern with "ListViewItemMinWidth"
			// and "ListViewItemMinHeight", so an item does not measure smaller than these values
			// even with empty content.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty
			}, "ListViewItemMinWidth", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemMinWidth", typeof(object), __ParseContext_);
			})));

			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty
			}, "ListViewItemMinHeight", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemMinHeight", typeof(object), __ParseContext_);
			})));

			// AllowDrop false keeps the item itself from acting as a drop target.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.UIElement.AllowDropProperty,
				Value = false
			}));

			// UseSystemFocusVisuals true turns on the system focus rectangle, and the FocusVisual
			// setters that follow describe that rectangle's margin, brushes and thicknesses.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
				Value = true
			}));

			// An empty Thickness is zero on every side, so the focus rectangle sits exactly on the
			// item's bounds with no inset or outset.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness()
			}));

			// The focus visual is drawn as two rings: a primary one in
			// "ListViewItemFocusVisualPrimaryBrush" and a secondary one in
			// "ListViewItemFocusVisualSecondaryBrush".
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryBrushProperty
			}, "ListViewItemFocusVisualPrimaryBrush", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemFocusVisualPrimaryBrush", typeof(object), __ParseContext_);
			})));

			// Thickness(2) applies 2 to all four sides of the primary ring, and the secondary ring
			// below uses Thickness(1), 1 on every side.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryThicknessProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(2)
			}));

			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryBrushProperty
			}, "ListViewItemFocusVisualSecondaryBrush", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemFocusVisualSecondaryBrush", typeof(object), __ParseContext_);
			})));

			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryThicknessProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(1)
			}));

			// The template is created by MarkupHelper.CreateControlTemplate from the owner and the
			// builder Build_ResDicΞ109_StyΞ18_Set_ValΞ0_ConTem, which is passed as a method group
			// and not invoked here.
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,

							Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ109_StyΞ18_Set_ValΞ0_ConTem))
			}));


			// The finished style passes through __PreserveProperties before it is returned as
			// object, as with each setter added above.
			return __PreserveProperties(e);
		}

		/// <summary>
		/// Get_111 returns a ListView style whose single setter assigns ItemContainerStyle, so each
		/// item container of a list using it takes the resource keyed "MaterialListViewItemStyle".
		/// That key is resolved statically without an ApplyThemeResourceUpdateValues wrapper, and
		/// this style sets no BasedOn.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_111(global::System.Object __ResourceOwner_1)
		{
			Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style(){TargetType=typeof(global::Microsoft.UI.Xaml.Controls.ListView)};
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemContainerStyleProperty
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialListViewItemStyle", typeof(object), __ParseContext_);
			})));

			return __PreserveProperties(e);
		}

		/// <summary>
		/// Get_112 returns a ListView style for lists that act on taps without selecting.
		/// SelectionMode None means a tap never marks an item selected, and IsItemClickEnabled true
		/// makes the tap raise ItemClick instead; Get_113 flips both values.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_112(global::System.Object __ResourceOwner_1)
		{
			Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style(){TargetType=typeof(global::Microsoft.UI.Xaml.Controls.ListView)};
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.ListViewBase.SelectionModeProperty,
				Value = global::Microsoft.UI.Xaml.Controls.ListViewSelectionMode.None
			}));

			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.ListViewBase.IsItemClickEnabledProperty,
				Value = true
			}));
			return __PreserveProperties(e.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				// BasedOn is assigned after the local setters are added. The resolved value is
				// cast to Style, so a resource stored under "BaseMaterialListViewStyle" with
				// another type throws InvalidCastException here, while a null result leaves
				// BasedOn null.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BaseMaterialListViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));
		}

		/// <summary>
		/// Get_113 is the selecting variant: SelectionMode Single allows at most one selected item
		/// at a time, and IsItemClickEnabled false means taps select items rather than raise
		/// ItemClick. It resolves the same BasedOn key as Get_112, so a change to that base style
		/// reaches both.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_113(global::System.Object __ResourceOwner_1)
		{
			Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style(){TargetType=typeof(global::Microsoft.UI.Xaml.Controls.ListView)};
			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.ListViewBase.SelectionModeProperty,
				Value = global::Microsoft.UI.Xaml.Controls.ListViewSelectionMode.Single
			}));

			e.Setters.Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.ListViewBase.IsItemClickEnabledProperty,
				Value = false
			}));
			return __PreserveProperties(e.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BaseMaterialListViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));
		}

		/// <summary>
		/// Get_163 builds a new SolidColorBrush whose Color comes from "MaterialPrimaryColor" and
		/// whose Opacity comes from "MaterialMUXNavigationViewItemBackgroundPointerOverOpacity".
		/// Get_165 and Get_167 repeat exactly this key pair, and Get_164 and Get_166 differ only in
		/// using the pressed-opacity key.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_163(global::System.Object __ResourceOwner_1)
		{
			return __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush().mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				// Only the color lookup passes isThemeResourceExtension true, while the opacity
				// lookup passes false. Brush opacity scales the color's alpha, so an opacity
				// resource of 0.12 over an opaque primary color gives a brush about 12 percent
				// opaque.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false, __ParseContext_);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialMUXNavigationViewItemBackgroundPointerOverOpacity", isThemeResourceExtension: false, isHotReloadSupported: false, __ParseContext_);
			}));
		}

		/// <summary>
		/// Get_164 is the pressed counterpart of Get_163: it uses the same color key, with opacity
		/// from "MaterialMUXNavigationViewItemBackgroundPressedOpacity".
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_164(global::System.Object __ResourceOwner_1)
		{
			return __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush().mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false, __ParseContext_);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialMUXNavigationViewItemBackgroundPressedOpacity", isThemeResourceExtension: false, isHotReloadSupported: false, __ParseContext_);
			}));
		}

		/// <summary>
		/// Get_165 resolves the same key pair as Get_163 but builds its own brush, so editing one
		/// of these identical getters does not change the others.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_165(global::System.Object __ResourceOwner_1)
		{
			return __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush().mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false, __ParseContext_);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialMUXNavigationViewItemBackgroundPointerOverOpacity", isThemeResourceExtension: false, isHotReloadSupported: false, __ParseContext_);
			}));
		}

		/// <summary>
		/// Get_166 repeats Get_164's pressed-opacity pair unchanged.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_166(global::System.Object __ResourceOwner_1)
		{
			return __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush().mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false, __ParseContext_);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialMUXNavigationViewItemBackgroundPressedOpacity", isThemeResourceExtension: false, isHotReloadSupported: false, __ParseContext_);
			}));
		}

		/// <summary>
		/// Get_167 repeats Get_163's pointer-over pair, making it the third getter with this
		/// combination.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_167(global::System.Object __ResourceOwner_1)
		{
			return __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush().mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
			{
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false, __ParseContext_);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialMUXNavigationViewItemBackgroundPointerOverOpacity", isThemeResourceExtension: false, isHotReloadSupported: false, __ParseContext_);
			}));
		}
	}
}
} // global::PririDor.WinUI
#pragma warning restore 108
