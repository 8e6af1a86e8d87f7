/*
 * Builds four Style objects for ListView and ListViewItem as resource values, each method taking
 * the resource owner and returning the finished style as object. Get_95 assembles a complete
 * ListViewItem style from literal setters and setters whose values are resolved by resource key,
 * plus a control template. Get_96 gives ListView an item container style looked up under
 * "MaterialListViewItemStyle". Get_97 and Get_98 are empty styles that only set BasedOn to
 * "MaterialListViewItemStyle" and "MaterialListViewStyle". Every setter and style passes through
 * GlobalStaticResources.__PreserveProperties before it is added or returned.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using Uno;
using Uno.Foundation.Logging;
using Uno.UI.Xaml;
using Uno.UI.Helpers.Xaml;
using Windows.UI.Text;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Text;
using Microsoft.UI.Xaml.Interop;
using Windows.Graphics.Display;



namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Builds the full ListViewItem style; __ResourceOwner_1 is used only when the control
			/// template is created near the end, so every other setter is independent of the
			/// caller.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_95(object __ResourceOwner_1)
			{
				// No BasedOn is set, so this style carries every value itself and does not inherit
				// from another style.
				var buildResult = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ListViewItem),
				};
				// Keyed setters follow one pattern: the property is set first,
				// ApplyThemeResourceUpdateValues ties the setter to the key, and the XamlApply
				// callback then assigns the value that ResolveResourceStatic returns now. The key
				// string appears in both calls, so renaming a resource means changing both
				// occurrences together.
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
				}.ApplyThemeResourceUpdateValues("TitleMediumFontFamily", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p7__0 =>
				{
					// Resolution asks for typeof(object), so no target type is requested here and
					// the resolved value is stored as it comes.
					__p7__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleMediumFontFamily", typeof(object), __ParseContext_);
				})));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				}.ApplyThemeResourceUpdateValues("ControlContentThemeFontSize", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p8__0 =>
				{
					__p8__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlContentThemeFontSize", typeof(object), __ParseContext_);
				})));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}.ApplyThemeResourceUpdateValues("ListViewItemBackground", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p9__0 =>
				{
					__p9__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemBackground", typeof(object), __ParseContext_);
				})));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}.ApplyThemeResourceUpdateValues("ListViewItemForeground", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p10__0 =>
				{
					__p10__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemForeground", typeof(object), __ParseContext_);
				})));
				// Setters from here to AllowDrop hold fixed values and have no key, so they are
				// not tied to any resource.
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.TabNavigationProperty,
					Value = global::Microsoft.UI.Xaml.Input.KeyboardNavigationMode.Local,
				}));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.UIElement.IsHoldingEnabledProperty,
					Value = true,
				}));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch,
				}));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
				}));
				// Minimum width and height come from keys, so item size limits follow the resource
				// values, not numbers in this method.
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty,
				}.ApplyThemeResourceUpdateValues("ListViewItemMinWidth", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p11__0 =>
				{
					__p11__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemMinWidth", typeof(object), __ParseContext_);
				})));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
				}.ApplyThemeResourceUpdateValues("ListViewItemMinHeight", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p12__0 =>
				{
					__p12__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemMinHeight", typeof(object), __ParseContext_);
				})));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					// AllowDrop false means items styled this way do not accept dropped data
					// unless a control overrides the setter.
					Property = global::Microsoft.UI.Xaml.UIElement.AllowDropProperty,
					Value = false,
				}));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true,
				}));
				// Thickness(0d) sets all four sides to zero, so the focus visual hugs the item
				// edge and the content has no inner padding from this style.
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(0d),
				}));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(0d),
				}));
				// The focus visual uses two brushes from keys with fixed widths: the primary ring
				// is 2 on each side and the secondary ring is 1 on each side.
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryBrushProperty,
				}.ApplyThemeResourceUpdateValues("ListViewItemFocusVisualPrimaryBrush", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p13__0 =>
				{
					__p13__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemFocusVisualPrimaryBrush", typeof(object), __ParseContext_);
				})));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryThicknessProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(2d),
				}));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryBrushProperty,
				}.ApplyThemeResourceUpdateValues("ListViewItemFocusVisualSecondaryBrush", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p14__0 =>
				{
					__p14__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ListViewItemFocusVisualSecondaryBrush", typeof(object), __ParseContext_);
				})));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryThicknessProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(1d),
				}));
				// The template setter is built as a local rather than in an object initializer
				// because its value is a ControlTemplate created from the resource owner and a
				// builder method.
				var setter = new global::Microsoft.UI.Xaml.Setter();
				setter.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// The builder is passed as a delegate and is not called here, so no template
				// content is built while the style itself is being created.
				setter.Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ94_StyΞ18_Set_ValΞ0_ConTem));
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(setter));
				// Setters are added in a fixed order; when two setters targeted the same property,
				// their order would decide the effective value, so keep that in mind before adding
				// one.
				return GlobalStaticResources.__PreserveProperties(buildResult);
			}

			/// <summary>
			/// Builds a ListView style whose only job is to point item containers at the style
			/// stored under "MaterialListViewItemStyle".
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_96(object __ResourceOwner_1)
			{
				var buildResult = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ListView),
				};
				buildResult.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					// Unlike the keyed setters in Get_95, there is no
					// ApplyThemeResourceUpdateValues call here, only the one resolution inside
					// XamlApply.
					Property = global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemContainerStyleProperty,
				}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p1__0 =>
				{
					// The key names the same ListViewItem style that Get_97 inherits from, so both
					// depend on that resource being present in the lookup context.
					__p1__0.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialListViewItemStyle", typeof(object), __ParseContext_);
				})));
				return GlobalStaticResources.__PreserveProperties(buildResult);
			}

			/// <summary>
			/// Builds a ListViewItem style with no setters of its own; all values come through
			/// BasedOn.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_97(object __ResourceOwner_1)
			{
				var buildResult = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ListViewItem),
				};
				// BasedOn is assigned inside the XamlApply callback, which runs before the style
				// is handed to __PreserveProperties and returned.
				return GlobalStaticResources.__PreserveProperties(buildResult.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p2__0 =>
				{
					// The explicit cast to Style throws if the resource found under the key is
					// some other type; a null result passes through and leaves BasedOn null.
					__p2__0.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialListViewItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			/// <summary>
			/// Same shape as Get_97, for ListView: an empty style that inherits everything from the
			/// style stored under "MaterialListViewStyle".
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_98(object __ResourceOwner_1)
			{
				var buildResult = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ListView),
				};
				return GlobalStaticResources.__PreserveProperties(buildResult.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__p3__0 =>
				{
					// As in Get_97, a resource of a type other than Style makes the cast throw,
					// and a null result leaves BasedOn unset.
					__p3__0.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialListViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
		}
	}
}
