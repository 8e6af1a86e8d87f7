/*
 * Supplies a resource dictionary of font families through a single provider object that is created
 * on first use. The static Instance property creates that provider; its constructor copies the
 * shared parse context from the enclosing GlobalStaticResources, and GetParseContext reads it back
 * through Instance. The dictionary is built on first access with three theme dictionaries, Light,
 * Default and HighContrast, each mapping the same four keys to the same Roboto font files. The
 * dictionary then gets its Source URI and is completed.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		/// <summary>Dictionary with ms-resource:///Files/Styles/Application/Common/Fonts.xaml</summary>
		internal sealed class ResourceDictionarySingleton__Fonts_7490c83020061daa81014dbf4458506a : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Holds the one provider; it stays null until Instance is first read.
			/// </summary>
			private static global::Uno.UI.IXamlResourceDictionaryProvider __that;
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance
			{
				get
				{
					// Creates the provider only on the first read that finds none, and later reads
					// return the stored object.
					if (__that is null)
					{
						__that = new global::PririDor.WinUI.GlobalStaticResources.ResourceDictionarySingleton__Fonts_7490c83020061daa81014dbf4458506a();
					}

					return __that;
				}
			}
			/// <summary>
			/// Copied from GlobalStaticResources once in the constructor and read-only afterwards,
			/// so it keeps the value that existed when the provider was created.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;
			/// <summary>
			/// Casts Instance back to this type to reach the private field; calling this also
			/// creates the provider if none exists yet.
			/// </summary>
			internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext() => ((global::PririDor.WinUI.GlobalStaticResources.ResourceDictionarySingleton__Fonts_7490c83020061daa81014dbf4458506a)Instance).__ParseContext_;

			public ResourceDictionarySingleton__Fonts_7490c83020061daa81014dbf4458506a()
			{
				__ParseContext_ = global::PririDor.WinUI.GlobalStaticResources.__ParseContext_;
			}

			/// <summary>
			/// Null until the getter below first runs.
			/// </summary>
			private global::Microsoft.UI.Xaml.ResourceDictionary _Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary;
			internal global::Microsoft.UI.Xaml.ResourceDictionary Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary
			{
				get
				{
					if (_Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary is null)
					{
						var _current_instance = this;
						// The dictionary is built in one object initializer. IsParsing is assigned
						// before the ThemeDictionaries collection initializer runs, so all three
						// theme entries are added while parsing is flagged.
						_current_instance._Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary = (global::Microsoft.UI.Xaml.ResourceDictionary)(
							// ResourceDictionary
							new global::Microsoft.UI.Xaml.ResourceDictionary() {
								IsParsing = true,
								ThemeDictionaries = {
								[
									// theme
									"Light"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
															__ResourceOwner_1 =>
									// ResourceDictionary
									new global::Microsoft.UI.Xaml.ResourceDictionary() {
										// Each URI is a font file path followed by '#' and the
										// family name. The four keys differ only in the Roboto
										// weight file, for example Roboto-Light.ttf for
										// MaterialLightFontFamily.
										["DefaultFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto.ttf#Roboto")),
										["MaterialLightFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Light.ttf#Roboto")),
										["MaterialMediumFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Medium.ttf#Roboto")),
										["MaterialRegularFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Regular.ttf#Roboto")),
									}
									),
								[
									// theme
									"Default"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
															__ResourceOwner_1 =>
									// ResourceDictionary
									new global::Microsoft.UI.Xaml.ResourceDictionary() {
										// Same four keys and files as Light, though each theme
										// callback constructs its own FontFamily objects.
										["DefaultFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto.ttf#Roboto")),
										["MaterialLightFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Light.ttf#Roboto")),
										["MaterialMediumFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Medium.ttf#Roboto")),
										["MaterialRegularFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Regular.ttf#Roboto")),
									}
									),
								[
									// theme
									"HighContrast"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
															__ResourceOwner_1 =>
									// ResourceDictionary
									new global::Microsoft.UI.Xaml.ResourceDictionary() {
										// HighContrast repeats the same fonts, so font lookups
										// give the same families under all three themes.
										["DefaultFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto.ttf#Roboto")),
										["MaterialLightFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Light.ttf#Roboto")),
										["MaterialMediumFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Medium.ttf#Roboto")),
										["MaterialRegularFontFamily"] = __PreserveProperties<global::Microsoft.UI.Xaml.Media.FontFamily>(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Regular.ttf#Roboto")),
									}
									),
								},
							} as global::Microsoft.UI.Xaml.ResourceDictionary);
						// Source is set only after the initializer has filled all three themes.
						_Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Styles/Application/Common/Fonts.xaml");
						// Completion comes last, after the Source is assigned.
						_Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary.CreationComplete();
					}
					return _Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary;
				}
			}

			/// <summary>
			/// Interface callers reach the same lazily built dictionary as the internal property.
			/// </summary>
			global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary() => Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary;

			private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();
		}
	}
}
