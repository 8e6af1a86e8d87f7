/*
 * Supplies the NavigationTransitionInfo layer of binding metadata, shared by the
 * CommonNavigationTransitionInfo and ContinuumNavigationTransitionInfo builders. It only forwards
 * the builder to MetadataBuilder_004 and returns it. It registers no properties and no activator.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.NavigationTransitionInfo
	/// </summary>
	internal static class MetadataBuilder_697
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// Called from 696 or 699 with their BindableType. The new NavigationTransitionInfo one
			// is therefore created only when Build() is called directly, and it then has no
			// activator from this class.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(2, typeof(Microsoft.UI.Xaml.Media.Animation.NavigationTransitionInfo));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_004.Build(builder);
			return builder;
		}
	}
}
