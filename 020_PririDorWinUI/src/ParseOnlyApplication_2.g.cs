#pragma warning disable 105
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using PririDor.WinUI;

namespace  PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{

		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0082:Convert typeof to nameof", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "CA1822:Make methods static", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			private object Get_55(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style{TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button) };
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv = e.Setters;
				global::Microsoft.UI.Xaml.Setter s = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s, @"FabSecondaryBackground", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"FabSecondaryBackground", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv2 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s2 = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv2).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s2, @"FabSecondaryForeground", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"FabSecondaryForeground", typeof(object), this.__ParseContext_);
				}))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value=global::Microsoft.UI.Xaml.HorizontalAlignment.Center}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value=global::Microsoft.UI.Xaml.VerticalAlignment.Center}));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv4 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s4 = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv4).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s4, @"MaterialFabCornerRadius", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabCornerRadius", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv5 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s5 = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv5).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s5, @"MaterialFabPadding", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabPadding", typeof(object), this.__ParseContext_);
				}))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{Property=global::Uno.Themes.ControlExtensions.IconProperty, Value=null}));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv8 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s8 = new global::Microsoft.UI.Xaml.Setter{Property = global::Uno.Themes.ControlExtensions.IconHeightProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv8).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s8, @"MaterialFabContentWidthOrHeight", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabContentWidthOrHeight", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv9 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s9 = new global::Microsoft.UI.Xaml.Setter{Property = global::Uno.Themes.ControlExtensions.IconWidthProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv9).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s9, @"MaterialFabContentWidthOrHeight", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabContentWidthOrHeight", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv10 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s10 = new global::Microsoft.UI.Xaml.Setter {Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = (object)__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ54_StyΞ9_Set_ValΞ0_ConTem))};
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv10).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(s10));
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(e, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)(object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabStyle", typeof(global::Microsoft.UI.Xaml.Style), this.__ParseContext_);
				})));
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0082:Convert typeof to nameof", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "CA1822:Make methods static", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			private object Get_56(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style{TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button) };
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv = e.Setters;
				global::Microsoft.UI.Xaml.Setter s = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s, @"FabTertiaryBackground", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"FabTertiaryBackground", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv2 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s2 = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv2).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s2, @"FabTertiaryForeground", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"FabTertiaryForeground", typeof(object), this.__ParseContext_);
				}))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value=global::Microsoft.UI.Xaml.HorizontalAlignment.Center}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value=global::Microsoft.UI.Xaml.VerticalAlignment.Center}));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv4 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s4 = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv4).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s4, @"MaterialFabCornerRadius", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabCornerRadius", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv5 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s5 = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv5).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s5, @"MaterialFabPadding", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabPadding", typeof(object), this.__ParseContext_);
				}))));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)e.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{Property=global::Uno.Themes.ControlExtensions.IconProperty, Value=null}));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv8 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s8 = new global::Microsoft.UI.Xaml.Setter{Property = global::Uno.Themes.ControlExtensions.IconHeightProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv8).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s8, @"MaterialFabContentWidthOrHeight", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabContentWidthOrHeight", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv9 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s9 = new global::Microsoft.UI.Xaml.Setter{Property = global::Uno.Themes.ControlExtensions.IconWidthProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv9).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s9, @"MaterialFabContentWidthOrHeight", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabContentWidthOrHeight", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv10 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s10 = new global::Microsoft.UI.Xaml.Setter {Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = (object)__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ55_StyΞ9_Set_ValΞ0_ConTem))};
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv10).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(s10));
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(e, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)(object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabStyle", typeof(global::Microsoft.UI.Xaml.Style), this.__ParseContext_);
				})));
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0082:Convert typeof to nameof", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "CA1822:Make methods static", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			private object Get_57(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style{TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button) };
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv = e.Setters;
				global::Microsoft.UI.Xaml.Setter s = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s, @"MaterialSmallFabCornerRadius", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialSmallFabCornerRadius", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv2 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s2 = new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv2).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s2, @"MaterialSmallFabPadding", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialSmallFabPadding", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv5 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s5 = new global::Microsoft.UI.Xaml.Setter{Property = global::Uno.Themes.ControlExtensions.IconHeightProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv5).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s5, @"MaterialSmallFabContentWidthOrHeight", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialSmallFabContentWidthOrHeight", typeof(object), this.__ParseContext_);
				}))));
				global::Microsoft.UI.Xaml.SetterBaseCollection ruv6 = e.Setters;
				global::Microsoft.UI.Xaml.Setter s6 = new global::Microsoft.UI.Xaml.Setter{Property = global::Uno.Themes.ControlExtensions.IconWidthProperty };

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ruv6).Add((global::Microsoft.UI.Xaml.SetterBase)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(s6, @"MaterialSmallFabContentWidthOrHeight", this.__ParseContext_, true, false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialSmallFabContentWidthOrHeight", typeof(object), this.__ParseContext_);
				}))));
				return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(e, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)(object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialFabStyle", typeof(global::Microsoft.UI.Xaml.Style), this.__ParseContext_);
				})));
			}
		}
	}
}
