/*
 * Describes MetadataControl as a BindableType, building directly on the members from
 * MetadataBuilder_001. It then adds four dependency properties: two string separators, the item
 * sequence and a TextBlock style. A new object and the MetadataControl activator are created only
 * when Build receives no parent.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_014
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
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(130, typeof(global::CommunityToolkit.WinUI.UI.Controls.MetadataControl));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_001.Build(that); 
			// Skipped when a caller passes its own object, so that caller's activator is the one
			// kept.
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.MetadataControl.SeparatorProperty, typeof(string));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.MetadataControl.AccessibleSeparatorProperty, typeof(string));
			// The declared value type is IEnumerable<MetadataItem> rather than a list type, so any
			// sequence of MetadataItem fits the description.
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.MetadataControl.ItemsProperty, typeof(global::System.Collections.Generic.IEnumerable<global::CommunityToolkit.WinUI.UI.Controls.MetadataItem>));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.MetadataControl.TextBlockStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			return that;

			global::System.Object CreateInstance()
			{
				return new global::CommunityToolkit.WinUI.UI.Controls.MetadataControl();
			}
		}
	}
}
