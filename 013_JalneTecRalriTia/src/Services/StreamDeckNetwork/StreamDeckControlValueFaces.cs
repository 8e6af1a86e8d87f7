using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Services.StreamDeckNetwork;

/// <summary>
/// Rendering helpers for stream deck control surface keys (shared so they are unit-testable
/// away from the platform-specific rendering/device classes).
/// </summary>
public static class StreamDeckControlValueFaces
{
    /// <summary>
    /// The named control value an assignment's play action recalls, or null when the action does
    /// not play one.
    /// </summary>
    public static string CodeOf(ControlSurfaceAssignment assignment)
    {
        var action = assignment?.Action;

        // A blank or whitespace PlayCode counts as not playing a value. A code that is returned is
        // trimmed so lookups by code line up.
        return action is { Type: TriggerActionTypes.ControlValue }
            && !string.IsNullOrWhiteSpace(action.PlayCode)
            ? action.PlayCode.Trim()
            : null;
    }

    /// <summary>
    /// The named control value a continuous action targets, or null for any other target or an
    /// untargeted action.
    /// </summary>
    public static string CodeOf(ContinuousAction action)
    {
        if (action is null || string.IsNullOrWhiteSpace(action.TargetCode))
            return null;

        // Only these two targets carry a control-value code. Other targets may also set
        // TargetCode, but it is not a control value.
        return action.Target is ContinuousActionTarget.GroupControlValue
            or ContinuousActionTarget.TriggerControlValueFade
            ? action.TargetCode.Trim()
            : null;
    }

    /// <summary>The value's display text.</summary>
    public static string ValueText(ControlValueStatus status) => ControlValueReadout.Text(status);

    /// <summary>
    /// The rendered face string, honoring the assignment's ShowValue/ValueFormat options. Empty
    /// when readout display is turned off for the control.
    /// </summary>
    public static string Readout(ControlSurfaceAssignment assignment, ControlValueStatus status)
    {
        // A null assignment still formats the readout with no ValueFormat. Only an explicit
        // ShowValue of false suppresses it.
        if (assignment is not null && !assignment.ShowValue)
            return string.Empty;

        return ControlValueReadout.Format(status, assignment?.ValueFormat);
    }

    /// <summary>
    /// Does this action state the value the key's target is already at? Play/preview actions
    /// match the live value without a descriptor; set actions compare it to the value they set.
    /// </summary>
    public static bool IsActive(TriggerActionBase action, ControlValueStatus status)
    {
        // A status without a value never counts as active, whatever the operation.
        if (action is null || status is null || !status.HasValue)
            return false;

        return action.ControlValueOperation switch
        {
            ControlValueOperation.Play or ControlValueOperation.Preview => status.Matches(null),
            ControlValueOperation.Set => status.Matches(action.ControlValueSetValue),
            _ => false,
        };
    }

    /// <summary>
    /// The status of one named control value, or null when it does not exist.
    /// </summary>
    public static ControlValueStatus FindStatus(IControlValueManager controlValueManager, string code)
    {
        if (string.IsNullOrWhiteSpace(code))
            return null;

        // Linear scan per call. For many lookups, StatusesByCode builds a map once instead.
        return controlValueManager.GetStatuses()
            .FirstOrDefault(status => string.Equals(status.Code, code, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Statuses keyed by code for per-assignment reads (case-insensitive).</summary>
    public static Dictionary<string, ControlValueStatus> StatusesByCode(IControlValueManager controlValueManager)
    {
        var statuses = new Dictionary<string, ControlValueStatus>(StringComparer.OrdinalIgnoreCase);

        foreach (var status in controlValueManager.GetStatuses())
        {
            if (!string.IsNullOrWhiteSpace(status.Code))
                statuses[status.Code] = status;
        }

        return statuses;
    }

    /// <summary>
    /// The (label, readout) pair for a dial's LCD segment: the owning assignment's own label and
    /// its readout (the named control value's live reading for control-value targets, the target's
    /// normalized value as a percentage otherwise). Empty label for slots with no target.
    /// </summary>
    public static (string Label, string Readout) LcdSegment(
        ControlSurfaceAssignment assignment,
        Func<string, ControlValueStatus> statusOf,
        Func<ContinuousAction, double> readNormalized)
    {
        var action = assignment?.ContinuousAction;

        // Subpage links and empty slots have no readout, so both label and readout come back
        // empty.
        if (assignment is null || action is null || action.Target == ContinuousActionTarget.SubpageLink)
            return (string.Empty, string.Empty);

        var label = string.IsNullOrWhiteSpace(assignment.Label)
            ? action.TargetCode?.Trim() ?? action.Target.ToString()

            // '||' is the multi-line marker in button labels; the LCD segment shows a single line.
            : assignment.Label.Trim().Replace("||", " ", StringComparison.Ordinal);

        var code = CodeOf(action);

        if (code is not null)
            return (label, Readout(assignment, statusOf(code)));

        if (!assignment.ShowValue)
            return (label, string.Empty);

        // Clamped so a reading outside 0..1 still shows 0–100%; for example 0.456 gives "46%".
        var value = Math.Clamp(readNormalized(action), 0, 1);
        var fallback = (Math.Round(value * 100)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%";

        if (string.IsNullOrWhiteSpace(assignment.ValueFormat))
            return (label, fallback);

        try
        {
            // The format sees {0} as the clamped 0..1 double and {1} as the percent text, e.g.
            // "{1}" gives "46%".
            return (label, string.Format(ControlValueReadout.FormatCulture, assignment.ValueFormat, value, fallback).Trim());
        }
        catch (FormatException)
        {
            // A malformed user format falls back to the percent text instead of breaking the dial
            // face.
            return (label, fallback);
        }
    }

    /// <summary>
    /// The assignment behind a dial's face: the assignment on the page's slider section at that
    /// slot, or null when there is none.
    /// </summary>
    public static ControlSurfaceAssignment DialAssignment(
        IList<ControlSurfaceSection> sections,
        IList<ControlSurfaceAssignment> assignments,
        int slot)
    {
        // Only the first slider section on the page counts as the dial section.
        var sliderSection = sections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Slider);
        if (sliderSection is null)
            return null;

        return assignments.FirstOrDefault(a =>
            a.Section?.ControlSurfaceSectionId == sliderSection.ControlSurfaceSectionId &&
            a.SlotIndex == slot);
    }

    /// <summary>
    /// Any dial slot on this page targets something with a live value (so a value event is worth a
    /// face repaint).
    /// </summary>
    public static bool HasDialTargets(IList<ControlSurfaceSection> sections, IList<ControlSurfaceAssignment> assignments)
    {
        var sliderSection = sections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Slider);
        if (sliderSection is null)
            return false;

        // Any targeted dial counts here, even one with no live value of its own, because the
        // percent readout can change too.
        return assignments.Any(a =>
            a.Section?.ControlSurfaceSectionId == sliderSection.ControlSurfaceSectionId &&
            a.ContinuousAction is { Target: not ContinuousActionTarget.SubpageLink });
    }

    /// <summary>Does any dial on this page read (or direct) the named control value?</summary>
    public static bool AnyDialReads(IList<ControlSurfaceSection> sections, IList<ControlSurfaceAssignment> assignments, string code)
    {
        var sliderSection = sections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Slider);
        if (sliderSection is null)
            return false;

        return assignments.Any(a =>
            a.Section?.ControlSurfaceSectionId == sliderSection.ControlSurfaceSectionId &&
            string.Equals(CodeOf(a.ContinuousAction), code, StringComparison.OrdinalIgnoreCase));
    }
}
