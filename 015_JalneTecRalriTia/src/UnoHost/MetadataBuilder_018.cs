/*
 * Describes RotatorTile as a BindableType on top of the members from MetadataBuilder_001.
 * Direction is a plain CLR property, so it is registered by name with both a static getter and a
 * static setter. The other five members are dependency properties. The RotatorTile activator is
 * attached only when this builder creates the object.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_018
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
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(132, typeof(global::CommunityToolkit.WinUI.UI.Controls.RotatorTile));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_001.Build(that); 
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			// Direction is the only entry in these builders with a non-null setter, so it is both
			// readable and writable through binding.
			that.AddProperty("Direction", typeof(global::CommunityToolkit.WinUI.UI.Controls.RotatorTile.RotateDirection), GetDirection, SetDirection);
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.RotatorTile.ExtraRandomDurationProperty, typeof(global::System.TimeSpan));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.RotatorTile.RotationDelayProperty, typeof(global::System.TimeSpan));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.RotatorTile.ItemsSourceProperty, typeof(object));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.RotatorTile.ItemTemplateProperty, typeof(global::Microsoft.UI.Xaml.DataTemplate));
			// CurrentItem is declared as object, the same as ItemsSource.
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.RotatorTile.CurrentItemProperty, typeof(object));
			return that;

			global::System.Object CreateInstance()
			{
				return new global::CommunityToolkit.WinUI.UI.Controls.RotatorTile();
			}
			// Ignores precedence, casts instance to RotatorTile and returns the enum boxed.
			static global::System.Object GetDirection(global::System.Object instance, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence) => (global::System.Object)((global::CommunityToolkit.WinUI.UI.Controls.RotatorTile)instance).Direction;
			// Precedence is ignored here too. A non-null value is unboxed to RotateDirection, so a
			// value of an unrelated type, such as a string, makes the cast throw
			// InvalidCastException. A null value leaves the current Direction unchanged.
			static void SetDirection(global::System.Object instance, global::System.Object value, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence)
			{
				if(value != null)// Can be null for non-nullable enum if the default value is a {ThemeResource}.
				{
					((global::CommunityToolkit.WinUI.UI.Controls.RotatorTile)instance).Direction = (global::CommunityToolkit.WinUI.UI.Controls.RotatorTile.RotateDirection)value;
				}
			}
		}
	}
}
