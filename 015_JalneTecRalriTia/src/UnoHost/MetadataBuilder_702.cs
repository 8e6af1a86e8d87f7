/*
 * Adds the ColorKeyFrame layer of binding metadata, reached directly or from MetadataBuilder_701
 * with its BindableType. After MetadataBuilder_004 runs on the builder, ValueProperty is recorded
 * as a non-nullable Windows.UI.Color and KeyTimeProperty as KeyTime.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.ColorKeyFrame
	/// </summary>
	internal static class MetadataBuilder_702
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// No activator is registered in this class, so a BindableType created by Build() here
			// has none from it. A concrete key frame such as DiscreteColorKeyFrame attaches its
			// own in MetadataBuilder_701.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(4, typeof(Microsoft.UI.Xaml.Media.Animation.ColorKeyFrame));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_004.Build(builder);
			// Unlike ColorAnimation's By, From and To, the value type recorded here is Color
			// rather than Color?.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorKeyFrame.ValueProperty, typeof(Windows.UI.Color));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorKeyFrame.KeyTimeProperty, typeof(Microsoft.UI.Xaml.Media.Animation.KeyTime));
			return builder;
		}
	}
}
