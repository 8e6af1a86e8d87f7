using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio
{
	/// <summary>
	/// A timer implementation which does nothing apart from returning immediately.
	/// Used for replaying captured DMX files with full speed, not throttled by the actual
	/// recording data rate.
	/// </summary>
	public class NopTimer : IHighAccuracyTimer
	{
		// Unused, but good for debugging.
		private int spinCounter = 0;
		
		public NopTimer()
		{
		}

		public int SpinCounter { get { return spinCounter; } }

		public string Name { get { return "NOP"; } }

		/// <summary>
		/// The setter ignores the value; the getter always reports Invalid.
		/// </summary>
		public Milliseconds PeriodMS { get { return Milliseconds.Invalid; } set { } }

		public void WaitForTrigger()
		{
			// Returns immediately; the counter only records how many waits were requested.
			spinCounter++;
		}
	}
}
