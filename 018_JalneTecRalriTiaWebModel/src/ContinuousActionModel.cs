namespace JalneTec.RalriTia.WebModel
{
  /// <summary>
  /// Describes a continuous control mapping; unless set, it targets "MasterDimmer" over 0.0 to 1.0,
  /// not inverted, with Loop 1.
  /// </summary>
  public class ContinuousActionModel
  {
    public int ContinuousActionId { get; set; }
    public string Target { get; set; } = "MasterDimmer";
    public string TargetCode { get; set; }
    public double MinValue { get; set; }
    public double MaxValue { get; set; } = 1.0;
    public bool Inverted { get; set; }
    public int Loop { get; set; } = 1;
  }
}
