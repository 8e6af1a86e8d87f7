/*
 * Adds the DoubleKeyFrame layer of binding metadata, with the same shape as MetadataBuilder_702
 * for ColorKeyFrame. MetadataBuilder_004 runs first, then ValueProperty is recorded as double and
 * KeyTimeProperty as KeyTime. It registers no activator.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.DoubleKeyFrame
	/// </summary>
	internal static class MetadataBuilder_704
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// Reuses a caller-supplied builder when one is passed. Otherwise a new BindableType
			// for DoubleKeyFrame is created, which then has no activator from this class.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(4, typeof(Microsoft.UI.Xaml.Media.Animation.DoubleKeyFrame));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_004.Build(builder);
			// ValueProperty is double here, where ColorKeyFrame records Color; KeyTimeProperty has
			// the same KeyTime type in both.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.DoubleKeyFrame.ValueProperty, typeof(double));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.DoubleKeyFrame.KeyTimeProperty, typeof(Microsoft.UI.Xaml.Media.Animation.KeyTime));
			return builder;
		}
	}
}
