/*
 * Builds the element tree for a playback-details data template whose data context is expected to
 * be a PlayDetailsModel. Build creates a grid with two columns and five rows, adds four label and
 * value text pairs and a progress bar, then returns the grid as the template root. Each bound
 * element is kept in one of the fields _component_0 to _component_4. Each binding reads its value
 * through a provider lambda that casts the data context to PlayDetailsModel. After the tree is
 * complete, Build wires Loading and Unloaded handlers and a name scope onto the root.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Views;

public sealed partial class HomePage : PageBase, IFocusableItemsProvider, INotifyPropertyChanged, IForceBindingsUpdate
{
    private partial class  __HomePage_ebc2483dec075805faca428c69b706a2 
    {

        public partial class  __PagBasΞ0_GriΞ2_StaPanΞ2_Car_SubHeaConTemΞ0_DatTem 
        {

            /// <summary>
            /// Returns a new grid on every call. The order of steps matters: the grid's rows and
            /// columns are defined first, then the children are added, and only then is the
            /// finished grid stored as __rootInstance and given its handlers. Each element passes
            /// through OnTemplateMemberCreated with the same __settings, and every element except
            /// the row and column definitions ends with CreationComplete.
            /// </summary>
            public global::Microsoft.UI.Xaml.UIElement Build(global::System.Object __ResourceOwner_1, global::Uno.UI.TemplateMaterializationSettings __settings)
            {
                // The element callbacks below are lambdas. They store elements through __that,
                // which keeps a fixed reference to this template object for their assignments into
                // the _component fields.
                var __that = this;
                // Keeps the resource owner passed in on the instance field of the same name, so
                // other members of the class can reach it after Build returns.
                this.__ResourceOwner_1 = __ResourceOwner_1;
                 // nn00 is another name for this. It is used only at the end of Build, to assign
                 // __rootInstance once the whole tree exists.
                 var nn00 = this; 
                 // IsParsing marks the grid as still being built. The flag stays set until
                 // CreationComplete is called on the grid at the end of Build.
                 var nn02 = new global::Microsoft.UI.Xaml.Controls.Grid() {IsParsing = true};
                    // Thickness takes left, top, right and bottom, so the grid is inset 16 px on
                    // both sides and 10 px from the top, with no bottom margin.
                    nn02.Margin = new global::Microsoft.UI.Xaml.Thickness(16, 10, 16, 0);
                    // Column 0 is a fixed 200 px column for the labels. Column 1, defined next, is
                    // a fixed 300 px column for the values. The two widths add up to 500 px, the
                    // same value as the progress bar's MinWidth, because the bar spans both
                    // columns.
                    nn02.ColumnDefinitions.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.ColumnDefinition() {Width = new global::Microsoft.UI.Xaml.GridLength(200, global::Microsoft.UI.Xaml.GridUnitType.Pixel)}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
        }
	)));
                    nn02.ColumnDefinitions.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.ColumnDefinition() {Width = new global::Microsoft.UI.Xaml.GridLength(300, global::Microsoft.UI.Xaml.GridUnitType.Pixel)}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
        }
	)));
                    // This is the first of five rows, each a fixed 30 px, so the grid's content is
                    // 150 px tall. Rows 0 to 3 hold the label and value pairs, and row 4 holds the
                    // progress bar.
                    nn02.RowDefinitions.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.RowDefinition() {Height = new global::Microsoft.UI.Xaml.GridLength(30, global::Microsoft.UI.Xaml.GridUnitType.Pixel)}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
        }
	)));
                    nn02.RowDefinitions.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.RowDefinition() {Height = new global::Microsoft.UI.Xaml.GridLength(30, global::Microsoft.UI.Xaml.GridUnitType.Pixel)}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
        }
	)));
                    nn02.RowDefinitions.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.RowDefinition() {Height = new global::Microsoft.UI.Xaml.GridLength(30, global::Microsoft.UI.Xaml.GridUnitType.Pixel)}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
        }
	)));
                    nn02.RowDefinitions.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.RowDefinition() {Height = new global::Microsoft.UI.Xaml.GridLength(30, global::Microsoft.UI.Xaml.GridUnitType.Pixel)}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
        }
	)));
                    nn02.RowDefinitions.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.RowDefinition() {Height = new global::Microsoft.UI.Xaml.GridLength(30, global::Microsoft.UI.Xaml.GridUnitType.Pixel)}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
        }
	)));
                     // nn90 is the same grid instance under another name. All the children below
                     // are added to its Children collection.
                     var nn90 = nn02; 
                    // This static label has no Grid.SetColumn call, so it stays in the default
                    // column 0, next to its value in column 1 of the same row.
                    nn90.Children.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.TextBlock() {IsParsing = true, Text = "Output Type", VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
									{
				// Sets the Grid.Row attached property. The value in column 1 of this row uses the
				// same row index, which pairs the label with its value.
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(0));
			}
			// Gives the element a base URI pointing at the page's XAML, so that relative ms-appx
			// references resolve against that location.
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    // The value texts use FontSize 20 and have no Text of their own. Their text
                    // comes only from the binding set below.
                    nn90.Children.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.TextBlock() {IsParsing = true, FontSize = 20, VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
							// Stores this text block in _component_0 so other members of the
							// template class can reach it after Build returns.
							__that._component_0 = __p1;
									{
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(0));
			    global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(__p1, (global::System.Int32)(1));
			}
            {
                // This is a OneWay binding on Text. The provider lambda casts the data context
                // with as, so a missing context or one of another type returns (false, null) and
                // no value is supplied. The string array lists OutputType as the property path the
                // binding watches.
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, global::Uno.UI.Helpers.Xaml.ApplyExtensions.BindingApply(new global::Microsoft.UI.Xaml.Data.Binding() { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay, }, ___b => global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, null, (___ctx) => {
					var ctx = ___ctx as global::JalneTec.RalriTia.Models.PlayDetailsModel;
					if (ctx is null) return (false, null);
					// The bool result of TryGetInstance_xBind_19 decides whether the binding gets
					// a value. If the result is false, the lambda reports failure instead of
					// returning null as a value.
					bool res = TryGetInstance_xBind_19(ctx, out object value);
					if (!res) return (false, null);
					return (true, value);
				}
, null, new string[] { "OutputType" })));
            }
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    // This is the label for the second row. It sits at row 1 and column 0.
                    nn90.Children.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.TextBlock() {IsParsing = true, Text = "Output", VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
									{
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(1));
			}
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    // NoWrap together with CharacterEllipsis keeps long output on a single line.
                    // Text wider than the 300 px value column is cut off and ends with an ellipsis
                    // instead of growing the 30 px row.
                    nn90.Children.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.TextBlock() {IsParsing = true, FontSize = 20, VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center, TextWrapping = global::Microsoft.UI.Xaml.TextWrapping.NoWrap, TextTrimming = global::Microsoft.UI.Xaml.TextTrimming.CharacterEllipsis}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
							// Stores the output text block in _component_1 for the rest of the
							// template class.
							__that._component_1 = __p1;
									{
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(1));
			    global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(__p1, (global::System.Int32)(1));
			}
            {
                // The same provider pattern is used here. It watches the OutputContent path and
                // reads the value through TryGetInstance_xBind_20.
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, global::Uno.UI.Helpers.Xaml.ApplyExtensions.BindingApply(new global::Microsoft.UI.Xaml.Data.Binding() { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay, }, ___b => global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, null, (___ctx) => {
					var ctx = ___ctx as global::JalneTec.RalriTia.Models.PlayDetailsModel;
					if (ctx is null) return (false, null);
					bool res = TryGetInstance_xBind_20(ctx, out object value);
					if (!res) return (false, null);
					return (true, value);
				}
, null, new string[] { "OutputContent" })));
            }
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    // This is the label for the third row. It sits at row 2 and column 0.
                    nn90.Children.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.TextBlock() {IsParsing = true, Text = "Player Duration", VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
									{
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(2));
			}
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    nn90.Children.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.TextBlock() {IsParsing = true, FontSize = 20, VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
							// Stores the duration text block in _component_2.
							__that._component_2 = __p1;
									{
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(2));
			    global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(__p1, (global::System.Int32)(1));
			}
            {
                // This binding watches PlayerDurationText and reads the value through
                // TryGetInstance_xBind_21. As with the other bindings, a context that is not a
                // PlayDetailsModel leaves the text unset.
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, global::Uno.UI.Helpers.Xaml.ApplyExtensions.BindingApply(new global::Microsoft.UI.Xaml.Data.Binding() { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay, }, ___b => global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, null, (___ctx) => {
					var ctx = ___ctx as global::JalneTec.RalriTia.Models.PlayDetailsModel;
					if (ctx is null) return (false, null);
					bool res = TryGetInstance_xBind_21(ctx, out object value);
					if (!res) return (false, null);
					return (true, value);
				}
, null, new string[] { "PlayerDurationText" })));
            }
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    // This is the label for the fourth row. It sits at row 3 and column 0.
                    nn90.Children.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.TextBlock() {IsParsing = true, Text = "Player Position", VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
									{
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(3));
			}
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    // Only this value text has a 16 px right margin, so its text ends 16 px short
                    // of the right edge of column 1.
                    nn90.Children.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( new global::Microsoft.UI.Xaml.Controls.TextBlock() {IsParsing = true, Margin = new global::Microsoft.UI.Xaml.Thickness(0, 0, 16, 0), FontSize = 20, VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center}, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
							// Stores the position text block in _component_3.
							__that._component_3 = __p1;
									{
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(3));
			    global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(__p1, (global::System.Int32)(1));
			}
            {
                // This binding watches PlayerPositionText and reads the value through
                // TryGetInstance_xBind_22.
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, global::Uno.UI.Helpers.Xaml.ApplyExtensions.BindingApply(new global::Microsoft.UI.Xaml.Data.Binding() { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay, }, ___b => global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, null, (___ctx) => {
					var ctx = ___ctx as global::JalneTec.RalriTia.Models.PlayDetailsModel;
					if (ctx is null) return (false, null);
					bool res = TryGetInstance_xBind_22(ctx, out object value);
					if (!res) return (false, null);
					return (true, value);
				}
, null, new string[] { "PlayerPositionText" })));
            }
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    // The progress bar is built as a separate variable so that its range and width
                    // can be set before it is added to the grid's children through nn189.
                    var nn189 = nn90.Children;
                    var nn190 = new global::Microsoft.UI.Xaml.Controls.ProgressBar() {IsParsing = true}; 
                    // The bar's range is 0 to 100, so a bound PlayerPositionInt of 25 fills a
                    // quarter of the bar and 100 fills all of it. Any value beyond the range is
                    // limited to the nearest end by the range control.
                    nn190.Minimum = 0;
                    nn190.Maximum = 100;
                    // MinWidth 500 matches the combined 200 px and 300 px columns the bar spans.
                    nn190.MinWidth = 500;
                    nn189.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( nn190, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
							// Stores the progress bar in _component_4.
							__that._component_4 = __p1;
									{
				// Row 4 is the last 30 px row. A column span of 2 lets the bar run across both the
				// label and value columns.
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, (global::System.Int32)(4));
			    global::Microsoft.UI.Xaml.Controls.Grid.SetColumnSpan(__p1, (global::System.Int32)(2));
			}
            {
                // This is a OneWay binding on RangeBase.Value, so the bar's fill follows changes
                // to PlayerPositionInt. The value is read through TryGetInstance_xBind_23.
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase.ValueProperty, global::Uno.UI.Helpers.Xaml.ApplyExtensions.BindingApply(new global::Microsoft.UI.Xaml.Data.Binding() { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay, }, ___b => global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, null, (___ctx) => {
					var ctx = ___ctx as global::JalneTec.RalriTia.Models.PlayDetailsModel;
					if (ctx is null) return (false, null);
					bool res = TryGetInstance_xBind_23(ctx, out object value);
					if (!res) return (false, null);
					return (true, value);
				}
, null, new string[] { "PlayerPositionInt" })));
            }
            {

            // Applies the style stored under the key MaterialProgressBarStyle. It is looked up as
            // a static resource, not a theme resource, and hot reload is disabled for it.
            global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "MaterialProgressBarStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
            }
            {
                // Visibility is bound OneTime with no property path, so its value is read once and
                // not refreshed when the model changes. FallbackValue and TargetNullValue are both
                // Collapsed, so a failed read or a null result hides the bar.
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.UIElement.VisibilityProperty, global::Uno.UI.Helpers.Xaml.ApplyExtensions.BindingApply(new global::Microsoft.UI.Xaml.Data.Binding() { FallbackValue = "Collapsed", TargetNullValue = "Collapsed", Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime, }, ___b => global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, null, (___ctx) => {
					var ctx = ___ctx as global::JalneTec.RalriTia.Models.PlayDetailsModel;
					if (ctx is null) return (false, null);
					// TryGetInstance_xBind_24 supplies the visibility value. When it returns
					// false, the lambda reports failure and the Collapsed fallback applies.
					bool res = TryGetInstance_xBind_24(ctx, out object value);
					if (!res) return (false, null);
					return (true, value);
				}
, null, null)));
            }
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			__p1.CreationComplete();
        }
	)));
                    // The grid becomes the template root only after all of its children have been
                    // added. It still passes through the same creation callback as every other
                    // element.
                    nn00.__rootInstance = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.HomePage_ebc2483dec075805faca428c69b706a2XamlApplyExtensions.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply( nn02, __p1 =>
        {
			global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(__p1, __settings);
			global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, "ms-appx:///Views/HomePage.xaml");
			// Ends construction of the grid itself, the counterpart to the IsParsing flag set when
			// the grid was created.
			__p1.CreationComplete();
        }
	));
				// The pattern match always succeeds for the grid. __UpdateBindingsAndResources is
				// attached to each Loading event of the root, and __StopTracking to each Unloaded
				// event.
				if (__rootInstance is global::Microsoft.UI.Xaml.FrameworkElement fe) 
				{
					{
						fe.Loading += __UpdateBindingsAndResources;
						fe.Unloaded += __StopTracking;
					}
				}
				if (__rootInstance is global::Microsoft.UI.Xaml.DependencyObject depO) 
				{
					{
						// Assigns __nameScope only when the root has no name scope yet, so an
						// existing scope is never replaced. The scope's Owner is then pointed at
						// the root.
						if (global::Microsoft.UI.Xaml.NameScope.GetNameScope(depO) is null) 
						{
							global::Microsoft.UI.Xaml.NameScope.SetNameScope(depO, __nameScope);
							__nameScope.Owner = depO;
						}
						// Links this template object to the root element through
						// AddObjectReference.
						global::Uno.UI.FrameworkElementHelper.AddObjectReference(depO, this);
					}
				}
                // Returns the grid that was stored as the root. Every call to Build produces a
                // separate tree with its own bindings.
                return __rootInstance;
            }

        }
    }
}
