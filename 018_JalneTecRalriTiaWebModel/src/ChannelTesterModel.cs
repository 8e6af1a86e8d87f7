/*
 * Carries channel tester data: a fixture copy with its channel span and names, and a token-tagged
 * batch of channel levels. ChannelNames and Levels start as empty lists, and a level's Value is
 * nullable.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ChannelTesterFixtureModel
  {
    public int FixtureInstanceId { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public int CopyIndex { get; set; }
    public int Copies { get; set; }
    public int StartChannel { get; set; }
    public int EndChannel { get; set; }
    public List<string> ChannelNames { get; set; } = new();
  }

  public class ChannelTesterLevelsRequest
  {
    public string Token { get; set; }
    public List<ChannelTesterLevelModel> Levels { get; set; } = new();
  }

  public class ChannelTesterLevelModel
  {
    public int Channel { get; set; }
    public int? Value { get; set; }
  }
}
