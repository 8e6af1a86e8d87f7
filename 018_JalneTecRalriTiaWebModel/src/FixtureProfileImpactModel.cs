using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
///    What a profile change would displace in the live fixtures — the modes removed wholesale and
///    the channel personality shifts driven by moved/removed function ids — listed per affected fixture
///    before the user has to confirm, and surfaced in the
///    operation alert.
/// </summary>
public class FixtureProfileImpactModel
{
   /// <summary>
   ///    How many live fixtures use the profile.
   /// </summary>
   public int FixtureCount { get; set; }

   /// <summary>
   ///    The fixtures affected by the removed modes, removed function ids or shifted channels.
   /// </summary>
   public List<FixtureProfileImpactFixtureModel> Fixtures { get; set; } = new List<FixtureProfileImpactFixtureModel>();

   /// <summary>
   /// Every list starts empty, so a change that displaces nothing serializes as empty arrays.
   /// </summary>
   public List<FixtureProfileRemovedModeModel> RemovedModes { get; set; } = new List<FixtureProfileRemovedModeModel>();

   public List<FixtureProfileRemovedFunctionModel> RemovedFunctionIds { get; set; } = new List<FixtureProfileRemovedFunctionModel>();

   public List<FixtureProfileMovedFunctionModel> MovedFunctionIds { get; set; } = new List<FixtureProfileMovedFunctionModel>();

   public List<FixtureProfileLostCustomOptionModel> LostCustomOptions { get; set; } = new List<FixtureProfileLostCustomOptionModel>();

   public List<FixtureProfileOverlapModel> Overlaps { get; set; } = new List<FixtureProfileOverlapModel>();
}

/// <summary>
/// One affected fixture, identified by instance id and code, with its personality.
/// </summary>
public class FixtureProfileImpactFixtureModel
{
   public int FixtureInstanceId { get; set; }

   public string Code { get; set; }

   public string Personality { get; set; }
}

/// <summary>
/// A mode removed wholesale and the codes of the fixtures it affects; FixtureCodes starts empty.
/// </summary>
public class FixtureProfileRemovedModeModel
{
   public string Name { get; set; }

   public List<string> FixtureCodes { get; set; } = new List<string>();
}

/// <summary>
/// Extends the removed-function shape with the old and new channel, e.g. 3 to 5 when two channels
/// are inserted ahead of it.
/// </summary>
public class FixtureProfileMovedFunctionModel : FixtureProfileRemovedFunctionModel
{
   public int FromChannel { get; set; }

   public int ToChannel { get; set; }
}

/// <summary>
/// A custom option lost on one fixture's channel, named by fixture code, channel and option.
/// </summary>
public class FixtureProfileLostCustomOptionModel
{
   public string FixtureCode { get; set; }

   public string ChannelName { get; set; }

   public string OptionName { get; set; }
}

/// <summary>
/// One fixture and the codes of the fixtures it overlaps with; OverlapsWith starts empty.
/// </summary>
public class FixtureProfileOverlapModel
{
   public string FixtureCode { get; set; }

   public List<string> OverlapsWith { get; set; } = new List<string>();
}
