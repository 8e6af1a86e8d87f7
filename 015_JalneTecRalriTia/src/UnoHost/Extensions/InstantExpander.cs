using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using DispatcherQueue = Microsoft.UI.Dispatching.DispatcherQueue;
using VisualTreeHelper = Microsoft.UI.Xaml.Media.VisualTreeHelper;

namespace JalneTec.RalriTia.UnoHost.Extensions;

/// <summary>
/// Makes an <see cref="Expander"/>'s visual-state transitions instant: every
/// <c>DoubleAnimationUsingKeyFrames</c> and <c>ObjectAnimationUsingKeyFrames</c> timeline in the
/// template's visual states is reduced to its last key frame, moved to time zero.
/// </summary>
/// <remarks>
/// <para>Hooked to <see cref="FrameworkElement.Loaded"/> and re-checked on each
/// <see cref="UIElement.LayoutUpdated"/> until applied (the visual states only exist once
/// the template's subtree is built).</para>
/// </remarks>
internal static class InstantExpander
{
    public static void Attach(Expander expander)
    {
        // Shared by both handlers, so Apply succeeds at most once. After that both handlers stay
        // attached but do nothing.
        var done = false;
        expander.Loaded += (_, _) =>
        {
            if (!done)
                done = Apply(expander);
        };
        expander.LayoutUpdated += (_, _) =>
        {
            if (!done)
                done = Apply(expander);
        };
    }

    private static bool Apply(Expander expander)
    {
        // Before the template is applied there is no template root. Returning false lets the next
        // LayoutUpdated try again.
        if (VisualTreeHelper.GetChildrenCount(expander) == 0)
            return false;
        if (VisualTreeHelper.GetChild(expander, 0) is not FrameworkElement templateRoot)
            return false;

        foreach (VisualStateGroup group in VisualStateManager.GetVisualStateGroups(templateRoot))
            foreach (var state in group.States)
            {
                if (state.Storyboard is null)
                    continue;

                foreach (Timeline timeline in state.Storyboard.Children)
                {
                    switch (timeline)
                    {
                        case DoubleAnimationUsingKeyFrames arrowRotation:
                            // Removing from the front keeps only the last key frame, so the final
                            // value is kept. A key time of zero makes it apply at once. An empty
                            // key-frame collection is left as it is.
                            while (arrowRotation.KeyFrames.Count > 1)
                                arrowRotation.KeyFrames.RemoveAt(0);
                            if (arrowRotation.KeyFrames.Count == 1)
                                arrowRotation.KeyFrames[0].KeyTime = KeyTime.FromTimeSpan(TimeSpan.Zero);
                            break;

                        case ObjectAnimationUsingKeyFrames arrowColor:
                            while (arrowColor.KeyFrames.Count > 1)
                                arrowColor.KeyFrames.RemoveAt(0);
                            if (arrowColor.KeyFrames.Count == 1)
                                arrowColor.KeyFrames[0].KeyTime = KeyTime.FromTimeSpan(TimeSpan.Zero);
                            break;
                    }
                }
            }

        // This is true even when the root has no visual-state groups, so no later retry happens.
        return true;
    }
}
