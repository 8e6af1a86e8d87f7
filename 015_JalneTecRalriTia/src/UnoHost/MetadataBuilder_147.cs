/*
 * Builds binding metadata for IsEqualStateTrigger. MetadataBuilder_144 first adds the
 * StateTriggerBase entries, an activator is attached when the record was created here, and the
 * Value and To dependency properties are registered with object as their type.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_147
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			// When called through Build(), parent is null and a new record for IsEqualStateTrigger
			// is made; otherwise the caller's record is reused unchanged.
			BindableType bindableType = parent ?? new BindableType(4, typeof(global::CommunityToolkit.WinUI.UI.Triggers.IsEqualStateTrigger));
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				// Only a record created in this method gets the activator, so a caller that passes
				// its own record keeps control of how its type is instantiated.
				bindableType.AddActivator(CreateInstance);
			}

			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.IsEqualStateTrigger.ValueProperty, typeof(object));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.IsEqualStateTrigger.ToProperty, typeof(object));

			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.IsEqualStateTrigger();
	}
}
