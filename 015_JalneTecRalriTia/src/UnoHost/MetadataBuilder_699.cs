/*
 * Creates binding metadata for ContinuumNavigationTransitionInfo. As with
 * CommonNavigationTransitionInfo, the builder runs through MetadataBuilder_697 for the
 * NavigationTransitionInfo layer. It then gets a factory when this call created it, followed by
 * four properties of its own.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.ContinuumNavigationTransitionInfo
	/// </summary>
	internal static class MetadataBuilder_699
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// Example: from Build(), parent is null, so the BindableType is made for
			// ContinuumNavigationTransitionInfo. 697 and 004 receive it, then the activator and
			// the four entries follow in that order.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(3, typeof(Microsoft.UI.Xaml.Media.Animation.ContinuumNavigationTransitionInfo));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_697.Build(builder);
			// Skipped when parent is given, as the caller's builder describes another type.
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			// ExitElementContainerProperty, IsEntranceElementProperty and IsExitElementProperty
			// are recorded as bool. ExitElementProperty is recorded with the UIElement base class
			// as its type.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ContinuumNavigationTransitionInfo.ExitElementContainerProperty, typeof(bool));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ContinuumNavigationTransitionInfo.ExitElementProperty, typeof(Microsoft.UI.Xaml.UIElement));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ContinuumNavigationTransitionInfo.IsEntranceElementProperty, typeof(bool));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ContinuumNavigationTransitionInfo.IsExitElementProperty, typeof(bool));
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.ContinuumNavigationTransitionInfo();
	}
}
