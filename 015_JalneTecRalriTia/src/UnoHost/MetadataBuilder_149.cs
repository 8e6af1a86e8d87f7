/*
 * Builds binding metadata for IsNullOrEmptyStateTrigger. It reuses or creates a record, layers in
 * the StateTriggerBase entries from MetadataBuilder_144, attaches an activator for a new record,
 * and registers the single object-typed Value dependency property.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_149
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			// The ?? operator evaluates the constructor only when parent is null, so a supplied
			// record is never replaced.
			BindableType bindableType = parent ?? new BindableType(3, typeof(global::CommunityToolkit.WinUI.UI.Triggers.IsNullOrEmptyStateTrigger));
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.IsNullOrEmptyStateTrigger.ValueProperty, typeof(object));

			return bindableType;
		}

		/// <summary>
		/// The activator returns a fresh IsNullOrEmptyStateTrigger on each call, built by its
		/// parameterless constructor.
		/// </summary>
		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.IsNullOrEmptyStateTrigger();
	}
}
