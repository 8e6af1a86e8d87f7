using System;
using System.Numerics;
using Microsoft.UI.Composition;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Media;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

// The touch press response: a press scales the control to the theme's press scale and a release
// brings it back to 1, through a composition keyframe animation timed by the theme's durations.
// Without a usable composition visual a ScaleTransform is set instead. NEVER a visibility toggle.
public sealed class PressFeedback
{
    private readonly FrameworkElement target;
    private readonly PanelContext context;
    private Visual? visual;
    private ScaleTransform? fallback;

    public PressFeedback(FrameworkElement target, PanelContext context)
    {
        this.target = target;
        this.context = context;
        target.SizeChanged += (_, e) =>
        {
            if (this.visual is not null)
            {
                // Keeps the scale pivot at the centre as the element resizes, so the press shrinks
                // toward the middle rather than the top-left corner.
                this.visual.CenterPoint = new Vector3((float)(e.NewSize.Width / 2), (float)(e.NewSize.Height / 2), 0);
            }
        };
        // If the composition visual cannot be obtained, every press uses the ScaleTransform path.
        try { this.visual = ElementCompositionPreview.GetElementVisual(target); } catch (Exception) { this.visual = null; }
    }

    public void SetPressed(bool pressed)
    {
        double scale = pressed ? context.Theme.Double("motion.pressScale") : 1;
        double ms = context.Theme.Double(pressed ? "duration.press" : "duration.release");
        if (visual is not null)
        {
            try
            {
                // An explicit keyframe animation from the current value to the target scale.
                if (visual.CenterPoint == Vector3.Zero && target.ActualWidth > 0)
                {
                    visual.CenterPoint = new Vector3((float)(target.ActualWidth / 2), (float)(target.ActualHeight / 2), 0);
                }
                Vector3KeyFrameAnimation animation = visual.Compositor.CreateVector3KeyFrameAnimation();
                // The single keyframe at 1 animates from whatever scale is current, so a release
                // mid-press reverses smoothly.
                animation.InsertKeyFrame(1f, new Vector3((float)scale, (float)scale, 1));
                animation.Duration = TimeSpan.FromMilliseconds(ms);
                visual.StartAnimation("Scale", animation);
                return;
            }
            catch (Exception) { this.visual = null; }
        }
        // Fallback (no composition visual, or the animation failed): the same scale via a
        // ScaleTransform centred on the element.
        if (fallback is null)
        {
            fallback = new ScaleTransform();
            target.RenderTransform = fallback;
            target.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);
        }
        fallback.ScaleX = scale;
        fallback.ScaleY = scale;
    }
}
