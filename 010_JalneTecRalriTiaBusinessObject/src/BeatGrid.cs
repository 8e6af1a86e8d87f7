using System;

namespace JalneTec.RalriTia.BusinessObject
{
	/// <summary>
	/// Immutable snapshot of the live beat grid tracked by the beat detector.
	/// </summary>
	public readonly record struct BeatGrid(
		bool Locked,
		double Confidence,
		double BarConfidence,
		double BpmEstimate,
		double PeriodSeconds,
		DateTimeOffset NextBeatTime,
		int NextBeatInBar)
	{
		/// <summary>
		/// A zero or negative period means there is no usable tempo.
		/// </summary>
		public bool HasTempo => PeriodSeconds > 0;
	}
}
