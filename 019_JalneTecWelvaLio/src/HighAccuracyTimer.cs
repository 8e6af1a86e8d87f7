/*
 * Wraps a high-resolution timer that callers block on through WaitForTrigger, and can run it only
 * while it is being waited on. In on-demand mode a background Timer calls StopIfIdle every
 * IdleCheckMS, and StopIfIdle stops the timer once no waiter is blocked and the last wait ended at
 * least IdleStopMS ago. The next WaitForTrigger starts it again. runLock guards running, waiters
 * and lastWaitTimestamp, so starts, stops and period changes never interleave.
 */
using System;
using System.Diagnostics;
using System.Threading;
using JalneTec.WelvaLio.Contract;
using Haukcode.HighResolutionTimer;

namespace JalneTec.WelvaLio
{
	public class HighAccuracyTimer : IHighAccuracyTimer, IDisposable
	{
		private const int IdleStopMS = 2000;
		private const int IdleCheckMS = 1000;

		private readonly HighResolutionTimer timer;
		/// <summary>
		/// Null unless runOnDemand was set; its presence alone selects the on-demand paths in
		/// WaitForTrigger and StopIfIdle.
		/// </summary>
		private readonly Timer? idleCheck;
		private readonly object runLock = new();
		private Milliseconds periodMS;
		private bool running;
		/// <summary>
		/// Callers currently blocked in WaitForTrigger; while above zero StopIfIdle leaves the
		/// timer running.
		/// </summary>
		private int waiters;
		private long lastWaitTimestamp;

		public string Name { get; init; }

		public HighAccuracyTimer(string name, Milliseconds initialPeriodMS, bool runOnDemand = false)
		{
			Name = name;
			this.timer = new HighResolutionTimer();
			timer.SetPeriod(initialPeriodMS.InternalValue);
			periodMS = initialPeriodMS;

			if (runOnDemand)
			{
				idleCheck = new Timer(_ => StopIfIdle(), null, IdleCheckMS, IdleCheckMS);
			}
			else
			{
				timer.Start();
				running = true;
			}
		}

		public void Dispose()
		{
			idleCheck?.Dispose();
			timer?.Dispose();
		}

		/// <summary>Whether the underlying high-resolution timer is currently running.</summary>
		public bool Running { get { lock (runLock) return running; } }

		public Milliseconds PeriodMS
		{
			get { return periodMS; }
			set
			{
				lock (runLock)
				{
					// Restarting only when running keeps an idle on-demand timer stopped after a
					// period change.
					timer.Stop();
					timer.SetPeriod(value.InternalValue);
					if (running) timer.Start();
					periodMS = value;
				}
			}
		}

		public void WaitForTrigger()
		{
			if (idleCheck is null)
			{
				timer.WaitForTrigger();
				return;
			}

			lock (runLock)
			{
				waiters++;
				if (!running)
				{
					timer.Start();
					running = true;
				}
			}

			try
			{
				timer.WaitForTrigger();
			}
			finally
			{
				// Runs even if the wait throws, so waiters cannot stay raised and block idle
				// stopping forever.
				lock (runLock)
				{
					waiters--;
					lastWaitTimestamp = Stopwatch.GetTimestamp();
				}
			}
		}

		/// <summary>
		/// Stops the underlying high-resolution timer if it has been idle, with no
		/// waiter blocked on it and none having waited, for longer than IdleStopMS.
		/// </summary>
		internal void StopIfIdle()
		{
			lock (runLock)
			{
				if (idleCheck is null || !running || waiters > 0) return;
				// Example: a wait that ended 1500 ms ago returns here; one second later, at 2500
				// ms, the timer is stopped.
				if (Stopwatch.GetElapsedTime(lastWaitTimestamp).TotalMilliseconds < IdleStopMS) return;
				timer.Stop();
				running = false;
			}
		}
	}
}
