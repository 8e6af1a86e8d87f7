/*
 * Supplies panel theme resources through Uno's IXamlResourceDictionaryProvider interface. The
 * first nested provider is a lazily created singleton that copies the outer class's parse context
 * and holds private factory methods. Each factory builds a fresh SolidColorBrush, or a two-stop
 * diagonal LinearGradientBrush, from fixed ARGB values and passes it through __PreserveProperties
 * before returning it. GetParseContext goes through Instance, so the singleton always exists
 * before its context is read. The second provider keeps a static NameScope and returns its
 * resource dictionary property through an explicit interface implementation.
 */
namespace JalneTec.RalriTia.Panels.Renderer
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Set once in the constructor and readonly afterwards; GetParseContext reads it from
			/// the singleton rather than from the outer class.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;
			/// <summary>
			/// Stays null until Instance is first read, then holds the one provider object for the
			/// rest of the process.
			/// </summary>
			private static global::Uno.UI.IXamlResourceDictionaryProvider __that;
			private global::Microsoft.UI.Xaml.ResourceDictionary _PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc_ResourceDictionary;

			/// <summary>
			/// The first read creates the provider and every later read returns that same object,
			/// so all callers share one copy of the parse context.
			/// </summary>
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance
			{
				get
				{
					// Casting to object makes this a plain reference check against null.
					if ((object)__that == null)
					{
						__that = new global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.ResourceDictionarySingleton__PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc();
					}
					return __that;
				}
			}

			/// <summary>
			/// Reads through Instance rather than the static field, so the first call here also
			/// constructs the singleton. The cast succeeds because the only value Instance ever
			/// stores is an object of this type.
			/// </summary>
			internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext()
				=> ((ResourceDictionarySingleton__PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc)Instance).__ParseContext_;

			public ResourceDictionarySingleton__PanelThemeDarkGlass_52527f10d2f10d8d92b983c3e17cbfbc()
			{
				// This copies the outer static field's reference at construction time. If that
				// outer field is assigned later, this instance keeps the value it saw when
				// Instance first ran.
				__ParseContext_ = global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__ParseContext_;
			}

			/// <summary>
			/// Builds a new opaque solid brush on every call, so two consumers never receive the
			/// same brush object. FromARGB takes alpha first, then red, green and blue, each from 0
			/// to 255, and alpha 255 means fully opaque.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_3(object __ResourceOwner_1)
			{
				// The new brush goes through __PreserveProperties, and whatever that call returns
				// becomes this method's result.
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)76, (byte)194, (byte)255)
				}
				);
			}

			/// <summary>
			/// Opaque solid brush in the same pattern as Get_3. Its color reappears as the end stop
			/// of the gradient in Get_52.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_5(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)30, (byte)167, (byte)240)
				}
				);
			}

			/// <summary>
			/// Opaque solid brush; with alpha 255 the drawn color does not depend on what lies
			/// beneath it.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_7(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)107, (byte)107)
				}
				);
			}

			/// <summary>
			/// Opaque solid brush; Get_3 through Get_15 all use alpha 255 and differ only in their
			/// red, green and blue channels.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_9(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)184, (byte)107)
				}
				);
			}

			/// <summary>
			/// Opaque solid brush, built fresh on each call like the others.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_11(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)61, (byte)220, (byte)151)
				}
				);
			}

			/// <summary>
			/// Its channels 7, 17, 31 match Get_21 exactly. Both methods create separate objects,
			/// so editing one method's values leaves the other unchanged.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_13(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)7, (byte)17, (byte)31)
				}
				);
			}

			/// <summary>
			/// All four channels at 255 give fully opaque white; Get_39 builds the same color as an
			/// independent brush.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_15(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// White with alpha 179. As a fraction, 179 / 255 ≈ 0.70, so about 30 percent of the
			/// background shows through.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_17(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)179, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// White with alpha 115, which is 115 / 255 ≈ 0.45 opacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_19(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)115, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// Same ARGB values as Get_13, built as a separate brush object.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_21(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)7, (byte)17, (byte)31)
				}
				);
			}

			/// <summary>
			/// White with alpha 20, which is 20 / 255 ≈ 0.08 opacity and the faintest solid white
			/// brush in this provider.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_23(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)20, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// White with alpha 51, which is 51 / 255 = 0.20 opacity; Get_27 builds identical
			/// values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_25(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)51, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// Identical ARGB to Get_25, built as a separate brush object.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_27(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)51, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// Same ARGB as Get_3. Get_51's gradient stops use the same red, green and blue
			/// channels at lower alpha.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_29(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)76, (byte)194, (byte)255)
				}
				);
			}

			/// <summary>
			/// White with alpha 46, about 0.18 opacity; Get_37 builds identical values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_31(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)46, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// White with alpha 77, which is 77 / 255 ≈ 0.30 opacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_33(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)77, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// White with alpha 102, which is 102 / 255 = 0.40 opacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_35(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)102, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// Identical ARGB to Get_31, built as a separate brush object.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_37(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)46, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// Opaque white, the same values as Get_15.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_39(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)255, (byte)255, (byte)255)
				}
				);
			}

			/// <summary>
			/// All color channels are zero with alpha 77, giving black at about 0.30 opacity. Drawn
			/// over a white pixel, each channel blends to 255 × (1 − 77/255) = 178.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_41(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)77, (byte)0, (byte)0, (byte)0)
				}
				);
			}

			/// <summary>
			/// Alpha 166 is about 0.65, so a blended channel comes out as roughly 0.65 × this color
			/// plus 0.35 × the background.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_43(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)166, (byte)6, (byte)11, (byte)20)
				}
				);
			}

			/// <summary>
			/// Same red, green and blue as Get_49, but alpha 102 (0.40) instead of 255, so the
			/// background shows through.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_45(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)102, (byte)14, (byte)22, (byte)36)
				}
				);
			}

			/// <summary>
			/// Opaque solid brush.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_47(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)27, (byte)37, (byte)54)
				}
				);
			}

			/// <summary>
			/// Opaque version of the channels 14, 22, 36 that Get_45 uses at 0.40 opacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_49(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)14, (byte)22, (byte)36)
				}
				);
			}

			/// <summary>
			/// Start (0,0) and end (1,1) use the brush's default relative mapping, so the gradient
			/// runs from the top-left to the bottom-right corner of the painted area. The channels
			/// stay white while alpha falls from 56 to 15. Halfway along, linear interpolation
			/// gives alpha ≈ (56 + 15) / 2 ≈ 35.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_50(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.LinearGradientBrush()
				{
					StartPoint = new global::Windows.Foundation.Point(0.000000f,0.000000f),
					EndPoint = new global::Windows.Foundation.Point(1.000000f,1.000000f),
					GradientStops = new global::Microsoft.UI.Xaml.Media.GradientStopCollection()
								{
									// Each stop also passes through __PreserveProperties before it
									// is added to the collection, just as the finished brush does.
									global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.GradientStop()
					{
						Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)56, (byte)255, (byte)255, (byte)255),
						Offset = 0.0000000000000000D
					}
					),
					global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.GradientStop()
					{
						Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)15, (byte)255, (byte)255, (byte)255),
						Offset = 1.0000000000000000D
					}
					)
								}
				}
				);
			}

			/// <summary>
			/// Same diagonal layout as Get_50, with the red, green and blue channels of Get_3.
			/// Alpha fades from 115 to 38, that is from about 0.45 to 0.15 opacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_51(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.LinearGradientBrush()
				{
					StartPoint = new global::Windows.Foundation.Point(0.000000f,0.000000f),
					EndPoint = new global::Windows.Foundation.Point(1.000000f,1.000000f),
					GradientStops = new global::Microsoft.UI.Xaml.Media.GradientStopCollection()
								{
									global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.GradientStop()
					{
						Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)115, (byte)76, (byte)194, (byte)255),
						Offset = 0.0000000000000000D
					}
					),
					global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.GradientStop()
					{
						Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)38, (byte)76, (byte)194, (byte)255),
						Offset = 1.0000000000000000D
					}
					)
								}
				}
				);
			}

			/// <summary>
			/// Both stops are opaque, so only the color changes along the diagonal, and the end
			/// stop equals Get_5's color. At offset 0.5 the red channel interpolates to about (111
			/// + 30) / 2 ≈ 70.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_52(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.LinearGradientBrush()
				{
					StartPoint = new global::Windows.Foundation.Point(0.000000f,0.000000f),
					EndPoint = new global::Windows.Foundation.Point(1.000000f,1.000000f),
					GradientStops = new global::Microsoft.UI.Xaml.Media.GradientStopCollection()
								{
									global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.GradientStop()
					{
						Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)111, (byte)208, (byte)255),
						Offset = 0.0000000000000000D
					}
					),
					global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.GradientStop()
					{
						Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)30, (byte)167, (byte)240),
						Offset = 1.0000000000000000D
					}
					)
								}
				}
				);
			}

			/// <summary>
			/// Opaque diagonal gradient whose channels fall from 26, 39, 64 at the start to 11, 17,
			/// 29 at the end.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code.")]
			private object Get_53(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.LinearGradientBrush()
				{
					StartPoint = new global::Windows.Foundation.Point(0.000000f,0.000000f),
					EndPoint = new global::Windows.Foundation.Point(1.000000f,1.000000f),
					GradientStops = new global::Microsoft.UI.Xaml.Media.GradientStopCollection()
								{
									global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.GradientStop()
					{
						Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)26, (byte)39, (byte)64),
						Offset = 0.0000000000000000D
					}
					),
					global::JalneTec.RalriTia.Panels.Renderer.GlobalStaticResources.__PreserveProperties( new global::Microsoft.UI.Xaml.Media.GradientStop()
					{
						Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)11, (byte)17, (byte)29),
						Offset = 1.0000000000000000D
					}
					)
								}
				}
				);
			}
		}
		internal sealed partial class ResourceDictionarySingleton__PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Static, so it is created once when the type initializes and is shared by every
			/// instance of this provider.
			/// </summary>
			private static global::Microsoft.UI.Xaml.NameScope __nameScope = new();
			/// <summary>
			/// A get-only auto-property, which can be assigned only in a constructor or initializer
			/// of this type.
			/// </summary>
			internal global::Microsoft.UI.Xaml.ResourceDictionary PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary { get; }
			/// <summary>
			/// An explicit interface implementation, so callers reach it only through an
			/// IXamlResourceDictionaryProvider reference. It returns the property's current value
			/// and builds nothing itself.
			/// </summary>
			global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary()
			{
				return PanelThemeDarkFlat_3de27234532b3b5fdad2865c7ce62887_ResourceDictionary;
			}
		}
	}
}
