using global::Uno.UI.DataBinding;

namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// Provides access to x:Bind metadata and value providers for AOT purposes.
	/// </summary>
	internal static class MetadataBuilder_050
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
			// A hot restart parent is reused as is, so bind-ability from the previous metadata
			// stays in place. Only without a parent is a new description for the cell type created
			// here.
			var bindableType = parent ?? new BindableType(flags: 132, type: typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridCell));
			// The registrations from MetadataBuilder_006 are applied onto this instance before the
			// cell's own property is added.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_006.Build(bindableType);
			// The activator is attached only to a newly created description, so a reused parent
			// never gets a second one.
			if(parent is null)
			{
				bindableType.AddActivator(static () => new global::CommunityToolkit.WinUI.UI.Controls.DataGridCell());
			}
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGridCell.IsValidProperty, typeof(bool));
			return bindableType;
		}
	}
}
