/*
 * Builds binding metadata for ContentThemeTransition. The builder is passed to MetadataBuilder_686
 * first. It gets a factory creating a new ContentThemeTransition when this call created it, then
 * HorizontalOffsetProperty and VerticalOffsetProperty, each recorded as double.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.ContentThemeTransition
	/// </summary>
	internal static class MetadataBuilder_698
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(4, typeof(Microsoft.UI.Xaml.Media.Animation.ContentThemeTransition));
			// The return value of this call is discarded; only the builder object passed in is
			// used afterward.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_686.Build(builder);
			// A supplied parent belongs to a more derived type's build, so no
			// ContentThemeTransition factory is attached in that case.
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			// Added after the base builder has run, so the offsets follow whatever entries
			// MetadataBuilder_686 adds.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ContentThemeTransition.HorizontalOffsetProperty, typeof(double));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ContentThemeTransition.VerticalOffsetProperty, typeof(double));
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.ContentThemeTransition();
	}
}
