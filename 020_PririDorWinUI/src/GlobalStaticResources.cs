/*
 * Registers the app's XAML resource dictionaries with the Uno resource resolver and builds some of
 * their brushes on demand. Each dictionary is reached through a static property backed by a lazily
 * created singleton provider. The static constructor calls Initialize, so touching any static
 * member first initializes the three library resource sets. Each library runs one phase at a time:
 * initialize, then default styles, then dictionaries by source. This class's own
 * RegisterDefaultStyles and RegisterResourceDictionariesBySource are separate entry points, each
 * guarded by its own flag. The ColorPalette provider builds translucent brushes whose colors are
 * resolved as theme resources.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding

using System.Runtime.CompilerServices;
using System.Dynamic;


namespace PririDor.WinUI
{
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.CodeDom.Compiler.GeneratedCode("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
	public sealed partial class GlobalStaticResources 
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_ColorPalette_16269a587d1922e61ed8693a6577ebc2 = "ms-appx:///PririDor.WinUI/";
		/// <summary>
		/// Full ms-appx URI for the ColorPalette dictionary, rooted under the assembly's folder;
		/// RegisterResourceDictionariesBySource uses it as the lookup key for that dictionary.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_ColorPalette_16269a587d1922e61ed8693a6577ebc2 = "ms-appx:///PririDor.WinUI/Styles/Application/v1/ColorPalette.xaml";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_Fonts_7490c83020061daa81014dbf4458506a = "ms-appx:///PririDor.WinUI/";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_Fonts_7490c83020061daa81014dbf4458506a = "ms-appx:///PririDor.WinUI/Styles/Application/Common/Fonts.xaml";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e = "ms-appx:///PririDor.WinUI/";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e = "ms-appx:///PririDor.WinUI/Styles/Application/v1/MaterialColors.xaml";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa = "ms-appx:///PririDor.WinUI/";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa = "ms-appx:///PririDor.WinUI/Generated/mergedpages.v1.xaml";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_mergedpages_v2_44627d8de4433209f2b1934267892e44 = "ms-appx:///PririDor.WinUI/";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_mergedpages_v2_44627d8de4433209f2b1934267892e44 = "ms-appx:///PririDor.WinUI/Generated/mergedpages.v2.xaml";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_prefix_SemanticStyles_0366f5579b98909ed8cd151ab2e31ae9 = "ms-appx:///PririDor.WinUI/";
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private const string __baseUri_SemanticStyles_0366f5579b98909ed8cd151ab2e31ae9 = "ms-appx:///PririDor.WinUI/Styles/Controls/v2/SemanticStyles.xaml";
		/// <summary>
		/// The three flags each limit one public method to a single run of its body per process.
		/// Each flag is set before the body starts, so a re-entrant call during that body returns
		/// at once.
		/// </summary>
		static bool _initialized;
		/// <summary>
		/// Guards RegisterDefaultStyles.
		/// </summary>
		static bool _stylesRegistered;
		/// <summary>
		/// Guards RegisterResourceDictionariesBySource.
		/// </summary>
		static bool _dictionariesRegistered;
		/// <summary>
		/// Provides access to the global ResourceDictionary `ms-appx:///PririDor.WinUI/Styles/Application/v1/ColorPalette.xaml` without instantiation.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary => ResourceDictionarySingleton__ColorPalette_16269a587d1922e61ed8693a6577ebc2.Instance.GetResourceDictionary();

		internal sealed partial class ResourceDictionarySingleton__ColorPalette_16269a587d1922e61ed8693a6577ebc2 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			private static global::Uno.UI.IXamlResourceDictionaryProvider _that;
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance
			{
				// Lazy creation: the first read of Instance constructs the provider and stores it,
				// and later reads return that stored object through the null-coalescing check.
				get { return _that ?? (_that = new ResourceDictionarySingleton__ColorPalette_16269a587d1922e61ed8693a6577ebc2()); }
			}

			/// <summary>
			/// Field initializer that takes the outer class's static parse context when the
			/// provider is constructed, so this provider's resource lookups use the same context
			/// naming the PririDor.WinUI assembly.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_ = GlobalStaticResources.__ParseContext_;
			/// <summary>
			/// Casts Instance back to the concrete provider type to reach the private context
			/// field; calling it creates the singleton if it does not exist yet.
			/// </summary>
			internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext() => ((ResourceDictionarySingleton__ColorPalette_16269a587d1922e61ed8693a6577ebc2)Instance).__ParseContext_;




			private global::Microsoft.UI.Xaml.ResourceDictionary _ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary;



			/// <summary>
			/// Builds a SolidColorBrush at 10% opacity whose Color comes from the
			/// MaterialOnPrimaryColor theme resource. Get_30 builds the 60% variant of the same
			/// color.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_29(object __ResourceOwner_1)
			{
				var __rootInstance = new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// Parsing with InvariantCulture makes "0.1" always read as one tenth, even
					// under a culture whose decimal separator is a comma.
					Opacity = double.Parse("0.1", global::System.Globalization.CultureInfo.InvariantCulture)
				}.ColorPalette_16269a587d1922e61ed8693a6577ebc2_XamlApply(__BindingParent__ =>
				{
				// Binds the brush's ColorProperty to the named resource as a theme resource, so
				// the color is looked up through the shared parse context rather than fixed at
				// creation.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__BindingParent__ , global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				});
				// The returned brush is the same object that was built; the wrapper only marks its
				// public properties to be kept when trimming.
				return GlobalStaticResources.__PreserveProperties(__rootInstance);
			}


			/// <summary>
			/// Same as Get_29 except for opacity: the MaterialOnPrimaryColor brush at 0.6, the
			/// stronger of the two OnPrimary variants.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_30(object __ResourceOwner_1)
			{
				var __rootInstance = new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// Invariant-culture parse, so "0.6" is read as six tenths whatever the current
					// locale.
					Opacity = double.Parse("0.6", global::System.Globalization.CultureInfo.InvariantCulture)
				}.ColorPalette_16269a587d1922e61ed8693a6577ebc2_XamlApply(__BindingParent__ =>
				{
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__BindingParent__ , global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				});
				return GlobalStaticResources.__PreserveProperties(__rootInstance);
			}


			/// <summary>
			/// Brush on MaterialOnSurfaceColor at 0.1 opacity, pairing with Get_54 in the same way
			/// Get_29 pairs with Get_30.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_53(object __ResourceOwner_1)
			{
				var __rootInstance = new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Opacity = double.Parse("0.1", global::System.Globalization.CultureInfo.InvariantCulture)
				}.ColorPalette_16269a587d1922e61ed8693a6577ebc2_XamlApply(__BindingParent__ =>
				{
				// Like the OnPrimary brushes, this lookup is a theme resource.
				// MaterialOnSurfaceColor is resolved as a theme resource, so it tracks
				// theme changes.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__BindingParent__ , global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnSurfaceColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				});
				return GlobalStaticResources.__PreserveProperties(__rootInstance);
			}


			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_54(object __ResourceOwner_1)
			{
				// The MaterialOnSurfaceColor brush at 0.6 opacity; it differs from Get_53 only in
				// this value.
				var __rootInstance = new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Opacity = double.Parse("0.6", global::System.Globalization.CultureInfo.InvariantCulture)
				}.ColorPalette_16269a587d1922e61ed8693a6577ebc2_XamlApply(__BindingParent__ =>
				{
				// Theme-resource binding of ColorProperty to MaterialOnSurfaceColor, resolved with
				// this provider's parse context.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__BindingParent__ , global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnSurfaceColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				});
				// Returns the brush itself, passed through the trimming-preservation helper like
				// the other brush builders.
				return GlobalStaticResources.__PreserveProperties(__rootInstance);
			}


		}

		/// <summary>
		/// Provides access to the global ResourceDictionary `ms-appx:///PririDor.WinUI/Styles/Application/Common/Fonts.xaml` without instantiation.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary => ResourceDictionarySingleton__Fonts_7490c83020061daa81014dbf4458506a.Instance.GetResourceDictionary();

		/// <summary>
		/// Provides access to the global ResourceDictionary `ms-appx:///PririDor.WinUI/Styles/Application/v1/MaterialColors.xaml` without instantiation.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary => ResourceDictionarySingleton__MaterialColors_68402cf07d1fc7322bb23e31d0629d0e.Instance.GetResourceDictionary();

		/// <summary>
		/// Provides access to the global ResourceDictionary `ms-appx:///PririDor.WinUI/Generated/mergedpages.v1.xaml` without instantiation.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary => ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.Instance.GetResourceDictionary();

		/// <summary>
		/// Provides access to the global ResourceDictionary `ms-appx:///PririDor.WinUI/Generated/mergedpages.v2.xaml` without instantiation.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary mergedpages_v2_44627d8de4433209f2b1934267892e44_ResourceDictionary => ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44.Instance.GetResourceDictionary();

		/// <summary>
		/// Provides access to the global ResourceDictionary `ms-appx:///PririDor.WinUI/Styles/Controls/v2/SemanticStyles.xaml` without instantiation.
		/// </summary>
		internal static global::Microsoft.UI.Xaml.ResourceDictionary SemanticStyles_0366f5579b98909ed8cd151ab2e31ae9_ResourceDictionary => ResourceDictionarySingleton__SemanticStyles_0366f5579b98909ed8cd151ab2e31ae9.Instance.GetResourceDictionary();

		/// <summary>
		/// A single context object naming the assembly. Every registration in
		/// RegisterResourceDictionariesBySource and every theme lookup made by the ColorPalette
		/// provider uses it.
		/// </summary>
		internal static global::Uno.UI.Xaml.XamlParseContext __ParseContext_ { get; } = new global::Uno.UI.Xaml.XamlParseContext
		{
			AssemblyName = "PririDor.WinUI",
		};

		/// <summary>
		/// Identity function: returns value unchanged. Its DynamicallyAccessedMembers annotation
		/// tells the trimmer to keep T's public properties, so properties set on the returned
		/// object still exist after trimming.
		/// </summary>
		internal static T __PreserveProperties<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties)] T>(T value) => value;

		/// <summary>
		/// The static constructor runs before the first static member access or instance creation,
		/// so library initialization happens automatically. Because of the _initialized guard, a
		/// later explicit Initialize call does nothing more.
		/// </summary>
		static GlobalStaticResources()
		{
			Initialize();
		}

		/// <summary>
		/// Creating an instance does no work here beyond triggering the static constructor on first
		/// use.
		/// </summary>
		public GlobalStaticResources()
		{
		}

		/// <summary>
		/// Initializes global static resources.
		/// </summary>
		public static void Initialize()
		{
			// Only the first call does the work; later calls, including the one from the static
			// constructor if Initialize was already called, return without repeating it.
			if (!_initialized)
			{
				// Set before the library calls, so if one of them throws, the flag stays set and
				// later calls will not retry the remaining steps.
				_initialized = true;
				// Phase one: initialize all three libraries before any of them registers styles or
				// dictionaries.
				global::Uno.Themes.WinUI.GlobalStaticResources.Initialize();
				global::Uno.UI.GlobalStaticResources.Initialize();
				global::Uno.UI.Extras.GlobalStaticResources.Initialize();
				// Phase two: default styles, in the same library order as phase one.
				global::Uno.Themes.WinUI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.UI.GlobalStaticResources.RegisterDefaultStyles();
				global::Uno.UI.Extras.GlobalStaticResources.RegisterDefaultStyles();
				// Phase three: each library maps its dictionaries to their source URIs.
				global::Uno.Themes.WinUI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.UI.GlobalStaticResources.RegisterResourceDictionariesBySource();
				global::Uno.UI.Extras.GlobalStaticResources.RegisterResourceDictionariesBySource();
			}
		}

		/// <summary>
		/// Registers default styles for types (if applicable).
		/// </summary>
		public static void RegisterDefaultStyles()
		{
			// Run-once guard, set before the two registrations run.
			if (!_stylesRegistered)
			{
				_stylesRegistered = true;
				// Forwards to the singleton provider for mergedpages.v1, then to the one for
				// mergedpages.v2, always in that order.
				RegisterDefaultStyles_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa();
				RegisterDefaultStyles_mergedpages_v2_44627d8de4433209f2b1934267892e44();
			}
		}

		/// <summary>
		/// Register ResourceDictionary instances to be mapped to their respective source URIs.
		/// </summary>
		public static void RegisterResourceDictionariesBySource()
		{
			// Run-once guard; without it a second call would register the same six URIs again.
			if (!_dictionariesRegistered)
			{
				_dictionariesRegistered = true;
				// Each entry pairs an assembly-qualified ms-appx URI with a lambda that reads the
				// static dictionary property. The lambda runs only when the resolver asks for that
				// URI, so the singleton provider is created lazily then, not at registration.
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_ColorPalette_16269a587d1922e61ed8693a6577ebc2, __ParseContext_, () => ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary);
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_Fonts_7490c83020061daa81014dbf4458506a, __ParseContext_, () => Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary);
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_MaterialColors_68402cf07d1fc7322bb23e31d0629d0e, __ParseContext_, () => MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary);
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa, __ParseContext_, () => mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary);
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_mergedpages_v2_44627d8de4433209f2b1934267892e44, __ParseContext_, () => mergedpages_v2_44627d8de4433209f2b1934267892e44_ResourceDictionary);
				global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource(__baseUri_SemanticStyles_0366f5579b98909ed8cd151ab2e31ae9, __ParseContext_, () => SemanticStyles_0366f5579b98909ed8cd151ab2e31ae9_ResourceDictionary);
			}
		}

		internal static void RegisterResourceDictionariesBySourceLocal()
		{
			// The ms-resource registrations pass one extra trailing null argument; the ms-appx
			// registrations that follow each of them do not.
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Styles/Application/v1/ColorPalette.xaml", null, () => ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary, null);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///Styles/Application/v1/ColorPalette.xaml", null, () => ColorPalette_16269a587d1922e61ed8693a6577ebc2_ResourceDictionary);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Styles/Application/Common/Fonts.xaml", null, () => Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary, null);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///Styles/Application/Common/Fonts.xaml", null, () => Fonts_7490c83020061daa81014dbf4458506a_ResourceDictionary);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Styles/Application/v1/MaterialColors.xaml", null, () => MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary, null);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///Styles/Application/v1/MaterialColors.xaml", null, () => MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Generated/mergedpages.v1.xaml", null, () => mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary, null);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///Generated/mergedpages.v1.xaml", null, () => mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Generated/mergedpages.v2.xaml", null, () => mergedpages_v2_44627d8de4433209f2b1934267892e44_ResourceDictionary, null);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///Generated/mergedpages.v2.xaml", null, () => mergedpages_v2_44627d8de4433209f2b1934267892e44_ResourceDictionary);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-resource:///Files/Styles/Controls/v2/SemanticStyles.xaml", null, () => SemanticStyles_0366f5579b98909ed8cd151ab2e31ae9_ResourceDictionary, null);
			global::Uno.UI.ResourceResolver.RegisterResourceDictionaryBySource("ms-appx:///Styles/Controls/v2/SemanticStyles.xaml", null, () => SemanticStyles_0366f5579b98909ed8cd151ab2e31ae9_ResourceDictionary);
		}

		/// <summary>
		/// Thin forwarder: the style registration itself lives in the mergedpages.v1 singleton's
		/// static method.
		/// </summary>
		private static void RegisterDefaultStyles_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa()
		{
			ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.RegisterDefaultStyles_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa();
		}
		/// <summary>
		/// Thin forwarder to the mergedpages.v2 singleton's static style registration, called after
		/// the v1 forwarder in RegisterDefaultStyles.
		/// </summary>
		private static void RegisterDefaultStyles_mergedpages_v2_44627d8de4433209f2b1934267892e44()
		{
			ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44.RegisterDefaultStyles_mergedpages_v2_44627d8de4433209f2b1934267892e44();
		}
	}
}
