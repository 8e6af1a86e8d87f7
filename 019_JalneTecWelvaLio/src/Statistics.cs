using System;
using Haukcode.HighPerfComm;

// ReSharper disable RedundantNameQualifier

namespace JalneTec.WelvaLio {
	/// <summary>
	/// Copies the sender's counters field by field so callers depend only on the Contract type.
	/// </summary>
	static class Statistics {

		/// <summary>
		/// Converts the low level transmit statistics to our own format so we don't rely completely on the low level code.
		/// </summary>
		/// <param name="input">Statistic object supplied by the low level sender</param>
		/// <param name="universeCount">The configured universe count from the settings, not necessarily matching the number of universes that were actually transmitted</param>
		/// <param name="activeDuration">How long the sender has been active</param>
		public static JalneTec.WelvaLio.Contract.SendStatistics GetSendStatistics(Haukcode.HighPerfComm.SendStatistics input, int universeCount, TimeSpan activeDuration) {
			// UniverseCount comes from settings, not from input, so it can differ from what was
			// actually sent.
			return new Contract.SendStatistics {
				UniverseCount = universeCount,
				DroppedPackets = input.DroppedPackets,
				QueueLength = input.QueueLength,
				FullQueue = input.FullQueue,
				TotalPackets = input.TotalPackets,
				SendStats = input.SendStats,
				AgeStats = input.AgeStats,
				TotalSendTicks = input.TotalSendTicks,
				ActiveDuration = activeDuration
			};
		}
	}
}
