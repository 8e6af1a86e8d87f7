/*
 * Sets up the app's XAML resources. The static constructor builds a parse context and then calls
 * Initialize. Initialize runs once and makes three passes over the same 27 referenced modules, in
 * the same order: Initialize, then RegisterDefaultStyles, then
 * RegisterResourceDictionariesBySource. Four style dictionaries are exposed as static properties,
 * each delegating to a provider singleton that is created on first use. Two registration methods
 * map URI keys to those properties, and a nested provider builds opaque SolidColorBrush values.
 * The shared state is the parse context plus three once-flags.
 */
#pragma warning disable

#pragma warning disable

namespace JalneTec.RalriTia.UnoHost
{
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
		/// The prefix constants all hold the same scheme-and-root value; the paired full-path
		/// constant below is the one the local registration method uses as a lookup key.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_ChromeColors_9d646d946b6618e4f10989f596bf4c21 = "ms-appx:///";

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_ChromeColors_9d646d946b6618e4f10989f596bf4c21 = "ms-appx:///Styles/ChromeColors.xaml";
		/// <summary>
		/// Same pattern as ChromeColors, for the ColorPaletteOverride dictionary.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_ColorPaletteOverride_6911668c84d53049257c9aaddc58493e = "ms-appx:///";

		/// <summary>
		/// Used as the ms-appx key for ColorPaletteOverride in
		/// RegisterResourceDictionariesBySourceLocal.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_ColorPaletteOverride_6911668c84d53049257c9aaddc58493e = "ms-appx:///Styles/ColorPaletteOverride.xaml";
		/// <summary>
		/// Same pattern again, for the MaterialFontsOverride dictionary.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780 = "ms-appx:///";

		/// <summary>
		/// Used as the ms-appx key for MaterialFontsOverride in
		/// RegisterResourceDictionariesBySourceLocal.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780 = "ms-appx:///Styles/MaterialFontsOverride.xaml";
		/// <summary>
		/// Same pattern again, for the StyleOverride dictionary.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_StyleOverride_59625892321d49ec48cff4c0032264e4 = "ms-appx:///";

		/// <summary>
		/// Used as the ms-appx key for StyleOverride in RegisterResourceDictionariesBySourceLocal.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_StyleOverride_59625892321d49ec48cff4c0032264e4 = "ms-appx:///Styles/StyleOverride.xaml";
		/// <summary>
		/// Every read goes through the provider's Instance, so the first read creates that
		/// provider. The dictionary returned is whatever its GetResourceDictionary yields; this
		/// property keeps nothing of its own.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary
		{
			get
			{
				// Instance is typed as the provider interface, so GetResourceDictionary is called
				// through that interface.
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.ResourceDictionarySingleton__ChromeColors_9d646d946b6618e4f10989f596bf4c21.Instance.GetResourceDictionary();
			}
		}

		/// <summary>
		/// Same delegation as ChromeColors, through the ColorPaletteOverride provider singleton.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary
		{
			get
			{
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.ResourceDictionarySingleton__ColorPaletteOverride_6911668c84d53049257c9aaddc58493e.Instance.GetResourceDictionary();
			}
		}

		/// <summary>
		/// Same delegation, through the MaterialFontsOverride provider singleton.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary
		{
			get
			{
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.ResourceDictionarySingleton__MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780.Instance.GetResourceDictionary();
			}
		}

		/// <summary>
		/// Same delegation, through the StyleOverride provider singleton.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary
		{
			get
			{
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4.Instance.GetResourceDictionary();
			}
		}

		/// <summary>
		/// Get-only, so it can be assigned only in the static constructor. Registrations in
		/// RegisterResourceDictionariesBySource pass it along, and the provider constructor copies
		/// this reference.
		/// </summary>
		internal static global::Uno.UI.Xaml.XamlParseContext __ParseContext_ { get; }

		// Helper method to prevent constant expression trimming
		// This ensures the object instance (and its properties) are preserved
		// when used by code that the compiler can't analyze statically
		internal static T __PreserveProperties<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties)] T>(T value) => value;

		/// <summary>
		/// The runtime runs this before any static member of the class is used. That guarantees
		/// __ParseContext_ is set before RegisterResourceDictionariesBySource or a provider
		/// constructor can read it.
		/// </summary>
		static GlobalStaticResources()
		{
			__ParseContext_ = new global::Uno.UI.Xaml.XamlParseContext
			{
				// The assembly name matches the "RalriTia" path segment in the ms-appx keys used
				// by RegisterResourceDictionariesBySource.
				AssemblyName = "RalriTia"
			};

			// The first touch of the class therefore initializes every referenced module. A later
			// explicit Initialize call finds _initialized set and returns without doing anything.
			Initialize();
		}

		/// <summary>
		/// A plain static bool with no lock; it only separates the first Initialize call from later
		/// ones.
		/// </summary>
		private static bool _initialized;

		/// <summary>
		/// Initializes the static resources from all involved modules
		/// </summary>
		/// <remarks>
		/// The resources will be initialized only once, on the first invocation of Initialize().
		/// </remarks>
		public static void Initialize()
		{
			// The flag is set before any module call rather than after. If a module's
			// initialization leads back into Initialize, the nested call sees true and returns
			// instead of recursing.
			if (!_initialized)
			{
				_initialized = true;
				// First pass: each module's own Initialize, in this fixed order. The next two
				// passes reuse the same order, so every module has initialized before any
				// registers styles, and all styles are registered before any dictionary is
				// registered by source.
				global::ColorCode.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.UI.Controls.Core.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.UI.Controls.DG.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.UI.Controls.Input.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.UI.Controls.Layout.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.UI.Controls.Markdown.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.UI.Controls.Media.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.UI.Controls.Primitives.GlobalStaticResources.Initialize();
				global::CommunityToolkit.WinUI.UI.GlobalStaticResources.Initialize();
				global::Microsoft.Xaml.Interactivity.GlobalStaticResources.Initialize();
				// The project's own renderer module takes its place in the list alongside the
				// library modules.
				global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.Initialize();
				global::Uno.Extensions.GlobalStaticResources.Initialize();
				global::Uno.Extensions.Hosting.WinUI.GlobalStaticResources.Initialize();
				global::Uno.Extensions.Logging.Serilog.GlobalStaticResources.Initialize();
				global::Uno.Extensions.Logging.WinUI.GlobalStaticResources.Initialize();
				global::Uno.Extensions.Navigation.Toolkit.WinUI.GlobalStaticResources.Initialize();
				global::Uno.Extensions.Navigation.WinUI.GlobalStaticResources.Initialize();
				global::Uno.Extensions.Storage.WinUI.GlobalStaticResources.Initialize();
				global::PririDor.WinUI.GlobalStaticResources.Initialize();
				global::Uno.Themes.WinUI.GlobalStaticResources.Initialize();
				global::Uno.Toolkit.Skia.WinUI.GlobalStaticResources.Initialize();
				global::Uno.Toolkit.UI.GlobalStaticResources.Initialize();
				global::Uno.Toolkit.UI.Material.GlobalStaticResources.Initialize();
				global::Uno.UI.GlobalStaticResources.Initialize();
				global::Uno.UI.Extras.GlobalStaticResources.Initialize();
				global::Uno.WinUI.Graphics2DSK.GlobalStaticResources.Initialize();


				// Second pass: default-style registration for the same modules, in the same order.
				global::ColorCode.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.UI.Controls.Core.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.UI.Controls.DG.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.UI.Controls.Input.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.UI.Controls.Layout.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.UI.Controls.Markdown.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.UI.Controls.Media.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.UI.Controls.Primitives.GlobalStaticResources.RegisterDefaultStyles();
				global::CommunityToolkit.WinUI.UI.GlobalStaticResources.RegisterDefaultStyles();
				global::Microsoft.Xaml.Interactivity.GlobalStaticResources.RegisterDefaultStyles();
				global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Extensions.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Extensions.Hosting.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Extensions.Logging.Serilog.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Extensions.Logging.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Extensions.Navigation.Toolkit.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Extensions.Navigation.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Extensions.Storage.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::PririDor.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Themes.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Toolkit.Skia.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Toolkit.UI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.Toolkit.UI.Material.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.UI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.UI.Extras.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.WinUI.Graphics2DSK.GlobalStaticResources.RegisterDefaultStyles();


				// Third pass: each module's dictionaries registered by source URI, in the same
				// order again.
				global::ColorCode.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.UI.Controls.Core.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.UI.Controls.DG.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.UI.Controls.Input.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.UI.Controls.Layout.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.UI.Controls.Markdown.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.UI.Controls.Media.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.UI.Controls.Primitives.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::CommunityToolkit.WinUI.UI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Microsoft.Xaml.Interactivity.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Extensions.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Extensions.Hosting.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Extensions.Logging.Serilog.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Extensions.Logging.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Extensions.Navigation.Toolkit.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Extensions.Navigation.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Extensions.Storage.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::PririDor.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Themes.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Toolkit.Skia.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Toolkit.UI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.Toolkit.UI.Material.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.UI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.UI.Extras.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.WinUI.Graphics2DSK.GlobalStaticResources.RegisterResourceDictionariesBySource();
			}
		}

		/// <summary>
		/// Once-flag for RegisterDefaultStyles.
		/// </summary>
		private static bool _stylesRegistered;

		/// <summary>
		/// Registers no styles for this module; the first call only sets the flag, and any later
		/// call does nothing.
		/// </summary>
		public static void RegisterDefaultStyles()
		{
			if (!_stylesRegistered)
			{
				_stylesRegistered = true;
			}
		}

		/// <summary>
		/// Once-flag for RegisterResourceDictionariesBySource; it keeps the four registrations
		/// below from running twice.
		/// </summary>
		private static bool _dictionariesRegistered;

		/// <summary>
		/// Maps four app-qualified ms-appx keys to this module's dictionaries, passing the shared
		/// parse context with each.
		/// </summary>
		public static void RegisterResourceDictionariesBySource()
		{
			if (!_dictionariesRegistered)
			{
				_dictionariesRegistered = true;
				// The lambda defers the property read. No provider or dictionary is created here;
				// that happens only when the resolver invokes the factory for this key.
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///RalriTia/Styles/ChromeColors.xaml", __ParseContext_, () => ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary);
				// Same registration for ColorPaletteOverride, under its assembly-qualified key.
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///RalriTia/Styles/ColorPaletteOverride.xaml", __ParseContext_, () => ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary);
				// Same registration for MaterialFontsOverride, under its assembly-qualified key.
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///RalriTia/Styles/MaterialFontsOverride.xaml", __ParseContext_, () => MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary);
				// Same registration for StyleOverride, under its assembly-qualified key.
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///RalriTia/Styles/StyleOverride.xaml", __ParseContext_, () => StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary);
			}
		}

		/// <summary>
		/// Unlike the two registration methods above, this has no once-flag, so each call repeats
		/// all eight registrations. Each dictionary gets two keys, an ms-resource "Files/Styles"
		/// key and the ms-appx key without the assembly segment, and each registration passes a
		/// null parse context.
		/// </summary>
		internal static void RegisterResourceDictionariesBySourceLocal()
		{
			// The ms-resource registrations use the overload with an extra trailing argument,
			// passed as null.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Styles/ChromeColors.xaml", null, () => ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary, null);
			// The ms-appx key comes from the base-URI constant, so changing that constant changes
			// which URI resolves here.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_ChromeColors_9d646d946b6618e4f10989f596bf4c21, null, () => ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary);
			// ColorPaletteOverride under its ms-resource key, with the same trailing null
			// argument.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Styles/ColorPaletteOverride.xaml", null, () => ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary, null);
			// ColorPaletteOverride under its ms-appx base-URI constant.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_ColorPaletteOverride_6911668c84d53049257c9aaddc58493e, null, () => ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary);
			// MaterialFontsOverride under its ms-resource key.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Styles/MaterialFontsOverride.xaml", null, () => MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary, null);
			// MaterialFontsOverride under its ms-appx base-URI constant.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780, null, () => MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary);
			// StyleOverride under its ms-resource key.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Styles/StyleOverride.xaml", null, () => StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary, null);
			// StyleOverride under its ms-appx base-URI constant.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_StyleOverride_59625892321d49ec48cff4c0032264e4, null, () => StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary);
		}
		internal sealed partial class ResourceDictionarySingleton__ChromeColors_9d646d946b6618e4f10989f596bf4c21 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Stays null until Instance is first read, then holds the one provider instance that
			/// Instance returns from then on.
			/// </summary>
			private static global::Uno.UI.IXamlResourceDictionaryProvider __that;
			/// <summary>
			/// The ??= assignment creates the provider on first access and returns the stored one
			/// after that.
			/// </summary>
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance => __that ??= new global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.ResourceDictionarySingleton__ChromeColors_9d646d946b6618e4f10989f596bf4c21();

			/// <summary>
			/// Copied from the outer class's parse context when the provider is constructed, so it
			/// refers to the same object.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;
			
			private global::Microsoft.UI.Xaml.ResourceDictionary _ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary;
			
			/// <summary>
			/// Reads the context through Instance, creating the singleton if needed. The cast to
			/// the concrete type is required because the private field is not part of the provider
			/// interface.
			/// </summary>
			internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext()
			{
				return ((global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.ResourceDictionarySingleton__ChromeColors_9d646d946b6618e4f10989f596bf4c21)global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.ResourceDictionarySingleton__ChromeColors_9d646d946b6618e4f10989f596bf4c21.Instance).__ParseContext_;
			}

			/// <summary>
			/// Reading the outer __ParseContext_ here runs the outer static constructor first if it
			/// has not run yet. That means constructing a provider can trigger Initialize.
			/// </summary>
			public ResourceDictionarySingleton__ChromeColors_9d646d946b6618e4f10989f596bf4c21()
			{
				__ParseContext_ = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_;
			}

			/// <summary>
			/// Each Get_ method builds a new SolidColorBrush from FromARGB(alpha, red, green,
			/// blue). Alpha 255 makes it fully opaque; here red is 28, green 32 and blue 36. The
			/// result passes through __PreserveProperties, and the owner argument is not read.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_2(object __ResourceOwner_1)
			{
				// Get_21 and Get_29 build brushes with these same four byte values, but each call
				// returns a separate brush object.
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)28,(byte)32,(byte)36)});
			}
			/// <summary>
			/// Same pattern, with red 223, green 227 and blue 231; Get_22 and Get_31 repeat these
			/// values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_4(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)223,(byte)227,(byte)231)});
			}
			/// <summary>
			/// Same pattern, with red 193, green 199 and blue 206; Get_23 and Get_24 repeat these
			/// values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_6(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)193,(byte)199,(byte)206)});
			}
			/// <summary>
			/// Same pattern, with red 65, green 72 and blue 77; Get_20, Get_25, Get_26 and Get_27
			/// repeat these values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_8(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)65,(byte)72,(byte)77)});
			}
			/// <summary>
			/// Same pattern, with red 139, green 146 and blue 151; no other method here uses these
			/// values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_10(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)139,(byte)146,(byte)151)});
			}
			/// <summary>
			/// Same pattern, with red 255 and green and blue both 0; no other method here uses
			/// these values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_12(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)255,(byte)0,(byte)0)});
			}
			/// <summary>
			/// Same pattern, with red 77, green 182 and blue 172; no other method here uses these
			/// values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_14(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)77,(byte)182,(byte)172)});
			}
			/// <summary>
			/// Same pattern, with red 246, green 250 and blue 254; no other method here uses these
			/// values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_16(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)246,(byte)250,(byte)254)});
			}
			/// <summary>
			/// Same pattern, with red 24, green 28 and blue 31. These are close to, but not equal
			/// to, Get_2's values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_18(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)24,(byte)28,(byte)31)});
			}
			/// <summary>
			/// Returns a new brush each call, with values equal to Get_8's.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_20(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)65,(byte)72,(byte)77)});
			}
			/// <summary>
			/// Returns a new brush each call, with values equal to Get_2's.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_21(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)28,(byte)32,(byte)36)});
			}
			/// <summary>
			/// Returns a new brush each call, with values equal to Get_4's.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_22(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)223,(byte)227,(byte)231)});
			}
			/// <summary>
			/// Returns a new brush each call, with values equal to Get_6's.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_23(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)193,(byte)199,(byte)206)});
			}
			/// <summary>
			/// Returns a new brush each call, again with Get_6's values; Get_23 and Get_24 differ
			/// only in name.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_24(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)193,(byte)199,(byte)206)});
			}
			/// <summary>
			/// Returns a new brush each call, with Get_8's values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_25(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)65,(byte)72,(byte)77)});
			}
			/// <summary>
			/// Returns a new brush each call, with Get_8's values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_26(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)65,(byte)72,(byte)77)});
			}
			/// <summary>
			/// Returns a new brush each call, with Get_8's values; five methods in all share these
			/// bytes.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_27(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)65,(byte)72,(byte)77)});
			}
			/// <summary>
			/// Returns a new brush each call, with Get_2's values; the numbering skips 28 and 30.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_29(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)28,(byte)32,(byte)36)});
			}
			/// <summary>
			/// Returns a new brush each call, with Get_4's values; this is the last getter in the
			/// provider.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_31(object __ResourceOwner_1)
			{
				return JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush{Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255,(byte)223,(byte)227,(byte)231)});
			}

		}
	} 
 }
