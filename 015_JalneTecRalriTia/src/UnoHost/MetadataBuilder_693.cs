/*
 * Adds the Timeline layer of binding metadata. It is used directly and by the ColorAnimation and
 * ColorAnimationUsingKeyFrames builders, which pass in their own BindableType. After
 * MetadataBuilder_004 runs on the builder, six Timeline properties are registered. No activator is
 * added here, so a BindableType created by Build() carries none from this class.
 */
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// BindableMetadata Provider Implementation for Microsoft.UI.Xaml.Media.Animation.Timeline
	/// </summary>
	internal static class MetadataBuilder_693
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build() => Build(null);

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType? parent)
		{
			// Reused when a parent is given: for ColorAnimation, the entries added below land on
			// the ColorAnimation BindableType created in MetadataBuilder_692.
			var builder = parent ?? new Uno.UI.DataBinding.BindableType(8, typeof(Microsoft.UI.Xaml.Media.Animation.Timeline));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_004.Build(builder);
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.Timeline.AutoReverseProperty, typeof(bool));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.Timeline.SpeedRatioProperty, typeof(double));
			// BeginTime is recorded as Nullable<TimeSpan>. Duration and RepeatBehavior are
			// recorded with their own types rather than TimeSpan.
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.Timeline.BeginTimeProperty, typeof(System.TimeSpan?));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.Timeline.DurationProperty, typeof(Microsoft.UI.Xaml.Duration));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.Timeline.FillBehaviorProperty, typeof(Microsoft.UI.Xaml.Media.Animation.FillBehavior));
			builder.AddProperty(Microsoft.UI.Xaml.Media.Animation.Timeline.RepeatBehaviorProperty, typeof(Microsoft.UI.Xaml.Media.Animation.RepeatBehavior));
			return builder;
		}
	}
}
