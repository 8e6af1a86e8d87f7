#pragma warning disable

using System.CodeDom.Compiler;

using Uno;
using Uno.UI;
using Uno.UI.Xaml;


namespace PririDor.WinUI
{
	#pragma warning disable

	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Suppresses the trimming analyzer's IL2026 and IL2111 warnings for Get_58 only. These
			/// attributes are metadata for the analyzer and linker, so removing them brings the
			/// warnings back at build time without changing what the method returns.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_58(object __ResourceOwner_1)
			{
				// Returns a new Button style sized by the Small keys and layered on
				// MaterialSurfaceFabStyle. The object initializer sets TargetType and adds all
				// four setters before the style is passed to XamlApply. The lookup of
				// MaterialSurfaceFabStyle is written inside the handler lambda, not in the
				// initializer, so building the setters does not depend on the base style. The
				// result goes through __PreserveProperties<Style> and is returned as object.
				return
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						new global::Microsoft.UI.Xaml.Style()
						{
							// Because a BasedOn style is attached below, WinUI expects that base
							// style to target Button or a type Button derives from. Changing
							// TargetType here means checking every base style used by these
							// getters.
							TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
							Setters =
							{
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// CornerRadius is read from
											// MaterialSmallFabCornerRadius. The key string appears
											// twice: once handed with the setter to
											// ApplyThemeResourceUpdateValues, and once resolved in
											// the handler that fills Value. Renaming it in only
											// one place would leave the two out of step. Value is
											// resolved as typeof(object), so no conversion or cast
											// is applied at this point.
											Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
										}, "MaterialSmallFabCornerRadius", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabCornerRadius",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Padding comes from MaterialSmallFabPadding using the
											// same two-part pattern. The initializer fills only
											// Property, and Value is left to the handler that
											// calls ResolveResourceStatic.
											Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
										}, "MaterialSmallFabPadding", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabPadding",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// IconHeight is an attached property from Uno.Themes
											// ControlExtensions, not a Control property. This lets
											// the style set a value on a Button even though Button
											// itself does not declare that property.
											Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
										}, "MaterialSmallFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// IconWidth reads the same
											// MaterialSmallFabContentWidthOrHeight key as
											// IconHeight above, so width and height receive the
											// same resolved value. Changing one key without the
											// other would make them differ.
											Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
										}, "MaterialSmallFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								)
							}
						},
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 => __p1.BasedOn =
							(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSurfaceFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))
					)
				);
			}

			/// <summary>
			/// Same trimming-warning suppression as on Get_58, scoped to Get_59 alone.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_59(object __ResourceOwner_1)
			{
				// Get_59 differs from Get_58 only in its base style, MaterialSecondaryFabStyle.
				// The four Small setters are identical, so both styles give a Button the same
				// corner radius, padding and icon size. Every other property comes from the
				// respective base style.
				return
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						new global::Microsoft.UI.Xaml.Style()
						{
							// In WinUI, a style's own setters take precedence over setters for the
							// same property in its BasedOn style. So the four values below win
							// over anything MaterialSecondaryFabStyle sets for those properties.
							TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
							Setters =
							{
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Example: if MaterialSmallFabCornerRadius resolves to
											// a CornerRadius of 12, a Button using this style gets
											// 12 even when MaterialSecondaryFabStyle sets a
											// different radius.
											Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
										}, "MaterialSmallFabCornerRadius", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabCornerRadius",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// The padding setter is wrapped in XamlApply and
											// __PreserveProperties<Setter> before it is added to
											// Setters, the same wrapping the outer Style receives
											// with __PreserveProperties<Style>.
											Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
										}, "MaterialSmallFabPadding", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabPadding",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// ApplyThemeResourceUpdateValues is called with the
											// literal arguments true and false on every setter in
											// these getters. Keep them when adding a setter so the
											// new entry is handled like the existing ones.
											Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
										}, "MaterialSmallFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Icon width mirrors the height setter above and uses
											// the same Small key.
											Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
										}, "MaterialSmallFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								)
							}
						},
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 => __p1.BasedOn =
							(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))
					)
				);
			}

			/// <summary>
			/// Trimming-warning suppression for Get_60, with the same effect as on the other
			/// getters.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_60(object __ResourceOwner_1)
			{
				// Get_60 is the third Small variant, layered on MaterialTertiaryFabStyle. Apart
				// from that base-style key it matches Get_58 and Get_59, so a change to the Small
				// sizing must be repeated in all three methods to keep them consistent.
				return
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						new global::Microsoft.UI.Xaml.Style()
						{
							// Each call runs new Style() and nothing is stored in this method, so
							// two calls return two distinct Style instances with their own Setter
							// objects.
							TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
							Setters =
							{
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Corner radius comes from the Small key. The object
											// initializer sets only Property on the new Setter,
											// and Value is supplied by the handler.
											Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
										}, "MaterialSmallFabCornerRadius", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabCornerRadius",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Padding comes from MaterialSmallFabPadding. Each
											// ResolveResourceStatic call passes __ParseContext_,
											// so lookups here use the same context as those in the
											// other getters.
											Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
										}, "MaterialSmallFabPadding", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabPadding",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// The attached property identifier is reached through
											// its static member on ControlExtensions, so all five
											// styles refer to the same IconHeight property.
											Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
										}, "MaterialSmallFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Icon width uses the same Small key as the height
											// setter above.
											Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
										}, "MaterialSmallFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialSmallFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								)
							}
						},
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 => __p1.BasedOn =
							(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialTertiaryFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))
					)
				);
			}

			/// <summary>
			/// Trimming-warning suppression for Get_61.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_61(object __ResourceOwner_1)
			{
				// Get_61 switches to the Large key set: MaterialLargeFabCornerRadius,
				// MaterialLargeFabPadding and MaterialLargeFabContentWidthOrHeight. It is based on
				// MaterialFabStyle, and it is the only getter here that uses that base style.
				return
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						new global::Microsoft.UI.Xaml.Style()
						{
							// The target stays Button, so the Large and Small variants apply to
							// the same control type. They differ only in the resolved sizes and
							// the base style.
							TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
							Setters =
							{
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Corner radius comes from
											// MaterialLargeFabCornerRadius. Both the
											// ApplyThemeResourceUpdateValues argument and the
											// handler's lookup use the Large name, which keeps the
											// pair consistent.
											Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
										}, "MaterialLargeFabCornerRadius", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialLargeFabCornerRadius",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Padding comes from MaterialLargeFabPadding. Example:
											// if it resolves to a Thickness of 30 on every side, a
											// Button using this style gets 30 padding whatever
											// MaterialFabStyle sets, because the local setter
											// takes precedence.
											Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
										}, "MaterialLargeFabPadding", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialLargeFabPadding",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Icon height comes from
											// MaterialLargeFabContentWidthOrHeight, the key that
											// also feeds the width setter below.
											Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
										}, "MaterialLargeFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialLargeFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Icon width shares the Large height key, so width and
											// height always receive the same resolved value.
											Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
										}, "MaterialLargeFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialLargeFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								)
							}
						},
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 => __p1.BasedOn =
							(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))
					)
				);
			}

			/// <summary>
			/// Trimming-warning suppression for Get_62.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_62(object __ResourceOwner_1)
			{
				// Get_62 pairs the Large key set with MaterialSurfaceFabStyle, the same base style
				// Get_58 uses with Small keys. The two methods differ only in their three size
				// keys.
				return
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						new global::Microsoft.UI.Xaml.Style()
						{
							// Button target as in the other getters. A style based on
							// MaterialSurfaceFabStyle here must stay compatible with that base
							// style's target type.
							TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
							Setters =
							{
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Corner radius comes from the Large key, and the same
											// string is used in both places.
											Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
										}, "MaterialLargeFabCornerRadius", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialLargeFabCornerRadius",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Padding comes from the Large key. As in every setter
											// here, ResolveResourceStatic is asked for
											// typeof(object), so no type check on the resource
											// happens in this code.
											Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty
										}, "MaterialLargeFabPadding", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialLargeFabPadding",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Icon height comes from the Large width-or-height
											// key.
											Property = global::Uno.Themes.ControlExtensions.IconHeightProperty
										}, "MaterialLargeFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialLargeFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								),
								GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
									mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
										Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
										{
											// Icon width uses the same Large key, and it is the
											// last setter. After it the collection initializer
											// closes and the style goes to XamlApply with the
											// BasedOn handler. In that handler, the explicit cast
											// to Style throws InvalidCastException if the resolved
											// resource is some other type, while a null result
											// passes through the cast as null.
											Property = global::Uno.Themes.ControlExtensions.IconWidthProperty
										}, "MaterialLargeFabContentWidthOrHeight", __ParseContext_, true, false),
										new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value =
											global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
												"MaterialLargeFabContentWidthOrHeight",
												typeof(object),
												__ParseContext_
											)
										)
									)
								)
							}
						},
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 => __p1.BasedOn =
							(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSurfaceFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))
					)
				);
			}
		}
	}
	#pragma warning restore 108
}
