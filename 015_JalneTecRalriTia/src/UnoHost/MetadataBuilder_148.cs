/*
 * Builds binding metadata for IsNotEqualStateTrigger with the same shape as the
 * IsEqualStateTrigger builder. Base StateTriggerBase entries come from MetadataBuilder_144, a
 * newly created record gets an activator, and Value and To are registered as object-typed
 * dependency properties.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_148
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			BindableType bindableType = parent ?? new BindableType(4, typeof(global::CommunityToolkit.WinUI.UI.Triggers.IsNotEqualStateTrigger));
			// The record is passed down before any of this type's own entries are added, so the
			// base-type entries are in it first.
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				// Skipped for a caller-supplied record, which belongs to the caller's type and not
				// to IsNotEqualStateTrigger.
				bindableType.AddActivator(CreateInstance);
			}

			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.IsNotEqualStateTrigger.ValueProperty, typeof(object));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.IsNotEqualStateTrigger.ToProperty, typeof(object));

			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.IsNotEqualStateTrigger();
	}
}
