/*
 * Summary counts of cues, presets, sounds and timelines in a backup, plus total size.
 */
namespace JalneTec.RalriTia.BusinessObject
{
	public class BackupInfo
	{
		public long TotalSize { get; set; }
		public int CueCount { get; set; }
		public int PresetCount { get; set; }
		public int SoundCount { get; set; }
		public int TimelineCount { get; set; }
	}
}
