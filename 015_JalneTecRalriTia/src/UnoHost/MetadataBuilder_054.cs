/*
 * Registers binding metadata for the toolkit's DataGridComboBoxColumn so Uno can create it and
 * reach its font, foreground, items-source, display-path and font-family members. Build reuses a
 * caller's descriptor or makes a new one. It first runs MetadataBuilder_052.Build to add the
 * bound-column members, adds an activator only for a descriptor it owns, and then registers its
 * own properties. Four properties go through cached getter and setter delegates. Three are
 * registered by their DependencyProperty, so no delegates are cached for them.
 */
#pragma warning disable 105
using System;
using System.Collections.Generic;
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
	internal static class MetadataBuilder_054
	{
		/// <summary>
		/// Passes null, so a new DataGridComboBoxColumn descriptor with an activator is built.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build() => Build(default);
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			 // A non-null parent receives these members in place of a new descriptor.
			 global::Uno.UI.DataBinding.BindableType componentBuilder = parent ?? new global::Uno.UI.DataBinding.BindableType(31, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn));
			MetadataBuilder_052.Build(componentBuilder);
			// A caller that supplies parent is describing another type, so it manages its own
			// activator and this default constructor is not registered on its descriptor.
			if (parent is null)
			{
				componentBuilder.AddActivator(HandlerCache.Activator ??= CreateInstance);
			}
			// Each ??= fills its HandlerCache field on the first call only, so later Build calls
			// reuse the stored delegates.
			componentBuilder.AddProperty("FontSize", typeof(double), HandlerCache.FontSizeGetter ??= GetFontSize, HandlerCache.FontSizeSetter ??= SetFontSize);
			componentBuilder.AddProperty("FontStyle", typeof(global::Windows.UI.Text.FontStyle), HandlerCache.FontStyleGetter ??= GetFontStyle, HandlerCache.FontStyleSetter ??= SetFontStyle);
			componentBuilder.AddProperty("FontWeight", typeof(global::Windows.UI.Text.FontWeight), HandlerCache.FontWeightGetter ??= GetFontWeight, HandlerCache.FontWeightSetter ??= SetFontWeight);
			componentBuilder.AddProperty("Foreground", typeof(global::Microsoft.UI.Xaml.Media.Brush), HandlerCache.ForegroundGetter ??= GetForeground, HandlerCache.ForegroundSetter ??= SetForeground);
			// These three are registered by DependencyProperty and declared type alone, with no
			// getter or setter delegates, so they do not appear in HandlerCache.
			componentBuilder.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn.ItemsSourceProperty, typeof(global::System.Collections.IEnumerable));
			componentBuilder.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn.DisplayMemberPathProperty, typeof(string));
			componentBuilder.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn.FontFamilyProperty, typeof(global::Microsoft.UI.Xaml.Media.FontFamily));
			return componentBuilder;

			static global::System.Object CreateInstance()
				=> new global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn();

			static global::System.Object GetFontSize(global::System.Object instance,  global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
				=> ((global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn)instance).FontSize;
			static void SetFontSize(global::System.Object instance, global::System.Object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			{
				// Unboxing needs the exact boxed type: a boxed double 12.0 works, but a boxed int
				// 12 throws InvalidCastException. A null value returns early instead of throwing,
				// and the current size is kept.
				if(value == null) return;
				((global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn)instance).FontSize
					= (double)value;
			}

			static global::System.Object GetFontStyle(global::System.Object instance,  global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
				=> ((global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn)instance).FontStyle;
			static void SetFontStyle(global::System.Object instance, global::System.Object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			{
				// FontStyle is a value type, so null is skipped here instead of failing in the
				// unboxing cast below.
				if(value == null) return;
				((global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn)instance).FontStyle
					= (global::Windows.UI.Text.FontStyle)value;
			}

			static global::System.Object GetFontWeight(global::System.Object instance,  global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
				=> ((global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn)instance).FontWeight;
			static void SetFontWeight(global::System.Object instance, global::System.Object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			{
				// The same null guard applies to FontWeight, a struct that cannot hold null.
				if(value == null) return;
				((global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn)instance).FontWeight
					= (global::Windows.UI.Text.FontWeight)value;
			}

			static global::System.Object GetForeground(global::System.Object instance,  global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
				=> ((global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn)instance).Foreground;
			// Brush is a reference type, so there is no null guard: null is assigned and clears
			// the foreground, while a non-Brush value throws InvalidCastException.
			static void SetForeground(global::System.Object instance, global::System.Object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			{
				((global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn)instance).Foreground
					= (global::Microsoft.UI.Xaml.Media.Brush)value;
			}
		}

		/// <summary>
		/// Holds the activator and the four delegate-backed properties. The three
		/// dependency-property registrations need no entries here.
		/// </summary>
		private static class HandlerCache
		{
			public static global::Uno.UI.DataBinding.ActivatorDelegate Activator;
			public static global::Uno.UI.DataBinding.PropertyGetterHandler FontSizeGetter;
			public static global::Uno.UI.DataBinding.PropertySetterHandler FontSizeSetter;
			public static global::Uno.UI.DataBinding.PropertyGetterHandler FontStyleGetter;
			public static global::Uno.UI.DataBinding.PropertySetterHandler FontStyleSetter;
			public static global::Uno.UI.DataBinding.PropertyGetterHandler FontWeightGetter;
			public static global::Uno.UI.DataBinding.PropertySetterHandler FontWeightSetter;
			public static global::Uno.UI.DataBinding.PropertyGetterHandler ForegroundGetter;
			public static global::Uno.UI.DataBinding.PropertySetterHandler ForegroundSetter;
		}
	}
}
