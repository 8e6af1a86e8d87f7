/*
 * Entity class for one slot on a control surface. It has required ids for its surface and section,
 * optional ids for a bank, a button appearance, MIDI and OSC bindings and actions, and a
 * navigation for each of these ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ControlSurfaceAssignment table; the compiled model binds each property by its backing field.
/// </summary>
public class ControlSurfaceAssignment
{
    [Key]
    public int ControlSurfaceAssignmentId { get; set; }
    public int? ButtonAppearanceId { get; set; }
    public int? ContinuousActionId { get; set; }
    public int? ControlSurfaceBankId { get; set; }
    /// <summary>
    /// ControlSurfaceId and ControlSurfaceSectionId are non-nullable, so every row names a surface
    /// and a section. The other ids are int? and may be null.
    /// </summary>
    public int ControlSurfaceId { get; set; }
    public int ControlSurfaceSectionId { get; set; }
    public bool HoldToConfirm { get; set; }
    public string? Label { get; set; }
    public int? MidiBindingId { get; set; }
    public int? OscBindingId { get; set; }
    public bool ShowValue { get; set; }
    public int SlotIndex { get; set; }
    public int? TriggerActionId { get; set; }
    public string? ValueFormat { get; set; }
    /// <summary>
    /// The navigations are nullable and stay null until they are loaded or set, even where the
    /// matching id is required.
    /// </summary>
    public ButtonAppearance? ButtonAppearance { get; set; }
    public ContinuousAction? ContinuousAction { get; set; }
    public ControlSurfaceBank? ControlSurfaceBank { get; set; }
    public ControlSurface? ControlSurface { get; set; }
    public ControlSurfaceSection? ControlSurfaceSection { get; set; }
    public MidiBinding? MidiBinding { get; set; }
    public OscBinding? OscBinding { get; set; }
    public TriggerAction? TriggerAction { get; set; }
}
