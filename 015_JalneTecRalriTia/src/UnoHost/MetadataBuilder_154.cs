/*
 * Builds binding metadata for the ActionCollection of Microsoft.Xaml.Interactivity. Its base
 * entries come from MetadataBuilder_122 instead of MetadataBuilder_004. A parameterless activator
 * is attached when the record is new, and no properties of its own are registered.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_154
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			BindableType bindableType = parent ?? new BindableType(2, typeof(global::Microsoft.Xaml.Interactivity.ActionCollection));
			// Unlike the other builders here, the base step is MetadataBuilder_122; apart from the
			// activator, its entries are the only ones the record receives.
			MetadataBuilder_122.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			return bindableType;
		}

		private static object CreateInstance() => new global::Microsoft.Xaml.Interactivity.ActionCollection();
	}
}
