/*
 * Registers TypeToObjectConverter with the Uno data-binding metadata. Build creates a BindableType
 * record or takes one from a caller, lets MetadataBuilder_004 add its entries, attaches a
 * parameterless activator only when it made the record itself, and then registers three dependency
 * properties with their value types. The parameterless Build is the entry point, while the
 * overload that takes a parent lets another builder pour these registrations into its own record.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_140
	{
		/// <summary>
		/// Entry point: passes a null record, so Build(parent) creates one for
		/// TypeToObjectConverter and also attaches the activator.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			// A null parent means this builder owns the record and creates it here; a non-null
			// parent is reused as it is, so the entries below land on the caller's record.
			BindableType bindableType = parent ?? new BindableType(5, typeof(global::CommunityToolkit.WinUI.UI.Converters.TypeToObjectConverter));
			MetadataBuilder_004.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Converters.TypeToObjectConverter.TrueValueProperty, typeof(object));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Converters.TypeToObjectConverter.FalseValueProperty, typeof(object));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Converters.TypeToObjectConverter.TypeProperty, typeof(global::System.Type));

			return bindableType;
		}

		/// <summary>
		/// Registered as the activator; each call returns a new converter built by its
		/// parameterless constructor.
		/// </summary>
		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Converters.TypeToObjectConverter();
	}
}
