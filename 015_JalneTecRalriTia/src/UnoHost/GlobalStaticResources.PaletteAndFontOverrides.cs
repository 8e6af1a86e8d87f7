/*
 * Supplies app-wide resource overrides: a two-theme colour palette, Roboto font families with two
 * font sizes, and brushes and TextBlock styles. Each set sits behind a provider object that gives
 * Uno its ResourceDictionary through IXamlResourceDictionaryProvider. The palette and font
 * dictionaries are built on the first read of their property and cached in a private field, so
 * later reads get the same instance. The palette's "Light" and "Dark" entries are factories rather
 * than finished dictionaries. The style provider looks up font families by the same keys the font
 * dictionary defines, such as MaterialThinFontFamily, using a parse context copied from
 * GlobalStaticResources.
 */
namespace JalneTec.RalriTia.UnoHost {
    partial class GlobalStaticResources {
        internal sealed partial class ResourceDictionarySingleton__ColorPaletteOverride_6911668c84d53049257c9aaddc58493e : global::Uno.UI.IXamlResourceDictionaryProvider {
            /// <summary>
            /// Cache for the palette dictionary; it stays null until the property below first
            /// builds it.
            /// </summary>
            private global::Microsoft.UI.Xaml.ResourceDictionary _ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary;
            /// <summary>
            /// Builds the palette on first access and returns the cached instance afterwards, so
            /// both theme entries are registered exactly once per provider object.
            /// </summary>
            internal global::Microsoft.UI.Xaml.ResourceDictionary ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary { get {
                // The null check is the only guard, so building happens just on the first read.
                if(_ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary is null) {
                  // IsParsing is switched on before any theme entry is added and is ended by
                  // CreationComplete further down, so the entries are added while the dictionary
                  // is still in its parsing state.
                  global::Microsoft.UI.Xaml.ResourceDictionary dictionary = new global::Microsoft.UI.Xaml.ResourceDictionary() { IsParsing = true };
                  // "Light" and "Dark" are the standard ThemeDictionaries keys, and the framework
                  // picks between them by the active theme.
                  object _key = "Light";
                  // The entry stored under "Light" is a WeakResourceInitializer wrapping this
                  // lambda rather than a finished dictionary, so the colour dictionary is created
                  // from the factory instead of up front.
                  global::Uno.UI.Xaml.WeakResourceInitializer _value = new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner => new global::Microsoft.UI.Xaml.ResourceDictionary() {
                    // Each colour is FromARGB(alpha, red, green, blue); every entry here has alpha
                    // 255, so all are fully opaque. For example, PrimaryColor is red 31, green
                    // 101, blue 135, and SurfaceTintColor repeats it.
                    ["PrimaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 31, 101, 135)),
                    ["SurfaceTintColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 31, 101, 135)),
                    ["OnPrimaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 255, 255, 255)),
                    ["PrimaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 197, 231, 255)),
                    ["OnPrimaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 0, 30, 45)),
                    ["SecondaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 78, 97, 109)),
                    ["OnSecondaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 255, 255, 255)),
                    ["SecondaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 210, 229, 244)),
                    ["OnSecondaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 10, 30, 40)),
                    ["TertiaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 54, 97, 142)),
                    ["OnTertiaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 255, 255, 255)),
                    ["TertiaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 209, 228, 255)),
                    ["OnTertiaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 0, 29, 54)),
                    ["ErrorColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 186, 26, 26)),
                    ["OnErrorColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 255, 255, 255)),
                    ["ErrorContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 255, 218, 214)),
                    ["OnErrorContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 65, 0, 2)),
                    ["BackgroundColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 246, 250, 254)),
                    ["OnBackgroundColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 24, 28, 31)),
                    ["SurfaceColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 246, 250, 254)),
                    ["OnSurfaceColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 24, 28, 31)),
                    ["SurfaceVariantColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 221, 227, 234)),
                    ["OnSurfaceVariantColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 65, 72, 77)),
                    ["OutlineColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 113, 120, 126)),
                    ["OutlineVariantColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 193, 199, 206)),
                    ["SurfaceInverseColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 44, 49, 52)),
                    ["OnsurfaceInverseColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 237, 241, 246)),
                    ["PrimaryInverseColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 145, 206, 244)),
                  });
                  ((global::System.Collections.Generic.IDictionary<object, object>)dictionary.ThemeDictionaries)[_key] = _value;
                  // The Dark set reuses many Light values in swapped roles. Light PrimaryColor
                  // (31,101,135) is Dark PrimaryInverseColor, and Light PrimaryInverseColor
                  // (145,206,244) is Dark PrimaryColor.
                  object _key_1 = "Dark";
                  // Same deferred-factory pattern as the Light entry, with the same key names, so
                  // a resource lookup finds a value whichever theme is active.
                  global::Uno.UI.Xaml.WeakResourceInitializer _value_1 = new global::Uno.UI.Xaml.WeakResourceInitializer(this, __ResourceOwner => new global::Microsoft.UI.Xaml.ResourceDictionary() {
                    // As in Light, SurfaceTintColor below repeats PrimaryColor. Dark
                    // OnPrimaryContainerColor (197,231,255) equals Light PrimaryContainerColor.
                    ["PrimaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 145, 206, 244)),
                    ["SurfaceTintColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 145, 206, 244)),
                    ["OnPrimaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 0, 52, 75)),
                    ["PrimaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 0, 76, 106)),
                    ["OnPrimaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 197, 231, 255)),
                    ["SecondaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 182, 201, 216)),
                    ["OnSecondaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 32, 51, 62)),
                    ["SecondaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 55, 73, 85)),
                    ["OnSecondaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 210, 229, 244)),
                    ["TertiaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 160, 202, 253)),
                    ["OnTertiaryColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 0, 50, 88)),
                    ["TertiaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 26, 73, 117)),
                    ["OnTertiaryContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 209, 228, 255)),
                    ["ErrorColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 255, 180, 171)),
                    ["OnErrorColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 105, 0, 5)),
                    ["ErrorContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 147, 0, 10)),
                    ["OnErrorContainerColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 255, 218, 214)),
                    ["BackgroundColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 15, 20, 23)),
                    ["OnBackgroundColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 223, 227, 231)),
                    ["SurfaceColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 15, 20, 23)),
                    ["OnSurfaceColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 223, 227, 231)),
                    ["SurfaceVariantColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 65, 72, 77)),
                    ["OnSurfaceVariantColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 193, 199, 206)),
                    ["OutlineColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 139, 146, 151)),
                    ["OutlineVariantColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 65, 72, 77)),
                    ["SurfaceInverseColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 223, 227, 231)),
                    ["OnsurfaceInverseColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 44, 49, 52)),
                    ["PrimaryInverseColor"] = __PreserveProperties(Microsoft.UI.ColorHelper.FromARGB(255, 31, 101, 135)),
                  });
                  ((global::System.Collections.Generic.IDictionary<object, object>)dictionary.ThemeDictionaries)[_key_1] = _value_1;
                  // The field is assigned before Source and CreationComplete run, so a re-entrant
                  // read of the property during those calls returns this dictionary rather than
                  // building a second one.
                  this._ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary = dictionary;
                  // Source records the XAML path this dictionary stands for, as an ms-resource
                  // URI.
                  _ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Styles/ColorPaletteOverride.xaml");
                  // Marks construction as finished, which ends the parsing state begun by
                  // IsParsing = true.
                  _ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary.CreationComplete();
                }
                // Returns the cached dictionary, whether it was just built or built on an earlier
                // call.
                return _ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary; } }
            /// <summary>
            /// The interface method forwards to the lazy property, so a framework request builds
            /// the palette on its first call.
            /// </summary>
            global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary() => ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary;

            private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();
        }
        /// <summary>
        /// Provides the font dictionary: seven Roboto font families and two font sizes, built on
        /// first use.
        /// </summary>
        internal sealed class ResourceDictionarySingleton__MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780 : global::Uno.UI.IXamlResourceDictionaryProvider {
            /// <summary>
            /// Holds the single instance that Instance creates on first access.
            /// </summary>
            private static global::Uno.UI.IXamlResourceDictionaryProvider __that;
            /// <summary>
            /// The ??= operator creates the provider only when __that is still null and then keeps
            /// returning that object.
            /// </summary>
            internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance => __that ??= new ResourceDictionarySingleton__MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780();

            /// <summary>
            /// The parse context, copied once in the constructor, is read back through
            /// GetParseContext.
            /// </summary>
            private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;
            /// <summary>
            /// Goes through Instance, so the first call also creates the provider. The cast reaches
            /// the private field, which the interface type does not expose.
            /// </summary>
            internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext() => ((ResourceDictionarySingleton__MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780)Instance).__ParseContext_;
            /// <summary>
            /// Copies the shared parse context from the enclosing GlobalStaticResources when the
            /// provider is constructed.
            /// </summary>
            public ResourceDictionarySingleton__MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780() => __ParseContext_ = GlobalStaticResources.__ParseContext_;
            private global::Microsoft.UI.Xaml.ResourceDictionary _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary;
            /// <summary>
            /// Builds the font dictionary on first access and returns the cached instance
            /// afterwards.
            /// </summary>
            internal global::Microsoft.UI.Xaml.ResourceDictionary MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary { get {
                // The dictionary is built only while the field is still null.
                if(_MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary is null) {
                  // The capacity of 9 matches the entries added below: seven font families and two
                  // sizes. The field is assigned before those entries are added, so a re-entrant
                  // read sees this same dictionary.
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary = global::Microsoft.UI.Xaml.ResourceDictionary.CreateWithCapacity(9);
                  // Entries are added while IsParsing is on, and CreationComplete below ends that
                  // state.
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary.IsParsing = true;
                  // The part after '#' names the family inside the font file, here Roboto. Light,
                  // Regular and Medium load from the Uno.Fonts.Roboto path.
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["MaterialLightFontFamily"] = __PreserveProperties(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Light.ttf#Roboto"));
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["MaterialRegularFontFamily"] = __PreserveProperties(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Regular.ttf#Roboto"));
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["MaterialMediumFontFamily"] = __PreserveProperties(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Uno.Fonts.Roboto/Fonts/Roboto-Medium.ttf#Roboto"));
                  // Thin, Bold, ExtraBold and Black load from the app's own Assets/Fonts/Roboto
                  // folder rather than the Uno.Fonts.Roboto path used above.
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["MaterialThinFontFamily"] = __PreserveProperties(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Assets/Fonts/Roboto/Roboto-Thin.ttf#Roboto"));
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["MaterialBoldFontFamily"] = __PreserveProperties(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Assets/Fonts/Roboto/Roboto-Bold.ttf#Roboto"));
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["MaterialExtraBoldFontFamily"] = __PreserveProperties(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Assets/Fonts/Roboto/Roboto-ExtraBold.ttf#Roboto"));
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["MaterialBlackFontFamily"] = __PreserveProperties(new global::Microsoft.UI.Xaml.Media.FontFamily("ms-appx:///Assets/Fonts/Roboto/Roboto-Black.ttf#Roboto"));
                  // The d suffix stores a boxed double, the type font sizes use, rather than a
                  // boxed int. LabelSmallFontSize is 16 and TitleMediumFontSize is 20.
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["LabelSmallFontSize"] = __PreserveProperties(16d);
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary["TitleMediumFontSize"] = __PreserveProperties(20d);
                  // Source tags the dictionary with the XAML path it represents.
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Styles/MaterialFontsOverride.xaml");
                  // Ends the parsing state once all nine entries are in place.
                  _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary.CreationComplete();
                }
                // Returns the cached font dictionary on every call after the first.
                return _MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary; } }
            /// <summary>
            /// The framework's request for this provider's resources goes through the lazy property
            /// above.
            /// </summary>
            global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary() => MaterialFontsOverride_22094acf840e6dc453c7e60aa09bf780_ResourceDictionary;

            private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();
        }
        internal sealed partial class ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4 : global::Uno.UI.IXamlResourceDictionaryProvider {
            /// <summary>
            /// Holds the single instance of the style provider once Instance has created it.
            /// </summary>
            private static global::Uno.UI.IXamlResourceDictionaryProvider __that;
            /// <summary>
            /// Creates the provider on its first read and returns the same object afterwards.
            /// </summary>
            internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance => __that ??= new ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4();

            /// <summary>
            /// Used by the style factories below to look up font-family keys with
            /// ResolveResourceStatic.
            /// </summary>
            private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;
            /// <summary>
            /// Cache field for this provider's dictionary; it starts out null.
            /// </summary>
            private global::Microsoft.UI.Xaml.ResourceDictionary _StyleOverride_59625892321d49ec48cff4c0032264e4_ResourceDictionary;
            /// <summary>
            /// Reaches the parse context through the single instance, creating the provider first
            /// if needed.
            /// </summary>
            internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext() => ((ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4)Instance).__ParseContext_;
            /// <summary>
            /// Takes the shared parse context from GlobalStaticResources, so key lookups here
            /// resolve in the same context as the other providers.
            /// </summary>
            public ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4() => __ParseContext_ = GlobalStaticResources.__ParseContext_;
            /// <summary>
            /// These attributes silence the trimming analyzer's IL2026 and IL2111 warnings for this
            /// factory method only.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_1(object __ResourceOwner)
            => __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush() {
              // Each call builds a new SolidColorBrush of the predefined Green colour, so callers
              // never share one brush object.
              Color = Microsoft.UI.Colors.Green,
            });
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_2(object __ResourceOwner)
            => __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush() {
              // Same as Get_1 but with LightGreen, again as a new brush on every call.
              Color = Microsoft.UI.Colors.LightGreen,
            });
            /// <summary>
            /// Get_3, Get_4 and Get_5 build the same TextBlock style and differ only in the
            /// font-family key they resolve: Thin, Light and Regular.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_3(object __ResourceOwner)
            => __PreserveProperties(new global::Microsoft.UI.Xaml.Style() {
              // With TargetType set to TextBlock, the setters below are checked against
              // TextBlock's own dependency properties.
              TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock),
              Setters =
              {
                __PreserveProperties(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
                  // This setter is given no Value up front. It and a lambda go to the XamlApply
                  // extension, and the lambda fills Value from a resource lookup.
                  Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
                }, __p =>
                {
                  // Looks up "MaterialThinFontFamily" in the provider's parse context. With the
                  // font dictionary in scope, that key maps to Roboto-Thin.ttf#Roboto.
                  __p.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialThinFontFamily", typeof(object), __ParseContext_);
                })),
                __PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
                  // Weight stays Normal, so how thin the text looks comes from the Thin font file
                  // chosen above rather than from the weight setting.
                  Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
                  Value = global::Microsoft.UI.Text.FontWeights.Normal,
                }),
              },
            });
            /// <summary>
            /// Same style shape as Get_3, but with the Light font-family key.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_4(object __ResourceOwner)
            => __PreserveProperties(new global::Microsoft.UI.Xaml.Style() {
              TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock),
              Setters =
              {
                __PreserveProperties(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
                  Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
                }, __p =>
                {
                  // With the font dictionary in scope, "MaterialLightFontFamily" resolves to
                  // Roboto-Light.ttf#Roboto from the Uno.Fonts.Roboto path.
                  __p.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialLightFontFamily", typeof(object), __ParseContext_);
                })),
                __PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
                  Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
                  Value = global::Microsoft.UI.Text.FontWeights.Normal,
                }),
              },
            });
            /// <summary>
            /// Same style shape as Get_3 and Get_4, but with the Regular font-family key.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_5(object __ResourceOwner)
            => __PreserveProperties(new global::Microsoft.UI.Xaml.Style() {
              TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock),
              Setters =
              {
                __PreserveProperties(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
                  Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
                }, __p =>
                {
                  // With the font dictionary in scope, "MaterialRegularFontFamily" resolves to
                  // Roboto-Regular.ttf#Roboto.
                  __p.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialRegularFontFamily", typeof(object), __ParseContext_);
                })),
                __PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
                  // As in the other two styles, the weight stays Normal and the lookup above picks
                  // the Roboto face.
                  Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
                  Value = global::Microsoft.UI.Text.FontWeights.Normal,
                }),
              },
            });
        }
    }
}
