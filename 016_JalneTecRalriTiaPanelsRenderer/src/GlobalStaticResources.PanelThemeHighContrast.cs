/*
 * Builds a single resource dictionary for the high-contrast panel theme the first time it is read,
 * then hands back that same object on every later read. It holds a theme id string, paired colour
 * and brush entries, four gradients, corner radii, shadow and blur settings, typography, sizes,
 * durations, easing numbers and two style flags. The getter of the nested provider's dictionary
 * property is the only code path here: it tests a backing field, fills it once, and returns it.
 * Plain values are written directly. Each brush and gradient key instead gets a
 * WeakResourceInitializer bound to this provider and a numbered Get_ method defined elsewhere in
 * the class. All entries are written between setting IsParsing and calling CreationComplete, and
 * Source is assigned just before completion.
 */
namespace JalneTec.RalriTia.Panels.Renderer
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Read-only internal property with no setter, so the backing field is only assigned
			/// inside the lazy branch of the getter below.
			/// </summary>
			internal global::Microsoft.UI.Xaml.ResourceDictionary PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary
			{
				// The getter does two jobs: it builds the dictionary on first access and caches it
				// for every later access. Nothing here clears or rebuilds the field, so a caller
				// that adds, removes or replaces entries in the returned dictionary changes what
				// every later caller sees.
				get
				{
					// The null test is the only guard. Once the field holds a dictionary, every
					// read skips the population block and returns the cached instance unchanged.
					if(_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary == null)
					{
						// The capacity of 138 matches the number of assignments that follow, one
						// key per statement, from Panel.Theme.Id through Panel.Style.Glow. Adding
						// or removing keys without changing this number only alters the starting
						// size handed to CreateWithCapacity; the keys written below are still what
						// ends up in the dictionary.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(138);
						// IsParsing is switched on before any entry is written and stays on until
						// CreationComplete at the end of the block. Any new key belongs between
						// these two calls, so that it is added in the same state as every existing
						// entry.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary.IsParsing = true;
						// The string "high-contrast" marks which theme this dictionary holds. It
						// is the only string entry apart from the font family names further down.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Theme.Id"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("high-contrast");
						// Colours are built with FromARGB(alpha, red, green, blue). Here alpha 255
						// makes the colour fully opaque, with red 255, green 212 and blue 0. Each
						// colour key "X" is followed by a matching "X.Brush" key, and that pattern
						// repeats through Panel.Color.Page.Background.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.Primary"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)212,(byte)0));
						// Brush keys hold an initializer rather than a brush instance; the brush
						// object comes from Get_3 on this provider. The number after Get_ equals
						// the entry's 1-based position in this sequence. Panel.Theme.Id is entry
						// 1, this brush key is entry 3, and Panel.Gradient.Page is entry 53, which
						// uses Get_53.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.Primary.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_3);
						// The strong accent variant moves green from 212 to 228 and blue from 0 to
						// 92, with red and alpha left at 255, so it is lighter than the primary
						// accent.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.PrimaryStrong"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)228,(byte)92));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.PrimaryStrong.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_5);
						// The danger accent is (255, 92, 92) at full alpha. It is a separate key
						// from Warm and Success, so changing one accent leaves the others as they
						// are.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.Danger"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)92,(byte)92));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.Danger.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_7);
						// The warm accent (255, 159, 26) sits between the primary yellow and the
						// danger red in green value: 212 above, 92 below.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.Warm"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)159,(byte)26));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.Warm.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_9);
						// The success accent is (61, 255, 143) at full alpha, the only accent
						// whose green channel is at 255.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.Success"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)61,(byte)255,(byte)143));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.Success.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_11);
						// OnAccent is opaque black (0, 0, 0). Text.OnFilled below holds the same
						// value, but the two are stored as separate entries.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.OnAccent"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Accent.OnAccent.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_13);
						// Text.Primary is opaque white (255, 255, 255).
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Text.Primary"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)255,(byte)255));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Text.Primary.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_15);
						// Text.Secondary holds exactly the same white as Text.Primary. In this
						// theme the two text levels are therefore identical in colour, so any
						// visible difference between them has to come from something other than
						// these entries.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Text.Secondary"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)255,(byte)255));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Text.Secondary.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_17);
						// Muted text is a grey of 208 on each channel at full alpha, the only text
						// colour below pure white in this dictionary.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Text.Muted"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)208,(byte)208,(byte)208));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Text.Muted.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_19);
						// OnFilled is opaque black, the same value as Accent.OnAccent.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Text.OnFilled"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Text.OnFilled.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_21);
						// Surface.Glass uses alpha 255, so whatever the key name suggests, the
						// stored colour is fully opaque black, not see-through.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Glass"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Glass.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_23);
						// The glass border is opaque white, the same value as Text.Primary,
						// Surface.Outline and Surface.Thumb, each kept as its own entry.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.GlassBorder"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)255,(byte)255));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.GlassBorder.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_25);
						// The pressed glass surface is grey 51 on each channel, lighter than the
						// resting glass value of 0.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.GlassPressed"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)51,(byte)51,(byte)51));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.GlassPressed.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_27);
						// GlassActiveBorder repeats the primary accent (255, 212, 0), and so does
						// Shadow.Glow.Color further down. The three are independent keys, so
						// editing one does not carry over to the others.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.GlassActiveBorder"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)212,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.GlassActiveBorder.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_29);
						// The filled surface is grey 26. Its pressed variant below is grey 64, so
						// the pressed state is lighter here as well.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Filled"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)26,(byte)26,(byte)26));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Filled.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_31);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.FilledPressed"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)64,(byte)64,(byte)64));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.FilledPressed.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_33);
						// The outline is opaque white, one of several keys sharing (255, 255,
						// 255).
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Outline"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)255,(byte)255));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Outline.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_35);
						// The track is grey 92 and the thumb below is white 255.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Track"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)92,(byte)92,(byte)92));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Track.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_37);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Thumb"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)255,(byte)255));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Thumb.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_39);
						// The text box surface is opaque black, the same as Surface.Glass,
						// Surface.Opaque and Page.Background.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.TextBox"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.TextBox.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_41);
						// This is the first colour in the dictionary with an alpha below 255. An
						// alpha of 230 gives an opacity of 230 / 255 ≈ 0.902 over black.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Scrim"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)230, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Scrim.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_43);
						// The scrim tint uses alpha 204, so 204 / 255 = 0.8, a little more
						// transparent than Scrim's 0.902. Both are black.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.ScrimTint"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)204, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.ScrimTint.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_45);
						// Surface.Opaque is opaque black, matching the glass and text box
						// surfaces.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Opaque"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Surface.Opaque.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_47);
						// The page background is opaque black. Its brush entry is entry 49, so it
						// uses Get_49.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Page.Background"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Color.Page.Background.Brush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_49);
						// The four gradient keys have only initializers and no paired colour key.
						// Their methods Get_50 to Get_53 continue the position numbering directly
						// after the page background brush, which is entry 49.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Gradient.Glass"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_50);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Gradient.GlassActive"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_51);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Gradient.Accent"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_52);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Gradient.Page"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, Get_53);
						// Radii are stored as plain doubles: card 14, button 12, small 10. The
						// pill value of 999 is much larger than the other three.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Radius.Card"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(14d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Radius.Button"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(12d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Radius.Small"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(10d);
						// The pill radius is simply the number 999; how a large radius is clamped,
						// if at all, is decided by whoever reads it.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Radius.Pill"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(999d);
						// Each shadow group has six keys: Color, Opacity, OffsetX, OffsetY, Blur
						// and Spread. The card shadow colour is opaque black, and its strength is
						// carried separately by the Opacity key, 0.42, rather than by the colour's
						// alpha.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Card.Color"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Card.Opacity"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.42);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Card.OffsetX"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						// The card shadow is offset only vertically, by 10, with blur 28 and no
						// spread.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Card.OffsetY"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(10d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Card.Blur"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(28d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Card.Spread"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						// The button shadow follows the same six-key layout with smaller numbers:
						// opacity 0.3, vertical offset 4, blur 12 and spread 0.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Button.Color"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0,(byte)0,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Button.Opacity"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.3);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Button.OffsetX"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Button.OffsetY"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(4d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Button.Blur"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(12d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Button.Spread"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						// The glow group uses the primary accent colour at opacity 0.55 with zero
						// offsets on both axes. Only blur 22 distinguishes it from a flat fill.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Glow.Color"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255,(byte)212,(byte)0));
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Glow.Opacity"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.55);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Glow.OffsetX"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Glow.OffsetY"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Glow.Blur"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(22d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Shadow.Glow.Spread"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						// The two blur amounts are plain doubles: 36 for the background and 24 for
						// the scrim.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Blur.Background"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(36d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Blur.Scrim"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(24d);
						// Typography has seven groups: Display, Title, Label, Body, Caption,
						// Readout and Clock. Each group has four keys: FontFamily as a string, and
						// FontWeight, FontSize and LetterSpacing as doubles. Every family here is
						// "Roboto".
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Display.FontFamily"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						// FontWeight is stored as a double (700), not as a font weight structure,
						// so any reader has to convert the number itself.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Display.FontWeight"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(700d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Display.FontSize"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(34d);
						// Negative letter spacing (-0.5) is allowed. Clock below goes further, to
						// -1.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Display.LetterSpacing"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(-0.5);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Title.FontFamily"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						// The title uses weight 500 at size 18 with no extra spacing.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Title.FontWeight"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(500d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Title.FontSize"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(18d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Title.LetterSpacing"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Label.FontFamily"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						// The label shares weight 500 with Title, at size 15 and spacing 0.2.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Label.FontWeight"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(500d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Label.FontSize"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(15d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Label.LetterSpacing"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.2);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Body.FontFamily"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						// The body uses weight 400 at size 14, the only weight of 400 among the
						// seven groups.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Body.FontWeight"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(400d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Body.FontSize"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(14d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Body.LetterSpacing"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Caption.FontFamily"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						// Caption and Clock are the two groups with the lightest weight, 300.
						// Caption has size 12 and spacing 0.3.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Caption.FontWeight"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(300d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Caption.FontSize"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(12d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Caption.LetterSpacing"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.3);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Readout.FontFamily"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						// Readout repeats Display's weight of 700 at size 20 with zero spacing.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Readout.FontWeight"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(700d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Readout.FontSize"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(20d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Readout.LetterSpacing"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Clock.FontFamily"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<string>("Roboto");
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Clock.FontWeight"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(300d);
						// The clock size of 52 is the largest font size in the dictionary, above
						// Display's 34.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Clock.FontSize"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(52d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Typography.Clock.LetterSpacing"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(-1d);
						// Sizes are plain doubles. TouchMin is 64, the track is 8 thick, the thumb
						// is 28, and border and icon stroke are both 2.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.TouchMin"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(64d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.TrackThickness"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(8d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.Thumb"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(28d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.Border"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(2d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.IconStroke"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(2d);
						// The icon sizes rise in steps of 6: small 20, medium 26, large 32.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.Icon.Sm"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(20d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.Icon.Md"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(26d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.Icon.Lg"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(32d);
						// The touch sizes run from phone 44 to tablet 48, then TouchMin 64, then
						// TouchMaxPanel 76. Each is a separate key, so this ordering only holds as
						// long as all four are edited together.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.TouchMinPhone"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(44d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.TouchMinTablet"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(48d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Size.TouchMaxPanel"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(76d);
						// Durations are stored as unitless doubles: press 110, release 180,
						// transition 220, slow transition 320. Whatever reads them decides the
						// time unit.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Duration.Press"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(110d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Duration.Release"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(180d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Duration.Transition"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(220d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Duration.TransitionSlow"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(320d);
						// The repeat values are 400 before repeating starts and 120 between
						// repeats, with Hold at 800. Like the other durations, they are bare
						// numbers.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Duration.RepeatDelay"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(400d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Duration.RepeatInterval"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(120d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Duration.Hold"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(800d);
						// PressScale is 0.96, just below 1, and is stored as a plain double like
						// the other motion values.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Motion.PressScale"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.96);
						// Each easing curve is spread over four separate double keys: X1, Y1, X2
						// and Y2. Standard is (0.2, 0, 0, 1), Decelerate is (0, 0, 0, 1) and
						// Accelerate is (0.3, 0, 1, 1). A reader has to fetch all four keys to
						// rebuild one curve.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Standard.X1"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.2);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Standard.Y1"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Standard.X2"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Standard.Y2"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Decelerate.X1"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Decelerate.Y1"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Decelerate.X2"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Decelerate.Y2"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Accelerate.X1"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0.3);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Accelerate.Y1"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(0d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Accelerate.X2"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Easing.Accelerate.Y2"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<double>(1d);
						// Both style flags are stored as false. The shadow and glow values above
						// are still defined, so the flags and the numeric settings are kept as
						// independent entries.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Style.Shadows"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<bool>(false);
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary["Panel.Style.Glow"] = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<bool>(false);
						// Source is assigned after every key is written and before completion,
						// pointing the dictionary at the generated high-contrast theme resource
						// URI.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Themes/Generated/PanelThemeHighContrast.xaml");
						// CreationComplete is the last step and closes the parsing state opened by
						// setting IsParsing. Keys added after this call would fall outside the
						// build that this block performs.
						_PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary.CreationComplete();
					}

					// Every call returns the same cached object, whether it was just built or
					// built on an earlier read.
					return _PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary;
				}
			}
		}
	}
};
