#pragma warning disable 169
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
#pragma warning disable CS0114 // Member hides inherited member; missing override keyword
#pragma warning disable 1591
#pragma warning disable CS8019
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Markup;
using Windows.UI;
using Microsoft.UI;


namespace JalneTec.RalriTia.Panels.Renderer
{
	[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
	[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
	[global::System.CodeDom.Compiler.GeneratedCode("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Static, so one NameScope is created when the dark-glass provider type is first
			/// initialized, and every instance of that provider shares it.
			/// </summary>
			private static Microsoft.UI.Xaml.NameScope __nameScope = new Microsoft.UI.Xaml.NameScope();
			/// <summary>
			/// Explicit interface implementation, so callers reach it only through an
			/// IXamlResourceDictionaryProvider reference; it hands back the dark-glass dictionary
			/// member and builds nothing itself.
			/// </summary>
			Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary() =>
									PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary;
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
		internal sealed partial class ResourceDictionarySingleton__PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Backing field for Instance. It stays null until Instance is first read, then holds
			/// the one provider object that later reads return.
			/// </summary>
			private static global::Uno.UI.IXamlResourceDictionaryProvider __that;
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance
			{
				get
				{
					// On the first read the field is null, so a provider is constructed here.
					// Construction also runs the __ParseContext_ initializer below, which makes
					// the first Instance read the moment that context is captured.
					if (__that is null)
					{
						__that = new ResourceDictionarySingleton__PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d();
					}
					// The return type is the interface, so code needing this class's private
					// members has to cast back, as GetParseContext does.
					return __that;
				}
			}
			/// <summary>
			/// Reading Instance creates the provider if needed, so this works even before anything
			/// else has asked for it. The cast holds as long as __that is assigned only by the
			/// Instance getter, which stores an object of this class.
			/// </summary>
			internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext() =>
				((ResourceDictionarySingleton__PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d)Instance).__ParseContext_;
			/// <summary>
			/// Copies the enclosing class's static parse context when the provider is constructed.
			/// If that static is reassigned afterwards, this field keeps the earlier reference.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_ = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__ParseContext_;
			/// <summary>
			/// Instance field for the high-contrast dictionary, so the copy reached through
			/// Instance belongs to the single provider object.
			/// </summary>
			private Microsoft.UI.Xaml.ResourceDictionary _PanelThemeHighContrast_a3943df36c73aaf8deb789caaf58089d_ResourceDictionary;
			/// <summary>
			/// Every call builds a new opaque SolidColorBrush with ARGB 255,255,212,0, so two calls
			/// never return the same brush and changing one brush leaves the other alone. FromARGB
			/// takes alpha first, then red, green and blue, each a byte from 0 to 255.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_3(object owner)
			{
				// The brush passes through __PreserveProperties and that call's result is what
				// gets returned.
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)212, (byte)0) });
				return instance;
			}
			/// <summary>
			/// Opaque brush with red 255, green 228 and blue 92. It differs from Get_3 only in
			/// green and blue, which are both higher here.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_5(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)228, (byte)92) });
				return instance;
			}
			/// <summary>
			/// Opaque brush with red at 255 and green and blue both at 92, so only the red channel
			/// is at full range.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_7(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)92, (byte)92) });
				return instance;
			}
			/// <summary>
			/// Opaque brush with ARGB 255,255,159,26. Like the three factories before it, red is
			/// fixed at 255 and only green and blue vary.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_9(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)159, (byte)26) });
				return instance;
			}
			/// <summary>
			/// Opaque brush with ARGB 255,61,255,143. Green, not red, sits at the maximum here.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_11(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)61, (byte)255, (byte)143) });
				return instance;
			}
			/// <summary>
			/// Opaque brush with all three color channels at 0. Get_21, Get_23, Get_41, Get_47 and
			/// Get_49 build the same bytes, but each is a separate method and each call returns its
			/// own object, so editing one factory's bytes changes only that factory's brushes.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_13(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0) });
				return instance;
			}
			/// <summary>
			/// Opaque brush with every channel at 255, the largest byte value. Get_17, Get_25,
			/// Get_35 and Get_39 repeat exactly these bytes.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_15(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255) });
				return instance;
			}
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_17(object owner)
			{
				// Same bytes as Get_15 but kept in a separate method, so the two can be changed
				// independently.
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255) });
				return instance;
			}
			/// <summary>
			/// Opaque brush with equal red, green and blue of 208. Equal channels give a neutral
			/// gray, and 208/255 is about 0.82 of full intensity.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_19(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)208, (byte)208, (byte)208) });
				return instance;
			}
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_21(object owner)
			{
				// Repeats the all-zero color channels of Get_13, at full alpha.
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0) });
				return instance;
			}
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_23(object owner)
			{
				// Another opaque brush with the same zero channels as Get_13 and Get_21.
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0) });
				return instance;
			}
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_25(object owner)
			{
				// Repeats the all-255 bytes of Get_15.
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255) });
				return instance;
			}
			/// <summary>
			/// Neutral gray with each channel at 51, which is 51/255 = 0.2 of full intensity.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_27(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)51, (byte)51, (byte)51) });
				return instance;
			}
			/// <summary>
			/// Same ARGB bytes as Get_3, 255,255,212,0. Get_52 also uses these bytes for both of
			/// its gradient stops.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_29(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)212, (byte)0) });
				return instance;
			}
			/// <summary>
			/// Neutral gray at 26 per channel, about 0.10 of full intensity, darker than Get_27 at
			/// 51 and Get_33 at 64.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_31(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)26, (byte)26, (byte)26) });
				return instance;
			}
			/// <summary>
			/// Neutral gray at 64 per channel, which is 64/255, about 0.25 of full intensity.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_33(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)64, (byte)64, (byte)64) });
				return instance;
			}
			/// <summary>
			/// Repeats the all-255 bytes of Get_15 at full alpha.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_35(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255) });
				return instance;
			}
			/// <summary>
			/// Neutral gray at 92 per channel, about 0.36 of full intensity, the lightest of the
			/// mid grays here below Get_19's 208.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_37(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)92, (byte)92, (byte)92) });
				return instance;
			}
			/// <summary>
			/// Another opaque brush with every channel at 255.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_39(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255) });
				return instance;
			}
			/// <summary>
			/// Opaque brush with all color channels at 0, identical in value to Get_13.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_41(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0) });
				return instance;
			}
			/// <summary>
			/// First factory whose alpha is below 255: 230/255 gives about 0.90 opacity with all
			/// color channels at 0, so roughly 10 percent of whatever lies behind shows through.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_43(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)230, (byte)0, (byte)0, (byte)0) });
				return instance;
			}
			/// <summary>
			/// Alpha 204 gives 204/255 = 0.8 opacity for the same zero-channel color, so about 20
			/// percent of the background shows through, twice as much as Get_43.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_45(object owner)
			{
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)204, (byte)0, (byte)0, (byte)0) });
				return instance;
			}
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_47(object owner)
			{
				// Back to full alpha, with the same zero channels as Get_13.
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0) });
				return instance;
			}
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_49(object owner)
			{
				// Opaque, zero-channel brush, the last of the six with these bytes.
				var instance = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0) });
				return instance;
			}
			/// <summary>
			/// Builds a LinearGradientBrush whose axis runs from relative point (0,0) to (1,1), the
			/// top-left to bottom-right diagonal of the painted area under the default relative
			/// mapping. The stops are created and added to a new GradientStopCollection, and only
			/// then is that collection assigned to the brush.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_50(object owner)
			{
				var instance0 = new global::Microsoft.UI.Xaml.Media.LinearGradientBrush{ StartPoint = new global::Windows.Foundation.Point(0f, 0f), EndPoint = new global::Windows.Foundation.Point(1f, 1f) };
				// instance1 refers to the same object as instance0, so setting GradientStops
				// through it changes the brush returned at the end.
				var instance1 = instance0;
				var instance2 = new global::Microsoft.UI.Xaml.Media.GradientStopCollection();
				// Both stops have the same color at offsets 0 and 1, so every point on the
				// diagonal interpolates between identical values and the brush paints a uniform
				// fill. A visible gradient would appear only if the two stops' bytes differed.
				instance2.Add(global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0), Offset = 0d }));
				instance2.Add(global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0), Offset = 1d }));
				// The collection is assigned only after both Add calls, so the brush receives the
				// complete two-stop list in a single assignment.
				instance1.GradientStops = instance2;
				// The finished brush, not only its stops, goes through __PreserveProperties before
				// being returned as object.
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.LinearGradientBrush>(instance0);
			}
			/// <summary>
			/// Same diagonal layout as Get_50, with both stops at ARGB 255,61,51,0. As in Get_50,
			/// matching stops make the fill look solid.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_51(object owner)
			{
				var instance0 = new global::Microsoft.UI.Xaml.Media.LinearGradientBrush{ StartPoint = new global::Windows.Foundation.Point(0f, 0f), EndPoint = new global::Windows.Foundation.Point(1f, 1f) };
				var instance1 = instance0;
				var instance2 = new global::Microsoft.UI.Xaml.Media.GradientStopCollection();
				instance2.Add(global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)61, (byte)51, (byte)0), Offset = 0d }));
				instance2.Add(global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)61, (byte)51, (byte)0), Offset = 1d }));
				instance1.GradientStops = instance2;
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.LinearGradientBrush>(instance0);
			}
			/// <summary>
			/// Gradient whose two stops reuse the 255,255,212,0 bytes of Get_3 and Get_29, so it
			/// matches those solid brushes in color while being a LinearGradientBrush.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_52(object owner)
			{
				var instance0 = new global::Microsoft.UI.Xaml.Media.LinearGradientBrush{ StartPoint = new global::Windows.Foundation.Point(0f, 0f), EndPoint = new global::Windows.Foundation.Point(1f, 1f) };
				var instance1 = instance0;
				var instance2 = new global::Microsoft.UI.Xaml.Media.GradientStopCollection();
				instance2.Add(global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)212, (byte)0), Offset = 0d }));
				instance2.Add(global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)212, (byte)0), Offset = 1d }));
				instance1.GradientStops = instance2;
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.LinearGradientBrush>(instance0);
			}
			/// <summary>
			/// Identical in geometry and stop colors to Get_50. It still creates its own brush and
			/// collection, so the two brushes never share a GradientStops instance.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_53(object owner)
			{
				var instance0 = new global::Microsoft.UI.Xaml.Media.LinearGradientBrush{ StartPoint = new global::Windows.Foundation.Point(0f, 0f), EndPoint = new global::Windows.Foundation.Point(1f, 1f) };
				var instance1 = instance0;
				var instance2 = new global::Microsoft.UI.Xaml.Media.GradientStopCollection();
				// Offsets are doubles from 0 to 1 along the StartPoint-to-EndPoint axis, so 0d
				// lies at the top-left end and 1d at the bottom-right end.
				instance2.Add(global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0), Offset = 0d }));
				instance2.Add(global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop{ Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)0, (byte)0), Offset = 1d }));
				instance1.GradientStops = instance2;
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.LinearGradientBrush>(instance0);
			}
		}
	}
}
