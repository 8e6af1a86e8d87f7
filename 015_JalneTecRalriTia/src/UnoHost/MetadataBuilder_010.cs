/*
 * Describes the Loading control as a BindableType. The inherited members come from
 * MetadataBuilder_006 first, then the single IsLoading dependency property is added. As in the
 * other builders, the Loading activator is attached only when no parent object was passed in.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_010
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
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(132, typeof(global::CommunityToolkit.WinUI.UI.Controls.Loading));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_006.Build(that); 
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			// The entry passes the DependencyProperty itself plus its bool value type, with no
			// getter or setter delegates as the string-named entries use.
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.Loading.IsLoadingProperty, typeof(bool));
			return that;

			global::System.Object CreateInstance()
			{
				return new global::CommunityToolkit.WinUI.UI.Controls.Loading();
			}
		}
	}
}
