using JalneTec.RalriTia.Panels.Renderer.Theming;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

namespace JalneTec.RalriTia.Panels.Renderer;

/// <summary>A sheet over the panel: title, width, and the content it renders with the panel
/// context, which is how a sheet stays implemented against panel primitives.</summary>
public sealed record PanelSheet(
    string Title,
    double Width,
    Func<double, FrameworkElement> Build);

/// <summary>
/// Panel transitions: a WinUI animation over
/// presentation state, with a named finite set, durations taken from the theme, and instant under
/// reduced motion. The renderer never changes where a layer or a window lives, only how it
/// appears: like every presentation concern here this is finished by the shell.
/// </summary>
public static class PanelTransitions
{
    /// <summary>
    /// The effective duration, in milliseconds. A transition may name a duration token, which is
    /// how a panel keeps related motions together or pulls one out;
    /// anything it does not name reads <c>duration.transition</c>. The none kind means instant.
    /// </summary>
    public static double DurationOf(PanelTransition? transition, PanelTheme theme)
    {
        // Only an explicit none kind is instant here; a null transition falls through to the
        // default duration token.
        if (transition is not null && transition.Kind == PanelTransitionKind.None)
        {
            return 0d;
        }
        // A named token that the theme lacks falls back to duration.transition rather than
        // failing, e.g. "slow" without duration.slow.
        var token = transition?.Duration is { Length: > 0 } name && theme.Has("duration." + name)
            ? "duration." + name
            : "duration.transition";
        return theme.Double(token);
    }

    /// <summary>The easing from the transition's curve spelling; an unknown spelling is standard.</summary>
    public static EasingFunctionBase EasingOf(PanelTransition? transition)
        => new CubicEase
        {
            EasingMode = transition?.Easing switch
            {
                "decelerate" => EasingMode.EaseOut,
                "accelerate" => EasingMode.EaseIn,
                _ => EasingMode.EaseInOut,
            },
        };

    /// <summary>
    /// Run an enter or exit over an element. <paramref name="completed"/> runs after the motion
    /// ends, and immediately when there is nothing to animate, so a caller can defer the work that
    /// must not precede visibility and keep one code path either way.
    /// </summary>
    public static void Run(
        FrameworkElement element, PanelTransition transition, PanelTheme theme,
        bool show, double width, double height, Action? completed = null)
    {
        // A null transition fades, matching the default duration and easing chosen for null.
        var kind = transition?.Kind ?? PanelTransitionKind.Fade;
        var duration = DurationOf(transition, theme);
        // A zero or negative theme duration also takes the instant path, so completed still runs
        // exactly once.
        if (kind == PanelTransitionKind.None || duration <= 0)
        {
            element.Opacity = show ? 1 : 0;
            // Clearing the transform drops any offset or scale left by an earlier animated run.
            element.RenderTransform = null;
            completed?.Invoke();
            return;
        }

        var board = new Storyboard();
        var easing = EasingOf(transition);
        var time = new Duration(TimeSpan.FromMilliseconds(duration));

        void Animate(DependencyObject target, string property, double from, double to)
        {
            // EnableDependentAnimation is needed because transform and opacity animations targeted
            // this way would otherwise be skipped.
            var animation = new DoubleAnimation { From = from, To = to, Duration = time, EasingFunction = easing, EnableDependentAnimation = true };
            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, property);
            board.Children.Add(animation);
        }

        Animate(element, "Opacity", show ? 0 : 1, show ? 1 : 0);

        switch (kind)
        {
            case PanelTransitionKind.SlideRight:
            case PanelTransitionKind.SlideLeft:
            case PanelTransitionKind.PushUp:
            case PanelTransitionKind.PushDown:
            {
                var dx = kind switch
                {
                    PanelTransitionKind.SlideRight => width,
                    PanelTransitionKind.SlideLeft => -width,
                    _ => 0d,
                };
                var dy = kind switch
                {
                    PanelTransitionKind.PushUp => height,
                    PanelTransitionKind.PushDown => -height,
                    _ => 0d,
                };
                // Slides move a quarter of the extent, e.g. width 400 gives a 100 pixel travel,
                // not a full-width sweep.
                dx *= 0.25;
                dy *= 0.25;
                var translate = new TranslateTransform();
                element.RenderTransform = translate;
                if (dx != 0)
                {
                    // Entering comes in from dx and settles at 0; leaving continues the same
                    // direction to -dx, so enter and exit read as one movement.
                    Animate(translate, "X", show ? dx : 0, show ? 0 : -dx);
                }
                if (dy != 0)
                {
                    Animate(translate, "Y", show ? dy : 0, show ? 0 : -dy);
                }
                break;
            }
            case PanelTransitionKind.Scale:
            {
                // Centered scaling needs the element size passed in, since the transform origin is
                // in element pixels.
                var scale = new ScaleTransform { CenterX = width / 2, CenterY = height / 2 };
                element.RenderTransform = scale;
                // 0.94 keeps the scale change subtle; the opacity fade carries most of the motion.
                Animate(scale, "ScaleX", show ? 0.94 : 1, show ? 1 : 0.94);
                Animate(scale, "ScaleY", show ? 0.94 : 1, show ? 1 : 0.94);
                break;
            }
        }

        // Final values are set explicitly because the animations do not hold their end value after
        // the board is dropped.
        board.Completed += (_, _) =>
        {
            element.Opacity = show ? 1 : 0;
            // The transform stays on a hidden element, so it keeps its exit offset or scale until
            // shown again.
            if (show)
            {
                element.RenderTransform = null;
            }
            completed?.Invoke();
        };
        board.Begin();
    }
}
