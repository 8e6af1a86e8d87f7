/*
 * Builds binding metadata for DependencyPropertyWatcher, which gets the entries of
 * MetadataBuilder_004 and a parameterless activator but no properties of its own.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_142
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			// Build() arrives here with a null parent and so creates the record; Build(parent)
			// keeps the record it is given and skips the activator below.
			BindableType bindableType = parent ?? new BindableType(2, typeof(global::CommunityToolkit.WinUI.UI.Helpers.DependencyPropertyWatcher));
			MetadataBuilder_004.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			// With no properties added, the record holds only what MetadataBuilder_004 put in and,
			// when it was created here, the activator.
			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Helpers.DependencyPropertyWatcher();
	}
}
