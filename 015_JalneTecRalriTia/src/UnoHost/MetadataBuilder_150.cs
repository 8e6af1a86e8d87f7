/*
 * Builds binding metadata for NetworkConnectionStateTrigger. The record receives the
 * StateTriggerBase entries through MetadataBuilder_144, gets an activator when it was created
 * here, and registers the ConnectionState dependency property typed with the ConnectionState enum.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_150
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			BindableType bindableType = parent ?? new BindableType(3, typeof(global::CommunityToolkit.WinUI.UI.Triggers.NetworkConnectionStateTrigger));
			// MetadataBuilder_144 itself forwards the record to MetadataBuilder_004, so this one
			// call brings in both levels of base entries.
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			// The declared type is the ConnectionState enum and not object, unlike the Value
			// properties of the comparison triggers.
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.NetworkConnectionStateTrigger.ConnectionStateProperty, typeof(global::CommunityToolkit.WinUI.UI.Triggers.ConnectionState));

			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.NetworkConnectionStateTrigger();
	}
}
