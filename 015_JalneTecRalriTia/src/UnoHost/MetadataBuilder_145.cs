/*
 * Builds binding metadata for ControlSizeTrigger on top of the StateTriggerBase entries from
 * MetadataBuilder_144. Besides six dependency properties, it registers IsActive by name with
 * delegates and not through a dependency property field. The six are CanTrigger as bool, the
 * minimum and maximum width and height as double, and TargetElement as a FrameworkElement.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_145
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			// A null parent, as passed by Build(), creates a ControlSizeTrigger record; a caller's
			// record is kept and filled in place.
			BindableType bindableType = parent ?? new BindableType(9, typeof(global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger));
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			// Null is passed as the setter, so IsActive has no write delegate; reads go through
			// _getIsActiveValue.
			bindableType.AddProperty("IsActive", typeof(bool), _getIsActiveValue, null);
			
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger.CanTriggerProperty, typeof(bool));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger.MaxWidthProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger.MinWidthProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger.MaxHeightProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger.MinHeightProperty, typeof(double));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger.TargetElementProperty, typeof(global::Microsoft.UI.Xaml.FrameworkElement));

			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger();

		/// <summary>
		/// Casts the instance to ControlSizeTrigger, so an instance of any other type throws
		/// InvalidCastException. The precedence argument is ignored, and the bool result is boxed
		/// to object.
		/// </summary>
		private static object _getIsActiveValue(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			=> ((global::CommunityToolkit.WinUI.UI.Triggers.ControlSizeTrigger)instance).IsActive;
	}
}
