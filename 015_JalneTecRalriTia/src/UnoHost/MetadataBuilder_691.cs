/*
 * Gives CircleEase binding metadata made up only of what MetadataBuilder_688 contributes plus an
 * activator. No CircleEase properties of its own are registered here.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.CircleEase
	/// </summary>
	internal static class MetadataBuilder_691
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// With parent null, the BindableType is created for CircleEase, so the EasingMode
			// entry from 688 ends up on a CircleEase description.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(3, typeof(Microsoft.UI.Xaml.Media.Animation.CircleEase));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_688.Build(builder);
			// The CircleEase factory is attached only when this call created the builder, because
			// a supplied parent belongs to some other type's build.
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.CircleEase();
	}
}
