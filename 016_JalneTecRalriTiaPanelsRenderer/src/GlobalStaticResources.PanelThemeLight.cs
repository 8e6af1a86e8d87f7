/*
 * Builds the light panel theme as one Uno ResourceDictionary with 138 entries, creating it on
 * first request. It holds a theme id, 24 colors each paired with a brush entry, four gradients,
 * and plain numbers, strings and flags for radii, shadows, blur, typography, sizes, durations,
 * easing and style switches. The single property checks its backing field and fills a new
 * dictionary only while that field is null. Brush and gradient entries are not built here: each
 * holds a WeakResourceInitializer that points back to this object and to one Get_N method, which
 * produces the value. The dictionary is flagged as parsing while entries go in, then gets its
 * ms-resource Source and is closed with CreationComplete before it is returned.
 */
#pragma warning disable 105
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using Uno;
using Uno.Foundation;
using Uno.UI;
using Uno.UI.Xaml;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
namespace JalneTec.RalriTia.Panels.Renderer
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Exposes the light theme dictionary, kept in the backing field that the getter fills
			/// when it is null. This type implements IXamlResourceDictionaryProvider, and this
			/// property is the way to reach the dictionary it holds.
			/// </summary>
			internal global::Microsoft.UI.Xaml.ResourceDictionary PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary
			{
				get
				{
					// The whole build runs only while the backing field is null. Once the field is
					// assigned, later reads skip this block and return the stored dictionary, so
					// values put into it afterwards stay in place.
					if (_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary == null)
					{
						// 138 equals the number of entries added below. That is 1 theme id, 24
						// colors with 24 matching brushes, 4 gradients, and 85 plain values from
						// Panel.Radius.Card to Panel.Style.Glow.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(138);
						// IsParsing is switched on before the first entry and is not touched again
						// in this block. Every assignment below therefore runs with the dictionary
						// flagged this way, until CreationComplete at the end.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary.IsParsing = true;
						// Panel.Theme.Id holds the string light. Apart from the seven FontFamily
						// values, it is the only String entry in the dictionary.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Theme.Id"] = __PreserveProperties<global::System.String>("light");
						// ColorHelper.FromARGB takes alpha first, so 255, 10, 132, 208 is fully
						// opaque. The same four values reappear for
						// Panel.Color.Surface.GlassActiveBorder and Panel.Shadow.Glow.Color, so
						// changing the accent everywhere means editing all three.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.Primary"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 10, 132, 208));
						// Each color key up to Panel.Color.Page.Background is followed by the same
						// key with .Brush appended. Its value is a WeakResourceInitializer holding
						// this object and a Get_N method. N matches the entry's 1-based position
						// in this list: this brush is the third entry, so it uses Get_3, and the
						// brushes run Get_3, Get_5 and so on up to Get_49. The brush comes from
						// that method; this line does not build it.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.Primary.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_3);
						// PrimaryStrong keeps full alpha but lowers every channel of the primary
						// accent: 10 to 7, 132 to 105 and 208 to 168.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.PrimaryStrong"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 7, 105, 168));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.PrimaryStrong.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_5);
						// Danger, Warm and Success, all fully opaque, each get their own brush
						// entry through Get_7, Get_9 and Get_11 in turn.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.Danger"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 214, 69, 69));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.Danger.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_7);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.Warm"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 217, 130, 43));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.Warm.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_9);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.Success"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 31, 157, 107));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.Success.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_11);
						// OnAccent is opaque white, with the same ARGB as
						// Panel.Color.Text.OnFilled and Panel.Color.Surface.Thumb. They are three
						// separate keys, so each can change without affecting the others.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.OnAccent"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Accent.OnAccent.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_13);
						// The text colors share the RGB 16, 24, 40 and differ only in alpha:
						// Primary 255, Secondary 179 and Muted 115. That is about 100%, 70% and
						// 45% opacity (179 / 255 ≈ 0.70, 115 / 255 ≈ 0.45). Outline (102) and
						// Track (38, about 15%) further down use the same RGB.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Text.Primary"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 16, 24, 40));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Text.Primary.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_15);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Text.Secondary"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(179, 16, 24, 40));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Text.Secondary.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_17);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Text.Muted"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(115, 16, 24, 40));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Text.Muted.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_19);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Text.OnFilled"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Text.OnFilled.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_21);
						// The glass surfaces are white at partial alpha. Glass is 140 (about 55%),
						// GlassBorder 204 (80%) and GlassPressed 179 (about 70%). So the pressed
						// glass is 39 alpha steps more opaque than the resting glass.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Glass"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(140, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Glass.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_23);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.GlassBorder"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(204, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.GlassBorder.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_25);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.GlassPressed"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(179, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.GlassPressed.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_27);
						// GlassActiveBorder repeats the primary accent value exactly. It is still
						// its own entry, with its own brush from Get_29.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.GlassActiveBorder"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 10, 132, 208));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.GlassActiveBorder.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_29);
						// Filled is white at alpha 217, about 85% (217 / 255 ≈ 0.85), so it is the
						// most opaque of the translucent white surfaces.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Filled"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(217, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Filled.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_31);
						// Unlike Filled above, FilledPressed is fully opaque and slightly tinted
						// (230, 236, 245) rather than translucent white.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.FilledPressed"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 230, 236, 245));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.FilledPressed.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_33);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Outline"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(102, 16, 24, 40));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Outline.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_35);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Track"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(38, 16, 24, 40));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Track.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_37);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Thumb"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Thumb.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_39);
						// TextBox uses the same alpha, 179, as GlassPressed and Text.Secondary, on
						// white. Its brush comes from Get_41.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.TextBox"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(179, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.TextBox.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_41);
						// Scrim is a tinted color at alpha 153 (60%), while ScrimTint below is
						// white at 102 (40%). Each has its own brush, from Get_43 and Get_45.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Scrim"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(153, 232, 238, 247));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Scrim.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_43);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.ScrimTint"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(102, 255, 255, 255));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.ScrimTint.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_45);
						// Opaque (244, 247, 251) and Page.Background (233, 238, 245) are the two
						// fully opaque light surfaces. Page.Background.Brush, via Get_49, is the
						// last color and brush pair.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Opaque"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 244, 247, 251));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Surface.Opaque.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_47);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Page.Background"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 233, 238, 245));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Color.Page.Background.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_49);
						// The four gradient keys have no color entry beside them. Each is only a
						// WeakResourceInitializer, for Get_50 through Get_53, continuing the
						// position numbering after the last brush at 49. Whatever these gradients
						// contain is decided in those methods.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Gradient.Glass"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_50);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Gradient.GlassActive"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_51);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Gradient.Accent"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_52);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Gradient.Page"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
							this,
							Get_53);
						// From here to the end, every value is a plain Double, String or Boolean
						// stored directly, with no initializer: 85 entries in all. The radii are
						// bare numbers rather than CornerRadius values, so whoever reads them
						// builds the radius. Pill, at 999, is far above the other three (18, 14
						// and 10).
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Radius.Card"] = __PreserveProperties<global::System.Double>(18);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Radius.Button"] = __PreserveProperties<global::System.Double>(14);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Radius.Small"] = __PreserveProperties<global::System.Double>(10);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Radius.Pill"] = __PreserveProperties<global::System.Double>(999);
						// Each shadow (Card, Button and Glow) spreads over six keys in the same
						// order: Color, Opacity, OffsetX, OffsetY, Blur, Spread. Card and Button
						// share the color 27, 42, 65. They differ in opacity (0.18 against 0.14),
						// vertical offset (8 against 3) and blur (24 against 10).
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Card.Color"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 27, 42, 65));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Card.Opacity"] = __PreserveProperties<global::System.Double>(0.18);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Card.OffsetX"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Card.OffsetY"] = __PreserveProperties<global::System.Double>(8);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Card.Blur"] = __PreserveProperties<global::System.Double>(24);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Card.Spread"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Button.Color"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 27, 42, 65));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Button.Opacity"] = __PreserveProperties<global::System.Double>(0.14);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Button.OffsetX"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Button.OffsetY"] = __PreserveProperties<global::System.Double>(3);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Button.Blur"] = __PreserveProperties<global::System.Double>(10);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Button.Spread"] = __PreserveProperties<global::System.Double>(0);
						// Glow takes the primary accent color, with both offsets at 0 where the
						// card and button shadows have a vertical offset. Its opacity of 0.35 is
						// about twice the card's 0.18.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Glow.Color"] = __PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB(255, 10, 132, 208));
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Glow.Opacity"] = __PreserveProperties<global::System.Double>(0.35);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Glow.OffsetX"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Glow.OffsetY"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Glow.Blur"] = __PreserveProperties<global::System.Double>(20);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Shadow.Glow.Spread"] = __PreserveProperties<global::System.Double>(0);
						// Two blur amounts stored as plain Doubles: background 36 and scrim 24.
						// The scrim value equals Panel.Shadow.Card.Blur but is a separate key.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Blur.Background"] = __PreserveProperties<global::System.Double>(36);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Blur.Scrim"] = __PreserveProperties<global::System.Double>(24);
						// Seven text roles (Display, Title, Label, Body, Caption, Readout and
						// Clock) each get four keys in the order FontFamily, FontWeight, FontSize,
						// LetterSpacing, 28 keys in all. FontFamily is stored as a String and
						// FontWeight as a Double, not as FontFamily or FontWeight objects, so code
						// that reads them has to convert. Every role names the same family,
						// Roboto.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Display.FontFamily"] = __PreserveProperties<global::System.String>("Roboto");
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Display.FontWeight"] = __PreserveProperties<global::System.Double>(700);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Display.FontSize"] = __PreserveProperties<global::System.Double>(34);
						// Letter spacing can be negative here (Display -0.5, Clock -1), so code
						// reading it must accept values below zero. Label (0.2) and Caption (0.3)
						// are the positive ones.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Display.LetterSpacing"] = __PreserveProperties<global::System.Double>(-0.5);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Title.FontFamily"] = __PreserveProperties<global::System.String>("Roboto");
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Title.FontWeight"] = __PreserveProperties<global::System.Double>(500);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Title.FontSize"] = __PreserveProperties<global::System.Double>(18);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Title.LetterSpacing"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Label.FontFamily"] = __PreserveProperties<global::System.String>("Roboto");
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Label.FontWeight"] = __PreserveProperties<global::System.Double>(500);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Label.FontSize"] = __PreserveProperties<global::System.Double>(15);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Label.LetterSpacing"] = __PreserveProperties<global::System.Double>(0.2);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Body.FontFamily"] = __PreserveProperties<global::System.String>("Roboto");
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Body.FontWeight"] = __PreserveProperties<global::System.Double>(400);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Body.FontSize"] = __PreserveProperties<global::System.Double>(14);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Body.LetterSpacing"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Caption.FontFamily"] = __PreserveProperties<global::System.String>("Roboto");
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Caption.FontWeight"] = __PreserveProperties<global::System.Double>(300);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Caption.FontSize"] = __PreserveProperties<global::System.Double>(12);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Caption.LetterSpacing"] = __PreserveProperties<global::System.Double>(0.3);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Readout.FontFamily"] = __PreserveProperties<global::System.String>("Roboto");
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Readout.FontWeight"] = __PreserveProperties<global::System.Double>(700);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Readout.FontSize"] = __PreserveProperties<global::System.Double>(20);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Readout.LetterSpacing"] = __PreserveProperties<global::System.Double>(0);
						// Clock has the largest size, 52, with a weight of 300. That weight is
						// shared only by Caption, which at 12 is the smallest size.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Clock.FontFamily"] = __PreserveProperties<global::System.String>("Roboto");
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Clock.FontWeight"] = __PreserveProperties<global::System.Double>(300);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Clock.FontSize"] = __PreserveProperties<global::System.Double>(52);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Typography.Clock.LetterSpacing"] = __PreserveProperties<global::System.Double>(-1);
						// The sizes are plain Doubles. The four touch values run TouchMinPhone 44,
						// TouchMinTablet 48, TouchMin 64 and TouchMaxPanel 76, and Thumb (28) is
						// larger than TrackThickness (8).
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.TouchMin"] = __PreserveProperties<global::System.Double>(64);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.TrackThickness"] = __PreserveProperties<global::System.Double>(8);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.Thumb"] = __PreserveProperties<global::System.Double>(28);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.Border"] = __PreserveProperties<global::System.Double>(1);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.IconStroke"] = __PreserveProperties<global::System.Double>(2);
						// The icon sizes step up by 6 each time: Sm 20, Md 26, Lg 32.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.Icon.Sm"] = __PreserveProperties<global::System.Double>(20);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.Icon.Md"] = __PreserveProperties<global::System.Double>(26);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.Icon.Lg"] = __PreserveProperties<global::System.Double>(32);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.TouchMinPhone"] = __PreserveProperties<global::System.Double>(44);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.TouchMinTablet"] = __PreserveProperties<global::System.Double>(48);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Size.TouchMaxPanel"] = __PreserveProperties<global::System.Double>(76);
						// The durations are bare Doubles, not TimeSpan values, and carry no unit
						// here, so the code that reads them decides the unit. Press (110) is
						// shorter than Release (180), and Transition (220) is shorter than
						// TransitionSlow (320).
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Duration.Press"] = __PreserveProperties<global::System.Double>(110);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Duration.Release"] = __PreserveProperties<global::System.Double>(180);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Duration.Transition"] = __PreserveProperties<global::System.Double>(220);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Duration.TransitionSlow"] = __PreserveProperties<global::System.Double>(320);
						// RepeatDelay (400) is more than three times RepeatInterval (120), and
						// Hold (800) is twice RepeatDelay.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Duration.RepeatDelay"] = __PreserveProperties<global::System.Double>(400);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Duration.RepeatInterval"] = __PreserveProperties<global::System.Double>(120);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Duration.Hold"] = __PreserveProperties<global::System.Double>(800);
						// PressScale, 0.96, is a factor rather than a size. For example, applied
						// to a width of 64 it gives 64 × 0.96 = 61.44.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Motion.PressScale"] = __PreserveProperties<global::System.Double>(0.96);
						// Each easing (Standard, Decelerate and Accelerate) is four Doubles in the
						// order X1, Y1, X2, Y2. They are separate keys, so a reader must fetch all
						// four and keep that order. All three have Y2 = 1, and only Standard (0.2)
						// and Accelerate (0.3) have a nonzero X1.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Standard.X1"] = __PreserveProperties<global::System.Double>(0.2);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Standard.Y1"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Standard.X2"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Standard.Y2"] = __PreserveProperties<global::System.Double>(1);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Decelerate.X1"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Decelerate.Y1"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Decelerate.X2"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Decelerate.Y2"] = __PreserveProperties<global::System.Double>(1);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Accelerate.X1"] = __PreserveProperties<global::System.Double>(0.3);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Accelerate.Y1"] = __PreserveProperties<global::System.Double>(0);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Accelerate.X2"] = __PreserveProperties<global::System.Double>(1);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Easing.Accelerate.Y2"] = __PreserveProperties<global::System.Double>(1);
						// Two Boolean switches, Panel.Style.Shadows and Panel.Style.Glow, both set
						// to true in this theme.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Style.Shadows"] = __PreserveProperties<global::System.Boolean>(true);
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary["Panel.Style.Glow"] = __PreserveProperties<global::System.Boolean>(true);
						
						// Source is set only after all 138 entries are in, giving the dictionary
						// the ms-resource URI of its theme file before CreationComplete runs.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Themes/Generated/PanelThemeLight.xaml");
						// CreationComplete closes the build begun with IsParsing = true. It runs
						// inside the null check, after the last entry and the Source assignment,
						// so the dictionary is fully filled by the time it is called.
						_PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary.CreationComplete();
					}

					// Returns the field whether it was just built or already set. The first read
					// pays for filling all 138 entries, and later reads get the same dictionary as
					// long as the field stays set.
					return _PanelThemeLight_ee427ade42380eed3c1b9d0e76a22d75_ResourceDictionary;											
				}
			}
		}
	}
}
