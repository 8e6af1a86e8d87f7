/*
 * Builds four two-stop linear gradient brushes as resource values, one per private getter numbered
 * 50 to 53, on a nested resource dictionary class that implements Uno's
 * IXamlResourceDictionaryProvider interface. Each getter creates a new brush that runs diagonally
 * from the top-left to the bottom-right of the painted element's bounding box. It then fills a new
 * GradientStopCollection with one stop at offset 0 and one at offset 1, attaches that collection
 * to the brush, and returns the brush as object. The getters share no state and need no call
 * order; they differ only in the colors of their two stops.
 */
namespace JalneTec.RalriTia.Panels.Renderer
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__PanelThemeBrand_4cd63be54932ea30cbf8d21ea9a06d15 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// These attributes silence the trimming analyzer warnings IL2026 and IL2111 for this
			/// method; the same pair sits on every getter here.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_50(object __ResourceOwner_1)
			{
				// The points use the brush's default relative mapping, so (0,0) to (1,1) spans the
				// element's bounding box corner to corner at any size. Here both stops are white,
				// and the alpha falls from 56 (56/255, about 22% opaque) to 15 (about 6%), giving
				// a faint translucent sheen.
				global::Microsoft.UI.Xaml.Media.LinearGradientBrush xamlton_0 = new global::Microsoft.UI.Xaml.Media.LinearGradientBrush(){StartPoint = new global::Windows.Foundation.Point(0f, 0f), EndPoint = new global::Windows.Foundation.Point(1f, 1f)};
				// This is a second reference to the same brush, used below only to set
				// GradientStops through the GradientBrush base type; no copy is made.
				global::Microsoft.UI.Xaml.Media.LinearGradientBrush xamlton_1 = xamlton_0;
				// Stops are added through DependencyObjectCollection<GradientStop>.Add in offset
				// order, 0 first and then 1, so the list matches the gradient's direction.
				global::Microsoft.UI.Xaml.Media.GradientStopCollection xamlton_2 = new global::Microsoft.UI.Xaml.Media.GradientStopCollection();
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.Media.GradientStop>)xamlton_2).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop(){Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)56, (byte)255, (byte)255, (byte)255), Offset = 0.0}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.Media.GradientStop>)xamlton_2).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop(){Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)15, (byte)255, (byte)255, (byte)255), Offset = 1.0}));
				((global::Microsoft.UI.Xaml.Media.GradientBrush)xamlton_1).GradientStops = xamlton_2;
				// The brush is returned as object, so a caller must cast it to use it as a brush.
				// Each call builds new brush and stop instances rather than reusing earlier ones.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.LinearGradientBrush>(xamlton_0);
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_51(object __ResourceOwner_1)
			{
				// The geometry is the same as Get_50. Both stops share RGB 145,206,244 and only
				// the alpha changes, from 115 (about 45%) to 38 (about 15%), so the tint thins
				// toward the bottom-right corner.
				global::Microsoft.UI.Xaml.Media.LinearGradientBrush xamlton_0 = new global::Microsoft.UI.Xaml.Media.LinearGradientBrush(){StartPoint = new global::Windows.Foundation.Point(0f, 0f), EndPoint = new global::Windows.Foundation.Point(1f, 1f)};
				global::Microsoft.UI.Xaml.Media.LinearGradientBrush xamlton_1 = xamlton_0;
				global::Microsoft.UI.Xaml.Media.GradientStopCollection xamlton_2 = new global::Microsoft.UI.Xaml.Media.GradientStopCollection();
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.Media.GradientStop>)xamlton_2).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop(){Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)115, (byte)145, (byte)206, (byte)244), Offset = 0.0}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.Media.GradientStop>)xamlton_2).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop(){Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)38, (byte)145, (byte)206, (byte)244), Offset = 1.0}));
				((global::Microsoft.UI.Xaml.Media.GradientBrush)xamlton_1).GradientStops = xamlton_2;
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.LinearGradientBrush>(xamlton_0);
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_52(object __ResourceOwner_1)
			{
				// Both stops are fully opaque (alpha 255), so unlike Get_50 and Get_51 this brush
				// hides whatever lies beneath it. The color moves from RGB 145,206,244 at the
				// top-left to the darker 0,76,106 at the bottom-right.
				global::Microsoft.UI.Xaml.Media.LinearGradientBrush xamlton_0 = new global::Microsoft.UI.Xaml.Media.LinearGradientBrush(){StartPoint = new global::Windows.Foundation.Point(0f, 0f), EndPoint = new global::Windows.Foundation.Point(1f, 1f)};
				global::Microsoft.UI.Xaml.Media.LinearGradientBrush xamlton_1 = xamlton_0;
				global::Microsoft.UI.Xaml.Media.GradientStopCollection xamlton_2 = new global::Microsoft.UI.Xaml.Media.GradientStopCollection();
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.Media.GradientStop>)xamlton_2).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop(){Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)145, (byte)206, (byte)244), Offset = 0.0}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.Media.GradientStop>)xamlton_2).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop(){Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)0, (byte)76, (byte)106), Offset = 1.0}));
				((global::Microsoft.UI.Xaml.Media.GradientBrush)xamlton_1).GradientStops = xamlton_2;
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.LinearGradientBrush>(xamlton_0);
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_53(object __ResourceOwner_1)
			{
				// This brush is also fully opaque, going from RGB 28,32,36 to the slightly darker
				// 10,15,18, which gives a near-black diagonal shade.
				global::Microsoft.UI.Xaml.Media.LinearGradientBrush xamlton_0 = new global::Microsoft.UI.Xaml.Media.LinearGradientBrush(){StartPoint = new global::Windows.Foundation.Point(0f, 0f), EndPoint = new global::Windows.Foundation.Point(1f, 1f)};
				global::Microsoft.UI.Xaml.Media.LinearGradientBrush xamlton_1 = xamlton_0;
				global::Microsoft.UI.Xaml.Media.GradientStopCollection xamlton_2 = new global::Microsoft.UI.Xaml.Media.GradientStopCollection();
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.Media.GradientStop>)xamlton_2).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop(){Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)28, (byte)32, (byte)36), Offset = 0.0}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.Media.GradientStop>)xamlton_2).Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.GradientStop>(new global::Microsoft.UI.Xaml.Media.GradientStop(){Color = global::Microsoft.UI.ColorHelper.FromARGB((byte)255, (byte)10, (byte)15, (byte)18), Offset = 1.0}));
				((global::Microsoft.UI.Xaml.Media.GradientBrush)xamlton_1).GradientStops = xamlton_2;
				// Like every getter here, the brush passes through __PreserveProperties before it
				// is returned, just as each stop did before it was added to the collection.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.LinearGradientBrush>(xamlton_0);
			}
		}
	}
}
