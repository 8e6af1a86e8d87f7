/*
 * Describes RadialProgressBar as a BindableType. It builds on ProgressBar through
 * MetadataBuilder_016, and that builder in turn pulls in RangeBase and the 001 members. It then
 * adds the Thickness and Outline dependency properties.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_015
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
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(137, typeof(global::CommunityToolkit.WinUI.UI.Controls.RadialProgressBar));
			// Traced from Build(): the new object first gets the 001 members, then RangeBase's
			// five double properties, then ProgressBar's four, with no ProgressBar activator
			// because parent is not null there. Back here, the RadialProgressBar activator is
			// added, followed by Thickness and Outline.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_016.Build(that); 
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.RadialProgressBar.ThicknessProperty, typeof(double));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.RadialProgressBar.OutlineProperty, typeof(global::Microsoft.UI.Xaml.Media.Brush));
			return that;

			global::System.Object CreateInstance()
			{
				return new global::CommunityToolkit.WinUI.UI.Controls.RadialProgressBar();
			}
		}
	}
}
