/*
 * Describes the WinUI ProgressBar as a BindableType, layered on the RangeBase description from
 * MetadataBuilder_017. Its own contribution is four dependency properties: three bool state flags
 * and the TemplateSettings object. A new object and the ProgressBar activator are created only
 * when Build receives no parent, as happens for MetadataBuilder_015.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_016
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
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(135, typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar));
			// MetadataBuilder_017 adds no activator of its own. So when parent is null, the
			// ProgressBar activator below is the only one on the description.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_017.Build(that); 
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ProgressBar.IsIndeterminateProperty, typeof(bool));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ProgressBar.ShowErrorProperty, typeof(bool));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ProgressBar.ShowPausedProperty, typeof(bool));
			// TemplateSettings is registered with its ProgressBarTemplateSettings type like the
			// other dependency properties, with no setter delegate.
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ProgressBar.TemplateSettingsProperty, typeof(global::Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings));
			return that;

			global::System.Object CreateInstance()
			{
				return new global::Microsoft.UI.Xaml.Controls.ProgressBar();
			}
		}
	}
}
