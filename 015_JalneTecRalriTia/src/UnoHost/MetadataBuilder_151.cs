/*
 * Builds binding metadata for RegexStateTrigger on top of the StateTriggerBase entries from
 * MetadataBuilder_144. It adds an activator for a new record and three dependency properties.
 * Value and Expression are registered as string, and Options as RegexOptions, the flags enum from
 * System.Text.RegularExpressions.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_151
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			// Build() reaches here with a null parent and makes a RegexStateTrigger record; any
			// other caller's record is kept.
			BindableType bindableType = parent ?? new BindableType(5, typeof(global::CommunityToolkit.WinUI.UI.Triggers.RegexStateTrigger));
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.RegexStateTrigger.ValueProperty, typeof(string));
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.RegexStateTrigger.ExpressionProperty, typeof(string));
			// RegexOptions is a flags enum, so one value can combine several options, such as
			// IgnoreCase with Multiline.
			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.RegexStateTrigger.OptionsProperty, typeof(global::System.Text.RegularExpressions.RegexOptions));

			return bindableType;
		}

		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.RegexStateTrigger();
	}
}
