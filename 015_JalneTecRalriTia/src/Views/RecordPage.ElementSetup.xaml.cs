/*
 * Configures the named elements of the record page, one method per element, as each is built. Most
 * methods first keep the element in a field or property of the page reached through __that, and
 * for named elements also register it in the name scope reached through ejb. They then place it in
 * its parent Grid, apply styles or brushes looked up through the shared GlobalStaticResources
 * parse context, and bind its properties to paths on the DataContext. Most methods end with
 * SetBaseUri and CreationComplete, so setup is finished only after every property, binding and
 * handler is attached.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.Foundation.Collections;
using JalneTec.WelvaLio.Contract;

using Uno.Extensions;
using Uno.Extensions.Navigation;
using Uno.Toolkit.UI;
using Microsoft.UI.Xaml.Automation.Peers;
using JalneTec.RalriTia.Services;

using Microsoft.UI.Dispatching;



namespace JalneTec.RalriTia.Views


{
    public sealed partial class RecordPage : Page, IFocusableItemsProvider
    {
        private sealed partial class gv
        {
                /// <summary>
                /// Keeps the header grid in _component_3 without registering a name, so code
                /// reaches it only through that field. It then pins the grid to the top row and
                /// gives it the chrome background and border brushes.
                /// </summary>
                internal void SetupHeaderGrid(global::Microsoft.UI.Xaml.Controls.Grid __p1)
                {
                    __that._component_3 = __p1;
                    // Row 0 is the top row of the parent Grid and has no effect unless the parent
                    // is a Grid; the other elements in this file that the code places in row 0
                    // share the same top band.
                    global::Microsoft.UI.Xaml.Controls.Grid.SetRow( (global::Microsoft.UI.Xaml.FrameworkElement)__p1, 0);
					// Both chrome brushes are applied with isThemeResourceExtension set to true,
					// so they are resolved as theme resources, unlike the static TitleMedium style
					// lookups below.
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.Panel.BackgroundProperty, "ChromeBackgroundBrush", isThemeResourceExtension: true, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.Grid.BorderBrushProperty, "ChromeBorderBrush", isThemeResourceExtension: true, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					// The same page base URI is given to each FrameworkElement set up here, so
					// relative resource paths on any of them resolve against the same page
					// location.
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Only a static style and the base URI are applied; the code sets no row or
                /// column, so the Grid defaults of row 0 and column 0 apply if the parent is a
                /// Grid.
                /// </summary>
                internal void SetupTitleText(global::Microsoft.UI.Xaml.Controls.TextBlock __p1)
                {
                    __that._component_4 = __p1;
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "TitleMedium", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The text comes from the InputPortType path of the DataContext. The binding has
                /// no Mode, so it uses the default and only flows from source to TextBlock.
                /// </summary>
                internal void SetupInputPortTypeText(global::Microsoft.UI.Xaml.Controls.TextBlock __p1)
                {
                    __that._component_5 = __p1;
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "TitleMedium", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"InputPortType"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Goes to column 1, row 0, one column right of the main title, with the same
                /// TitleMedium style, so the header titles line up as one row.
                /// </summary>
                internal void SetupSecondColumnTitleText(global::Microsoft.UI.Xaml.Controls.TextBlock __p1)
                {
                    __that._component_6 = __p1;
                    global::Microsoft.UI.Xaml.Controls.Grid.SetColumn( (global::Microsoft.UI.Xaml.FrameworkElement)__p1, 1);
                    global::Microsoft.UI.Xaml.Controls.Grid.SetRow( (global::Microsoft.UI.Xaml.FrameworkElement)__p1, 0);
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "TitleMedium", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Goes to column 2, row 0, making the third header title; it matches the column
                /// that the input mapping container takes one row lower.
                /// </summary>
                internal void SetupThirdColumnTitleText(global::Microsoft.UI.Xaml.Controls.TextBlock __p1)
                {
                    __that._component_7 = __p1;
                    global::Microsoft.UI.Xaml.Controls.Grid.SetColumn( (global::Microsoft.UI.Xaml.FrameworkElement)__p1, 2);
                    global::Microsoft.UI.Xaml.Controls.Grid.SetRow( (global::Microsoft.UI.Xaml.FrameworkElement)__p1, 0);
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "TitleMedium", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Stored in the LivePreviewCheckBox property and registered under the same name,
                /// so a lookup by name and the property return the same control.
                /// </summary>
                internal void SetupLivePreviewCheckBox(global::Microsoft.UI.Xaml.Controls.CheckBox __p1)
                {
					ejb.__nameScope.RegisterName("LivePreviewCheckBox", __p1);__that.LivePreviewCheckBox = __p1;
					// TwoWay mode means a user click on the check box writes IsChecked back to
					// LivePreview, and a change to LivePreview in the source updates the box.
					// Without TwoWay, user clicks would not reach the source.
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"LivePreview", Mode = global::Microsoft.UI.Xaml.Data.BindingMode.TwoWay}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Only the command comes from the DataContext, through ConfigInputCommand, so
                /// whether the button is enabled follows that command's CanExecute state.
                /// </summary>
                internal void SetupConfigInputButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("ConfigInputButton", __p1);__that.ConfigInputButton = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"ConfigInputCommand"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The bound path is ChangeTrigger, with no Command suffix, unlike the other
                /// buttons; the source property must carry exactly that name, or the button is left
                /// with no command.
                /// </summary>
                internal void SetupChangeTriggerButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("ChangeTriggerButton", __p1);__that.ChangeTriggerButton = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"ChangeTrigger"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The container is stored twice, in _component_8 and in InputMappingContainer, and
                /// is registered by name. It sits at column 2, row 1, just below the third header
                /// title.
                /// </summary>
                internal void SetupInputMappingContainer(global::Microsoft.UI.Xaml.Controls.ContentControl __p1)
                {
                    __that._component_8 = __p1;
					ejb.__nameScope.RegisterName("InputMappingContainer", __p1);__that.InputMappingContainer = __p1;

					global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(__p1, 2);
					
					global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, 1);
					// The Tapped delegate is the Invoke method of a handler object built from the
					// weak reference that ejb exposes through IWeakReferenceProvider, so taps go
					// through that handler, not a method of this class.
					__p1.Tapped += new global::JalneTec.RalriTia.Views.RecordPage.__RecordPage_b6dc1bae9c10a332323360d421624740.__PagΞ0_GriΞ1_GriΞ5_ConCon_Tap_Tapped_Handler(((global::Uno.UI.DataBinding.IWeakReferenceProvider)ejb).WeakReference).Invoke;
					
					// The FocusVisualContentControl style is applied after the handler is
					// attached; it is a static lookup, so it is not tied to theme resources.
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "FocusVisualContentControl", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The preview, stop and record buttons below are set up the same way: name
                /// registration, a single command binding and the finishing steps, with no layout
                /// or style set here.
                /// </summary>
                internal void SetupPreviewButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("PreviewButton", __p1);__that.PreviewButton = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"PreviewCommand"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Bound to StopCommand; as with the other buttons here, the command's CanExecute
                /// decides whether the user can press it.
                /// </summary>
                internal void SetupStopButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("StopButton", __p1);__that.StopButton = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"StopCommand"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Bound to RecordCommand by path alone, so the target is whatever object is the
                /// DataContext when the binding is evaluated.
                /// </summary>
                internal void SetupRecordButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("RecordButton", __p1);__that.RecordButton = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"RecordCommand"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The button gets two bindings from the source: its command from SaveCueCommand
                /// and its visibility from SaveCueVisible.
                /// </summary>
                internal void SetupSaveCueButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("SaveCueButton", __p1);__that.SaveCueButton = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"SaveCueCommand"}
					);
					// No converter is set, so SaveCueVisible must give a value that Visibility
					// accepts as is. A plain bool here would need a converter that this binding
					// does not supply.
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.UIElement.VisibilityProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"SaveCueVisible"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Mirrors the save-cue button, with SaveSnapshotCommand for the action and
                /// SaveSnapshotVisible, again without a converter, for whether it is shown.
                /// </summary>
                internal void SetupSaveSnapshotButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("SaveSnapshotButton", __p1);__that.SaveSnapshotButton = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"SaveSnapshotCommand"}
					);
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.UIElement.VisibilityProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"SaveSnapshotVisible"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Both the label and the action come from the source, so one button can act as
                /// play or pause, shown by TestPlayPauseLabel and run by TestPlayPauseCommand.
                /// </summary>
                internal void SetupTestPlayPauseButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("TestPlayPauseButton", __p1);__that.TestPlayPauseButton = __p1;
					// Binding Content, not setting it once, lets the caption change whenever
					// TestPlayPauseLabel changes in the source.
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.ContentControl.ContentProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"TestPlayPauseLabel"}
					);
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"TestPlayPauseCommand"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Only the restart command is bound; the label and visibility are not set in this
                /// method.
                /// </summary>
                internal void SetupTestRestartButton(global::Microsoft.UI.Xaml.Controls.Button __p1)
                {
					ejb.__nameScope.RegisterName("TestRestartButton", __p1);__that.TestRestartButton = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"TestRestartCommand"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// A Run is a text element, not a FrameworkElement, so this method stops after the
                /// text binding and font and makes no SetBaseUri or CreationComplete call.
                /// </summary>
                internal void SetupMonitorIPRun(global::Microsoft.UI.Xaml.Documents.Run __p1)
                {
                    __that._component_9 = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Documents.Run.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"MonitorIP"}
					);
					// MaterialBoldFontFamily is applied to the Run alone, so only the MonitorIP
					// value is set in that font; the rest of its TextBlock keeps the TextBlock's
					// own style.
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Documents.TextElement.FontFamilyProperty, "MaterialBoldFontFamily", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                }

                /// <summary>
                /// Binds the TextBlock's Visibility to the same MonitorIP path that feeds the Run,
                /// so whether the whole line shows depends on that value.
                /// </summary>
                internal void SetupMonitorIPText(global::Microsoft.UI.Xaml.Controls.TextBlock __p1)
                {
                    __that._component_10 = __p1;
					// StringToVisibilityConverter is fetched with ResolveResourceStatic as this
					// binding is created and cast to IValueConverter, so it must already be
					// present among the resources the parse context reaches.
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.UIElement.VisibilityProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"MonitorIP", Converter = (global::Microsoft.UI.Xaml.Data.IValueConverter) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( "StringToVisibilityConverter" , typeof(global::Microsoft.UI.Xaml.Data.IValueConverter), context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_)}
					);
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "MaterialWeightLightTextStyle", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Same pattern as the MonitorIP Run, bound to MonitorSource and set in the bold
                /// font family.
                /// </summary>
                internal void SetupMonitorSourceRun(global::Microsoft.UI.Xaml.Documents.Run __p1)
                {
                    __that._component_11 = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Documents.Run.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"MonitorSource"}
					);
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Documents.TextElement.FontFamilyProperty, "MaterialBoldFontFamily", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                }

                /// <summary>
                /// Pairs with the MonitorSource Run: the Run shows the value, and this TextBlock's
                /// visibility follows the same path through StringToVisibilityConverter.
                /// </summary>
                internal void SetupMonitorSourceText(global::Microsoft.UI.Xaml.Controls.TextBlock __p1)
                {
                    __that._component_12 = __p1;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.UIElement.VisibilityProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"MonitorSource", Converter = (global::Microsoft.UI.Xaml.Data.IValueConverter) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic( "StringToVisibilityConverter" , typeof(global::Microsoft.UI.Xaml.Data.IValueConverter), context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_)}
					);
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "MaterialWeightLightTextStyle", context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// Not stored in a field and not registered by name, so code cannot reach this
                /// border later except through its handler or the visual tree. It takes column 1 of
                /// its parent Grid and row 0 by default.
                /// </summary>
                internal void SetupTriggerBorder(global::Microsoft.UI.Xaml.Controls.Border __p1)
                {
					global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(__p1, 1);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					// Attaches a tap handler built from ejb's weak reference, like the input
					// mapping container, but through its own handler type.
					__p1.Tapped += new global::JalneTec.RalriTia.Views.RecordPage.__RecordPage_b6dc1bae9c10a332323360d421624740.__PagΞ0_GriΞ1_GriΞ8_GriΞ3_GriΞ1_Bor_Tap_Tapped_Handler(((global::Uno.UI.DataBinding.IWeakReferenceProvider)ejb).WeakReference).Invoke;
					// Visibility comes directly from TriggerButtonVisibility without a converter,
					// so that source property must already be a Visibility-compatible value.
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.UIElement.VisibilityProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"TriggerButtonVisibility"}
					);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The list is registered by name and placed at column 1, row 2 of its parent Grid,
                /// the column of the second header title.
                /// </summary>
                internal void SetupUniverseDataList(global::Microsoft.UI.Xaml.Controls.ListView __p1)
                {
					ejb.__nameScope.RegisterName("UniverseDataList", __p1);__that.UniverseDataList = __p1;

					global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(__p1, 1);
					
					global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, 2);
					// ItemsSource comes from UniverseItems in the source. With the default binding
					// mode, a new collection there replaces the list's items.
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(__p1, global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemsSourceProperty, new global::Microsoft.UI.Xaml.Data.Binding{ Path = (string)"UniverseItems"}
					);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The icon is kept in _component_13, and only its foreground is set here, from the
                /// chrome foreground brush as a theme resource, matching the header's chrome
                /// brushes.
                /// </summary>
                internal void SetupAppIcon(global::JalneTec.RalriTia.Controls.AppIcon __p1)
                {
                    __that._component_13 = __p1;
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty, "ChromeForegroundBrush", isThemeResourceExtension: true, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The footer takes row 2 of its parent Grid and is registered as Footer; no column
                /// is set, so it stays in column 0.
                /// </summary>
                internal void SetupFooter(global::JalneTec.RalriTia.Controls.FooterControl __p1)
                {
					ejb.__nameScope.RegisterName("Footer", __p1);__that.Footer = __p1;
					global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, 2);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }

                /// <summary>
                /// The page itself is stored in _component_14 and given
                /// ApplicationPageBackgroundThemeBrush as a theme resource behind the chrome-styled
                /// header.
                /// </summary>
                internal void SetupPage(global::Microsoft.UI.Xaml.Controls.Page __p1)
                {
                    __that._component_14 = __p1;
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, "ApplicationPageBackgroundThemeBrush", isThemeResourceExtension: true, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_RecordPage_b6dc1bae9c10a332323360d421624740);
					((global::Microsoft.UI.Xaml.FrameworkElement)__p1).CreationComplete();
                }
        }
		/// <summary>
		/// Declares the members a bindings object for the page must provide: setup, refresh,
		/// resource refresh, stopping tracking, and a notice keyed by a name string.
		/// </summary>
		private interface IRecordPage_Bindings
		{
			void Initialize();
			void Update();
			void UpdateResources();
			void StopTracking();
			void NotifyXLoad(string name);
		}
	}
}
