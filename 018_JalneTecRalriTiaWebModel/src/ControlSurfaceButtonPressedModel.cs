/*
 * Carries control surface events: a button press with its sequence number, timestamp, label and
 * optional bank, a connection state change, a continuous value update, and an update notice
 * holding just the surface id.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ControlSurfaceButtonPressedModel
  {
    public int ControlSurfaceId { get; set; }
    public int ControlSurfaceAssignmentId { get; set; }
    public long SequenceId { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public string AssignmentLabel { get; set; }
    public int? BankIndex { get; set; }
  }

  public class ControlSurfaceConnectionStateModel
  {
    public int ControlSurfaceId { get; set; }
    public bool Connected { get; set; }
    public string RemoteName { get; set; }
  }

  public class ControlSurfaceContinuousValueModel
  {
    public int ControlSurfaceId { get; set; }
    public int ControlSurfaceAssignmentId { get; set; }
    /// <summary>
    /// Byte fields hold 0 to 255; PhysicalValue is nullable and can be absent, while Value and
    /// SoftwareValue always carry a number.
    /// </summary>
    public byte Value { get; set; }
    public byte? PhysicalValue { get; set; }
    public bool TakeoverActive { get; set; }
    public byte SoftwareValue { get; set; }
  }

  public class ControlSurfaceUpdatedModel
  {
    public int ControlSurfaceId { get; set; }
  }
}
