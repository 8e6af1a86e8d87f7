/*
 * Produces the binding metadata for ColorAnimation. The BindableType first receives the Timeline
 * layer from MetadataBuilder_693, which in turn applies MetadataBuilder_004. It then gets a
 * ColorAnimation factory when this call created the builder, followed by five ColorAnimation
 * properties.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.ColorAnimation
	/// </summary>
	internal static class MetadataBuilder_692
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(13, typeof(Microsoft.UI.Xaml.Media.Animation.ColorAnimation));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_693.Build(builder);
			if (parent is null)
			{
				builder.AddActivator(CreateInstance);
			}
			// EasingFunctionProperty is typed as the EasingFunctionBase base class, so easings
			// built by 687, 690, 691 or 700 all match its declared type.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorAnimation.EasingFunctionProperty, typeof(Microsoft.UI.Xaml.Media.Animation.EasingFunctionBase));
			// By, From and To are recorded as Windows.UI.Color?, so their recorded type is
			// Nullable<Color>. This differs from the plain Color that MetadataBuilder_702 records
			// for ColorKeyFrame.ValueProperty.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorAnimation.ByProperty, typeof(Windows.UI.Color?));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorAnimation.EnableDependentAnimationProperty, typeof(bool));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorAnimation.FromProperty, typeof(Windows.UI.Color?));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.ColorAnimation.ToProperty, typeof(Windows.UI.Color?));
			return builder;
		}

		private static object CreateInstance() => new Microsoft.UI.Xaml.Media.Animation.ColorAnimation();
	}
}
