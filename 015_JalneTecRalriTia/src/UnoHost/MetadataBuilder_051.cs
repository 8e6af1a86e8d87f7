/*
 * Registers data-binding metadata for the toolkit's DataGridCheckBoxColumn with Uno's BindableType
 * so bindings can create the column and read or write IsThreeState through cached delegates. Build
 * either makes a new descriptor or fills one passed in by a caller. It first hands the descriptor
 * to MetadataBuilder_052.Build so the inherited column members land on it, then adds this type's
 * own members.
 */
#pragma warning disable 105
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Windows.UI;
using Windows.UI.Text;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using _System = global::System;
using _Uno = global::Uno;
#pragma warning restore 105

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_051
	{
		/// <summary>
		/// The parameterless overload passes null, so it always yields a new descriptor that
		/// includes an activator.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build() => Build(default);
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			 // With a non-null parent, this type's members are written onto the caller's
			 // descriptor and no new BindableType is created.
			 global::Uno.UI.DataBinding.BindableType componentBuilder = parent ?? new global::Uno.UI.DataBinding.BindableType(25, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridCheckBoxColumn));
			MetadataBuilder_052.Build(componentBuilder);
			// The activator is added only when this builder owns the descriptor; a caller that
			// passes its own descriptor handles its own activator.
			if (parent is null)
			{
				componentBuilder.AddActivator(HandlerCache.Activator ??= CreateInstance);
			}
			componentBuilder.AddProperty("IsThreeState", typeof(bool), HandlerCache.IsThreeStateGetter ??= GetIsThreeState, HandlerCache.IsThreeStateSetter ??= SetIsThreeState);
			return componentBuilder;

			static global::System.Object CreateInstance()
				=> new global::CommunityToolkit.WinUI.UI.Controls.DataGridCheckBoxColumn();

			static global::System.Object GetIsThreeState(global::System.Object instance,  global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
				=> ((global::CommunityToolkit.WinUI.UI.Controls.DataGridCheckBoxColumn)instance).IsThreeState;
			static void SetIsThreeState(global::System.Object instance, global::System.Object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			{
				// IsThreeState is a bool, so unboxing null would throw; a null value is ignored
				// and the column keeps its current setting.
				if(value == null) return;
				((global::CommunityToolkit.WinUI.UI.Controls.DataGridCheckBoxColumn)instance).IsThreeState
					= (bool)value;
			}
		}

		/// <summary>
		/// Each field is filled by ??= on the first Build call, and every later call reuses the
		/// same delegate instead of allocating a new one.
		/// </summary>
		private static class HandlerCache
		{
			public static global::Uno.UI.DataBinding.ActivatorDelegate Activator;
			public static global::Uno.UI.DataBinding.PropertyGetterHandler IsThreeStateGetter;
			public static global::Uno.UI.DataBinding.PropertySetterHandler IsThreeStateSetter;
		}
	}
}
