/*
 * Places one control by section ordinal, optional bank index and slot index, and holds its MIDI
 * and OSC binding models, trigger and continuous actions and appearance. ShowValue defaults to
 * true and HoldToConfirm to false; the nested models stay null unless set.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ControlSurfaceAssignmentModel
  {
    public int ControlSurfaceAssignmentId { get; set; }
    public int SectionOrdinal { get; set; }
    public int? BankIndex { get; set; }
    public string Label { get; set; }
    public int SlotIndex { get; set; }
    public MidiBindingModel MidiBinding { get; set; }
    public OscBindingModel OscBinding { get; set; }
    public TriggerActionModel Action { get; set; }
    public ContinuousActionModel ContinuousAction { get; set; }
    public ButtonAppearanceModel Appearance { get; set; }
    public bool ShowValue { get; set; } = true;
    public bool HoldToConfirm { get; set; }
    public string ValueFormat { get; set; }
  }
}
