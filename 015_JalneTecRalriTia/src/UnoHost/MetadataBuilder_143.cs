/*
 * Builds binding metadata for CompareStateTrigger in three layers. MetadataBuilder_144 fills the
 * record with StateTriggerBase entries and in turn calls MetadataBuilder_004. This builder then
 * adds an activator when the record is new and registers Value, To and Comparison. Value and To
 * are typed as object, while Comparison carries the Comparison enum type.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_143
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			BindableType bindableType = parent ?? new BindableType(5, typeof(global::CommunityToolkit.WinUI.UI.Triggers.CompareStateTrigger));
			// MetadataBuilder_144 receives a non-null record here, so it adds to that record
			// instead of creating its own StateTriggerBase record.
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				// Skipped when a caller supplied the record, because that record describes the
				// caller's type and not CompareStateTrigger.
				bindableType.AddActivator(CreateInstance);
			}

			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.CompareStateTrigger.ValueProperty, typeof(object));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.CompareStateTrigger.ToProperty, typeof(object));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.CompareStateTrigger.ComparisonProperty, typeof(global::CommunityToolkit.WinUI.UI.Triggers.Comparison));

			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.CompareStateTrigger();
	}
}
