/*
 * Builds binding metadata for StateTriggerBase and serves as the shared base step that the trigger
 * builders here call with their own record. Called on its own, it creates a record, adds
 * MetadataBuilder_004's entries and returns it. It attaches no activator, so a record made through
 * the parameterless Build has none.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_144
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			BindableType bindableType = parent ?? new BindableType(2, typeof(global::Microsoft.UI.Xaml.StateTriggerBase));
			// No activator and no properties follow, so a record passed in leaves this method with
			// only MetadataBuilder_004's additions on top of what it already held.
			MetadataBuilder_004.Build(bindableType);
			
			return bindableType;
		}
	}
}
