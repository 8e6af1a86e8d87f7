/*
 * Fills binding metadata for BounceEase. The builder goes through MetadataBuilder_688, which adds
 * the EasingFunctionBase layer. It then gets a BounceEase factory if this call created it,
 * followed by BouncesProperty as int and BouncinessProperty as double.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.BounceEase
	/// </summary>
	internal static class MetadataBuilder_690
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// Example: Build() gives parent null, so a new BindableType for BounceEase is created
			// here. 688 and then 004 receive it, CreateInstance is attached, and the two bounce
			// properties come last.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(5, typeof(Microsoft.UI.Xaml.Media.Animation.BounceEase));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_688.Build(builder);
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.BounceEase.BouncesProperty, typeof(int));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.BounceEase.BouncinessProperty, typeof(double));
			return builder;
		}

		/// <summary>
		/// Returns object so it fits the activator passed to AddActivator. Each call makes a new
		/// BounceEase with its default values.
		/// </summary>
		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.BounceEase();
	}
}
