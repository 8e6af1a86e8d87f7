/*
 * Registers binding metadata for the CommunityToolkit DataGrid control with Uno's binding system,
 * so bindings can reach its members through typed delegates and dependency properties. The
 * parameterless Build passes null to the second overload. That overload either creates a new
 * BindableType for DataGrid or reuses a given parent. It then passes the object to
 * MetadataBuilder_001.Build, adds an activator only for a fresh object, and registers DataGrid's
 * own properties. The same object that is filled in place is also returned, so callers that pass a
 * parent end up holding the result already.
 */
using global::Uno.UI.DataBinding;

namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// Provides access to x:Bind metadata and value providers for AOT purposes.
	/// </summary>
	internal static class MetadataBuilder_049
	{
		/// <summary>
		/// Builds binding meta-data for all available XAML types
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build() => Build(null);
		/// <summary>
		/// Builds binding meta-data for all available XAML types
		/// </summary>
		/// <param name="parent">Parent hot restart bindable type to take over bind-ability for types, properties etc. existing in previous version of metadata</param>
		/// <returns>Built BindableType</returns>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			// The flags and type here are used only when parent is null; a non-null parent keeps
			// whatever flags and type it was created with. For example, Build() reaches this line
			// with parent null and gets a new object with flags 172 for DataGrid, while
			// Build(existing) skips the constructor entirely.
			var bindableType = parent ?? new BindableType(flags: 172, type: typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGrid));
			// MetadataBuilder_001.Build receives the same object before anything DataGrid-specific
			// is added, so whatever it registers precedes the activator and the properties below;
			// moving this call changes that order.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_001.Build(bindableType);
			// The activator is added only for a freshly created object, so a reused parent is
			// never given a second activator by this method, while the property registrations
			// below run in both cases.
			if(parent is null)
			{
				// The static lambda captures nothing and calls DataGrid's parameterless
				// constructor, giving the binding system a typed way to create instances.
				bindableType.AddActivator(static () => new global::CommunityToolkit.WinUI.UI.Controls.DataGrid());
			}
			// Plain CLR properties are registered by name with a getter that casts the instance to
			// DataGrid and ignores the precedence argument. Columns gets a null setter, so this
			// metadata offers no way to assign a new collection; its contents are changed through
			// the existing ObservableCollection instead.
			bindableType.AddProperty("Columns", typeof(global::System.Collections.ObjectModel.ObservableCollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn>), static (object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) => ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).Columns, null);
			// Both delegates use direct casts: an instance that is not a DataGrid, or a value that
			// is not a DataGridColumn, throws InvalidCastException, while a null value passes the
			// cast and is assigned as null.
			bindableType.AddProperty("CurrentColumn", typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn), static (object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) => ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).CurrentColumn, static (object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) => ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).CurrentColumn = (global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn)value);
			// Same getter and setter pattern with a string cast; a null value is assigned
			// unchanged, and any non-string value throws on the cast.
			bindableType.AddProperty("RowGroupHeaderPropertyNameAlternative", typeof(string), static (object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) => ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowGroupHeaderPropertyNameAlternative, static (object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) => ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowGroupHeaderPropertyNameAlternative = (string)value);
			// Registered read-only like Columns: the getter returns the live collection of styles,
			// and the null setter leaves no assignment path.
			bindableType.AddProperty("RowGroupHeaderStyles", typeof(global::System.Collections.ObjectModel.ObservableCollection<global::Microsoft.UI.Xaml.Style>), static (object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) => ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowGroupHeaderStyles, null);
			// SelectedItems is also read-only here and is declared only as IList, so a binding
			// sees the untyped list the grid exposes.
			bindableType.AddProperty("SelectedItems", typeof(global::System.Collections.IList), static (object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) => ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).SelectedItems, null);
			// From here on each property is registered through its DependencyProperty plus a value
			// type, with no custom delegates; only the Type argument describes the value, for
			// example Brush for this one.
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.AlternatingRowBackgroundProperty, typeof(global::Microsoft.UI.Xaml.Media.Brush));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.AlternatingRowForegroundProperty, typeof(global::Microsoft.UI.Xaml.Media.Brush));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.AreRowDetailsFrozenProperty, typeof(bool));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.AreRowGroupHeadersFrozenProperty, typeof(bool));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.AutoGenerateColumnsProperty, typeof(bool));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.CanUserReorderColumnsProperty, typeof(bool));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.CanUserResizeColumnsProperty, typeof(bool));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.CanUserSortColumnsProperty, typeof(bool));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.CellStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.ClipboardCopyModeProperty, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridClipboardCopyMode));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.ColumnHeaderHeightProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.ColumnHeaderStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.ColumnWidthProperty, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridLength));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.DataFetchSizeProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.DragIndicatorStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.DropLocationIndicatorStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			// FrozenColumnCount is declared as int, unlike the width and height values, which are
			// declared as double.
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.FrozenColumnCountProperty, typeof(int));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.GridLinesVisibilityProperty, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.HeadersVisibilityProperty, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.HorizontalGridLinesBrushProperty, typeof(global::Microsoft.UI.Xaml.Media.Brush));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.HorizontalScrollBarVisibilityProperty, typeof(global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.IsReadOnlyProperty, typeof(bool));
			// IsValidProperty here belongs to DataGrid; DataGridCell registers its own
			// IsValidProperty separately in MetadataBuilder_050.
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.IsValidProperty, typeof(bool));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.IncrementalLoadingThresholdProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.IncrementalLoadingTriggerProperty, typeof(global::Microsoft.UI.Xaml.Controls.IncrementalLoadingTrigger));
			// ItemsSource is declared as the non-generic IEnumerable, so any enumerable value fits
			// the recorded type.
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.ItemsSourceProperty, typeof(global::System.Collections.IEnumerable));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.MaxColumnWidthProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.MinColumnWidthProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.RowBackgroundProperty, typeof(global::Microsoft.UI.Xaml.Media.Brush));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.RowDetailsTemplateProperty, typeof(global::Microsoft.UI.Xaml.DataTemplate));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.RowDetailsVisibilityModeProperty, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridRowDetailsVisibilityMode));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.RowForegroundProperty, typeof(global::Microsoft.UI.Xaml.Media.Brush));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.RowHeightProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.RowHeaderWidthProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.RowHeaderStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.RowStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.SelectionModeProperty, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridSelectionMode));
			// SelectedIndex (int) and SelectedItem (object) are registered separately, next to the
			// read-only SelectedItems list above.
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.SelectedIndexProperty, typeof(int));
			// The declared type is object, so a value of any type fits what is recorded for
			// SelectedItem.
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.SelectedItemProperty, typeof(object));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.VerticalGridLinesBrushProperty, typeof(global::Microsoft.UI.Xaml.Media.Brush));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGrid.VerticalScrollBarVisibilityProperty, typeof(global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility));
			// The returned reference is the parent itself when one was passed, otherwise the new
			// object built at the top of the method.
			return bindableType;
		}
	}
}
