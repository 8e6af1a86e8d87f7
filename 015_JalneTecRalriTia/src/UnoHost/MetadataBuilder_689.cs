/*
 * Builds binding metadata for BeginStoryboard on a fresh or caller-supplied BindableType. The
 * builder is first passed to MetadataBuilder_256. A factory for a new BeginStoryboard is attached
 * when this call created the builder. Finally StoryboardProperty is registered with the Storyboard
 * type.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.BeginStoryboard
	/// </summary>
	internal static class MetadataBuilder_689
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(3, typeof(Microsoft.UI.Xaml.Media.Animation.BeginStoryboard));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_256.Build(builder);
			// When parent is supplied, the caller's builder describes another type, so this
			// BeginStoryboard factory is skipped.
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			// Registered after the MetadataBuilder_256 call, so this type's entry follows the
			// inherited ones on the same builder.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.BeginStoryboard.StoryboardProperty, typeof(Microsoft.UI.Xaml.Media.Animation.Storyboard));
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.BeginStoryboard();
	}
}
