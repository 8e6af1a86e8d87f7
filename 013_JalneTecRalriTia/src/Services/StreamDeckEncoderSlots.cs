using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Slot lookup/seeding for Stream Deck encoder dials.
/// </summary>
public static class StreamDeckEncoderSlots
{
    /// <summary>
    /// Returns the Stream Deck encoder slot that renders the given assignment, or false if that
    /// assignment isn't in the slider section or its slot is outside the available slots.
    /// </summary>
    public static bool TryGetSlot(IList<ControlSurfaceSection> sections, IList<ControlSurfaceAssignment> assignments, int assignmentId, int slotCount, out int slot)
    {
        slot = -1;

        ControlSurfaceSection? sliderSection = sections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Slider);
        if (sliderSection == null) return false;

        // The assignment must both match the id and belong to the slider section; an assignment in
        // another section gives false.
        ControlSurfaceAssignment? assignment = assignments.FirstOrDefault(a => a.ControlSurfaceAssignmentId == assignmentId && a.Section?.ControlSurfaceSectionId == sliderSection.ControlSurfaceSectionId);
        if (assignment == null) return false;

        // Slot must lie in 0 to slotCount - 1; with slotCount 8, SlotIndex 8 is rejected.
        if (assignment.SlotIndex < 0 || assignment.SlotIndex >= slotCount) return false;

        slot = assignment.SlotIndex;
        return true;
    }

    /// <summary>
    /// Seeds every encoder slot of the slider section from the control-surface manager's
    /// continuous-value snapshots (see IControlSurfaceManager.GetContinuousSnapshots).
    /// </summary>
    public static void Seed(IControlSurfaceManager controlSurfaceManager, int controlSurfaceId, IList<ControlSurfaceSection> sections, IList<ControlSurfaceAssignment> assignments, byte[] encoderValues)
    {
        ControlSurfaceSection? sliderSection = sections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Slider);
        if (sliderSection == null) return;

        // ToDictionary throws if the snapshots hold the same assignment id twice.
        Dictionary<int, byte> liveValues = controlSurfaceManager.GetContinuousSnapshots(controlSurfaceId).ToDictionary(s => s.ControlSurfaceAssignmentId, s => s.Value);

        foreach (ControlSurfaceAssignment assignment in assignments)
        {
            if (assignment.Section?.ControlSurfaceSectionId != sliderSection.ControlSurfaceSectionId) continue;

            int slot = assignment.SlotIndex;
            // Slots are bounded by the array given, e.g. a 4-byte array seeds only slots 0 to 3.
            if (slot < 0 || slot >= encoderValues.Length) continue; // Out of range: not ours to seed.
            if (!liveValues.TryGetValue(assignment.ControlSurfaceAssignmentId, out byte live)) continue; // Keep the layout default already in place.

            // Several assignments on one slot leave the last one's value in place.
            encoderValues[slot] = live;
        }
    }
}
