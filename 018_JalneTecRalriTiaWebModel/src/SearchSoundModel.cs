namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Sound summary for a line of the sound list.
/// DurationText and the columns below: the backend renders
/// durations as mag:sec (BenchTimer.SecondsToMagnitude),
/// drops ms and leading zeros; malformed/blank input renders
/// blank, "slave" passes through fixed-lowercase. Channels:
/// 0 mono, 1 stereo, 2 multichannel (manifest ChannelMode).
/// AudioRouting is the Sound.AudioRouting XML text or blank.
/// </summary>

public class SearchSoundModel
{
	public int SoundId { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
	public string DurationText { get; set; }
	/// <summary>
	/// Nullable like SearchCueModel.DurationMS, so a missing length is null, not 0.
	/// </summary>
	public double? DurationMS { get; set; }
	public int? InPointMS { get; set; }
	public int? OutPointMS { get; set; }
	public string UsedByText { get; set; }
	/// <summary>
	/// A plain int, not an enum, so values beyond 2 pass through unchecked.
	/// </summary>
	public int Channels { get; set; }
	public string AudioRouting { get; set; }
}
