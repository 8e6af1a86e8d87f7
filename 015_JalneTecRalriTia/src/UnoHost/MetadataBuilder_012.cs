/*
 * Describes ItemsControl as a BindableType, both on its own through Build() and as the shared base
 * level for the Menu and MenuItem builders, MetadataBuilder_011 and MetadataBuilder_013. Members
 * from MetadataBuilder_001 are added first. Then four plain CLR properties
 * (ItemContainerGenerator, ItemsPanelRoot, Items, GroupStyle) are registered with static getters
 * and no setters, followed by ten dependency properties with their value types. A new object and
 * the ItemsControl activator are created only when no parent is supplied.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_012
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
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(140, typeof(global::Microsoft.UI.Xaml.Controls.ItemsControl));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_001.Build(that); 
			// When a derived builder such as MetadataBuilder_011 or MetadataBuilder_013 passes its
			// object, this step is skipped, so a plain ItemsControl activator never lands on a
			// Menu or MenuItem description.
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			// A null setter marks these four names as readable only. Their values come from the
			// static getters defined at the end of Build.
			that.AddProperty("ItemContainerGenerator", typeof(global::Microsoft.UI.Xaml.Controls.ItemContainerGenerator), GetItemContainerGenerator, null);
			that.AddProperty("ItemsPanelRoot", typeof(global::Microsoft.UI.Xaml.Controls.Panel), GetItemsPanelRoot, null);
			that.AddProperty("Items", typeof(global::Microsoft.UI.Xaml.Controls.ItemCollection), GetItems, null);
			// The declared type is IObservableVector<GroupStyle>, the type the getter's value is
			// cast to object from.
			that.AddProperty("GroupStyle", typeof(global::Windows.Foundation.Collections.IObservableVector<global::Microsoft.UI.Xaml.Controls.GroupStyle>), GetGroupStyle, null);
			// From here on, entries pass the DependencyProperty objects themselves, so no getter
			// or setter delegate is needed for them.
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.GroupStyleSelectorProperty, typeof(global::Microsoft.UI.Xaml.Controls.GroupStyleSelector));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemContainerTransitionsProperty, typeof(global::Microsoft.UI.Xaml.Media.Animation.TransitionCollection));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemsPanelProperty, typeof(global::Microsoft.UI.Xaml.Controls.ItemsPanelTemplate));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemTemplateProperty, typeof(global::Microsoft.UI.Xaml.DataTemplate));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemTemplateSelectorProperty, typeof(global::Microsoft.UI.Xaml.Controls.DataTemplateSelector));
			// ItemsSource is declared as object, so the binding layer is given no narrower type
			// for it.
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemsSourceProperty, typeof(object));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemContainerStyleProperty, typeof(global::Microsoft.UI.Xaml.Style));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.ItemContainerStyleSelectorProperty, typeof(global::Microsoft.UI.Xaml.Controls.StyleSelector));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.IsGroupingProperty, typeof(bool));
			that.AddProperty(global::Microsoft.UI.Xaml.Controls.ItemsControl.DisplayMemberPathProperty, typeof(string));
			return that;

			global::System.Object CreateInstance()
			{
				return new global::Microsoft.UI.Xaml.Controls.ItemsControl();
			}
			// Each getter ignores precedence and casts instance to ItemsControl. That also works
			// for Menu and MenuItem objects that reach it through the derived builders, but any
			// other type throws InvalidCastException.
			static global::System.Object GetItemContainerGenerator(global::System.Object instance, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence) => (global::System.Object)((global::Microsoft.UI.Xaml.Controls.ItemsControl)instance).ItemContainerGenerator;
			static global::System.Object GetItemsPanelRoot(global::System.Object instance, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence) => (global::System.Object)((global::Microsoft.UI.Xaml.Controls.ItemsControl)instance).ItemsPanelRoot;
			static global::System.Object GetItems(global::System.Object instance, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence) => (global::System.Object)((global::Microsoft.UI.Xaml.Controls.ItemsControl)instance).Items;
			static global::System.Object GetGroupStyle(global::System.Object instance, global::System.Nullable<global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences> precedence) => (global::System.Object)((global::Microsoft.UI.Xaml.Controls.ItemsControl)instance).GroupStyle;
		}
	}
}
