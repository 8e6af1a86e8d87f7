/*
 * Sets up binding metadata for CommonNavigationTransitionInfo. The builder first passes through
 * MetadataBuilder_697, which forwards it to MetadataBuilder_004 for the NavigationTransitionInfo
 * layer. It then receives a factory when this call created it, and finally the two boolean stagger
 * properties.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.CommonNavigationTransitionInfo
	/// </summary>
	internal static class MetadataBuilder_696
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// Example: Build() passes null, so this line creates the
			// CommonNavigationTransitionInfo BindableType. 697 then reuses it instead of creating
			// its own NavigationTransitionInfo one.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(3, typeof(Microsoft.UI.Xaml.Media.Animation.CommonNavigationTransitionInfo));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_697.Build(builder);
			if (parent is null)
			{
				// 697 adds no activator, so this is the factory the CommonNavigationTransitionInfo
				// metadata gets when built through Build().
				builder.AddActivator(CreateInstance);
			}
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.CommonNavigationTransitionInfo.IsStaggeringEnabledProperty, typeof(bool));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.CommonNavigationTransitionInfo.IsStaggerElementProperty, typeof(bool));
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.CommonNavigationTransitionInfo();
	}
}
