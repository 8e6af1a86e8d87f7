/*
 * Builds a panel theme whose "Panel.Theme.Id" is "brand" as one resource dictionary, created the
 * first time its property is read and cached in a field for every later read. The global usings at
 * the top apply to the whole compilation, and the CS0105 warning is silenced only around them. The
 * getter sizes the dictionary, marks it as parsing, stores 138 keyed entries, sets its Source and
 * then calls CreationComplete, in that order. The entries are colors, brushes, gradients, radii,
 * shadow parts, blur amounts, typography, sizes, durations, easing values and two flags. Each
 * brush and gradient entry is stored as a WeakResourceInitializer that holds this provider and a
 * Get_N delegate rather than a built object.
 */
#pragma warning disable CS0105 // Another 'using' directive exists in global namespace (ambiguity error can be triggered later if this using directive cannot be resolved) 
global using global::System;
global using global::Microsoft.UI.Xaml;
global using global::Windows.UI.Composition;
global using global::Microsoft.UI.Xaml.Controls;
global using global::Microsoft.UI.Xaml.Data;
global using global::Microsoft.UI.Xaml.ExtensionMethods;
global using global::System.Collections.Generic;
global using global::System.Linq;
global using global::Windows.Foundation;
global using global::System.Runtime.CompilerServices;
using Microsoft.UI.Xaml.Media;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using Uno;
using Uno.UI;
using Uno.UI.Helpers.Xaml;
#pragma warning restore CS0105 // Another 'using' directive exists in global namespace (ambiguity error can be triggered later if this using directive cannot be resolved) 
namespace JalneTec.RalriTia.Panels.Renderer
{
	/// <summary>
	/// GlobalStaticResources
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("csharpsquid", "S101", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP0001:AnalyzerSuppressionsMustContainJustification", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodShouldNotBeTooLong", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveCoupling", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.MaintainabilityRules", "SA1118:ParameterMustNotSpanMultipleLines", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.MaintainabilityRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.CodeDom.Compiler.GeneratedCode("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
	public sealed partial class GlobalStaticResources
	{
				internal sealed partial class ResourceDictionarySingleton__PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15 : global::Uno.UI.IXamlResourceDictionaryProvider
				{
					/// <summary>
					/// Single entry point to the theme. The backing field stays null until the
					/// first read, and the same dictionary instance is returned from then on.
					/// </summary>
					internal global::Microsoft.UI.Xaml.ResourceDictionary PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary
					{
						// All building happens inside this accessor, so reading the property is
						// what triggers it. No separate setup call has to run first.
						get
						{
							// Only a null field causes a build; a non-null field skips straight to
							// the return. The field is assigned on the next line, before any entry
							// is stored. So a read of this property made while the entries are
							// still being added would see a non-null field and get the partly
							// filled dictionary.
							if(_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary == null)
							{
								// Exactly 138 entries are assigned below, from "Panel.Theme.Id" to
								// "Panel.Style.Glow", so the capacity matches the key count.
								// Adding or removing keys leaves this number out of step unless it
								// is changed with them.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(138);
								// Set before the first entry is stored, and paired with the
								// CreationComplete call at the end of the block. Every entry
								// assignment happens between the two, and Source is set just
								// before completion.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary.IsParsing = true;
								// A string, not a color, so a lookup of this key yields "brand".
								// Like every plain value here, it is passed through
								// __PreserveProperties<T> with an explicit type argument, and the
								// result is boxed to object for the indexer.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Theme.Id"] = (object)GlobalStaticResources.__PreserveProperties<string>("brand");
								// FromARGB takes alpha first, so 255 makes this fully opaque, with
								// RGB 145, 206, 244. "Panel.Color.Surface.GlassActiveBorder" and
								// "Panel.Shadow.Glow.Color" hold the same four bytes, but they are
								// separate entries. Changing this key alone leaves those two as
								// they are.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.Primary"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)145, (byte)206, (byte)244));
								// The value is an initializer, not a brush: it holds this provider
								// as owner and the Get_3 delegate. The suffix matches the entry's
								// position when counted from "Panel.Theme.Id" as 1. Every .Brush
								// key follows this pattern with an odd number from 3 to 49, right
								// after its color key. Moving entries does not rebind the
								// delegates, so each key keeps its own builder.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.Primary.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_3));
								// Opaque, with RGB 0, 76, 106. Each channel is lower than in
								// "Panel.Color.Accent.Primary".
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.PrimaryStrong"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)76, (byte)106));
								// Brush partner of the color above, built through Get_5 (entry 5).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.PrimaryStrong.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_5));
								// Opaque, RGB 255, 180, 171. Like every color key in this block,
								// it stores a Windows.UI.Color value; the brush form is the
								// separate key that follows.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.Danger"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)180, (byte)171));
								// Brush partner of "Panel.Color.Accent.Danger", through Get_7.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.Danger.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_7));
								// Opaque, RGB 255, 184, 107.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.Warm"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)184, (byte)107));
								// Brush partner of "Panel.Color.Accent.Warm", through Get_9.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.Warm.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_9));
								// Opaque, RGB 61, 220, 151.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.Success"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)61, (byte)220, (byte)151));
								// Brush partner of "Panel.Color.Accent.Success", through Get_11.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.Success.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_11));
								// Opaque, RGB 0, 52, 75. "Panel.Color.Text.OnFilled" stores the
								// identical bytes as an independent entry.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.OnAccent"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)52, (byte)75));
								// Brush partner of "Panel.Color.Accent.OnAccent", through Get_13.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Accent.OnAccent.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_13));
								// Opaque, RGB 223, 227, 231. The Secondary and Muted text colors
								// reuse these RGB bytes and differ only in alpha.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Text.Primary"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)223, (byte)227, (byte)231));
								// Brush partner of "Panel.Color.Text.Primary", through Get_15.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Text.Primary.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_15));
								// Alpha 179 over 255 is about 0.70. This is Text.Primary's RGB at
								// roughly 70% opacity, so the color behind it shows through.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Text.Secondary"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)179, (byte)223, (byte)227, (byte)231));
								// Brush partner of "Panel.Color.Text.Secondary", through Get_17.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Text.Secondary.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_17));
								// Alpha 115 over 255 is about 0.45, the lowest of the three text
								// colors. Opacity runs 255 > 179 > 115 from Primary to Secondary
								// to Muted.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Text.Muted"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)115, (byte)223, (byte)227, (byte)231));
								// Brush partner of "Panel.Color.Text.Muted", through Get_19.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Text.Muted.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_19));
								// Same bytes as "Panel.Color.Accent.OnAccent" (255, 0, 52, 75),
								// but stored under its own key. Editing one does not change the
								// other.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Text.OnFilled"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)52, (byte)75));
								// Brush partner of "Panel.Color.Text.OnFilled", through Get_21.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Text.OnFilled.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_21));
								// White at alpha 20, which is about 8% opacity (20 / 255 ≈ 0.078).
								// It is the most transparent white among the surface colors.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Glass"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)20, (byte)255, (byte)255, (byte)255));
								// Brush partner of "Panel.Color.Surface.Glass", through Get_23.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Glass.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_23));
								// White at alpha 51, and 51 / 255 is exactly 0.2.
								// "Panel.Color.Surface.GlassPressed" on the next pair holds the
								// same four bytes.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.GlassBorder"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)51, (byte)255, (byte)255, (byte)255));
								// Brush partner of "Panel.Color.Surface.GlassBorder", through
								// Get_25.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.GlassBorder.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_25));
								// Identical value to GlassBorder, 20% white. It is kept as a
								// separate key, so the two can be changed independently.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.GlassPressed"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)51, (byte)255, (byte)255, (byte)255));
								// Brush partner of "Panel.Color.Surface.GlassPressed", through
								// Get_27.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.GlassPressed.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_27));
								// Opaque RGB 145, 206, 244, the same bytes as
								// "Panel.Color.Accent.Primary". It is stored again, not
								// referenced, so the two do not stay linked.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.GlassActiveBorder"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)145, (byte)206, (byte)244));
								// Brush partner of "Panel.Color.Surface.GlassActiveBorder",
								// through Get_29.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.GlassActiveBorder.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_29));
								// White at alpha 46, about 18% (46 / 255 ≈ 0.18).
								// "Panel.Color.Surface.Track" holds the same value.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Filled"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)46, (byte)255, (byte)255, (byte)255));
								// Brush partner of "Panel.Color.Surface.Filled", through Get_31.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Filled.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_31));
								// White at alpha 77, about 30% (77 / 255 ≈ 0.30). That is higher
								// than Filled's 46, and "Panel.Color.Surface.TextBox" uses the
								// same alpha on black.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.FilledPressed"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)77, (byte)255, (byte)255, (byte)255));
								// Brush partner of "Panel.Color.Surface.FilledPressed", through
								// Get_33.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.FilledPressed.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_33));
								// White at alpha 102, exactly 40% (102 / 255 = 0.4). The white
								// surface alphas rise 20 < 46 < 51 < 77 < 102.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Outline"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)102, (byte)255, (byte)255, (byte)255));
								// Brush partner of "Panel.Color.Surface.Outline", through Get_35.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Outline.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_35));
								// Same bytes as "Panel.Color.Surface.Filled" (46, 255, 255, 255),
								// stored under its own key.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Track"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)46, (byte)255, (byte)255, (byte)255));
								// Brush partner of "Panel.Color.Surface.Track", through Get_37.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Track.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_37));
								// Opaque white, the only fully opaque white color in this
								// dictionary.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Thumb"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255));
								// Brush partner of "Panel.Color.Surface.Thumb", through Get_39.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Thumb.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_39));
								// Black at alpha 77, about 30% opacity. It is the only surface
								// color here with black RGB.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.TextBox"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)77, (byte)0, (byte)0, (byte)0));
								// Brush partner of "Panel.Color.Surface.TextBox", through Get_41.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.TextBox.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_41));
								// Alpha 166 is about 65% (166 / 255 ≈ 0.65) over a very dark RGB
								// of 6, 11, 20.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Scrim"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)166, (byte)6, (byte)11, (byte)20));
								// Brush partner of "Panel.Color.Surface.Scrim", through Get_43.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Scrim.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_43));
								// Alpha 102, exactly 40%, over RGB 14, 22, 36. Each channel is
								// slightly above the Scrim's, and the opacity is lower.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.ScrimTint"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)102, (byte)14, (byte)22, (byte)36));
								// Brush partner of "Panel.Color.Surface.ScrimTint", through
								// Get_45.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.ScrimTint.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_45));
								// Fully opaque RGB 38, 43, 46. It is the only surface color with
								// alpha 255 that is not white.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Opaque"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)38, (byte)43, (byte)46));
								// Brush partner of "Panel.Color.Surface.Opaque", through Get_47.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Surface.Opaque.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_47));
								// Opaque RGB 15, 20, 23, the last of the 24 color keys that each
								// get a .Brush partner.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Page.Background"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)15, (byte)20, (byte)23));
								// Last color brush, through Get_49. Positions 3 to 49 in steps of
								// 2 give 24 brush entries, one after each color key.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Color.Page.Background.Brush"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_49));
								// The gradient keys have no plain color sibling, so their delegate
								// suffixes run consecutively from 50 to 53. Like the brushes, each
								// stores an initializer owned by this provider instead of a built
								// object.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Gradient.Glass"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_50));
								// Entry 51, through Get_51.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Gradient.GlassActive"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_51));
								// Entry 52, through Get_52.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Gradient.Accent"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_52));
								// Entry 53, through Get_53, the last entry that uses an
								// initializer. Everything after it is a plain value.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Gradient.Page"] = (object)new global::Uno.UI.Xaml.WeakResourceInitializer((object)this, new Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_53));
								// Radii are stored as double, not CornerRadius, so a lookup yields
								// a boxed double. The values step down: Card 18, Button 14, Small
								// 10.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Radius.Card"] = (object)GlobalStaticResources.__PreserveProperties<double>(18d);
								// Sits between Card (18) and Small (10).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Radius.Button"] = (object)GlobalStaticResources.__PreserveProperties<double>(14d);
								// The smallest of the fixed radii.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Radius.Small"] = (object)GlobalStaticResources.__PreserveProperties<double>(10d);
								// 999 is far above the other radii (18, 14, 10). It is the one
								// radius that is not close to them in size.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Radius.Pill"] = (object)GlobalStaticResources.__PreserveProperties<double>(999d);
								// The first of three shadow groups (Card, Button, Glow). Each
								// group has six keys: Color, Opacity, OffsetX, OffsetY, Blur and
								// Spread. Its color is opaque black, and its opacity is kept as a
								// separate double rather than in the color's alpha.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Card.Color"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0));
								// 0.42 is the middle shadow opacity: Button 0.3 < Card 0.42 < Glow
								// 0.55.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Card.Opacity"] = (object)GlobalStaticResources.__PreserveProperties<double>(0.42);
								// Card and Button both have an OffsetX of 0, and only their
								// OffsetY values are non-zero.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Card.OffsetX"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// The Card's OffsetY of 10 is larger than the Button's 4.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Card.OffsetY"] = (object)GlobalStaticResources.__PreserveProperties<double>(10d);
								// Blur 28 is the largest shadow blur, against Button 12 and Glow
								// 22.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Card.Blur"] = (object)GlobalStaticResources.__PreserveProperties<double>(28d);
								// All three groups store a Spread of 0.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Card.Spread"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Same opaque black as the Card shadow, but it is a separate key.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Button.Color"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0));
								// The lowest opacity of the three shadow groups.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Button.Opacity"] = (object)GlobalStaticResources.__PreserveProperties<double>(0.3);
								// Zero horizontal offset, as in the Card group.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Button.OffsetX"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// OffsetY 4 is less than half of the Card's 10.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Button.OffsetY"] = (object)GlobalStaticResources.__PreserveProperties<double>(4d);
								// Blur 12 is the smallest shadow blur.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Button.Blur"] = (object)GlobalStaticResources.__PreserveProperties<double>(12d);
								// Zero spread, like the other groups.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Button.Spread"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Same bytes as "Panel.Color.Accent.Primary", so the glow is the
								// accent color and not black. The copy is independent of that key.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Glow.Color"] = (object)GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)145, (byte)206, (byte)244));
								// 0.55, the highest opacity of the three shadow groups.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Glow.Opacity"] = (object)GlobalStaticResources.__PreserveProperties<double>(0.55);
								// With both offsets 0, this is the one shadow group whose values
								// are not offset at all.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Glow.OffsetX"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// The Glow group's vertical offset is also 0.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Glow.OffsetY"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Blur 22 sits between Button (12) and Card (28).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Glow.Blur"] = (object)GlobalStaticResources.__PreserveProperties<double>(22d);
								// Zero spread, like the other groups.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Shadow.Glow.Spread"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Two blur amounts stored as doubles: Background 36 is larger than
								// Scrim 24.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Blur.Background"] = (object)GlobalStaticResources.__PreserveProperties<double>(36d);
								// The smaller of the two blur values.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Blur.Scrim"] = (object)GlobalStaticResources.__PreserveProperties<double>(24d);
								// The seven typography groups (Display, Title, Label, Body,
								// Caption, Readout, Clock) each have FontFamily, FontWeight,
								// FontSize and LetterSpacing. Every FontFamily is the same
								// "Roboto" string, so changing the family means editing seven
								// entries.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Display.FontFamily"] = (object)GlobalStaticResources.__PreserveProperties<string>("Roboto");
								// The weight is stored as a double (700), not as a FontWeight
								// value. Whatever reads it gets a boxed double.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Display.FontWeight"] = (object)GlobalStaticResources.__PreserveProperties<double>(700d);
								// 34 is the second largest font size after Clock's 52.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Display.FontSize"] = (object)GlobalStaticResources.__PreserveProperties<double>(34d);
								// Negative spacing (-0.5). Only Display and Clock use negative
								// letter spacing.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Display.LetterSpacing"] = (object)GlobalStaticResources.__PreserveProperties<double>(-0.5);
								// Same family string as every other typography group.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Title.FontFamily"] = (object)GlobalStaticResources.__PreserveProperties<string>("Roboto");
								// Title and Label both use weight 500.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Title.FontWeight"] = (object)GlobalStaticResources.__PreserveProperties<double>(500d);
								// Size 18, between Readout (20) and Label (15).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Title.FontSize"] = (object)GlobalStaticResources.__PreserveProperties<double>(18d);
								// Zero letter spacing.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Title.LetterSpacing"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Label group, same family string.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Label.FontFamily"] = (object)GlobalStaticResources.__PreserveProperties<string>("Roboto");
								// Same weight as Title.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Label.FontWeight"] = (object)GlobalStaticResources.__PreserveProperties<double>(500d);
								// Size 15, one step above Body's 14.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Label.FontSize"] = (object)GlobalStaticResources.__PreserveProperties<double>(15d);
								// Positive spacing 0.2; only Label and Caption have spacing above
								// zero.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Label.LetterSpacing"] = (object)GlobalStaticResources.__PreserveProperties<double>(0.2);
								// Body group, same family string.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Body.FontFamily"] = (object)GlobalStaticResources.__PreserveProperties<string>("Roboto");
								// Weight 400, between the 500 of Title/Label and the 300 of
								// Caption/Clock.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Body.FontWeight"] = (object)GlobalStaticResources.__PreserveProperties<double>(400d);
								// Size 14.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Body.FontSize"] = (object)GlobalStaticResources.__PreserveProperties<double>(14d);
								// Zero letter spacing.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Body.LetterSpacing"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Caption group, same family string.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Caption.FontFamily"] = (object)GlobalStaticResources.__PreserveProperties<string>("Roboto");
								// Weight 300, shared only with Clock, the lowest weight here.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Caption.FontWeight"] = (object)GlobalStaticResources.__PreserveProperties<double>(300d);
								// Size 12, the smallest font size among the seven groups.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Caption.FontSize"] = (object)GlobalStaticResources.__PreserveProperties<double>(12d);
								// Spacing 0.3, the largest letter spacing value.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Caption.LetterSpacing"] = (object)GlobalStaticResources.__PreserveProperties<double>(0.3);
								// Readout group, same family string.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Readout.FontFamily"] = (object)GlobalStaticResources.__PreserveProperties<string>("Roboto");
								// Weight 700, equal to Display, the highest weight here.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Readout.FontWeight"] = (object)GlobalStaticResources.__PreserveProperties<double>(700d);
								// Size 20.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Readout.FontSize"] = (object)GlobalStaticResources.__PreserveProperties<double>(20d);
								// Zero letter spacing.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Readout.LetterSpacing"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Clock group, the last of the seven typography groups.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Clock.FontFamily"] = (object)GlobalStaticResources.__PreserveProperties<string>("Roboto");
								// Weight 300 despite having the largest size.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Clock.FontWeight"] = (object)GlobalStaticResources.__PreserveProperties<double>(300d);
								// 52 is the largest font size in the dictionary.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Clock.FontSize"] = (object)GlobalStaticResources.__PreserveProperties<double>(52d);
								// Spacing -1, the most negative letter spacing value.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Typography.Clock.LetterSpacing"] = (object)GlobalStaticResources.__PreserveProperties<double>(-1d);
								// The size values are plain doubles. TouchMin is 64, which is
								// between TouchMinTablet (48) and TouchMaxPanel (76).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.TouchMin"] = (object)GlobalStaticResources.__PreserveProperties<double>(64d);
								// Track thickness 8 against a thumb size of 28; the thumb value is
								// 3.5 times the track value.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.TrackThickness"] = (object)GlobalStaticResources.__PreserveProperties<double>(8d);
								// Thumb size 28.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.Thumb"] = (object)GlobalStaticResources.__PreserveProperties<double>(28d);
								// Border width 1.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.Border"] = (object)GlobalStaticResources.__PreserveProperties<double>(1d);
								// Icon stroke 2.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.IconStroke"] = (object)GlobalStaticResources.__PreserveProperties<double>(2d);
								// The icon sizes rise by 6 per step: Sm 20, Md 26, Lg 32.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.Icon.Sm"] = (object)GlobalStaticResources.__PreserveProperties<double>(20d);
								// Medium icon size, 26.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.Icon.Md"] = (object)GlobalStaticResources.__PreserveProperties<double>(26d);
								// Large icon size, 32.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.Icon.Lg"] = (object)GlobalStaticResources.__PreserveProperties<double>(32d);
								// The touch sizes order as Phone 44 < Tablet 48 < TouchMin 64 <
								// TouchMaxPanel 76. This key is the smallest of them.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.TouchMinPhone"] = (object)GlobalStaticResources.__PreserveProperties<double>(44d);
								// Tablet touch size, 48.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.TouchMinTablet"] = (object)GlobalStaticResources.__PreserveProperties<double>(48d);
								// The largest touch size value.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Size.TouchMaxPanel"] = (object)GlobalStaticResources.__PreserveProperties<double>(76d);
								// The durations are bare doubles, and this dictionary states no
								// unit. Press (110) is shorter than Release (180).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Duration.Press"] = (object)GlobalStaticResources.__PreserveProperties<double>(110d);
								// Release duration, 180.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Duration.Release"] = (object)GlobalStaticResources.__PreserveProperties<double>(180d);
								// Transition 220, with TransitionSlow 320 exactly 100 more.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Duration.Transition"] = (object)GlobalStaticResources.__PreserveProperties<double>(220d);
								// TransitionSlow 320.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Duration.TransitionSlow"] = (object)GlobalStaticResources.__PreserveProperties<double>(320d);
								// RepeatDelay (400) is larger than RepeatInterval (120).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Duration.RepeatDelay"] = (object)GlobalStaticResources.__PreserveProperties<double>(400d);
								// RepeatInterval 120.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Duration.RepeatInterval"] = (object)GlobalStaticResources.__PreserveProperties<double>(120d);
								// Hold 800 is exactly twice RepeatDelay, and it is the longest
								// duration stored.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Duration.Hold"] = (object)GlobalStaticResources.__PreserveProperties<double>(800d);
								// 0.96 is 4% below 1.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Motion.PressScale"] = (object)GlobalStaticResources.__PreserveProperties<double>(0.96);
								// Each of the three easing groups stores four doubles under X1,
								// Y1, X2 and Y2. Standard is (0.2, 0, 0, 1).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Standard.X1"] = (object)GlobalStaticResources.__PreserveProperties<double>(0.2);
								// Standard Y1, 0.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Standard.Y1"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Standard X2, 0.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Standard.X2"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Standard Y2, 1.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Standard.Y2"] = (object)GlobalStaticResources.__PreserveProperties<double>(1d);
								// Decelerate is (0, 0, 0, 1). It differs from Standard only in X1
								// (0 instead of 0.2).
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Decelerate.X1"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Decelerate Y1, 0.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Decelerate.Y1"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Decelerate X2, 0.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Decelerate.X2"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Decelerate Y2, 1.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Decelerate.Y2"] = (object)GlobalStaticResources.__PreserveProperties<double>(1d);
								// Accelerate is (0.3, 0, 1, 1), the only group with X2 set to 1.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Accelerate.X1"] = (object)GlobalStaticResources.__PreserveProperties<double>(0.3);
								// Accelerate Y1, 0.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Accelerate.Y1"] = (object)GlobalStaticResources.__PreserveProperties<double>(0d);
								// Accelerate X2, 1.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Accelerate.X2"] = (object)GlobalStaticResources.__PreserveProperties<double>(1d);
								// Accelerate Y2, 1, as in all three groups.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Easing.Accelerate.Y2"] = (object)GlobalStaticResources.__PreserveProperties<double>(1d);
								// The only bool entries are this one and the next, and both are
								// true.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Style.Shadows"] = (object)GlobalStaticResources.__PreserveProperties<bool>(true);
								// Entry 138, the last of the keyed values, matching the capacity
								// set when the dictionary was created.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary[(object)"Panel.Style.Glow"] = (object)GlobalStaticResources.__PreserveProperties<bool>(true);
								// Set after every entry is stored. The URI uses the ms-resource
								// scheme with the path
								// "Files/Themes/Generated/PanelThemeBrand.xaml".
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Themes/Generated/PanelThemeBrand.xaml");
								// The final step of the build, after the entries and Source. The
								// matching start is the IsParsing assignment made right after the
								// dictionary was created.
								_PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary.CreationComplete();
							}
							// Returns the cached dictionary on every read. On the first read, this
							// is the instance the block above just filled.
							return _PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15_ResourceDictionary;
						}
					}
				}
	}
}
