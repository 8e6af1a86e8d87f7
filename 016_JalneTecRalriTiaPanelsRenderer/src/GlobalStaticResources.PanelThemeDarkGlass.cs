/*
 * Builds one ResourceDictionary on first read, caches it, and holds a dark, translucent theme's
 * design tokens under dotted string keys. The tokens are plain colors, brushes and gradients
 * created through deferred initializers, corner radii, shadow and blur numbers, typography
 * settings, control sizes, durations, easing coefficients and two feature flags. The nested
 * provider class exposes the dictionary through a single property. Its getter fills the dictionary
 * in one pass and then returns the same instance on every later read. Scalar values pass through
 * __PreserveProperties before storage, while brush and gradient keys receive initializer objects
 * instead of finished objects. Because entries are found by key string, renaming a key here leaves
 * any lookup of the old string without a match.
 */
#pragma warning disable CS0105
using System;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Shapes;
using Windows.UI.Text;
namespace JalneTec.RalriTia.Panels.Renderer;
[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
public sealed partial class GlobalStaticResources
{
internal sealed partial class ResourceDictionarySingleton__PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc : global::Uno.UI.IXamlResourceDictionaryProvider
{
		/// <summary>
		/// Lazily created theme dictionary. The backing field stays null until the first get, then
		/// holds the filled dictionary for the life of this provider instance.
		/// </summary>
		internal global::Microsoft.UI.Xaml.ResourceDictionary PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary
		{
			get
			{
				// The whole fill runs only while the field is null, so the key assignments below
				// execute once per provider. A second read skips straight to the return and gets
				// the identical object, including any changes made to it after the first read.
				if (_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary == null)
				{
					// Capacity 138 equals the number of keyed assignments from Panel.Theme.Id
					// through Panel.Style.Glow, so the dictionary is presized for exactly this
					// set, and adding or removing keys changes that count. The field is assigned
					// before filling, so it is non-null from this point on.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary = Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(138);
					// Parsing mode is switched on before any entry is added and stays on until
					// CreationComplete at the end, so the whole fill is bracketed as one load.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary.IsParsing = true;
					// A plain string identifying the theme, stored like the other scalar tokens.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Theme.Id"] = __PreserveProperties("dark-glass");
					// Each color token is a Color built from alpha, red, green and blue bytes,
					// followed by a matching ".Brush" key. Alpha 255 here makes the color fully
					// opaque.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.Primary"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)76, (byte)194, (byte)255));
					// The brush entry holds a WeakResourceInitializer tied to this provider and
					// the Get_3 callback rather than a brush object, so no brush is built during
					// this fill. The same Color then Brush pairing, with an odd-numbered Get_
					// callback from Get_3 to Get_49, repeats for every color key through
					// Page.Background.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.Primary.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_3);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.PrimaryStrong"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)30, (byte)167, (byte)240));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.PrimaryStrong.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_5);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.Danger"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)107, (byte)107));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.Danger.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_7);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.Warm"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)184, (byte)107));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.Warm.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_9);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.Success"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)61, (byte)220, (byte)151));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.Success.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_11);
					// OnAccent uses the same bytes (alpha 255, then 7, 17, 31) as Text.OnFilled
					// below. They are separate entries, so editing one leaves the other unchanged.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.OnAccent"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)7, (byte)17, (byte)31));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Accent.OnAccent.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_13);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Text.Primary"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Text.Primary.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_15);
					// Secondary and Muted text reuse white with reduced alpha. 179/255 is about
					// 0.70 opacity and 115/255 about 0.45, so the three text levels step down from
					// fully opaque white.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Text.Secondary"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)179, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Text.Secondary.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_17);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Text.Muted"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)115, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Text.Muted.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_19);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Text.OnFilled"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)7, (byte)17, (byte)31));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Text.OnFilled.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_21);
					// The glass surface is white at alpha 20, about 0.08 opacity, so most of what
					// lies beneath shows through. Its border at alpha 51 (0.20) is stronger than
					// the fill.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Glass"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)20, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Glass.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_23);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.GlassBorder"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)51, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.GlassBorder.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_25);
					// Pressed glass holds the same bytes as GlassBorder (white at alpha 51) but is
					// its own key.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.GlassPressed"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)51, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.GlassPressed.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_27);
					// The active border repeats the Accent.Primary bytes (255, 76, 194, 255) as an
					// independent copy. Changing the accent color requires this value and
					// Shadow.Glow.Color to be updated as well for them to keep matching.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.GlassActiveBorder"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)76, (byte)194, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.GlassActiveBorder.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_29);
					// Filled and Track share alpha 46 (about 0.18), while FilledPressed at 77
					// (about 0.30) and Outline at 102 (0.40) are progressively more opaque.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Filled"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)46, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Filled.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_31);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.FilledPressed"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)77, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.FilledPressed.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_33);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Outline"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)102, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Outline.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_35);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Track"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)46, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Track.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_37);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Thumb"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Thumb.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_39);
					// Unlike the white-based surfaces, the text box fill is black at alpha 77, so
					// it darkens rather than lightens what lies behind it.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.TextBox"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)77, (byte)0, (byte)0, (byte)0));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.TextBox.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_41);
					// The scrim is a dark blue-black at alpha 166, about 0.65 opacity. ScrimTint
					// below uses the same red, green and blue bytes as Page.Background (14, 22,
					// 36) but at alpha 102.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Scrim"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)166, (byte)6, (byte)11, (byte)20));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Scrim.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_43);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.ScrimTint"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)102, (byte)14, (byte)22, (byte)36));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.ScrimTint.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_45);
					// Opaque, like Page.Background, has alpha 255, so anything behind it is fully
					// covered.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Opaque"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)27, (byte)37, (byte)54));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Surface.Opaque.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_47);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Page.Background"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)14, (byte)22, (byte)36));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Color.Page.Background.Brush"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_49);
					// Gradient keys get only initializer entries (Get_50 to Get_53) with no
					// companion Color key, so their content comes solely from those callbacks.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Gradient.Glass"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_50);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Gradient.GlassActive"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_51);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Gradient.Accent"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_52);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Gradient.Page"] = new Uno.UI.Xaml.WeakResourceInitializer(this, Get_53);
					// Radii are stored as single doubles rather than CornerRadius values, so each
					// key carries one number for all corners.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Radius.Card"] = __PreserveProperties(18d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Radius.Button"] = __PreserveProperties(14d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Radius.Small"] = __PreserveProperties(10d);
					// Pill's 999 is far beyond half of the largest size token here (76 / 2 = 38),
					// so it exceeds the half-height of any control built to those sizes.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Radius.Pill"] = __PreserveProperties(999d);
					// Each shadow is split into six keys: an opaque color plus separate opacity,
					// offsets, blur and spread. With black at opacity 0.42, the combined alpha
					// works out to about 0.42 × 255 ≈ 107.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Card.Color"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Card.Opacity"] = __PreserveProperties(0.42);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Card.OffsetX"] = __PreserveProperties(0d);
					// The card shadow sits 10 below with blur 28, against the button's 4 and 12,
					// so cards get the larger, softer shadow.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Card.OffsetY"] = __PreserveProperties(10d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Card.Blur"] = __PreserveProperties(28d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Card.Spread"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Button.Color"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Button.Opacity"] = __PreserveProperties(0.3);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Button.OffsetX"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Button.OffsetY"] = __PreserveProperties(4d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Button.Blur"] = __PreserveProperties(12d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Button.Spread"] = __PreserveProperties(0d);
					// Glow reuses the primary accent bytes at opacity 0.55 with zero offsets on
					// both axes. The result is centered on the element instead of falling to one
					// side.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Glow.Color"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)76, (byte)194, (byte)255));
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Glow.Opacity"] = __PreserveProperties(0.55);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Glow.OffsetX"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Glow.OffsetY"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Glow.Blur"] = __PreserveProperties(22d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Shadow.Glow.Spread"] = __PreserveProperties(0d);
					// Two blur radii as doubles: 36 for the background and 24 for the scrim.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Blur.Background"] = __PreserveProperties(36d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Blur.Scrim"] = __PreserveProperties(24d);
					// Each type role has four keys: family, weight, size and letter spacing.
					// Weight is a double such as 700, not a FontWeight value, so it has to be
					// converted before it can be assigned to a FontWeight property.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Display.FontFamily"] = __PreserveProperties("Roboto");
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Display.FontWeight"] = __PreserveProperties(700d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Display.FontSize"] = __PreserveProperties(34d);
					// Negative letter spacing (-0.5 here, -1 for Clock) tightens large text, while
					// Label at 0.2 and Caption at 0.3 loosen small text.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Display.LetterSpacing"] = __PreserveProperties(-0.5);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Title.FontFamily"] = __PreserveProperties("Roboto");
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Title.FontWeight"] = __PreserveProperties(500d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Title.FontSize"] = __PreserveProperties(18d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Title.LetterSpacing"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Label.FontFamily"] = __PreserveProperties("Roboto");
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Label.FontWeight"] = __PreserveProperties(500d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Label.FontSize"] = __PreserveProperties(15d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Label.LetterSpacing"] = __PreserveProperties(0.2);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Body.FontFamily"] = __PreserveProperties("Roboto");
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Body.FontWeight"] = __PreserveProperties(400d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Body.FontSize"] = __PreserveProperties(14d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Body.LetterSpacing"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Caption.FontFamily"] = __PreserveProperties("Roboto");
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Caption.FontWeight"] = __PreserveProperties(300d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Caption.FontSize"] = __PreserveProperties(12d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Caption.LetterSpacing"] = __PreserveProperties(0.3);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Readout.FontFamily"] = __PreserveProperties("Roboto");
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Readout.FontWeight"] = __PreserveProperties(700d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Readout.FontSize"] = __PreserveProperties(20d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Readout.LetterSpacing"] = __PreserveProperties(0d);
					// Clock has the largest size (52) yet one of the lightest weights (300, shared
					// with Caption).
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Clock.FontFamily"] = __PreserveProperties("Roboto");
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Clock.FontWeight"] = __PreserveProperties(300d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Clock.FontSize"] = __PreserveProperties(52d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Typography.Clock.LetterSpacing"] = __PreserveProperties(-1d);
					// Touch sizes ascend as TouchMinPhone 44, TouchMinTablet 48, TouchMin 64 and
					// TouchMaxPanel 76, so TouchMin sits between the tablet minimum and the panel
					// maximum.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.TouchMin"] = __PreserveProperties(64d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.TrackThickness"] = __PreserveProperties(8d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.Thumb"] = __PreserveProperties(28d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.Border"] = __PreserveProperties(1d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.IconStroke"] = __PreserveProperties(2d);
					// Icon sizes step from 20 to 26 to 32, six apart each.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.Icon.Sm"] = __PreserveProperties(20d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.Icon.Md"] = __PreserveProperties(26d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.Icon.Lg"] = __PreserveProperties(32d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.TouchMinPhone"] = __PreserveProperties(44d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.TouchMinTablet"] = __PreserveProperties(48d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Size.TouchMaxPanel"] = __PreserveProperties(76d);
					// Durations are bare doubles rather than TimeSpan values, so their unit is set
					// by whatever reads them. Press (110) is shorter than Release (180).
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Duration.Press"] = __PreserveProperties(110d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Duration.Release"] = __PreserveProperties(180d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Duration.Transition"] = __PreserveProperties(220d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Duration.TransitionSlow"] = __PreserveProperties(320d);
					// RepeatDelay at 400 is more than three times RepeatInterval at 120, and Hold
					// at 800 is twice RepeatDelay.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Duration.RepeatDelay"] = __PreserveProperties(400d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Duration.RepeatInterval"] = __PreserveProperties(120d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Duration.Hold"] = __PreserveProperties(800d);
					// As a scale factor, 0.96 shrinks by 4 percent; for example, a 64-wide
					// TouchMin target becomes 61.44 wide.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Motion.PressScale"] = __PreserveProperties(0.96);
					// Each easing curve is four separate doubles (X1, Y1, X2, Y2) and is only
					// complete when all four are read. Standard (0.2, 0, 0, 1) and Decelerate (0,
					// 0, 0, 1) differ only in X1, and Accelerate (0.3, 0, 1, 1) ends with both
					// second coordinates at 1.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Standard.X1"] = __PreserveProperties(0.2);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Standard.Y1"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Standard.X2"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Standard.Y2"] = __PreserveProperties(1d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Decelerate.X1"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Decelerate.Y1"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Decelerate.X2"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Decelerate.Y2"] = __PreserveProperties(1d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Accelerate.X1"] = __PreserveProperties(0.3);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Accelerate.Y1"] = __PreserveProperties(0d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Accelerate.X2"] = __PreserveProperties(1d);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Easing.Accelerate.Y2"] = __PreserveProperties(1d);
					// Two boolean switches, both on in this theme.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Style.Shadows"] = __PreserveProperties(true);
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary["Panel.Style.Glow"] = __PreserveProperties(true);
					// Source is set after all entries are in and before CreationComplete, and
					// records the ms-resource path of the theme's XAML file for this dictionary.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Themes/Generated/PanelThemeDarkGlass.xaml");
					// Ends the parsing phase opened by IsParsing. Only after this call does the
					// first read hand the dictionary out.
					_PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary.CreationComplete();
				}
				// Returns the cached instance. On every read after the first, only the null check
				// and this line run.
				return _PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary;
			}
		}
}
}
