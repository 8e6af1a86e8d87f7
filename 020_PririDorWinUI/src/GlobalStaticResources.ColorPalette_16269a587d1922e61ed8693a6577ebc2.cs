/*
 * Builds a XAML resource dictionary with the app's color palette the first time it is asked for,
 * then returns that same instance on every later request. The property getter creates the
 * dictionary and fills two theme dictionaries, "Light" and "Default". Each theme gets the same
 * named colors plus two deferred brush entries. Seven opacity values that do not depend on the
 * theme are then added at the top level. The dictionary is flagged as parsing while it is filled,
 * gets its Source URI, and only then is finished with CreationComplete.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		/// <summary>Dictionary with ms-resource:///Files/Styles/Application/v1/ColorPalette.xaml</summary>
		internal sealed partial class ResourceDictionarySingleton__ColorPalette_16269a587d1922e61ed8693a6577ebc2 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Null until the getter below first runs; from then on the null check there makes
			/// reads return the stored dictionary instead of building a new one.
			/// </summary>
			private global::Microsoft.UI.Xaml.ResourceDictionary _ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary;
			internal global::Microsoft.UI.Xaml.ResourceDictionary ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary
			{
				get
				{
					// On a read that finds the field null, the whole build below runs; a read that
					// finds it set skips straight to the return.
					if (_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary is null)
					{
						// The capacity of 7 matches the seven top-level opacity entries added
						// further down; the two theme dictionaries go into the separate
						// ThemeDictionaries collection.
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(7);
						// IsParsing is set before any entry is added, and CreationComplete is the
						// closing call, so new entries belong between these two steps.
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary.IsParsing = true;
						// The Light colors are not built at this line: WeakResourceInitializer
						// receives a callback taking the resource owner, and the inner dictionary
						// is created by that callback. The two brush entries inside are deferred
						// the same way, through Get_29 and Get_30.
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary.ThemeDictionaries["Light"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
														__ResourceOwner_1 =>
							// ResourceDictionary
							new global::Microsoft.UI.Xaml.ResourceDictionary() {
								// Colors are fully opaque unless alpha says otherwise. In Light,
								// MaterialPrimaryColor is (91, 76, 245),
								// MaterialBottomNavBackgroundColor reuses that value, and the
								// on-colors pair white with it for primary and black for
								// background and surface. MaterialOverlayColor has alpha 81, about
								// 32% of 255, and MaterialShadowColor has alpha 51, which is 20%.
								["MaterialPrimaryColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 91/* r */, 76/* g */, 245/* b */)),
								["MaterialPrimaryVariantDarkColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 53/* r */, 63/* g */, 229/* b */)),
								["MaterialPrimaryVariantLightColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 182/* r */, 168/* g */, 251/* b */)),
								["MaterialPrimaryVariantColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 182/* r */, 168/* g */, 251/* b */)),
								["MaterialSecondaryColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 103/* r */, 229/* g */, 173/* b */)),
								["MaterialSecondaryVariantDarkColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 43/* r */, 178/* g */, 126/* b */)),
								["MaterialSecondaryVariantLightColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 156/* r */, 255/* g */, 223/* b */)),
								["MaterialBackgroundColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 255/* r */, 255/* g */, 255/* b */)),
								["MaterialSurfaceColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 255/* r */, 255/* g */, 255/* b */)),
								["MaterialErrorColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 248/* r */, 89/* g */, 119/* b */)),
								["MaterialOnPrimaryColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 255/* r */, 255/* g */, 255/* b */)),
								["MaterialOnSecondaryColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
								["MaterialOnBackgroundColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
								["MaterialOnSurfaceColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
								["MaterialOnErrorColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
								["MaterialOverlayColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(81/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
								["MaterialPrimaryVariantLowThumbColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 233/* r */, 229/* g */, 250/* b */)),
								["MaterialSurfaceVariantLightColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 247/* r */, 247/* g */, 247/* b */)),
								["MaterialBottomNavBackgroundColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 91/* r */, 76/* g */, 245/* b */)),
								["MaterialBottomNavForegroundColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 255/* r */, 255/* g */, 255/* b */)),
								["MaterialSliderTrackColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 153/* r */, 153/* g */, 153/* b */)),
								["MaterialBottomNavPressedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
									Get_29),
								["MaterialBottomNavUncheckedForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
									Get_30),
								["MaterialShadowColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(51/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
							}
							);
						// Default has the same 24 keys in the same order as Light, with its own
						// values, so a key added to one theme should also be added to the other.
						// Its two brush entries are deferred through Get_53 and Get_54.
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary.ThemeDictionaries["Default"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
														__ResourceOwner_1 =>
							// ResourceDictionary
							new global::Microsoft.UI.Xaml.ResourceDictionary() {
								// Here the primary color is (182, 168, 251), the value Light uses
								// for MaterialPrimaryVariantLightColor. Background and surface
								// drop to (18, 18, 18), MaterialOnPrimaryColor becomes black and
								// MaterialOnBackgroundColor becomes white. MaterialOnSurfaceColor
								// is white at alpha 222, about 87% of 255, and the overlay
								// switches from black to white at the same alpha of 81.
								["MaterialPrimaryColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 182/* r */, 168/* g */, 251/* b */)),
								["MaterialPrimaryVariantDarkColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 53/* r */, 63/* g */, 229/* b */)),
								["MaterialPrimaryVariantLightColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 212/* r */, 203/* g */, 252/* b */)),
								["MaterialPrimaryVariantColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 53/* r */, 63/* g */, 229/* b */)),
								["MaterialSecondaryColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 103/* r */, 229/* g */, 173/* b */)),
								["MaterialSecondaryVariantDarkColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 43/* r */, 178/* g */, 126/* b */)),
								["MaterialSecondaryVariantLightColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 156/* r */, 255/* g */, 223/* b */)),
								["MaterialBackgroundColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 18/* r */, 18/* g */, 18/* b */)),
								["MaterialSurfaceColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 18/* r */, 18/* g */, 18/* b */)),
								["MaterialErrorColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 207/* r */, 102/* g */, 121/* b */)),
								["MaterialOnPrimaryColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
								["MaterialOnSecondaryColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
								["MaterialOnBackgroundColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 255/* r */, 255/* g */, 255/* b */)),
								["MaterialOnSurfaceColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(222/* alpha */, 255/* r */, 255/* g */, 255/* b */)),
								["MaterialOnErrorColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
								["MaterialOverlayColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(81/* alpha */, 255/* r */, 255/* g */, 255/* b */)),
								["MaterialPrimaryVariantLowThumbColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 87/* r */, 80/* g */, 124/* b */)),
								["MaterialSurfaceVariantLightColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 215/* r */, 215/* g */, 215/* b */)),
								["MaterialBottomNavBackgroundColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 41/* r */, 41/* g */, 41/* b */)),
								["MaterialBottomNavForegroundColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 182/* r */, 168/* g */, 251/* b */)),
								["MaterialSliderTrackColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255/* alpha */, 113/* r */, 113/* g */, 113/* b */)),
								["MaterialBottomNavPressedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
									Get_53),
								["MaterialBottomNavUncheckedForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this,
									Get_54),
								["MaterialShadowColor"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(51/* alpha */, 0/* r */, 0/* g */, 0/* b */)),
							}
							);
						// The opacities go on the root dictionary, outside both themes, so their
						// values do not change with the theme. Each is a double between 0 and 1;
						// for example, 0.74 for medium and 0.38 for low.
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary["MaterialMediumOpacity"] = (__PreserveProperties<double>(0.74));
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary["MaterialHoverOpacity"] = (__PreserveProperties<double>(0.04));
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary["MaterialLowOpacity"] = (__PreserveProperties<double>(0.38));
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary["MaterialFocusedOpacity"] = (__PreserveProperties<double>(0.12));
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary["MaterialPressedOpacity"] = (__PreserveProperties<double>(0.1));
						// Dragged and selected both hold 0.08 but are separate keys, so either can
						// be changed without touching the other.
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary["MaterialDraggedOpacity"] = (__PreserveProperties<double>(0.08));
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary["MaterialSelectedOpacity"] = (__PreserveProperties<double>(0.08));
						// The Source URI is set after every entry is in place and before
						// CreationComplete.
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Styles/Application/v1/ColorPalette.xaml");
						// Completion is the last step, run only once all theme dictionaries,
						// opacities and the Source are set.
						_ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary.CreationComplete();
					}
					// Every read after the first returns this same object, so changes made to it
					// through one caller are seen by all.
					return _ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary;
				}
			}

			/// <summary>
			/// Callers that only see IXamlResourceDictionaryProvider go through the same lazy
			/// property and get the same dictionary as direct callers.
			/// </summary>
			global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary() => ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary;

			private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();
		}
	}
}
