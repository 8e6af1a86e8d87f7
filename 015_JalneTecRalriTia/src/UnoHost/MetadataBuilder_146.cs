/*
 * Builds binding metadata for FullScreenModeStateTrigger. The StateTriggerBase entries come from
 * MetadataBuilder_144, and an activator is attached for a new record. IsFullScreen is registered
 * by name with a getter and a setter delegate, not through a dependency property field. Both
 * delegates cast the instance to FullScreenModeStateTrigger and ignore the precedence argument.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_146
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			BindableType bindableType = parent ?? new BindableType(3, typeof(global::CommunityToolkit.WinUI.UI.Triggers.FullScreenModeStateTrigger));
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			// Unlike IsActive in the ControlSizeTrigger builder, this property gets a real setter,
			// so both reads and writes go through the delegates below.
			bindableType.AddProperty("IsFullScreen", typeof(bool), _getIsFullScreenValue, _setIsFullScreenValue);

			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.FullScreenModeStateTrigger();

		private static object _getIsFullScreenValue(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			=> ((global::CommunityToolkit.WinUI.UI.Triggers.FullScreenModeStateTrigger)instance).IsFullScreen;

		/// <summary>
		/// A null value is dropped and leaves IsFullScreen unchanged. Any other value is unboxed
		/// with (bool), so a value that is not a boxed bool throws InvalidCastException. For
		/// example, true sets the property, null does nothing, and the string "true" throws.
		/// </summary>
		private static void _setIsFullScreenValue(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
		{
			if (value is not null)
			{
				((global::CommunityToolkit.WinUI.UI.Triggers.FullScreenModeStateTrigger)instance).IsFullScreen = (bool)value;
			}
		}
	}
}
