/*
 * Describes the CommunityToolkit MenuItem control as a BindableType. It builds on the ItemsControl
 * members from MetadataBuilder_012, then adds a read-only IsOpened property and the Header and
 * HeaderTemplate dependency properties. The MenuItem activator is attached only when no parent
 * object was passed.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_013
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
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(143, typeof(global::CommunityToolkit.WinUI.UI.Controls.MenuItem));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_012.Build(that); 
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			// Registered with a getter and a null setter, so IsOpened is exposed for reading only.
			// The getter below returns the bool boxed and throws InvalidCastException for an
			// instance that is not a MenuItem.
			that.AddProperty("IsOpened", typeof(bool), GetIsOpened, null);
			// Header is declared as object, so any content value is accepted as far as this
			// description states.
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.MenuItem.HeaderProperty, typeof(object));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.MenuItem.HeaderTemplateProperty, typeof(global::Microsoft.UI.Xaml.DataTemplate));
			return that;

			global::System.Object CreateInstance()
			{
				return new global::CommunityToolkit.WinUI.UI.Controls.MenuItem();
			}
			static global::System.Object GetIsOpened(global::System.Object instance, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence) => (global::System.Object)((global::CommunityToolkit.WinUI.UI.Controls.MenuItem)instance).IsOpened;
		}
	}
}
