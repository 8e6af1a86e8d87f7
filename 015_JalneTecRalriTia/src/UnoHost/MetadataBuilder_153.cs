/*
 * Builds binding metadata for UserInteractionModeStateTrigger. StateTriggerBase entries come from
 * MetadataBuilder_144, a record created here gets an activator, and InteractionMode is registered
 * with the UserInteractionMode enum from Windows.UI.ViewManagement as its type.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Windows.UI.Core;
using global::Uno.UI.Converters;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_153
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static IBindableType Build()
			=> Build(default(BindableType));

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static IBindableType Build(BindableType parent)
		{
			// A null parent, as from Build(), makes a new record for
			// UserInteractionModeStateTrigger; a non-null parent is filled in place and returned
			// to its caller.
			BindableType bindableType = parent ?? new BindableType(3, typeof(global::CommunityToolkit.WinUI.UI.Triggers.UserInteractionModeStateTrigger));
			MetadataBuilder_144.Build(bindableType);
			
			if (parent is null)
			{
			
				bindableType.AddActivator(CreateInstance);
			}

			bindableType.AddProperty(global::CommunityToolkit.WinUI.UI.Triggers.UserInteractionModeStateTrigger.InteractionModeProperty, typeof(global::Windows.UI.ViewManagement.UserInteractionMode));

			return bindableType;
		}

		/// <summary>
		/// Returns a new trigger built with its parameterless constructor each time the registered
		/// activator runs.
		/// </summary>
		private static object CreateInstance() => new global::CommunityToolkit.WinUI.UI.Triggers.UserInteractionModeStateTrigger();
	}
}
