/*
 * Registers binding metadata for BindableValueHolder. A record is created here or taken from a
 * caller, MetadataBuilder_004 adds its entries to it, an activator is attached when the record is
 * new, and the single Value dependency property is added with object as its type.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_141
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			BindableType bindableType = parent ?? new BindableType(3, typeof(global::CommunityToolkit.WinUI.UI.Helpers.BindableValueHolder));
			MetadataBuilder_004.Build(bindableType);
			
			if (parent is null)
			{
			
				// Only a record this builder created gets this activator; a caller passing its own
				// record is describing another type, and this activator would produce a
				// BindableValueHolder for it.
				bindableType.AddActivator(CreateInstance);
			}

			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Helpers.BindableValueHolder.ValueProperty, typeof(object));

			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Helpers.BindableValueHolder();
	}
}
