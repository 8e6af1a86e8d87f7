#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
#pragma warning disable 162 // Unreachable code
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Get_153 builds a PipsPager style that replaces the selected and normal pip button
			/// styles on top of BaseMaterialPipsPagerStyle. The attributes suppress trimming
			/// analyzer warnings IL2026 and IL2111 for this method only.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_153(
				object __ResourceOwner_1
			)
			{
				var __style153_graph_0_Microsoft_UI_Xaml_Controls_PipsPager = new global::Microsoft.UI.Xaml.Style();
				__style153_graph_0_Microsoft_UI_Xaml_Controls_PipsPager.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PipsPager);
				// The initializer sets only Property. Value is assigned by the lambda passed
				// beside it, from a lookup by key cast to object, so there is no type check here.
				// A resource of the wrong type only shows up when the style reaches a PipsPager.
				__style153_graph_0_Microsoft_UI_Xaml_Controls_PipsPager.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.PipsPager.SelectedPipStyleProperty,
					},
					__setter153_1 => 
						__setter153_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerSelectedPipButtonStyle", typeof(global::System.Object), __ParseContext_)
				)));
				__style153_graph_0_Microsoft_UI_Xaml_Controls_PipsPager.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Setter()
					{
						// Uses the same shape as the setter above. Keep the two keys distinct, or
						// both pip states will look the same.
						Property = global::Microsoft.UI.Xaml.Controls.PipsPager.NormalPipStyleProperty,
					},
					__setter154_1 => 
						__setter154_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerNormalPipButtonStyle", typeof(global::System.Object), __ParseContext_)
				)));

				// BasedOn is attached after both setters. Setters declared on this style take
				// precedence over setters for the same property in the parent, so these two pip
				// styles win over whatever BaseMaterialPipsPagerStyle sets. The cast to Style
				// throws InvalidCastException if the key resolves to some other type.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					__style153_graph_0_Microsoft_UI_Xaml_Controls_PipsPager,
					__style153_1 =>
						__style153_1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BaseMaterialPipsPagerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)
				));
			}
			/// <summary>
			/// Get_154 returns a PipsPager style with no setters of its own. Every value comes from
			/// MaterialPipsPagerStyle through BasedOn.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_154(
				object __ResourceOwner_1
			)
			{
				var __style154_graph_0_Microsoft_UI_Xaml_Controls_PipsPager = new global::Microsoft.UI.Xaml.Style();
				__style154_graph_0_Microsoft_UI_Xaml_Controls_PipsPager.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PipsPager);

				// A BasedOn parent must target PipsPager or one of its base types. If
				// MaterialPipsPagerStyle targets an unrelated control, applying this style fails.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					__style154_graph_0_Microsoft_UI_Xaml_Controls_PipsPager,
					__style154_1 =>
						__style154_1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPipsPagerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)
				));
			}
			/// <summary>
			/// Get_155 builds a ProgressBar style with no BasedOn. Its five setters are therefore
			/// the whole style, and any property not listed keeps the control's own default.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_155(
				object __ResourceOwner_1
			)
			{
				var __style155_graph_0 = new global::Microsoft.UI.Xaml.Style();
				__style155_graph_0.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar);
				// The key ProgressBarForeground appears twice: once for
				// ApplyThemeResourceUpdateValues and once in the Value lookup. Renaming one
				// without the other leaves the two calls naming different resources.
				__style155_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
							Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
						}, "ProgressBarForeground", __ParseContext_, true, false),
					__setter155_1 => 
						__setter155_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ProgressBarForeground", typeof(global::System.Object), __ParseContext_)
				)));
				// Background follows the same two-key rule as Foreground, here with
				// ProgressBarBackground.
				__style155_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
							Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
						}, "ProgressBarBackground", __ParseContext_, true, false),
					__setter156_1 => 
						__setter156_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ProgressBarBackground", typeof(global::System.Object), __ParseContext_)
				)));
				// Maximum is the only setter here with a fixed value, so it needs no lookup and no
				// lambda.
				__style155_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(
					new global::Microsoft.UI.Xaml.Setter()
					{
						// The literal must be a double because RangeBase.Maximum is a double
						// property. An int 100 would box as Int32 and not match the property type.
						// With Minimum at its RangeBase default of 0, a Value of 25 fills a
						// quarter of the bar.
						Property = global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase.MaximumProperty,
						Value = 100d,
					}
				));
				// MinWidth and Height come from keyed resources rather than numbers, so sizing
				// changes belong in those resources. Each key is repeated in both calls, as with
				// Foreground.
				__style155_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
							Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty,
						}, "ProgressBarMinWidth", __ParseContext_, true, false),
					__setter158_1 => 
						__setter158_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ProgressBarMinWidth", typeof(global::System.Object), __ParseContext_)
				)));
				__style155_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
							Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
						}, "ProgressBarHeight", __ParseContext_, true, false),
					__setter159_1 => 
						__setter159_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ProgressBarHeight", typeof(global::System.Object), __ParseContext_)
				)));

				// The style is returned without XamlApply because no BasedOn or other property is
				// assigned after construction.
				return GlobalStaticResources.__PreserveProperties(__style155_graph_0);
			}
			/// <summary>
			/// Get_156 is an empty ProgressBar style that defers entirely to
			/// MaterialProgressBarStyle. It gains none of the five setters built in Get_155 unless
			/// that parent provides them.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_156(
				object __ResourceOwner_1
			)
			{
				var __style156_graph_0 = new global::Microsoft.UI.Xaml.Style();
				__style156_graph_0.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar);

				// The cast to Style and the TargetType rule described for PipsPager apply here to
				// MaterialProgressBarStyle.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					__style156_graph_0,
					__style156_1 =>
						__style156_1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialProgressBarStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)
				));
			}
			/// <summary>
			/// Get_157 builds a ProgressRing style with two animation sources plus foreground and
			/// background brushes, and no BasedOn.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_157(
				object __ResourceOwner_1
			)
			{
				var __style157_graph_0 = new global::Microsoft.UI.Xaml.Style();
				__style157_graph_0.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing);
				// DeterminateSource is used when the ring shows a known amount of progress, and
				// IndeterminateSource when it does not. Both are plain keyed lookups without
				// ApplyThemeResourceUpdateValues, unlike the brush setters below.
				__style157_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.ProgressRing.DeterminateSourceProperty,
					},
					__setter160_1 => 
						__setter160_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDeterminateAnimation_Uno", typeof(global::System.Object), __ParseContext_)
				)));
				// Swapping the two keys would play the determinate animation for unknown progress
				// and the indeterminate one for known progress.
				__style157_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Setter()
					{
						Property = global::Microsoft.UI.Xaml.Controls.ProgressRing.IndeterminateSourceProperty,
					},
					__setter161_1 => 
						__setter161_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialIndeterminateAnimation_Uno", typeof(global::System.Object), __ParseContext_)
				)));
				// Foreground and Background go through ApplyThemeResourceUpdateValues with the
				// same key as their Value lookup. Keep each pair of strings identical.
				__style157_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
							Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
						}, "ProgressRingForeground", __ParseContext_, true, false),
					__setter162_1 => 
						__setter162_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ProgressRingForeground", typeof(global::System.Object), __ParseContext_)
				)));
				__style157_graph_0.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
							Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
						}, "ProgressRingBackground", __ParseContext_, true, false),
					__setter163_1 => 
						__setter163_1.Value = (global::System.Object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ProgressRingBackground", typeof(global::System.Object), __ParseContext_)
				)));

				// Like Get_155, this returns the setter-only style directly.
				return GlobalStaticResources.__PreserveProperties(__style157_graph_0);
			}
			/// <summary>
			/// Get_158 is an empty ProgressRing style whose values all come from
			/// MaterialProgressRingStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_158(
				object __ResourceOwner_1
			)
			{
				var __style158_graph_0 = new global::Microsoft.UI.Xaml.Style();
				__style158_graph_0.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing);

				// If the key resolves to null, BasedOn is null and the style applies nothing. A
				// non-Style result throws InvalidCastException at the cast.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					__style158_graph_0,
					__style158_1 =>
						__style158_1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialProgressRingStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)
				));
			}
		}
	}
}
