/*
 * Describes Microsoft.UI.Xaml.Media.Animation.BackEase to Uno's binding metadata by filling one
 * BindableType. The parameterless Build starts a new one. The other overload reuses a caller's
 * BindableType and runs MetadataBuilder_688 on it for the EasingFunctionBase layer. It adds an
 * activator only when it created the builder itself, then registers AmplitudeProperty as a double.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.BackEase
	/// </summary>
	internal static class MetadataBuilder_687
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(4, typeof(Microsoft.UI.Xaml.Media.Animation.BackEase));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_688.Build(builder);
			// A non-null parent means another builder created the BindableType for its own type.
			// So the BackEase factory is attached only when this call made the builder.
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.BackEase.AmplitudeProperty, typeof(double));
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.BackEase();
	}
}
