/*
 * Describes ColorKeyFrameCollection for binding. The BindableType is handed to
 * MetadataBuilder_123, then a factory creating a new collection is attached when this call created
 * the builder. No properties of the collection itself are registered here.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.ColorKeyFrameCollection
	/// </summary>
	internal static class MetadataBuilder_695
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(2, typeof(Microsoft.UI.Xaml.Media.Animation.ColorKeyFrameCollection));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_123.Build(builder);
			// Skipped when parent is given, since the caller's BindableType stands for another
			// type.
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			return builder;
		}

		/// <summary>
		/// Each call returns a separate new collection, so instances created through this activator
		/// do not share one collection object.
		/// </summary>
		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.ColorKeyFrameCollection();
	}
}
