/*
 * Describes the Menu control as a BindableType. It reuses MetadataBuilder_012 for the ItemsControl
 * members, and that builder in turn calls MetadataBuilder_001, so one object collects members from
 * all three levels before Menu's own are added. Menu contributes two plain CLR properties, read
 * through static getter delegates, and six dependency properties. The Menu activator is attached
 * only when Build was called without a parent object.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_011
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
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(146, typeof(global::CommunityToolkit.WinUI.UI.Controls.Menu));
			// Passing that makes MetadataBuilder_012 skip creating its own object and skip the
			// ItemsControl activator, so only the Menu activator below ends up on the description.
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_012.Build(that); 
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			// Named entries pair a getter delegate with a null setter, so SelectedMenuItem and
			// IsOpened can be read through binding but are given no write path here.
			that.AddProperty("SelectedMenuItem", typeof(global::CommunityToolkit.WinUI.UI.Controls.MenuItem), GetSelectedMenuItem, null);
			that.AddProperty("IsOpened", typeof(bool), GetIsOpened, null);
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.Menu.OrientationProperty, typeof(global::Microsoft.UI.Xaml.Controls.Orientation));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.Menu.MenuFlyoutStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.Menu.TooltipStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.Menu.TooltipPlacementProperty, typeof(global::Microsoft.UI.Xaml.Controls.Primitives.PlacementMode));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.Menu.InputGestureTextProperty, typeof(string));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.Menu.AllowTooltipProperty, typeof(bool));
			return that;

			global::System.Object CreateInstance()
			{
				return new global::CommunityToolkit.WinUI.UI.Controls.Menu();
			}
			// The getters ignore precedence and cast instance to Menu, so an object of any other
			// type throws InvalidCastException. The bool from IsOpened is returned boxed.
			static global::System.Object GetSelectedMenuItem(global::System.Object instance, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence) => (global::System.Object)((global::CommunityToolkit.WinUI.UI.Controls.Menu)instance).SelectedMenuItem;
			static global::System.Object GetIsOpened(global::System.Object instance, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence) => (global::System.Object)((global::CommunityToolkit.WinUI.UI.Controls.Menu)instance).IsOpened;
		}
	}
}
