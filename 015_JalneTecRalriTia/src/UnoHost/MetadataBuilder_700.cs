/*
 * Gives CubicEase binding metadata made of the EasingFunctionBase layer from MetadataBuilder_688
 * plus a CubicEase factory. No CubicEase-specific properties are registered.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.CubicEase
	/// </summary>
	internal static class MetadataBuilder_700
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// When parent is null, the BindableType is created here for CubicEase. 688 reuses it,
			// so the EasingMode entry ends up on the CubicEase description rather than on a
			// separate EasingFunctionBase one.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(3, typeof(Microsoft.UI.Xaml.Media.Animation.CubicEase));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_688.Build(builder);
			// The factory is attached only when this call created the builder, which keeps a
			// caller's own type from getting a CubicEase constructor.
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.CubicEase();
	}
}
