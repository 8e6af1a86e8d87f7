/*
 * Draws a vertical fader whose cap, track and fill are sized and placed from Value, which runs
 * from 0 to 100. Pressing the cap captures that pointer, records the starting Y and Value, and
 * turns off vertical scrolling on the nearest ScrollViewer ancestor. Moves then turn the vertical
 * distance from the start point into a new Value. Release, cancel or capture loss ends the drag
 * and restores scrolling. Every Value change and every size change lays the parts out again.
 */
#nullable enable

using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;

namespace JalneTec.RalriTia.Views;

public sealed partial class TouchFader : UserControl
{
    /// <summary>
    /// Track and fill are inset by half this height at both ends, so the cap's centre lines up with
    /// the value.
    /// </summary>
    private const double CapHeight = 36;
    private const double MaxCapWidth = 70;
    private const double TrackWidth = 14;
    private double dragStartY;
    private double dragStartValue;
    /// <summary>
    /// Set only while a drag is active, and only this pointer's move and release events are acted
    /// on.
    /// </summary>
    private uint? dragPointerId;
    private ScrollViewer? lockedScrollViewer;
    /// <summary>
    /// The scroll mode saved by LockScrolling, which UnlockScrolling puts back.
    /// </summary>
    private ScrollMode lockedScrollMode;

    public TouchFader()
    {
        InitializeComponent();
    }

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public bool IsDragging
    {
        get => (bool)GetValue(IsDraggingProperty);
        set => SetValue(IsDraggingProperty, value);
    }

    public Brush FillBrush
    {
        get => (Brush)GetValue(FillBrushProperty);
        set => SetValue(FillBrushProperty, value);
    }

    public Brush TrackBrush
    {
        get => (Brush)GetValue(TrackBrushProperty);
        set => SetValue(TrackBrushProperty, value);
    }

    /// <summary>
    /// This floor of 1 keeps the division in Cap_PointerMoved finite when the root is no taller
    /// than the cap.
    /// </summary>
    private double Travel => Math.Max(1, Root.ActualHeight - CapHeight);

    private void Root_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        UpdateLayoutFromValue();
    }

    private void OnIsDraggingChanged(bool isDragging)
    {
        // Only acts when IsDragging turns false from outside while a drag is active. EndDrag
        // clears dragPointerId first, so its own reset returns here.
        if (isDragging || !dragPointerId.HasValue)
        {
            return;
        }

        dragPointerId = null;
        UnlockScrolling();
        Cap.ReleasePointerCaptures();
    }

    private void UpdateLayoutFromValue()
    {
        if (Root is null || Root.ActualHeight <= 0)
        {
            return;
        }

        var rootWidth = Root.ActualWidth;
        // The cap is the root width minus 8, held between 24 and 70.
        var capWidth = Math.Min(MaxCapWidth, Math.Max(24, rootWidth - 8));
        var ratio = Math.Clamp(Value, 0, 100) / 100;
        // Example: height 236 and Value 75 give Travel 200, ratio 0.75 and topOffset 50, so the
        // fill height is 236 − 50 − 18 = 168.
        var topOffset = (1 - ratio) * Travel;

        Track.Width = TrackWidth;
        Track.Margin = new Thickness(0, CapHeight / 2, 0, CapHeight / 2);

        Fill.Width = TrackWidth;
        Fill.Height = Math.Max(0, Root.ActualHeight - topOffset - CapHeight / 2);
        Fill.Margin = new Thickness(0, 0, 0, CapHeight / 2);

        Cap.Width = capWidth;
        Cap.Height = CapHeight;
        Cap.Margin = new Thickness(0, topOffset, 0, 0);
    }

    private void Cap_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        // A second pointer is ignored while one is already dragging.
        if (dragPointerId.HasValue)
        {
            return;
        }

        // No drag starts if capture fails, so scrolling stays untouched.
        if (!Cap.CapturePointer(e.Pointer))
        {
            return;
        }

        dragPointerId = e.Pointer.PointerId;
        dragStartY = e.GetCurrentPoint(Root).Position.Y;
        dragStartValue = Value;
        LockScrolling();
        IsDragging = true;
        e.Handled = true;
    }

    private void LockScrolling()
    {
        DependencyObject? parent = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetParent(this);

        // Walks up the visual tree to the nearest ScrollViewer.
        while (parent is not null && parent is not ScrollViewer)
        {
            parent = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetParent(parent);
        }

        // With no ScrollViewer ancestor, or one already locked, nothing changes, so the first
        // saved mode is never overwritten.
        if (parent is not ScrollViewer scrollViewer || lockedScrollViewer is not null)
        {
            return;
        }

        lockedScrollViewer = scrollViewer;
        lockedScrollMode = scrollViewer.VerticalScrollMode;
        scrollViewer.VerticalScrollMode = ScrollMode.Disabled;
    }

    private void UnlockScrolling()
    {
        if (lockedScrollViewer is null)
        {
            return;
        }

        lockedScrollViewer.VerticalScrollMode = lockedScrollMode;
        lockedScrollViewer = null;
    }

    private void Cap_PointerMoved(object sender, PointerRoutedEventArgs e)
    {
        if (dragPointerId != e.Pointer.PointerId)
        {
            return;
        }

        var currentY = e.GetCurrentPoint(Root).Position.Y;
        var deltaY = currentY - dragStartY;
        // Moving up gives a negative delta, which raises the value. Example: start 60, Travel 200,
        // 50 px down gives 60 − 25 = 35, rounded to a whole number.
        var nextValue = Math.Round(Math.Clamp(dragStartValue - (deltaY / Travel) * 100, 0, 100));

        // Skipping equal values avoids rerunning the layout callback.
        if (nextValue != Value)
        {
            Value = nextValue;
        }

        e.Handled = true;
    }

    private void Cap_PointerReleased(object sender, PointerRoutedEventArgs e)
    {
        if (dragPointerId != e.Pointer.PointerId)
        {
            return;
        }

        Cap.ReleasePointerCapture(e.Pointer);
        EndDrag();
        e.Handled = true;
    }

    /// <summary>
    /// Not filtered by pointer. EndDrag does nothing when no drag is active.
    /// </summary>
    private void Cap_PointerCanceled(object sender, PointerRoutedEventArgs e)
    {
        EndDrag();
    }

    private void Cap_PointerCaptureLost(object sender, PointerRoutedEventArgs e)
    {
        EndDrag();
    }

    private void EndDrag()
    {
        if (!dragPointerId.HasValue)
        {
            return;
        }

        dragPointerId = null;
        UnlockScrolling();
        IsDragging = false;
    }

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(
            nameof(Value),
            typeof(double),
            typeof(TouchFader),
            new PropertyMetadata(0d, (d, _) => ((TouchFader)d).UpdateLayoutFromValue()));

    public static readonly DependencyProperty IsDraggingProperty =
        DependencyProperty.Register(
            nameof(IsDragging),
            typeof(bool),
            typeof(TouchFader),
            new PropertyMetadata(false, (d, e) => ((TouchFader)d).OnIsDraggingChanged((bool)e.NewValue)));

    public static readonly DependencyProperty FillBrushProperty =
        DependencyProperty.Register(
            nameof(FillBrush),
            typeof(Brush),
            typeof(TouchFader),
            new PropertyMetadata(new SolidColorBrush(Windows.UI.Color.FromArgb(255, 124, 132, 255))));

    public static readonly DependencyProperty TrackBrushProperty =
        DependencyProperty.Register(
            nameof(TrackBrush),
            typeof(Brush),
            typeof(TouchFader),
            new PropertyMetadata(new SolidColorBrush(Windows.UI.Color.FromArgb(255, 65, 72, 77))));
}
