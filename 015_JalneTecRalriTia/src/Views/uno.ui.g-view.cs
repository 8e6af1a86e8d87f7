/*
 * Builds the visual tree for one row of a status list on StatusPage: a grid with a 14-pixel
 * ellipse in an auto-width column and, beside it, a panel holding a name/state label and a large
 * addresses line. Build creates the elements and binds the ellipse fill, the two text runs and the
 * addresses text to properties of the StatusAdapterItem in the data context, through one-time
 * x:Bind bindings from CreateItemBinding. After Build returns, the root's Loading event refreshes
 * resource and x:Bind bindings on the stored elements and Unloaded suspends them, so both handlers
 * depend on the component fields that Build fills.
 */
using System.ComponentModel;

namespace JalneTec.RalriTia.Views
{
	public sealed partial class StatusPage : global::JalneTec.RalriTia.Views.PageBase, global::Uno.Extensions.Navigation.IForceBindingsUpdate
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		[global::System.Diagnostics.DebuggerNonUserCode]
		private class StatusPage_Bindings : global::JalneTec.RalriTia.Views.StatusPage.IStatusPage_Bindings
		{
			/// <summary>
			/// Set once by the constructor.
			/// </summary>
			private global::JalneTec.RalriTia.Views.StatusPage Owner { get; set; }

			public StatusPage_Bindings(global::JalneTec.RalriTia.Views.StatusPage owner)
			{
				this.Owner = owner;
			}

			/// <inheritdoc />
			void global::JalneTec.RalriTia.Views.StatusPage.IStatusPage_Bindings.NotifyXLoad(string name)
			{
			}
			/// <inheritdoc />
			void global::JalneTec.RalriTia.Views.StatusPage.IStatusPage_Bindings.Initialize()
			{

			}

			/// <inheritdoc />
			void global::JalneTec.RalriTia.Views.StatusPage.IStatusPage_Bindings.Update()
			{
				var bindings = this.Owner;
			}

		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		[global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdate]
		private class __StatusPage_1c0a08fce3b09e0faa8e713a77e5923f
		{
			/// <summary>
			/// An instance keeps the elements from its Build call in weakly held component fields
			/// so the Loading and Unloaded handlers can reach them afterwards.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
			[global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdate]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			public class __PagBasΞ0_GriΞ0_VieΞ0_GriΞ1_GriΞ0_BorΞ0_StaPanΞ1_IteCon_IteTemΞ0_DatTem
			{
				/// <summary>
				/// Passed to SetBaseUri for each element that Build finishes with CreationComplete.
				/// </summary>
				private const string BaseUri = "ms-appx:///Views/StatusPage.xaml";

				/// <summary>
				/// Reads one property of an item into value; a true result tells the binding a
				/// value exists, and each getter below returns true.
				/// </summary>
				private delegate bool ItemValueGetter(global::JalneTec.RalriTia.Models.StatusAdapterItem item, out object value);

				/// <summary>
				/// Stores the resource owner passed to Build.
				/// </summary>
				private object __ResourceOwner_1;
				/// <summary>
				/// The grid that Build returns and whose Loading and Unloaded events drive the
				/// handlers below.
				/// </summary>
				private global::Microsoft.UI.Xaml.UIElement __rootInstance;

				public global::Microsoft.UI.Xaml.UIElement Build(object __ResourceOwner_1, Uno.UI.TemplateMaterializationSettings __settings)
				{
					this.__ResourceOwner_1 = __ResourceOwner_1;

					var grid = new global::Microsoft.UI.Xaml.Controls.Grid();
					// Each element is flagged IsParsing while its properties, bindings and
					// children are set, and is finished with CreationComplete only after that.
					grid.IsParsing = true;
					// The 14-pixel bottom margin separates consecutive rows; ColumnSpacing puts 12
					// pixels between the indicator and the text.
					grid.Margin = new global::Microsoft.UI.Xaml.Thickness(0, 0, 0, 14);
					grid.ColumnSpacing = 12;
					// Column 0 sizes to the ellipse (14 wide) and column 1 takes all remaining
					// width, so long text is trimmed rather than pushing the indicator away.
					grid.ColumnDefinitions.Add(CreateColumn(global::Microsoft.UI.Xaml.GridUnitType.Auto, __settings));
					grid.ColumnDefinitions.Add(CreateColumn(global::Microsoft.UI.Xaml.GridUnitType.Star, __settings));

					// The 7-pixel top margin with top alignment lowers the dot to sit beside the
					// first text line rather than centring it on both lines.
					var linkIndicator = new global::Microsoft.UI.Xaml.Shapes.Ellipse()
					{
						IsParsing = true,
						Width = 14,
						Height = 14,
						Margin = new global::Microsoft.UI.Xaml.Thickness(0, 7, 0, 0),
						VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Top,
					};
					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(linkIndicator, __settings);
					// Stored so the Loading and Unloaded handlers can refresh and suspend this
					// element's Fill binding to LinkBrush.
					this._component_0 = linkIndicator;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(linkIndicator, global::Microsoft.UI.Xaml.Shapes.Shape.FillProperty, CreateItemBinding(TryGetInstance_xBind_1));
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(linkIndicator, BaseUri);
					linkIndicator.CreationComplete();
					grid.Children.Add(linkIndicator);

					var textPanel = new global::Microsoft.UI.Xaml.Controls.StackPanel();
					textPanel.IsParsing = true;

					var label = new global::Microsoft.UI.Xaml.Controls.TextBlock()
					{
						IsParsing = true,
						TextTrimming = global::Microsoft.UI.Xaml.TextTrimming.CharacterEllipsis,
					};

					// Name and state share one TextBlock as separate runs, so the whole line is
					// trimmed with a single ellipsis when it overflows column 1.
					var nameRun = new global::Microsoft.UI.Xaml.Documents.Run();
					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(nameRun, __settings);
					this._component_1 = nameRun;
					// The bound runs join the builder's name scope, which is also attached to the
					// root below when the root has none.
					global::Microsoft.UI.Xaml.NameScope.SetNameScope(this._component_1, __nameScope);
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(nameRun, global::Microsoft.UI.Xaml.Documents.Run.TextProperty, CreateItemBinding(TryGetInstance_xBind_2));
					label.Inlines.Add(nameRun);

					// Fixed two-space gap: a Name of "A" and a LinkState of "Up" display as "A
					// Up".
					var spacerRun = new global::Microsoft.UI.Xaml.Documents.Run()
					{
						Text = "  ",
					};
					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(spacerRun, __settings);
					label.Inlines.Add(spacerRun);

					var stateRun = new global::Microsoft.UI.Xaml.Documents.Run();
					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(stateRun, __settings);
					this._component_2 = stateRun;
					global::Microsoft.UI.Xaml.NameScope.SetNameScope(this._component_2, __nameScope);
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(stateRun, global::Microsoft.UI.Xaml.Documents.Run.TextProperty, CreateItemBinding(TryGetInstance_xBind_3));
					label.Inlines.Add(stateRun);

					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(label, __settings);
					this._component_3 = label;
					// The label's style is looked up by the key StatusLabelStyle in the app's
					// global static resources.
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(label, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", false, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(label, BaseUri);
					label.CreationComplete();
					textPanel.Children.Add(label);

					var addresses = new global::Microsoft.UI.Xaml.Controls.TextBlock()
					{
						IsParsing = true,
						FontSize = 30,
						FontWeight = global::Microsoft.UI.Text.FontWeights.SemiBold,
					};
					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(addresses, __settings);
					this._component_4 = addresses;
					global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(addresses, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, CreateItemBinding(TryGetInstance_xBind_4));
					// Foreground comes from the CardForegroundBrush resource, which the Loading
					// handler refreshes through UpdateResourceBindings.
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(addresses, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "CardForegroundBrush", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(addresses, BaseUri);
					addresses.CreationComplete();
					textPanel.Children.Add(addresses);

					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(textPanel, __settings);
					// Places the text panel in the star-sized column next to the indicator.
					global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(textPanel, 1);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(textPanel, BaseUri);
					textPanel.CreationComplete();
					grid.Children.Add(textPanel);

					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(grid, __settings);
					global::Uno.UI.FrameworkElementHelper.SetBaseUri(grid, BaseUri);
					grid.CreationComplete();
					this.__rootInstance = grid;

					// Handlers are attached only when the root is a FrameworkElement; a grid
					// always is.
					if (__rootInstance is global::Microsoft.UI.Xaml.FrameworkElement s1)
					{
						s1.Loading += __UpdateBindingsAndResources;
						s1.Unloaded += __StopTracking;
					}

					if (__rootInstance is global::Microsoft.UI.Xaml.DependencyObject __depObject)
					{
						// An existing name scope on the root is kept; only a root without one
						// receives the builder's scope and becomes its owner.
						if (global::Microsoft.UI.Xaml.NameScope.GetNameScope(__depObject) == null)
						{
							global::Microsoft.UI.Xaml.NameScope.SetNameScope(__depObject, __nameScope);
							__nameScope.Owner = __depObject;
						}

						// Ties this builder to the root element so the handlers and component
						// fields stay tied to the tree they serve.
						global::Uno.UI.FrameworkElementHelper.AddObjectReference(__depObject, this);
					}

					return __rootInstance;
				}

				/// <summary>
				/// GridLength(1, unitType) gives 1* for Star; for Auto the value 1 plays no part in
				/// sizing.
				/// </summary>
				private static global::Microsoft.UI.Xaml.Controls.ColumnDefinition CreateColumn(global::Microsoft.UI.Xaml.GridUnitType unitType, Uno.UI.TemplateMaterializationSettings settings)
				{
					var column = new global::Microsoft.UI.Xaml.Controls.ColumnDefinition()
					{
						Width = new global::Microsoft.UI.Xaml.GridLength(1, unitType),
					};
					global::Uno.UI.Helpers.MarkupHelper.OnTemplateMemberCreated(column, settings);
					return column;
				}

				/// <summary>
				/// Wraps a getter in a one-time binding whose provider checks that the data context
				/// is a StatusAdapterItem; a null or other context yields (false, null), so the
				/// getter never receives null. Because the mode is OneTime, later property changes
				/// on the item are not pushed until the Loading handler applies the bindings again.
				/// </summary>
				private static global::Microsoft.UI.Xaml.Data.BindingBase CreateItemBinding(ItemValueGetter getter)
				{
					return global::Uno.UI.Helpers.Xaml.ApplyExtensions.BindingApply(
						new global::Microsoft.UI.Xaml.Data.Binding()
						{
							Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime,
						},
						(___b) => global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(
							___b,
							null,
							___ctx => ___ctx is global::JalneTec.RalriTia.Models.StatusAdapterItem ___tctx && getter(___tctx, out var o)
								? (true, o)
								: (false, null),
							null,
							null));
				}

				/// <summary>
				/// Each holder is created with weak referencing requested, and the matching
				/// property casts its instance back to the element type.
				/// </summary>
				private global::Microsoft.UI.Xaml.Markup.ComponentHolder _component_1_Holder = new global::Microsoft.UI.Xaml.Markup.ComponentHolder(shouldWeakRef:true);
				private global::Microsoft.UI.Xaml.Documents.Run _component_1 { get => (global::Microsoft.UI.Xaml.Documents.Run)_component_1_Holder.Instance; set => _component_1_Holder.Instance = value; }

				private global::Microsoft.UI.Xaml.Markup.ComponentHolder _component_2_Holder = new global::Microsoft.UI.Xaml.Markup.ComponentHolder(shouldWeakRef:true);
				private global::Microsoft.UI.Xaml.Documents.Run _component_2 { get => (global::Microsoft.UI.Xaml.Documents.Run)_component_2_Holder.Instance; set => _component_2_Holder.Instance = value; }

				private global::Microsoft.UI.Xaml.Markup.ComponentHolder _component_0_Holder = new global::Microsoft.UI.Xaml.Markup.ComponentHolder(shouldWeakRef:true);
				private global::Microsoft.UI.Xaml.Shapes.Ellipse _component_0 { get => (global::Microsoft.UI.Xaml.Shapes.Ellipse)_component_0_Holder.Instance; set => _component_0_Holder.Instance = value; }
				private global::Microsoft.UI.Xaml.Markup.ComponentHolder _component_3_Holder = new global::Microsoft.UI.Xaml.Markup.ComponentHolder(shouldWeakRef:true);
				private global::Microsoft.UI.Xaml.Controls.TextBlock _component_3 { get => (global::Microsoft.UI.Xaml.Controls.TextBlock)_component_3_Holder.Instance; set => _component_3_Holder.Instance = value; }

				private global::Microsoft.UI.Xaml.Markup.ComponentHolder _component_4_Holder = new global::Microsoft.UI.Xaml.Markup.ComponentHolder(shouldWeakRef:true);
				private global::Microsoft.UI.Xaml.Controls.TextBlock _component_4 { get => (global::Microsoft.UI.Xaml.Controls.TextBlock)_component_4_Holder.Instance; set => _component_4_Holder.Instance = value; }
				private global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();

				/// <summary>
				/// Resource bindings are refreshed first, then x:Bind bindings applied; the label
				/// (_component_3) gets only the resource refresh because its own bindings sit on
				/// its runs, _component_1 and _component_2.
				/// </summary>
				private void __UpdateBindingsAndResources(global::Microsoft.UI.Xaml.FrameworkElement s, object e)
				{
					// Resources

					global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(this._component_0);

					global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(this._component_1);

					global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(this._component_2);

					global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(this._component_3);

					global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(this._component_4);

					global::Uno.UI.Xaml.BindingHelper.ApplyXBind(this._component_0);

					global::Uno.UI.Xaml.BindingHelper.ApplyXBind(this._component_1);

					global::Uno.UI.Xaml.BindingHelper.ApplyXBind(this._component_2);

					global::Uno.UI.Xaml.BindingHelper.ApplyXBind(this._component_4);
				}

				/// <summary>
				/// Suspends x:Bind on the same four elements the Loading handler applies it to.
				/// </summary>
				private void __StopTracking(object s, global::Microsoft.UI.Xaml.RoutedEventArgs e)
				{
					global::Uno.UI.Xaml.BindingHelper.SuspendXBind(this._component_0);

					global::Uno.UI.Xaml.BindingHelper.SuspendXBind(this._component_1);

					global::Uno.UI.Xaml.BindingHelper.SuspendXBind(this._component_2);

					global::Uno.UI.Xaml.BindingHelper.SuspendXBind(this._component_4);
				}
				/// <summary>
				/// Each getter reads one item property with no null check, relying on the type test
				/// in CreateItemBinding; this one supplies the ellipse Fill.
				/// </summary>
				private static bool TryGetInstance_xBind_1(global::JalneTec.RalriTia.Models.StatusAdapterItem ___tctx, out object o){
					o = null;

					o = ___tctx.LinkBrush;
					return true;
				}
				/// <summary>
				/// Supplies the name run's text.
				/// </summary>
				private static bool TryGetInstance_xBind_2(global::JalneTec.RalriTia.Models.StatusAdapterItem ___tctx, out object o){
					o = null;

					o = ___tctx.Name;
					return true;
				}
				/// <summary>
				/// Supplies the state run's text, shown after the two-space spacer.
				/// </summary>
				private static bool TryGetInstance_xBind_3(global::JalneTec.RalriTia.Models.StatusAdapterItem ___tctx, out object o){
					o = null;

					o = ___tctx.LinkState;
					return true;
				}
				/// <summary>
				/// Supplies the 30-point semibold addresses line.
				/// </summary>
				private static bool TryGetInstance_xBind_4(global::JalneTec.RalriTia.Models.StatusAdapterItem ___tctx, out object o){
					o = null;

					o = ___tctx.AddressesText;
					return true;
				}
			}
		}
	}
}
