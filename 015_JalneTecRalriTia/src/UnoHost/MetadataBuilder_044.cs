using global::Uno.UI.DataBinding;

namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// Provides access to x:Bind metadata and value providers for AOT purposes.
	/// </summary>
	internal static class MetadataBuilder_044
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
			// A hot restart parent is reused as is, so the bind-ability it already carries from
			// the previous metadata stays in place. Only when no parent is given is a fresh
			// description created, keyed to the item automation peer type.
			var bindableType = parent ?? new BindableType(flags: 4, type: typeof(global::CommunityToolkit.WinUI.UI.Automation.Peers.DataGridItemAutomationPeer));
			// The registrations from MetadataBuilder_037 are added onto this same instance, reused
			// or new, so the caller gets one object holding both sets.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_037.Build(bindableType);
			return bindableType;
		}
	}
}
