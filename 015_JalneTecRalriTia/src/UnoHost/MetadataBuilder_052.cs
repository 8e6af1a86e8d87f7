/*
 * Describes the bound-column members of the toolkit's DataGridBoundColumn (Binding,
 * EditingElementStyle, ElementStyle) to Uno's binding system as name, type, getter and setter
 * entries. Both MetadataBuilder_051 and MetadataBuilder_054 pass their descriptors here, which
 * makes this the shared layer for those columns. Build passes the descriptor on to
 * MetadataBuilder_053.Build before it adds its own three properties. No activator is ever
 * registered here, so a descriptor built only by this class cannot create instances.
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
	internal static class MetadataBuilder_052
	{
		/// <summary>
		/// Passing null makes Build create a fresh descriptor for DataGridBoundColumn itself.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build() => Build(default);
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			 // When a derived column's builder supplies parent, the properties below are added to
			 // that descriptor and the one created with these arguments is never made.
			 global::Uno.UI.DataBinding.BindableType componentBuilder = parent ?? new global::Uno.UI.DataBinding.BindableType(24, typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn));
			// The call is made before the properties below, so the members added by
			// MetadataBuilder_053 come first on the shared descriptor.
			MetadataBuilder_053.Build(componentBuilder);
			// The ??= assignments cache each getter and setter delegate after the first call, so
			// repeated builds register the same instances.
			componentBuilder.AddProperty("Binding", typeof(global::Microsoft.UI.Xaml.Data.Binding), HandlerCache.BindingGetter ??= GetBinding, HandlerCache.BindingSetter ??= SetBinding);
			componentBuilder.AddProperty("EditingElementStyle", typeof(global::Microsoft.UI.Xaml.Style), HandlerCache.EditingElementStyleGetter ??= GetEditingElementStyle, HandlerCache.EditingElementStyleSetter ??= SetEditingElementStyle);
			componentBuilder.AddProperty("ElementStyle", typeof(global::Microsoft.UI.Xaml.Style), HandlerCache.ElementStyleGetter ??= GetElementStyle, HandlerCache.ElementStyleSetter ??= SetElementStyle);
			return componentBuilder;

			// The precedence argument is not used. The getter reads the CLR property directly,
			// whatever precedence is requested.
			static global::System.Object GetBinding(global::System.Object instance,  global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
				=> ((global::CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn)instance).Binding;
			// Unlike the value-type setters in the sibling builders, this one has no null check,
			// so null is assigned as is. A value of any type other than Binding throws
			// InvalidCastException.
			static void SetBinding(global::System.Object instance, global::System.Object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			{
				((global::CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn)instance).Binding
					= (global::Microsoft.UI.Xaml.Data.Binding)value;
			}

			static global::System.Object GetEditingElementStyle(global::System.Object instance,  global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
				=> ((global::CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn)instance).EditingElementStyle;
			// The value is cast to Style; null passes through and is assigned, while a non-Style
			// object throws InvalidCastException.
			static void SetEditingElementStyle(global::System.Object instance, global::System.Object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			{
				((global::CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn)instance).EditingElementStyle
					= (global::Microsoft.UI.Xaml.Style)value;
			}

			static global::System.Object GetElementStyle(global::System.Object instance,  global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
				=> ((global::CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn)instance).ElementStyle;
			static void SetElementStyle(global::System.Object instance, global::System.Object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence)
			{
				((global::CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn)instance).ElementStyle
					= (global::Microsoft.UI.Xaml.Style)value;
			}
		}

		/// <summary>
		/// Holds one getter and one setter per property and no activator, matching the properties
		/// registered in Build.
		/// </summary>
		private static class HandlerCache
		{
			public static global::Uno.UI.DataBinding.PropertyGetterHandler BindingGetter;
			public static global::Uno.UI.DataBinding.PropertySetterHandler BindingSetter;
			public static global::Uno.UI.DataBinding.PropertyGetterHandler EditingElementStyleGetter;
			public static global::Uno.UI.DataBinding.PropertySetterHandler EditingElementStyleSetter;
			public static global::Uno.UI.DataBinding.PropertyGetterHandler ElementStyleGetter;
			public static global::Uno.UI.DataBinding.PropertySetterHandler ElementStyleSetter;
		}
	}
}
