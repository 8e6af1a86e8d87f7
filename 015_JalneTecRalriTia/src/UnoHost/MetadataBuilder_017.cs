/*
 * Describes RangeBase as a BindableType, adding five double-valued dependency properties on top of
 * the members from MetadataBuilder_001. It serves as the shared range layer that
 * MetadataBuilder_016 builds ProgressBar on.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_017
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
		{
			return Build(null);
		}

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(131, typeof(global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase));
			// No activator is attached, even when parent is null. A description made through
			// Build() therefore has only the 001 members and these five properties, and derived
			// builders such as MetadataBuilder_016 supply their own activator.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_001.Build(that); 
			// The five range values are all registered as double, matching the types declared here
			// for LargeChange, Maximum, Minimum, SmallChange and Value.
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase.LargeChangeProperty, typeof(double));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase.MaximumProperty, typeof(double));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase.MinimumProperty, typeof(double));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase.SmallChangeProperty, typeof(double));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase.ValueProperty, typeof(double));
			return that;
		}
	}
}
