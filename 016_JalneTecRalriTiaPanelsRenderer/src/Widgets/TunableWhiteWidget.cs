/*
 * Draws a round dial on which the user drags a thumb along a 270-degree arc to pick a colour
 * temperature. The arc is built from 36 short segments, each tinted with the Kelvin value at its
 * midpoint. Build lays out the plate, arc, thumb and readout and wires the pointer handlers, while
 * UpdateVisual places the thumb and writes the rounded Kelvin text from Value. During a drag,
 * dragValue overrides the stored state so the thumb follows the pointer at once, and each move
 * also sends the new 0–1 value to Context.State. Release clears dragValue so the state drives the
 * view again.
 */
using System;
using System.Globalization;
using Windows.Foundation;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using PanelModel;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

public sealed class TunableWhiteWidget : PanelWidgetView
{
	private Canvas dial;
	private FrameworkElement thumb;
	private TextBlock readout;
	private double radius;
	private double center;
	private double thumbSize;
	/// <summary>
	/// Non-null only while a drag is in progress, and PointerMoved acts only then.
	/// </summary>
	private double? dragValue;
	/// <summary>
	/// Angles are in degrees, clockwise from +x in screen coordinates (y points down), so the arc
	/// runs from lower-left (135) over the top to lower-right (45), leaving a gap at the bottom.
	/// </summary>
	private const double StartAngle = 135;
	private const double Sweep = 270;

	public TunableWhiteWidget(PanelWidget record, PanelContext context) : base(record, context) { }

	/// <summary>
	/// With no drag and no stored value, the dial shows the midpoint 0.5.
	/// </summary>
	private double Value => Math.Clamp(dragValue ?? (State.Value ?? 0.5), 0, 1);
	private double MinKelvin => Record.GetDouble("minKelvin", 2700);
	/// <summary>
	/// Keeps the Kelvin range at least 1 wide, so it is never zero or inverted.
	/// </summary>
	private double MaxKelvin => Math.Max(MinKelvin + 1, Record.GetDouble("maxKelvin", 6500));

	public override void OnStateChanged() => UpdateVisual();

	protected override void Build()
	{
		var diameter = D(Math.Min(FrameW, FrameH));
		var plate = new Border
		{
			Width = diameter, Height = diameter,
			HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center
		};
		Surfaces.Style(plate, Context, LayoutScale, Record.Style.Variant, Accent, false, false,
			RadiusFor(Record.Style.Variant), null, Opaque);

		var line = Math.Max(2, diameter * 0.06);
		thumbSize = Math.Max(D(Theme.Double("size.thumb")), line * 1.6);
		center = diameter / 2;
		// Leaves room for half the thumb plus a 12-unit margin, so the thumb stays inside the
		// plate.
		radius = diameter / 2 - thumbSize / 2 - D(12);

		dial = new Canvas { Width = diameter, Height = diameter, Background = new SolidColorBrush(Colors.Transparent) };
		// Arc segments approximate a colour temperature gradient along the dial.
		const int segments = 36;
		for (var i = 0; i < segments; i++)
		{
			var from = i / (double)segments;
			var to = (i + 1) / (double)segments;
			var figure = new PathFigure { StartPoint = PointAt(from), IsClosed = false };
			figure.Segments.Add(new ArcSegment
			{
				Point = PointAt(to + (i < segments - 1 ? 0.004 : 0)),
				Size = new Size(radius, radius), SweepDirection = SweepDirection.Clockwise, IsLargeArc = false
			});
			var geometry = new PathGeometry();
			geometry.Figures.Add(figure);
			dial.Children.Add(new Path
			{
				Data = geometry, StrokeThickness = line, IsHitTestVisible = false,
				StrokeStartLineCap = i == 0 ? PenLineCap.Round : PenLineCap.Flat,
				StrokeEndLineCap = i == segments - 1 ? PenLineCap.Round : PenLineCap.Flat,
				Stroke = new SolidColorBrush(PanelColorMath.FromKelvin(MinKelvin + ((MaxKelvin - MinKelvin) * (from + to) / 2)))
			});
		}

		thumb = Surfaces.WithShadow(new Ellipse { Width = thumbSize, Height = thumbSize, Fill = Theme.Brush("color.surface.thumb"), IsHitTestVisible = false },
			Context, LayoutScale, "shadow.button", false);
		dial.Children.Add(thumb);

		var column = new StackPanel
		{
			Orientation = Orientation.Vertical, Spacing = D(2), HorizontalAlignment = HorizontalAlignment.Center,
			VerticalAlignment = VerticalAlignment.Center, Width = radius * 1.2, IsHitTestVisible = false
		};
		readout = Text("", "typography.readout", Theme.Brush("color.text.primary"));
		readout.HorizontalAlignment = HorizontalAlignment.Stretch;
		column.Children.Add(readout);
		var caption = Record.GetString("label");
		if (!string.IsNullOrEmpty(caption))
		{
			var label = Text(caption, "typography.caption", Theme.Brush("color.text.secondary"));
			label.HorizontalAlignment = HorizontalAlignment.Stretch;
			column.Children.Add(label);
		}

		// Capturing the pointer means moves and the release still arrive when the pointer leaves
		// the dial.
		dial.PointerPressed += (_, e) => { dial.CapturePointer(e.Pointer); SetFromPointer(e); e.Handled = true; };
		dial.PointerMoved += (_, e) => { if (dragValue is not null) { SetFromPointer(e); e.Handled = true; } };
		dial.PointerReleased += OnReleased;
		dial.PointerCanceled += OnReleased;
		dial.PointerCaptureLost += OnReleased;

		var grid = new Grid();
		grid.Children.Add(dial);
		grid.Children.Add(column);
		plate.Child = grid;
		Children.Add(Surfaces.WithShadow(plate, Context, LayoutScale, "shadow.card", false));
		UpdateVisual();
	}

	private Point PointAt(double fraction)
	{
		var angle = (StartAngle + Sweep * fraction) * Math.PI / 180;
		return new Point(center + radius * Math.Cos(angle), center + radius * Math.Sin(angle));
	}

	private void UpdateVisual()
	{
		// OnStateChanged can run before Build has created these elements.
		if (thumb is null || readout is null) return;
		var v = Value;
		var point = PointAt(v);
		Canvas.SetLeft(thumb, point.X - thumbSize / 2);
		Canvas.SetTop(thumb, point.Y - thumbSize / 2);
		// Rounds to the nearest 50 K; for example, v = 0.5 over 2700–6500 gives 4600, shown as
		// "4600 K".
		var kelvin = Math.Round((MinKelvin + ((MaxKelvin - MinKelvin) * v)) / 50) * 50;
		readout.Text = kelvin.ToString("0", CultureInfo.CurrentCulture) + " K";
	}

	private void SetFromPointer(PointerRoutedEventArgs e)
	{
		var point = e.GetCurrentPoint(dial).Position;
		// The C# % operator keeps the sign, so a negative remainder is wrapped on the next line.
		var angle = (Math.Atan2(point.Y - center, point.X - center) * 180 / Math.PI - StartAngle) % 360;
		if (angle < 0) angle += 360;
		// Angles in the bottom gap snap to the nearer end: 305° (35 past the sweep) gives 1, while
		// 315° (directly below centre) gives 0.
		var value = angle <= Sweep ? angle / Sweep : (angle - Sweep < 45 ? 1 : 0);
		dragValue = value;
		UpdateVisual();
		Context.State.SetValueAsync(Record.Id, value);
	}

	private void OnReleased(object sender, PointerRoutedEventArgs e)
	{
		if (dragValue is null) return;
		dragValue = null;
		// dragValue is cleared first, so a PointerCaptureLost raised by this release returns early
		// above.
		dial.ReleasePointerCapture(e.Pointer);
		UpdateVisual();
		e.Handled = true;
	}
}
