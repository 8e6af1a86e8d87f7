/*
 * Builds a single style-and-brush resource dictionary on first access, caches it in a backing
 * field, and hands that same instance to callers through both a property and the resource-provider
 * interface. Every entry is stored as a WeakResourceInitializer, so the actual value is produced
 * by a numbered Get_ method only when that key is looked up. Style entries are added only when the
 * matching linker-hint flag for their target control type is true, so the set of keys depends on
 * which controls are available. Static Build_ helpers create template builder objects for control
 * templates, and a separate extension class lets a SolidColorBrush be configured by a handler
 * inside an expression.
 */
using System;
using Microsoft.UI.Xaml.Markup;
namespace JalneTec.RalriTia.UnoHost
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Lazily built dictionary: the first read fills the backing field, and every later
			/// read returns that cached object without rebuilding.
			/// </summary>
			internal global::Microsoft.UI.Xaml.ResourceDictionary StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary
			{
				get
				{
					// The null check is the only guard against rebuilding, so the body runs once
					// per instance unless the field is reset to null elsewhere.
					if(_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary is null)
					{
						// The capacity 33 equals the keyed entries added below: the two
						// focus-visual brushes plus the 31 conditional entries served by Get_3
						// through Get_33. The theme dictionaries are stored separately and are not
						// counted.
						_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(33);
						// IsParsing stays true while entries are being added and is only closed
						// off by CreationComplete at the end, so new entries belong between these
						// two calls.
						_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary.IsParsing = true;
						// The Light theme dictionary is itself deferred: the outer initializer
						// builds the inner dictionary only when the theme is requested, and its
						// brush entry is deferred again through Get_34.
						_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary.ThemeDictionaries["Light"] = 
						new global::Uno.UI.Xaml.WeakResourceInitializer(this,
							__ResourceOwner_1 =>
							{
								return new global::Microsoft.UI.Xaml.ResourceDictionary()
								{
									// The key matches the one in the Dark dictionary, so a lookup
									// of PrimaryContainerBrush resolves through Get_34 or Get_35
									// depending on the active theme.
									["PrimaryContainerBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_2 => Get_34(__ResourceOwner_2)),
								};
							});
						// The Dark variant mirrors the Light one with the same key, but its value
						// comes from Get_35.
						_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary.ThemeDictionaries["Dark"] = 
						new global::Uno.UI.Xaml.WeakResourceInitializer(this,
							__ResourceOwner_1 =>
							{
								return new global::Microsoft.UI.Xaml.ResourceDictionary()
								{
									["PrimaryContainerBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_2 => Get_35(__ResourceOwner_2)),
								};
							});
						// These two brush entries are added unconditionally, unlike the style
						// entries below. Their values are created by Get_1 and Get_2 on first
						// lookup.
						_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MyFocusVisualPrimaryBrush"] = 
						new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
									Get_1(__ResourceOwner_1));
						_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MyFocusVisualSecondaryBrush"] = 
						new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
									Get_2(__ResourceOwner_1));
						// When a linker-hint flag is false, the key is never added, and a lookup
						// for it in this dictionary finds nothing. For example, if TextBlock is
						// unavailable, none of the MaterialWeight text styles from Get_3 to Get_10
						// exist.
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightThinTextStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_3(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightLightTextStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_4(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightRegularTextStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_5(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightMediumTextStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_6(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightBoldTextStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_7(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightExtraBoldTextStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_8(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightBlackTextStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_9(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_TextBlock_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightBoldTitleLargeTextStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_10(__ResourceOwner_1));
						}
						// Button-gated entries appear in several separate blocks further down,
						// such as DialogButtonStyle, TouchButton and DangerButtonStyle, and each
						// checks the same flag on its own.
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["DialogButtonStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_11(__ResourceOwner_1));
						}
						// MessageDialogStyle is gated on ContentDialog availability, not on Button
						// availability.
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ContentDialog_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MessageDialogStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_12(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["ContentDialogPrimaryButtonStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_13(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["TouchButton"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_14(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["TouchButtonAlpha"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_15(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["TouchButtonAlphaLarge"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_16(__ResourceOwner_1));
						}
						// Card-based styles depend on the Uno Toolkit Card flag, and the
						// CardContentControl styles below check a separate flag.
						if (__LinkerHints.Is_Uno_Toolkit_UI_Card_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecCardStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_17(__ResourceOwner_1));
						}
						// JalneTecSimpleCardStyle is gated on Grid availability rather than Card
						// availability, so it can be present even when the Card styles are not.
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Grid_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecSimpleCardStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_18(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Uno_Toolkit_UI_Card_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecAvatarFilledCardStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_19(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Uno_Toolkit_UI_Card_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecAvatarBaseCardStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_20(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Uno_Toolkit_UI_Card_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecFilledCardStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_21(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Uno_Toolkit_UI_CardContentControl_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecFilledCardContentControlStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_22(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Uno_Toolkit_UI_CardContentControl_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecOutlinedCardContentControlStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_23(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Uno_Toolkit_UI_Card_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecOutlinedCardStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_24(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Uno_Toolkit_UI_Card_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecBaseCardStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_25(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecButton"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_26(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecTextLikeButtonStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_27(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["MaterialWeightBoldTextLikeButtonStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_28(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["JalneTecLinkButtonStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_29(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_ColorPicker_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["LargeColorPickerStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_30(__ResourceOwner_1));
						}
						// The slider style checks the ColorPickerSlider primitive independently,
						// so it can exist without LargeColorPickerStyle and the reverse.
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Primitives_ColorPickerSlider_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["LargePickerSliderStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_31(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["FocusVisualButton"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_32(__ResourceOwner_1));
						}
						if (__LinkerHints.Is_Microsoft_UI_Xaml_Controls_Button_Available)
						{
							_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary["DangerButtonStyle"] = 
							new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner_1 =>
										Get_33(__ResourceOwner_1));
						}
						// Source is assigned after all entries are in place, and it records the
						// XAML path this dictionary represents.
						_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary.Source = new global::System.Uri($"ms-resource:///Files/Styles/StyleOverride.xaml");
						// The dictionary is marked complete only after Source is set, ending the
						// parsing phase begun by IsParsing.
						_StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary.CreationComplete();
					}
					// The cached instance is returned on every call, including the first call
					// after construction.
					return _StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary;
				}
			}
			/// <summary>
			/// The interface call goes through the property, so provider callers and direct
			/// property readers share one lazily built instance.
			/// </summary>
			global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary()
				=> StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary;
			/// <summary>
			/// Each call constructs a new builder object and passes the owner and materialization
			/// settings to it, so every template use gets its own element tree.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ18_StyΞ2_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
				=> new JalneTec.RalriTia.UnoHost.__Resources.__StyleOverride_59625892321d49ec48cff4c0032264e4.__ResDicΞ18_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			/// <summary>
			/// Same pattern as the builder above: a new builder instance for each call, with owner
			/// and settings passed through unchanged.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ20_StyΞ4_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
				=> new JalneTec.RalriTia.UnoHost.__Resources.__StyleOverride_59625892321d49ec48cff4c0032264e4.__ResDicΞ20_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ21_StyΞ2_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
				=> new JalneTec.RalriTia.UnoHost.__Resources.__StyleOverride_59625892321d49ec48cff4c0032264e4.__ResDicΞ21_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ25_StyΞ3_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
				=> new JalneTec.RalriTia.UnoHost.__Resources.__StyleOverride_59625892321d49ec48cff4c0032264e4.__ResDicΞ25_StyΞ3_Set_ValΞ0_ConTem().Build(__owner, __settings);
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ26_StyΞ6_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
				=> new JalneTec.RalriTia.UnoHost.__Resources.__StyleOverride_59625892321d49ec48cff4c0032264e4.__ResDicΞ26_StyΞ6_Set_ValΞ0_ConTem().Build(__owner, __settings);
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ28_StyΞ5_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
				=> new JalneTec.RalriTia.UnoHost.__Resources.__StyleOverride_59625892321d49ec48cff4c0032264e4.__ResDicΞ28_StyΞ5_Set_ValΞ0_ConTem().Build(__owner, __settings);
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ29_StyΞ2_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
				=> new JalneTec.RalriTia.UnoHost.__Resources.__StyleOverride_59625892321d49ec48cff4c0032264e4.__ResDicΞ29_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ30_StyΞ1_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
				=> new JalneTec.RalriTia.UnoHost.__Resources.__StyleOverride_59625892321d49ec48cff4c0032264e4.__ResDicΞ30_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			/// <summary>
			/// Static field, so one NameScope instance is shared by all instances of this provider
			/// class.
			/// </summary>
			private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();
		}
	}
}
namespace JalneTec.RalriTia.UnoHost
{
	/// <summary>
	/// Provides an extension that applies caller-supplied setup to a brush and returns it, so
	/// configuration can happen inside an expression such as a dictionary initializer.
	/// </summary>
	internal static class ChromeColors_9d646d946b6618e4f10989f596bf4c21XamlApplyExtensions
	{
		/// <summary>
		/// Runs the handler on the given brush and returns the same instance, not a copy. The
		/// inlining hint asks the JIT to inline this small wrapper.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::Microsoft.UI.Xaml.Media.SolidColorBrush ChromeColors_9d646d946b6618e4f10989f596bf4c21_XamlApply(this global::Microsoft.UI.Xaml.Media.SolidColorBrush instance, XamlApplyHandler0 handler)
		{
			// The handler changes the brush in place. Any exception it throws propagates to the
			// caller before the brush is returned.
			handler(instance);
			// Returning the argument lets a call such as new
			// SolidColorBrush().ChromeColors_9d646d946b6618e4f10989f596bf4c21_XamlApply(h) produce
			// the configured brush as a single value.
			return instance;
		}

		/// <summary>
		/// The handler receives the brush and returns nothing, so it can only act by mutating the
		/// instance it is given.
		/// </summary>
		public delegate void XamlApplyHandler0(global::Microsoft.UI.Xaml.Media.SolidColorBrush instance);
	}
}
