using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Forces WinUI to re-lay-out each page's visual tree after a Frame navigation.
/// </summary>
/// <remarks>
/// On some platforms a later navigation can leave the new page's content with no
/// width or height: every element in it lays out to 0x0 while the parent page keeps
/// its real size, so this is a stale layout pass on the swapped-in child.
///
/// Doing it from the Frame's own Navigated event ties the fix to the navigation
/// itself, at the point where the new content is visible.
///
/// UpdateLayout re-measures the whole tree immediately, so no tab needs changing
/// to clear the problem.
/// </remarks>
public static class PageSwapLayout
{
    // Frames already hooked, so re-running the startup handlers is harmless.
    private static readonly ConditionalWeakTable<Frame, object> attached = new();

    public static void Attach(Frame frame)
    {
        // A null frame is ignored rather than throwing.
        if (frame == null || attached.TryGetValue(frame, out _))
        {
            return;
        }

        // Record the frame before subscribing, so a repeated Attach for it returns early and the
        // handler never runs twice per navigation. The weak table holds no strong reference, so a
        // discarded frame can still be collected.
        attached.Add(frame, new object());
        frame.Navigated += Frame_Navigated;
    }

    private static void Frame_Navigated(object sender, NavigationEventArgs e)
    {
        // Only UIElement pages have a tree to lay out; type-check rather than cast
        // so a page that isn't a UIElement still navigates rather than throwing here.
        if (e.Content is UIElement ui)
        {
            ui.UpdateLayout();
        }
    }
}
