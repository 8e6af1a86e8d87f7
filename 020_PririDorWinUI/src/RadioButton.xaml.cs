/*
 * Builds Uno Platform style resources for RadioButton and RatingControl as part of a resource
 * dictionary provider. Each Get_ method creates a new Style for its target type, fills it through
 * the shared helpers and returns it. ThemeResourceSetter registers a setter for theme updates and
 * then fills its value through ResolvedResourceSetter. ApplyBasedOn links a style to a parent
 * style looked up by key. All key lookups go through ResourceResolverSingleton with the
 * dictionary's __ParseContext_, so what a key resolves to depends on that context.
 */
namespace PririDor.WinUI
{
    partial class GlobalStaticResources
    {
        internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
        {
            /// <summary>
            /// Every setter enters a style through this helper, so each one passes through
            /// GlobalStaticResources.__PreserveProperties before it is added to style.Setters.
            /// </summary>
            private static void AddSetter(global::Microsoft.UI.Xaml.Style style, global::Microsoft.UI.Xaml.Setter setter)
            {
                style.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(setter));
            }

            /// <summary>
            /// Hands the setter to the XamlApply extension along with a handler. The handler sets
            /// Value to whatever ResolveResourceStatic returns for resourceKey. The lookup asks for
            /// object, so a brush, number, font or any other resource type fits. The XamlApply
            /// result is what AddSetter receives.
            /// </summary>
            private global::Microsoft.UI.Xaml.Setter ResolvedResourceSetter(global::Microsoft.UI.Xaml.Setter setter, string resourceKey)
            {
                return mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                    setter,
                    new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(__p1 =>
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(resourceKey, typeof(object), __ParseContext_)));
            }

            /// <summary>
            /// Used for properties whose value comes from a theme resource. The property is fixed
            /// on a new Setter, and the key and parse context are passed to
            /// ApplyThemeResourceUpdateValues. The returned setter then goes through
            /// ResolvedResourceSetter, so its Value is also filled from a static lookup of the same
            /// key.
            /// </summary>
            private global::Microsoft.UI.Xaml.Setter ThemeResourceSetter(global::Microsoft.UI.Xaml.DependencyProperty property, string resourceKey)
            {
                var setter = global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
                    new global::Microsoft.UI.Xaml.Setter() { Property = property },
                    resourceKey,
                    __ParseContext_,
                    true,
                    false);
                return ResolvedResourceSetter(setter, resourceKey);
            }

            /// <summary>
            /// Sets BasedOn to the style stored under resourceKey, cast to Style. As usual for XAML
            /// styles, setters on this style take precedence over the same properties set in the
            /// base style.
            /// </summary>
            private global::Microsoft.UI.Xaml.Style ApplyBasedOn(global::Microsoft.UI.Xaml.Style style, string resourceKey)
            {
                return mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                    style,
                    new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(__p1 =>
                        __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(resourceKey, typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
            }

            /// <summary>
            /// Static because it reads no instance state. The builder delegate and
            /// __ResourceOwner_1 go to MarkupHelper.CreateControlTemplate. The resulting
            /// ControlTemplate becomes the value of Control.TemplateProperty.
            /// </summary>
            private static global::Microsoft.UI.Xaml.Setter TemplateSetter(object __ResourceOwner_1, global::Uno.UI.FrameworkTemplateBuilder builder)
            {
                return new global::Microsoft.UI.Xaml.Setter()
                {
                    Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
                    Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(
                        global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, builder))
                };
            }

            /// <summary>
            /// Builds the complete RadioButton style from fifteen setters. Seven are theme-resource
            /// lookups for brushes, font and padding, and two more are lookups for minimum width
            /// and height. Four set fixed alignments, one turns off system focus visuals, and the
            /// last sets the control template. For example, a RadioButton using this style with no
            /// local values sits at the left of its slot, stretches vertically and centres its
            /// content vertically.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_161(object __ResourceOwner_1)
            {
                var style = new global::Microsoft.UI.Xaml.Style();
                style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RadioButton);
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, "RadioButtonOuterEllipseCheckedStroke"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty, "RadioButtonForeground"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty, "RadioButtonFontFamily"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty, "RadioButtonFontWeight"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty, "RadioButtonFontSize"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty, "RadioButtonCharacterSpacing"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty, "RadioButtonPadding"));
                // The alignment values are plain constants, so they do not change with the theme.
                AddSetter(style, new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left });
                AddSetter(style, new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch });
                AddSetter(style, new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left });
                AddSetter(style, new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center });
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty, "RadioButtonMinWidth"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty, "RadioButtonMinHeight"));
                // Fixed to false here, whereas Get_163 takes the same property from a resource
                // key.
                AddSetter(style, new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, Value = false });
                // The template is added after all the value setters. Its content comes from the
                // builder method Build_ResDicΞ160_StyΞ14_Set_ValΞ0_ConTem.
                AddSetter(style, TemplateSetter(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ160_StyΞ14_Set_ValΞ0_ConTem)));
                return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(style);
            }

            /// <summary>
            /// Declares no setters of its own, so every value comes from the style under
            /// MaterialRadioButtonStyle. TargetType is RadioButton so that style can apply to it.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_162(object __ResourceOwner_1)
            {
                var style = new global::Microsoft.UI.Xaml.Style();
                style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RadioButton);
                return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(ApplyBasedOn(style, "MaterialRadioButtonStyle"));
            }

            /// <summary>
            /// Builds the full RatingControl style: height, foreground, font family and item info
            /// from theme resources, plus focus visuals and a template.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_163(object __ResourceOwner_1)
            {
                var style = new global::Microsoft.UI.Xaml.Style();
                style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RatingControl);
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty, "RatingControlHeight"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty, "RatingControlForeground"));
                // Only this setter skips ThemeResourceSetter, so the UseSystemFocusVisuals key
                // gets the static lookup alone and is never passed to
                // ApplyThemeResourceUpdateValues.
                AddSetter(style, ResolvedResourceSetter(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty }, "UseSystemFocusVisuals"));
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty, "RatingControlFontFamily"));
                // ItemInfo is a RatingControl property rather than a Control one, but it is filled
                // through the same theme-resource path as the others.
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.RatingControl.ItemInfoProperty, "MUX_RatingControlDefaultFontInfo"));
                AddSetter(style, TemplateSetter(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ162_StyΞ5_Set_ValΞ0_ConTem)));
                return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(style);
            }

            /// <summary>
            /// Replaces only the foreground, using SecondaryRatingControlForeground, and supplies
            /// its own template. Any other values come from MaterialRatingControlStyle through
            /// BasedOn.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_164(object __ResourceOwner_1)
            {
                var style = new global::Microsoft.UI.Xaml.Style();
                style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RatingControl);
                AddSetter(style, ThemeResourceSetter(global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty, "SecondaryRatingControlForeground"));
                AddSetter(style, TemplateSetter(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ163_StyΞ1_Set_ValΞ0_ConTem)));
                // BasedOn is attached after the setters are added; the order does not change the
                // outcome, because this style's own setters win over the base style's either way.
                return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(ApplyBasedOn(style, "MaterialRatingControlStyle"));
            }

            /// <summary>
            /// Same pattern as Get_162 for RatingControl. With no setters, every value comes from
            /// MaterialRatingControlStyle.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_165(object __ResourceOwner_1)
            {
                var style = new global::Microsoft.UI.Xaml.Style();
                style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RatingControl);
                return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(ApplyBasedOn(style, "MaterialRatingControlStyle"));
            }
        }
    }
}
