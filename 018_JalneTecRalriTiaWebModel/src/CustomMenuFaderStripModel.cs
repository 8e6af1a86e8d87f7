/*
 * Describes one fader strip of a custom menu: its item path, name, kind, color and value, with
 * MinValue and MaxValue defaulting to 0 and 1, plus optional fixture, channel, control value, zone
 * and playback details. ItemPath and Name start empty rather than null.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CustomMenuFaderStripModel
  {
    public int[] ItemPath { get; set; } = Array.Empty<int>();

    public string Name { get; set; } = string.Empty;

    public string Kind { get; set; }

    public string Color { get; set; }

    public double Value { get; set; }

    public double MinValue { get; set; } = 0d;

    public double MaxValue { get; set; } = 1d;

    public bool Inverted { get; set; }

    public int? FixtureInstanceId { get; set; }

    public string Channel { get; set; }

    public string ControlValueCode { get; set; }

    public int? ZoneId { get; set; }

    public FixtureControlModel Fixture { get; set; }

    public string PlaybackKey { get; set; }

    public bool Running { get; set; }

    public string ChipColor { get; set; }

    public bool HasSound { get; set; }
  }
}
