/*
 * Builds binding metadata for ColorAnimationUsingKeyFrames. The same BindableType goes through the
 * Timeline layer in MetadataBuilder_693. It receives a factory for a new instance when this call
 * created it, then gets EnableDependentAnimationProperty and KeyFramesProperty.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.ColorAnimationUsingKeyFrames
	/// </summary>
	internal static class MetadataBuilder_694
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(10, typeof(Microsoft.UI.Xaml.Media.Animation.ColorAnimationUsingKeyFrames));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_693.Build(builder);
			// The ColorAnimationUsingKeyFrames factory is attached only when no parent was passed;
			// otherwise the BindableType was created for a different type.
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorAnimationUsingKeyFrames.EnableDependentAnimationProperty, typeof(bool));
			// KeyFramesProperty is typed as ColorKeyFrameCollection, whose own metadata
			// MetadataBuilder_695 builds. The key frames it holds, such as DiscreteColorKeyFrame,
			// are described by MetadataBuilder_701 on top of the ColorKeyFrame layer.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorAnimationUsingKeyFrames.KeyFramesProperty, typeof(Microsoft.UI.Xaml.Media.Animation.ColorKeyFrameCollection));
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.ColorAnimationUsingKeyFrames();
	}
}
