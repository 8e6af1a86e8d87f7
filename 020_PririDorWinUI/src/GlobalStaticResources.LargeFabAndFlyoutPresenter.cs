/*
 * Builds style and template resources for a resource dictionary provider: two Button styles that
 * size a large floating action button, one control template, and two FlyoutPresenter styles.
 * Get_63, Get_64, Get_77 and Get_78 each construct a new Style on every call, so callers never
 * share one Style instance through these methods. Most setter values in the Button styles and in
 * Get_78 are looked up by key through ResourceResolverSingleton, using the shared __ParseContext_
 * field as the lookup context. Get_77 instead uses literal values plus a template built from a
 * Build_ method. Each object passes through GlobalStaticResources.__PreserveProperties before it
 * is added or returned.
 */
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns a Button style whose four setters take their values from resource keys, then
			/// sets BasedOn to the style found under "MaterialSecondaryFabStyle". Setters declared
			/// here sit on top of that base style, so a property set in both takes the value given
			/// here. Get_64 repeats this body and differs only in the BasedOn key, so a change to
			/// one setter list usually belongs in both.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_63(object __ResourceOwner_1)
			{
				// TargetType is set in the initializer, before any setter is added, so every
				// setter property below is paired with a Style already bound to Button.
				global::Microsoft.UI.Xaml.Style _Get_63_C387_Instance_1 = new global::Microsoft.UI.Xaml.Style()
				{
#pragma warning disable IDE0055
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)

#pragma warning restore IDE0055
				}
				// Each setter follows the same two-step pattern. ApplyThemeResourceUpdateValues
				// links a Setter that has only its Property set to a resource key. The XamlApply
				// handler then fills Value by resolving that same key. Both steps must name the
				// same key, or the linked key and the first value will differ.
				;
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_63_C387_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty

#pragma warning restore IDE0055
				}, "MaterialLargeFabCornerRadius", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialLargeFabCornerRadius", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_63_C387_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// Padding comes from "MaterialLargeFabPadding" and replaces any Padding the
					// base style supplies.
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty

#pragma warning restore IDE0055
				}, "MaterialLargeFabPadding", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialLargeFabPadding", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_63_C387_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// IconHeight and IconWidth are attached properties from
					// Uno.Themes.ControlExtensions, not Button members. Both read
					// "MaterialLargeFabContentWidthOrHeight", so the icon area stays square.
					// Changing one key without the other makes the icon rectangular.
					Property = global::Uno.Themes.ControlExtensions.IconHeightProperty

#pragma warning restore IDE0055
				}, "MaterialLargeFabContentWidthOrHeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialLargeFabContentWidthOrHeight", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_63_C387_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Uno.Themes.ControlExtensions.IconWidthProperty

#pragma warning restore IDE0055
				}, "MaterialLargeFabContentWidthOrHeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialLargeFabContentWidthOrHeight", typeof(object), __ParseContext_)))));
				// BasedOn is assigned inside the XamlApply handler on the finished Style, after
				// all four setters have been added. The resolved value is cast to Style, so
				// whatever sits under "MaterialSecondaryFabStyle" must be a Style or the cast
				// fails.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(_Get_63_C387_Instance_1, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((__p1) => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))));
			}

			/// <summary>
			/// Returns a Button style with the same four large-size setters as Get_63. Its BasedOn
			/// comes from "MaterialTertiaryFabStyle" instead, so the two styles differ only in what
			/// they inherit.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_64(object __ResourceOwner_1)
			{
				// TargetType must stay Button to match the base style. Style inheritance requires
				// the base TargetType to be the same type or an ancestor of this one.
				global::Microsoft.UI.Xaml.Style _Get_64_C388_Instance_1 = new global::Microsoft.UI.Xaml.Style()
				{
#pragma warning disable IDE0055
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)

#pragma warning restore IDE0055
				}
				;
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_64_C388_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty

#pragma warning restore IDE0055
				}, "MaterialLargeFabCornerRadius", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialLargeFabCornerRadius", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_64_C388_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty

#pragma warning restore IDE0055
				}, "MaterialLargeFabPadding", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialLargeFabPadding", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_64_C388_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Uno.Themes.ControlExtensions.IconHeightProperty

#pragma warning restore IDE0055
				}, "MaterialLargeFabContentWidthOrHeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialLargeFabContentWidthOrHeight", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_64_C388_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Uno.Themes.ControlExtensions.IconWidthProperty

#pragma warning restore IDE0055
				}, "MaterialLargeFabContentWidthOrHeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialLargeFabContentWidthOrHeight", typeof(object), __ParseContext_)))));
				// Only this key separates the result from Get_63. The same cast-to-Style rule
				// applies to the value found under "MaterialTertiaryFabStyle".
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(_Get_64_C388_Instance_1, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((__p1) => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialTertiaryFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))));
			}

			/// <summary>
			/// Returns a ControlTemplate rather than a Style. MarkupHelper.CreateControlTemplate
			/// receives the resource owner together with the Build_ResDicΞ75_ConTem method, which
			/// supplies the template's content.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_76(object __ResourceOwner_1)
			{
				// __ResourceOwner_1 is passed through unchanged. The template builder therefore
				// works against the same owner object that requested this resource.
				return GlobalStaticResources.__PreserveProperties(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ75_ConTem));
			}

			/// <summary>
			/// Returns a FlyoutPresenter style that sets only literal values and a replacement
			/// template. None of its setters is resolved by key, so its values do not depend on
			/// __ParseContext_ or on any theme resources.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_77(object __ResourceOwner_1)
			{
				// The Style is built and filled in this method before it is returned. Its setters
				// are added in a fixed order, with the Template setter placed last.
				global::Microsoft.UI.Xaml.Style _Get_77_C437_Instance_1 = new global::Microsoft.UI.Xaml.Style()
				{
#pragma warning disable IDE0055
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.FlyoutPresenter)

#pragma warning restore IDE0055
				}
				;
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_77_C437_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// All four alignment setters use Stretch. The presenter fills the space its
					// host gives it, and its content fills the presenter in turn.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_77_C437_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_77_C437_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// HorizontalContentAlignment and VerticalContentAlignment are Control
					// properties. Any effect they have depends on the replacement template built
					// further down.
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_77_C437_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_77_C437_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// MinWidth and MinHeight are both set to 0, and MaxWidth and MaxHeight to
					// PositiveInfinity. These are the widest bounds a FrameworkElement accepts, so
					// this style places no size limits of its own. Example: if the host offers 300
					// by 200, the 0..∞ range leaves that space unchanged, and with Stretch the
					// presenter takes the full 300 by 200.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty,
					Value = (double)0
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_77_C437_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
					Value = (double)0
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_77_C437_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// The cast to double is needed because Setter.Value is an object, and the size
					// properties expect a boxed double. A boxed int, for example, would be a
					// different type.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MaxWidthProperty,
					Value = (double)global::System.Double.PositiveInfinity
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_77_C437_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MaxHeightProperty,
					Value = (double)global::System.Double.PositiveInfinity
#pragma warning restore IDE0055
				}));
				// glo_C549 is the same Setters collection used above, held under a second name.
				// The Template setter added through it therefore lands in this Style after the
				// eight setters before it.
				global::Microsoft.UI.Xaml.SetterBaseCollection glo_C549 = _Get_77_C437_Instance_1.Setters;
				// The Template setter is created in full, with both Property and Value, before it
				// is added. Its Value is a ControlTemplate built immediately when the setter is
				// created, not when a presenter uses the style.
				global::Microsoft.UI.Xaml.Setter glo_C555_Setter_47 = new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// Build_ResDicΞ76_StyΞ8_Set_ValΞ0_ConTem supplies the template content. The
					// resource owner is passed on to it in the same way as in Get_76.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ76_StyΞ8_Set_ValΞ0_ConTem))
#pragma warning restore IDE0055
				}
				;
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)glo_C549).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(glo_C555_Setter_47));
				// The Style is returned with nine setters in total. Unlike the Button styles, no
				// BasedOn is set, so this style inherits nothing from another style.
				return GlobalStaticResources.__PreserveProperties(_Get_77_C437_Instance_1);
			}

			/// <summary>
			/// Returns a FlyoutPresenter style that combines key-resolved colors and fonts with
			/// fixed layout values. The first five setters use the same two-step key pattern as the
			/// Button styles. The sixth, MinWidth, is resolved by key but skips the linking step.
			/// The remaining six are literals.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_78(object __ResourceOwner_1)
			{
				// No BasedOn is assigned to this Style. Any FlyoutPresenter property not set below
				// therefore falls back to whatever other styling or defaults apply to the control.
				global::Microsoft.UI.Xaml.Style _Get_78_C438_Instance_1 = new global::Microsoft.UI.Xaml.Style()
				{
#pragma warning disable IDE0055
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.FlyoutPresenter)

#pragma warning restore IDE0055
				}
				;
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// Foreground reads "OnSurfaceBrush" and Background reads "SurfaceBrush". Both
					// values come from the resolver, so they are not fixed colors written into
					// this code.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty

#pragma warning restore IDE0055
				}, "OnSurfaceBrush", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnSurfaceBrush", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// Swapping the two keys between Foreground and Background would put the
					// foreground brush behind the text instead of on it.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty

#pragma warning restore IDE0055
				}, "SurfaceBrush", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// FontSize, FontWeight and FontFamily each use their own "LabelLarge" key. Any
					// one can change on its own without affecting the other two.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty

#pragma warning restore IDE0055
				}, "LabelLargeFontSize", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontSize", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty

#pragma warning restore IDE0055
				}, "LabelLargeFontWeight", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontWeight", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty

#pragma warning restore IDE0055
				}, "LabelLargeFontFamily", __ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontFamily", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// This setter is passed straight to XamlApply without
					// ApplyThemeResourceUpdateValues. Its Value comes only from the handler's one
					// lookup of "MaterialFlyoutPresenterMinWidth", and unlike the setters above,
					// it is not linked to that key.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty

#pragma warning restore IDE0055
				}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((__p1) => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFlyoutPresenterMinWidth", typeof(object), __ParseContext_)))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// HorizontalScrollMode and HorizontalScrollBarVisibility are ScrollViewer
					// attached properties, set here on the presenter itself. Both are Disabled, so
					// horizontal scrolling is turned off through both the mode and the scroll bar.
					Property = global::Microsoft.UI.Xaml.Controls.ScrollViewer.HorizontalScrollModeProperty,
					Value = global::Microsoft.UI.Xaml.Controls.ScrollMode.Disabled
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					Property = global::Microsoft.UI.Xaml.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty,
					Value = global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Disabled
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// Thickness arguments run left, top, right, bottom, so the Margin leaves 16 on
					// every side. Example: a presenter 200 wide takes 200 + 16 + 16 = 232 of
					// horizontal layout space.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(16d, 16d, 16d, 16d)
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// CornerRadius arguments run top-left, top-right, bottom-right, bottom-left.
					// All four corners get a radius of 4.
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
					Value = new global::Microsoft.UI.Xaml.CornerRadius(4d, 4d, 4d, 4d)
#pragma warning restore IDE0055
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)_Get_78_C438_Instance_1.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter()
				{
#pragma warning disable IDE0055
					// The Padding is 16 on the left and right but 0 at the top and bottom.
					// Example: content 168 wide needs a presenter 168 + 16 + 16 = 200 wide, while
					// its height gains nothing from padding.
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(16d, 0, 16d, 0)
#pragma warning restore IDE0055
				}));
				// The Style is returned with twelve setters and no template setter. Any
				// FlyoutPresenter using it keeps a template supplied elsewhere, unlike a presenter
				// styled by Get_77.
				return GlobalStaticResources.__PreserveProperties(_Get_78_C438_Instance_1);
			}
		}
	}
}
