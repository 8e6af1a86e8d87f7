/*
 * Describes DiscreteColorKeyFrame for binding. The BindableType gets the ColorKeyFrame layer from
 * MetadataBuilder_702, which adds Value and KeyTime. It then gets a DiscreteColorKeyFrame factory
 * when this call created the builder. No properties of its own are added.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.DiscreteColorKeyFrame
	/// </summary>
	internal static class MetadataBuilder_701
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(4, typeof(Microsoft.UI.Xaml.Media.Animation.DiscreteColorKeyFrame));
			// 702 itself adds no activator; the block below is where this type's factory gets
			// attached.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_702.Build(builder);
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			return builder;
		}

		/// <summary>
		/// Each call creates a new DiscreteColorKeyFrame; the method is handed to AddActivator as a
		/// method group.
		/// </summary>
		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.DiscreteColorKeyFrame();
	}
}
