/*
 * Builds the dark-flat panel theme's ResourceDictionary the first time it is read and returns that
 * same cached instance on later reads. The getter tests a backing field. When the field is null,
 * it creates a dictionary presized for 138 entries, sets IsParsing, and writes every key in a
 * fixed order. It then assigns a Source URI and calls CreationComplete before returning. Colors,
 * doubles, strings and flags pass through __PreserveProperties and are stored as values. Every
 * .Brush and Panel.Gradient.* key instead holds a WeakResourceInitializer that pairs this provider
 * with a numbered Get_ method.
 */
#pragma warning disable 105
using System;
using System.Runtime.CompilerServices;
using Windows.UI.Text;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Text;
using JalneTec.RalriTia;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Panels.Faders;
using JalneTec.RalriTia.Panels.XYPads;
using JalneTec.RalriTia.Panels.Renderer;
using JalneTec.RalriTia.Panels.Buttons;
using JalneTec.RalriTia.Panels.ColorPickers;
using JalneTec.RalriTia.Panels.ColorSelectors;
using JalneTec.RalriTia.Panels.Faders.Binding;
using JalneTec.RalriTia.Panels.Faders.Modifiers;
using JalneTec.RalriTia.Panels.Layout;
using JalneTec.RalriTia.Panels.Renderer.Shapes;
using JalneTec.RalriTia.Panels.Renderer.Shell;
using JalneTec.RalriTia.Panels.Themes;
using JalneTec.RalriTia.Panels.Timecode;
using JalneTec.RalriTia.Panels.Toolbox;
using JalneTec.RalriTia.Panels.UI;
#pragma warning restore 105
namespace JalneTec.RalriTia.Panels.Renderer
{
    // IL2026 reports calls to members marked RequiresUnreferencedCode, and IL2111 reports
    // reflection access to members carrying DynamicallyAccessedMembers requirements. Both are
    // suppressed for the whole class. The attribute allows multiple uses, and each of the five
    // pairs names the same two codes, so deleting any one pair leaves the same suppression in
    // effect.
    [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
	[global::System.CodeDom.Compiler.GeneratedCode("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	public sealed partial class GlobalStaticResources 
	{
		/// <summary>
		/// Themes/Generated/PanelThemeDarkFlat.xaml
		/// </summary>
		internal sealed partial class ResourceDictionarySingleton__PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Reading this property is the only path in the class that assigns the backing field.
			/// The first read pays the whole construction cost, and every later read does just a
			/// null test and a return.
			/// </summary>
			internal global::Microsoft.UI.Xaml.ResourceDictionary PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary
			{
				// There is no setter, so callers cannot swap the dictionary. The construction
				// branch below is the single place the backing field is assigned.
				get
				{
					// A null field is the only trigger for construction, and nothing here resets
					// the field afterwards. On one provider instance, sequential reads therefore
					// build the dictionary at most once.
					if(_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary is null)
					{
						// The capacity of 138 equals the number of keys written below. That is 53
						// entries from Panel.Theme.Id through Panel.Gradient.Page, plus 85 from
						// Panel.Radius.Card through Panel.Style.Glow, each added exactly once.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(138);
						// IsParsing is set before the first key is written and stays set until
						// CreationComplete runs at the end. Every insertion, and the Source
						// assignment, therefore happens while the dictionary is flagged as being
						// built.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary.IsParsing = true;
						// Keys are cast to object, and every value is boxed to object, so the
						// dictionary's object indexer is used throughout. The theme id is an
						// ordinary string entry, stored separately from the Source path assigned
						// at the end.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Theme.Id"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("dark-flat");
						// FromARGB takes alpha first, so (255, 76, 194, 255) is fully opaque with
						// red 76, green 194 and blue 255. The same four bytes are written again
						// for Surface.GlassActiveBorder and Shadow.Glow.Color. Those are separate
						// entries, so editing this one leaves the other two unchanged.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.Primary"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)76, (byte)194, (byte)255));
						// This brush key holds a WeakResourceInitializer built from this provider
						// and Get_3, not a brush. Each Get_ suffix equals the key's 1-based
						// position in this insertion order. Panel.Theme.Id is 1, Accent.Primary is
						// 2 and this key is 3. By the same count, Page.Background.Brush gets
						// Get_49 and the four gradients get Get_50 to Get_53.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.Primary.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_3);
						// PrimaryStrong (30, 167, 240) is lower than Primary (76, 194, 255) on
						// every color channel, by 46, 27 and 15. Both are fully opaque.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.PrimaryStrong"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)30, (byte)167, (byte)240));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.PrimaryStrong.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_5);
						// Danger (255, 107, 107) follows the same color-then-brush pairing as the
						// accents above. Across the 24 color/brush pairs, the odd suffixes 3, 5, …
						// 49 all land on .Brush keys.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.Danger"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)107, (byte)107));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.Danger.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_7);
						// Warm (255, 184, 107) shares red 255 and blue 107 with Danger and differs
						// only in green: 184 against 107.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.Warm"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)184, (byte)107));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.Warm.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_9);
						// Success (61, 220, 151) is the only accent whose green channel is its
						// largest. Primary, PrimaryStrong and OnAccent peak in blue, while Danger
						// and Warm peak in red.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.Success"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)61, (byte)220, (byte)151));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.Success.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_11);
						// OnAccent (255, 7, 17, 31) is repeated byte for byte by Text.OnFilled.
						// The two are independent entries with their own initializers, Get_13 and
						// Get_21, so they only stay equal if both are edited together.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.OnAccent"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)7, (byte)17, (byte)31));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Accent.OnAccent.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_13);
						// Text.Primary is opaque white. Surface.Thumb stores the same four bytes
						// under its own key.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Text.Primary"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Text.Primary.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_15);
						// The text tiers keep white RGB and vary only alpha: Primary 255,
						// Secondary 179/255 ≈ 0.70 and Muted 115/255 ≈ 0.45. The visible tone of
						// Secondary and Muted therefore depends on the surface drawn behind them.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Text.Secondary"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)179, (byte)255, (byte)255, (byte)255));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Text.Secondary.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_17);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Text.Muted"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)115, (byte)255, (byte)255, (byte)255));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Text.Muted.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_19);
						// Text.OnFilled is the only text color that is not white. It copies
						// OnAccent's dark bytes (7, 17, 31), the darkest color values written in
						// this dictionary apart from black shadows and the scrim.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Text.OnFilled"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)7, (byte)17, (byte)31));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Text.OnFilled.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_21);
						// Surface.Glass is opaque (alpha 255) with RGB 28, 38, 54. Surface.Opaque
						// stores the same bytes, so the two keys give equal colors in this theme
						// while staying separately editable.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Glass"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)28, (byte)38, (byte)54));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Glass.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_23);
						// GlassBorder (46, 59, 82) is duplicated by Surface.Track. GlassPressed
						// (42, 56, 80) lies between Glass (28, 38, 54) and GlassBorder on every
						// channel.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.GlassBorder"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)46, (byte)59, (byte)82));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.GlassBorder.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_25);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.GlassPressed"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)42, (byte)56, (byte)80));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.GlassPressed.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_27);
						// GlassActiveBorder copies the Accent.Primary bytes instead of pointing at
						// that key. The border and the accent only match while both entries hold
						// the same four values.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.GlassActiveBorder"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)76, (byte)194, (byte)255));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.GlassActiveBorder.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_29);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Filled"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)38, (byte)51, (byte)74));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Filled.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_31);
						// FilledPressed (49, 65, 94) exceeds Filled (38, 51, 74) on each channel
						// by 11, 14 and 20. The same lighter-when-pressed pattern holds for
						// GlassPressed against Glass.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.FilledPressed"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)49, (byte)65, (byte)94));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.FilledPressed.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_33);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Outline"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)74, (byte)90, (byte)117));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Outline.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_35);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Track"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)46, (byte)59, (byte)82));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Track.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_37);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Thumb"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Thumb.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_39);
						// TextBox (18, 26, 40) is the darkest opaque Surface entry and sits below
						// Glass (28, 38, 54) on every channel.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.TextBox"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)18, (byte)26, (byte)40));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.TextBox.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_41);
						// Scrim and ScrimTint are the only surface colors with partial alpha:
						// 204/255 = 0.80 and 153/255 = 0.60. ScrimTint's RGB (14, 22, 36) matches
						// Page.Background, which is fully opaque.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Scrim"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)204, (byte)6, (byte)11, (byte)20));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Scrim.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_43);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.ScrimTint"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)153, (byte)14, (byte)22, (byte)36));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.ScrimTint.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_45);
						// Opaque repeats Glass exactly, with its own brush initializer at Get_47.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Opaque"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)28, (byte)38, (byte)54));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Surface.Opaque.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_47);
						// This is the last color/brush pair; its brush takes Get_49. From here on,
						// no plain color precedes an initializer, so the gradient keys take Get_50
						// through Get_53 consecutively.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Page.Background"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)14, (byte)22, (byte)36));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Color.Page.Background.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_49);
						// The four gradient keys have no plain color companion. Their whole value
						// comes from the initializer paired with Get_50, Get_51, Get_52 or Get_53.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Gradient.Glass"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_50);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Gradient.GlassActive"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_51);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Gradient.Accent"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_52);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Gradient.Page"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_53);
						// Radii are stored as doubles, not CornerRadius values, so anything
						// applying them to a CornerRadius property must convert them. Card 14,
						// Button 12 and Small 10 step down by 2, and Pill is set to 999.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Radius.Card"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(14d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Radius.Button"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(12d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Radius.Small"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(10d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Radius.Pill"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(999d);
						// Each shadow is spread over six keys (Color, Opacity, OffsetX, OffsetY,
						// Blur, Spread), so a reader needs six lookups to assemble one. Card is
						// opaque black at opacity 0.42, offset (0, 10), blur 28 and spread 0.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Card.Color"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Card.Opacity"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.42d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Card.OffsetX"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Card.OffsetY"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(10d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Card.Blur"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(28d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Card.Spread"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						// The Button shadow is smaller than Card on every nonzero setting: opacity
						// 0.3 against 0.42, OffsetY 4 against 10 and blur 12 against 28. Color and
						// spread are the same.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Button.Color"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Button.Opacity"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.3d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Button.OffsetX"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Button.OffsetY"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(4d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Button.Blur"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(12d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Button.Spread"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						// Glow reuses the Accent.Primary bytes as its color, and both offsets are
						// 0, unlike Card and Button, which are offset downward. Its opacity of
						// 0.55 is the highest of the three shadows.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Glow.Color"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)76, (byte)194, (byte)255));
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Glow.Opacity"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.55d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Glow.OffsetX"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Glow.OffsetY"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Glow.Blur"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(22d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Shadow.Glow.Spread"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						// Background blur 36 and Scrim blur 24 are bare doubles; the dictionary
						// attaches no unit to either value.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Blur.Background"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(36d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Blur.Scrim"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(24d);
						// Each typography role takes four keys: FontFamily as a string, and
						// FontWeight, FontSize and LetterSpacing as doubles. All seven roles name
						// the same family string, so changing the family means editing seven
						// separate keys.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Display.FontFamily"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						// FontWeight is stored as a double (700 here), not as a
						// Windows.UI.Text.FontWeight. A lookup yields a boxed double that must be
						// converted before it can set a text element's weight.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Display.FontWeight"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(700d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Display.FontSize"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(34d);
						// Negative letter spacing appears only on Display (-0.5) and Clock (-1),
						// which also have the two largest sizes, 34 and 52. Label (0.2) and
						// Caption (0.3) are the only positive values.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Display.LetterSpacing"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(-0.5d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Title.FontFamily"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Title.FontWeight"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(500d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Title.FontSize"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(18d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Title.LetterSpacing"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Label.FontFamily"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Label.FontWeight"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(500d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Label.FontSize"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(15d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Label.LetterSpacing"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.2d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Body.FontFamily"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Body.FontWeight"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(400d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Body.FontSize"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(14d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Body.LetterSpacing"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Caption.FontFamily"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						// Caption and Clock share weight 300, the lowest here. Body uses 400,
						// Title and Label 500, and Display and Readout 700.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Caption.FontWeight"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(300d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Caption.FontSize"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(12d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Caption.LetterSpacing"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.3d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Readout.FontFamily"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Readout.FontWeight"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(700d);
						// Readout is size 20 with weight 700, larger than Title's 18 but well
						// below Display's 34.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Readout.FontSize"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(20d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Readout.LetterSpacing"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Clock.FontFamily"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Clock.FontWeight"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(300d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Clock.FontSize"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(52d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Typography.Clock.LetterSpacing"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(-1d);
						// The touch sizes, including the three defined a few keys later, rise as
						// TouchMinPhone 44, TouchMinTablet 48, TouchMin 64 and TouchMaxPanel 76.
						// TouchMin is 16 above the tablet value and 12 below the panel maximum.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.TouchMin"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(64d);
						// With TrackThickness 8 and Thumb 28, a thumb centered on the track
						// overhangs it by (28 - 8) / 2 = 10 on each side.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.TrackThickness"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(8d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.Thumb"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(28d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.Border"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.IconStroke"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(2d);
						// Icon sizes Sm 20, Md 26 and Lg 32 step up by 6. IconStroke 2 and Border
						// 1 are the two thinnest size values.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.Icon.Sm"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(20d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.Icon.Md"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(26d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.Icon.Lg"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(32d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.TouchMinPhone"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(44d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.TouchMinTablet"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(48d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Size.TouchMaxPanel"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(76d);
						// Durations are bare doubles with no unit stored. Press 110 is shorter
						// than Release 180, and TransitionSlow 320 is 100 longer than Transition
						// 220.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Duration.Press"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(110d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Duration.Release"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(180d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Duration.Transition"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(220d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Duration.TransitionSlow"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(320d);
						// RepeatDelay 400 is more than three times RepeatInterval 120, and Hold
						// 800 is exactly twice RepeatDelay.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Duration.RepeatDelay"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(400d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Duration.RepeatInterval"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(120d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Duration.Hold"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(800d);
						// PressScale is a factor, not a duration. Applied to a 64-unit TouchMin
						// target, for example, it gives 64 × 0.96 = 61.44.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Motion.PressScale"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.96d);
						// Each easing curve is four doubles keyed X1, Y1, X2 and Y2. Standard is
						// (0.2, 0, 0, 1), Decelerate (0, 0, 0, 1) and Accelerate (0.3, 0, 1, 1).
						// Decelerate differs from Standard only in X1.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Standard.X1"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.2d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Standard.Y1"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Standard.X2"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Standard.Y2"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Decelerate.X1"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Decelerate.Y1"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Decelerate.X2"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Decelerate.Y2"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						// Accelerate is the only curve with X2 = 1, and its X1 of 0.3 is the
						// largest X1 of the three.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Accelerate.X1"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.3d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Accelerate.Y1"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Accelerate.X2"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Easing.Accelerate.Y2"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						// Both style flags are false, yet every Shadow.* value above is still
						// written. Lookups of the shadow keys succeed whatever the flags say.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Style.Shadows"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<bool>(false);
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary[(object)"Panel.Style.Glow"] = (object)global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<bool>(false);
						// Source is assigned only after every key is in place and before
						// CreationComplete. It records the ms-resource path to
						// Themes/Generated/PanelThemeDarkFlat.xaml, the same file the class
						// summary names.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Themes/Generated/PanelThemeDarkFlat.xaml");
						// CreationComplete closes the build begun when IsParsing was set. It sits
						// inside the null branch, so a cached dictionary never passes through it
						// again.
						_PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary.CreationComplete();
					}
					// Both paths end here, the fresh build and the cached read, and return the
					// same field. A caller cannot tell whether its read performed the
					// construction.
					return _PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary;
				}
			}
		}
	}
}
