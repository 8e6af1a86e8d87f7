#pragma warning disable 1591
namespace JalneTec.RalriTia.UnoHost
{
	
	public sealed partial class GlobalStaticResources
	{
		
		internal sealed partial class ResourceDictionarySingleton__ChromeColors_9d646d946b6618e4f10989f596bf4c21 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			
			/// <summary>
			/// Builds the Dark theme's ChromeSecondaryForegroundBrush. The two attributes suppress
			/// trimming warnings IL2026 and IL2111 for this method even when the trimming analyzer
			/// runs, and each Get_N below repeats the same pair. The owner argument belongs to the
			/// ResourceInitializerWithOwner delegate shape, which lets this method be handed to an
			/// initializer; the body does not read it.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_33(object __ResourceOwner_1)
			{
				// Each call creates a new brush, so each resolution through the initializer gets
				// its own object. The brush passes through __PreserveProperties, and the result
				// comes back typed as object, which is what the initializer delegate returns.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// FromARGB takes alpha first: 255 is fully opaque, and 193, 199 and 206 are
					// red, green and blue, giving #FFC1C7CE. These bytes are written out again
					// here rather than read from the ChromeSecondaryForegroundColor entry.
					// Changing that color in the Dark dictionary therefore leaves this brush
					// unchanged unless both are edited together.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)193, (byte)199, (byte)206),
				});
			}
			
			/// <summary>
			/// Backs the Dark ChromeBorderBrush entry and takes the same owner argument, which it
			/// does not read.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_35(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// Opaque 65, 72, 77 (#FF41484D) matches ChromeBorderColor in both themes. The
					// same triple also appears as CardSecondaryForegroundColor in Light and in the
					// three Dark ExpanderChevronBorder brushes, so a palette change touches
					// several literals.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)65, (byte)72, (byte)77),
				});
			}
			
			/// <summary>
			/// Backs the Dark ChromeMutedBrush entry.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_37(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// #FF8B9297 uses the same bytes as ChromeMutedColor in both theme
					// dictionaries.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)139, (byte)146, (byte)151),
				});
			}
			
			/// <summary>
			/// Backs the Dark ChromeErrorBrush entry.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_39(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// Red is at its maximum of 255 and green and blue are 0, identical to
					// ChromeErrorColor in both themes.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)0, (byte)0),
				});
			}
			
			/// <summary>
			/// Backs the Dark OutputPassthruBrush entry.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_41(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// #FF4DB6AC is copied from OutputPassthruColor, which has the same value in
					// Light and Dark.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)77, (byte)182, (byte)172),
				});
			}
			
			/// <summary>
			/// Backs the Dark CardBackgroundBrush entry. Unlike the chrome entries, the card colors
			/// differ between the two themes.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_43(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// 24, 28, 31 (#FF181C1F) is the Dark card background. Light uses this same
					// triple for CardForegroundColor, so card background and foreground swap roles
					// between the themes.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)24, (byte)28, (byte)31),
				});
			}
			
			/// <summary>
			/// Backs the Dark CardForegroundBrush entry.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_45(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// #FFDFE3E7 equals the Dark CardForegroundColor and ChromeForegroundColor in
					// both themes.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)223, (byte)227, (byte)231),
				});
			}
			
			/// <summary>
			/// Backs the Dark CardSecondaryForegroundBrush entry.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_47(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// #FFC1C7CE is the Dark CardSecondaryForegroundColor; the Light entry uses 65,
					// 72, 77 instead.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)193, (byte)199, (byte)206),
				});
			}
			
			/// <summary>
			/// Backs the Dark ExpanderHeaderBackground entry. That key has no matching Color key,
			/// so it exists only as a brush.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_48(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// 28, 32, 36 (#FF1C2024) are the same bytes as ChromeBackgroundColor, so in
					// Dark the expander header gets the chrome background value.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)28, (byte)32, (byte)36),
				});
			}
			
			/// <summary>
			/// Backs ExpanderChevronForeground in Dark.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_49(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// #FFDFE3E7 is the chrome foreground value.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)223, (byte)227, (byte)231),
				});
			}
			
			/// <summary>
			/// Backs ExpanderChevronPointerOverForeground in Dark.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_50(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// This brush and Get_51 both build #FFC1C7CE. In Dark, the chevron's
					// pointer-over and pressed states therefore share one shade, moving from the
					// foreground value to the secondary one.
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)193, (byte)199, (byte)206),
				});
			}
			
			/// <summary>
			/// Backs ExpanderChevronPressedForeground in Dark.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_51(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)193, (byte)199, (byte)206),
				});
			}
			
			/// <summary>
			/// Get_52, Get_53 and Get_54 back the resting, pointer-over and pressed chevron border
			/// brushes in Dark. All three build #FF41484D, so the border color does not change with
			/// pointer state.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_52(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)65, (byte)72, (byte)77),
				});
			}
			
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_53(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)65, (byte)72, (byte)77),
				});
			}
			
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_54(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)65, (byte)72, (byte)77),
				});
			}
			
			/// <summary>
			/// Builds the whole dictionary on the first read and stores it in its backing field.
			/// Later reads return that same object, so any change a caller makes to it is visible
			/// to every later caller.
			/// </summary>
			internal global::Microsoft.UI.Xaml.ResourceDictionary ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary
			{
				get
				{
					if(_ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary == null)
					{
						_ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary = new global::Microsoft.UI.Xaml.ResourceDictionary()
						{
							// Object initializer members run in order, so IsParsing is already
							// true when the ThemeDictionaries collection initializer adds the
							// Light and Dark entries.
							IsParsing = true,
							ThemeDictionaries =
							{
								["Light"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(__ResourceOwner_1 =>
								{
									// Runs only when the Light initializer is invoked, and each
									// run builds a fresh inner dictionary keyed by resource name.
									// The Dark lambda below does the same with its own Get_N
									// methods.
									return new global::Microsoft.UI.Xaml.ResourceDictionary()
									{
										// Color keys hold Windows.UI.Color values built inline,
										// while each matching Brush key holds an initializer. In
										// Light the chrome colors equal the Dark ones and only the
										// Card colors differ; for example, CardBackgroundColor is
										// 246, 250, 254 here against 24, 28, 31 in Dark.
										["ChromeBackgroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)28, (byte)32, (byte)36)),
										["ChromeBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_2)),
										["ChromeForegroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)223, (byte)227, (byte)231)),
										["ChromeForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_4)),
										["ChromeSecondaryForegroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)193, (byte)199, (byte)206)),
										["ChromeSecondaryForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_6)),
										["ChromeBorderColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)65, (byte)72, (byte)77)),
										["ChromeBorderBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_8)),
										["ChromeMutedColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)139, (byte)146, (byte)151)),
										["ChromeMutedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_10)),
										["ChromeErrorColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)0, (byte)0)),
										["ChromeErrorBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_12)),
										["OutputPassthruColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)77, (byte)182, (byte)172)),
										["OutputPassthruBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_14)),
										["CardBackgroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)246, (byte)250, (byte)254)),
										["CardBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_16)),
										["CardForegroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)24, (byte)28, (byte)31)),
										["CardForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_18)),
										["CardSecondaryForegroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)65, (byte)72, (byte)77)),
										["CardSecondaryForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_20)),
										["ExpanderHeaderBackground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_21)),
										["ExpanderChevronForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_22)),
										["ExpanderChevronPointerOverForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_23)),
										["ExpanderChevronPressedForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_24)),
										["ExpanderChevronBorderBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_25)),
										["ExpanderChevronBorderPointerOverBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_26)),
										["ExpanderChevronBorderPressedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_27)),
									};
								})),
								["Dark"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(__ResourceOwner_1 =>
								{
									// Uses the same twenty-seven keys as Light. The ten
									// Color/Brush pairs wire their brushes to the odd-numbered
									// Get_29 through Get_47, and the seven brush-only Expander
									// keys use Get_48 through Get_54.
									return new global::Microsoft.UI.Xaml.ResourceDictionary()
									{
										// This is the same 28, 32, 36 triple that Get_48 writes
										// into ExpanderHeaderBackground, so the two must change
										// together to stay equal.
										["ChromeBackgroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)28, (byte)32, (byte)36)),
										["ChromeBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_29)),
										["ChromeForegroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)223, (byte)227, (byte)231)),
										["ChromeForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_31)),
										["ChromeSecondaryForegroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)193, (byte)199, (byte)206)),
										["ChromeSecondaryForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_33)),
										["ChromeBorderColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)65, (byte)72, (byte)77)),
										["ChromeBorderBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_35)),
										["ChromeMutedColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)139, (byte)146, (byte)151)),
										["ChromeMutedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_37)),
										["ChromeErrorColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)0, (byte)0)),
										["ChromeErrorBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_39)),
										["OutputPassthruColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)77, (byte)182, (byte)172)),
										["OutputPassthruBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_41)),
										["CardBackgroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)24, (byte)28, (byte)31)),
										["CardBackgroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_43)),
										["CardForegroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)223, (byte)227, (byte)231)),
										["CardForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_45)),
										["CardSecondaryForegroundColor"] = GlobalStaticResources.__PreserveProperties<global::Windows.UI.Color>(global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)193, (byte)199, (byte)206)),
										["CardSecondaryForegroundBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_47)),
										["ExpanderHeaderBackground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_48)),
										["ExpanderChevronForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_49)),
										["ExpanderChevronPointerOverForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_50)),
										["ExpanderChevronPressedForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_51)),
										["ExpanderChevronBorderBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_52)),
										["ExpanderChevronBorderPointerOverBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_53)),
										["ExpanderChevronBorderPressedBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(this, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(Get_54)),
									};
								})),
							},
						};
						// Assigned after the object initializer has finished, so the theme
						// dictionaries are already in place. It records the styles file this
						// dictionary corresponds to.
						_ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary.Source = new global::System.Uri("ms-resource:///Files/Styles/ChromeColors.xaml");
						// Runs once, on the first build only, after the entries and Source are in
						// place. The cached object that later reads return has already been
						// through this call.
						_ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary.CreationComplete();
					}
					return _ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary;
				}
			}
			
			/// <summary>
			/// Sends the provider interface to the same lazy property, so interface callers and
			/// direct callers share one dictionary per provider object.
			/// </summary>
			global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary() => ChromeColors_9d646d946b6618e4f10989f596bf4c21_ResourceDictionary;
			/// <summary>
			/// Static, so every object of this class shares one NameScope instance, created when
			/// the class is first initialized.
			/// </summary>
			private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();
		}
		
		internal sealed partial class ResourceDictionarySingleton__ColorPaletteOverride_6911668c84d53049257c9aaddc58493e : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			
			/// <summary>
			/// Holds the single provider once Instance has been read; until then it stays null.
			/// </summary>
			private static global::Uno.UI.IXamlResourceDictionaryProvider __that;
			
			/// <summary>
			/// Readonly, so it keeps whatever context the constructor stored.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;
			
			private global::Microsoft.UI.Xaml.ResourceDictionary _ColorPaletteOverride_6911668c84d53049257c9aaddc58493e_ResourceDictionary;
			
			/// <summary>
			/// Creates the provider on the first read and returns the stored one after that. The
			/// constructor is public, so other objects of this class can still be made outside this
			/// path.
			/// </summary>
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance
			{
				get
				{
					if(__that == null)
					{
						__that = new GlobalStaticResources.ResourceDictionarySingleton__ColorPaletteOverride_6911668c84d53049257c9aaddc58493e();
					}
					return __that;
				}
			}
			
			/// <summary>
			/// The cast back to this class always succeeds because Instance only ever stores an
			/// object of this class. Calling this also creates the singleton if it does not exist
			/// yet.
			/// </summary>
			internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext() => ((GlobalStaticResources.ResourceDictionarySingleton__ColorPaletteOverride_6911668c84d53049257c9aaddc58493e)Instance).__ParseContext_;
			public ResourceDictionarySingleton__ColorPaletteOverride_6911668c84d53049257c9aaddc58493e()
			{
				// Stores the reference that GlobalStaticResources.__ParseContext_ holds at
				// construction time. Assigning that static field later does not change the stored
				// value, so the singleton keeps the context that was current when Instance was
				// first read.
				__ParseContext_ = GlobalStaticResources.__ParseContext_;
			}
		}
	}
}
#pragma warning restore 1591
