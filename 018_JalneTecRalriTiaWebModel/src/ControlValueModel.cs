/*
 * Defines a control value and its choice entries; it inherits DataEntityModel and adds plugin
 * control ids, step and counter settings, a choice list that starts empty and an optional Drives
 * continuous action.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ControlValueModel : DataEntityModel
  {
    public int ControlValueId { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public bool Enabled { get; set; } = true;
    public string Kind { get; set; }
    public string PluginName { get; set; }
    public string ControlId { get; set; }
    public string StatusControlId { get; set; }
    /// <summary>
    /// StepSize defaults to 0.05, with selector wrapping on.
    /// </summary>
    public double StepSize { get; set; } = 0.05;
    public bool WrapSelector { get; set; } = true;
    public List<ControlValueChoiceModel> Choices { get; set; } = new List<ControlValueChoiceModel>();
    /// <summary>
    /// The counter defaults to 0 to 100 in steps of 1, without wrapping.
    /// </summary>
    public int CounterMin { get; set; } = 0;
    public int CounterMax { get; set; } = 100;
    public int CounterStep { get; set; } = 1;
    public bool CounterWrap { get; set; } = false;
    public string MuteControlId { get; set; }
    public bool UnmuteOnLevelChange { get; set; } = false;
    /// <summary>
    /// Null unless set.
    /// </summary>
    public ContinuousActionModel Drives { get; set; }
  }

  public class ControlValueChoiceModel
  {
    public string Name { get; set; }
    public int Value { get; set; }
  }
}
