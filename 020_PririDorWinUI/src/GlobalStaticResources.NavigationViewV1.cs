#pragma warning disable 114 // new keyword hiding
#pragma warning disable 108 // new keyword hiding
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa: global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// IL2026 flags calls to members marked RequiresUnreferencedCode, and IL2111 flags
			/// reflection access to members with DynamicallyAccessedMembers annotations. Both are
			/// trimming warnings. The same pair of suppressions sits on each Get_ method in this
			/// class, so trimming analysis stays quiet for all of them.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_197(object __ResourceOwner_1)
			{
			// A new Style is created on every call, so each call to Get_197 hands back a separate
			// instance. Setters are added to it one at a time, and the Template setter comes last.
			var style_1 = new global::Microsoft.UI.Xaml.Style();
			// The setters below come in three kinds. Foreground, Background, BorderBrush,
			// FontSize, Margin, Padding and CornerRadius pass their key to
			// SetterExtensions.ApplyThemeResourceUpdateValues and also resolve it with
			// ResolveResourceStatic. BorderThickness and FontFamily resolve their key only through
			// ResolveResourceStatic. FontWeight Normal, UseSystemFocusVisuals true,
			// HorizontalContentAlignment Stretch and TabNavigation Once are fixed literals that no
			// resource lookup changes.
			style_1.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem);
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, @"MaterialMUXNavigationViewItemForeground", __ParseContext_, true, false), new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemForeground", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, @"MaterialMUXNavigationViewItemBackground", __ParseContext_, true, false), new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemBackground", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, @"MaterialMUXNavigationViewItemBorderBrush", __ParseContext_, true, false), new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemBorderBrush", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty }, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemBorderThickness", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty }, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialRegularFontFamily", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty, Value = global::Microsoft.UI.Text.FontWeights.Normal }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty }, @"ControlContentThemeFontSize", __ParseContext_, true, false), new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"ControlContentThemeFontSize", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty }, @"MaterialMUXNavigationViewItemMargin", __ParseContext_, true, false), new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemMargin", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty }, @"MaterialMUXNavigationViewItemPadding", __ParseContext_, true, false), new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemPadding", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, Value = true }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.TabNavigationProperty, Value = global::Microsoft.UI.Xaml.Input.KeyboardNavigationMode.Once }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty }, @"MaterialMUXNavigationViewItemCornerRadius", __ParseContext_, true, false), new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemCornerRadius", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_1.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ196_StyΞ13_Set_ValΞ0_ConTem)) }));
			// The Template setter just above builds its ControlTemplate from __ResourceOwner_1 and
			// Build_ResDicΞ196_StyΞ13_Set_ValΞ0_ConTem. That is the only use of the owner argument
			// in Get_197. The finished style is passed through __PreserveProperties and returned
			// typed as object.
			return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(style_1);
			}

			/// <summary>
			/// Get_198 ignores __ResourceOwner_1, because the style it builds has no template of
			/// its own.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_198(object __ResourceOwner_1)
			{
			// This Style gets no setters here. Its look comes entirely from the style assigned to
			// BasedOn below.
			var style_2 = new global::Microsoft.UI.Xaml.Style();
			// In WinUI, a BasedOn style must target NavigationView or one of its base types. The
			// style stored under MaterialMUXNavigationViewStyle therefore has to meet that rule
			// for this one to apply.
			style_2.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationView);
			// BasedOn is set inside a XamlApplyHandler1 lambda that resolves
			// MaterialMUXNavigationViewStyle with ResolveResourceStatic and casts the result to
			// Style. A null result leaves BasedOn null. A result of any other type makes the
			// explicit cast throw InvalidCastException.
			return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(style_2, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler1(__p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))));
			}

			/// <summary>
			/// Get_199 has the same shape as Get_198 and also leaves __ResourceOwner_1 unused.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_199(object __ResourceOwner_1)
			{
			// Like Get_197 this style targets NavigationViewItem, but it is a separate, empty
			// Style. Its setters come only from the keyed style it is based on.
			var style_3 = new global::Microsoft.UI.Xaml.Style();
			style_3.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem);
			// The lambda resolves MaterialMUXNavigationViewItemStyle and casts it to Style for
			// BasedOn. A null or non-Style result behaves as in Get_198: null stays null, and any
			// other type fails the cast.
			return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(style_3, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler1(__p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMUXNavigationViewItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_))));
			}

			/// <summary>
			/// Get_201 uses __ResourceOwner_1 only to build the Button's template.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_201(object __ResourceOwner_1)
			{
			// All four Button setters are literals, so this style depends on no resource key. Any
			// change to sizes or shape has to be made here.
			var style_4 = new global::Microsoft.UI.Xaml.Style();
			// Height and Width are both 44, and CornerRadius is a uniform 22, which is 44 / 2.
			// Each corner's radius therefore reaches the midpoint of each edge, and the rounded
			// border becomes a circle whenever the template draws with CornerRadius. The (double)
			// casts box 44 as a double, the type of Height and Width.
			style_4.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_4.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty, Value = (double)44 }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_4.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty, Value = (double)44 }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_4.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty, Value = new global::Microsoft.UI.Xaml.CornerRadius(22)}));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_4.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ200_StyΞ3_Set_ValΞ0_ConTem)) }));
			// The template set just above comes from Build_ResDicΞ200_StyΞ3_Set_ValΞ0_ConTem with
			// the same owner argument. The style is then returned through __PreserveProperties
			// like the others.
			return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(style_4);
			}

			/// <summary>
			/// Get_202 uses __ResourceOwner_1 only for the PasswordBox template at the end.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_202(object __ResourceOwner_1)
			{
			// The first four PasswordBox setters resolve keys only through ResolveResourceStatic:
			// MaterialRegularFontFamily, TextBoxLabelDefaultColorBrush,
			// TextBoxFilledBackgroundColorBrush and TextBoxFilledIndicatorColorBrush. None of them
			// goes through ApplyThemeResourceUpdateValues, unlike the brush setters in Get_197.
			var style_5 = new global::Microsoft.UI.Xaml.Style();
			// The remaining setters are literals. Content is aligned Left and Center, Padding is
			// built from 0 and 12, and Height is fixed at 50. The ControlExtensions.Icon attached
			// property is given default(string), which is null, so this style clears any icon
			// rather than supplying one.
			style_5.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PasswordBox);
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty }, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialRegularFontFamily", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"TextBoxLabelDefaultColorBrush", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"TextBoxFilledBackgroundColorBrush", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"TextBoxFilledIndicatorColorBrush", typeof(object), __ParseContext_)))));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0,12)}));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty, Value = (double)50 }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Uno.Themes.ControlExtensions.IconProperty, Value = default(string) }));
			((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)style_5.Setters).Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter{ Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ201_StyΞ9_Set_ValΞ0_ConTem)) }));
			// The Template setter above builds from Build_ResDicΞ201_StyΞ9_Set_ValΞ0_ConTem and is
			// added after every other setter. The completed PasswordBox style is returned through
			// __PreserveProperties as object.
			return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(style_5);
			}
		}
	}
}
