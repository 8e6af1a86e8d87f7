/*
 * Adds the EasingFunctionBase layer of binding metadata. It is reached directly and from the
 * easing builders MetadataBuilder_687, _690, _691 and _700, which pass in their own BindableType.
 * It first hands the builder to MetadataBuilder_004, then registers EasingModeProperty typed as
 * the EasingMode enum. No activator is added here, so a BindableType created by the parameterless
 * Build carries none from this class.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.EasingFunctionBase
	/// </summary>
	internal static class MetadataBuilder_688
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(3, typeof(Microsoft.UI.Xaml.Media.Animation.EasingFunctionBase));
			// Runs before EasingModeProperty is added, so the base layer's calls on the builder
			// happen first.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_004.Build(builder);
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.EasingFunctionBase.EasingModeProperty, typeof(Microsoft.UI.Xaml.Media.Animation.EasingMode));
			return builder;
		}
	}
}
