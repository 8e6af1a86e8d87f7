using JalneTec.WelvaLio.Contract;
using System;
using System.Diagnostics;
using System.Threading;

namespace JalneTec.WelvaLio
{
	/// <summary>
	/// Provides timer waiters which wait on a given high accuracy timer.
	/// Also gives access to an accurate clock in milliseconds.
	/// </summary>
	public class MasterClock : IMasterClock
	{
		/// <summary>
		/// The clock starts at construction; all timestamps are relative to it.
		/// </summary>
		private readonly Stopwatch stopwatch = Stopwatch.StartNew();

		public MasterClock()
		{
		}

		/// <summary>
		/// Stop the clock.
		/// </summary>
		public void Stop()
		{
			// After Stop, GetClockMS keeps returning the same value.
			stopwatch.Stop();
		}

		/// <summary>
		/// Gets clock in MS. 
		/// </summary>
		/// <returns>Clock, rounded down to a multiple of the given period.</returns>
		public Milliseconds GetClockMS( Milliseconds periodMS )
		{
			Milliseconds msTimestamp = Milliseconds.FromMS( stopwatch.Elapsed.TotalMilliseconds );
			// Example: 1,234.7 ms elapsed with a 25 ms period gives 1,225 ms.
			return (msTimestamp / periodMS).Floor() * periodMS;
		}

		/// <summary>
		/// Gets a timer waiter which can be used to wait for a timer to trigger once.
		/// </summary>
		/// <param name="name">Name useful for debugging.</param>
		/// <param name="timer">Timer to wait on. Owned by the caller, do not dispose.</param>
		public ITimerWaiter GetTimerWaiter( string name, ManualResetEvent startTriggerEvent, IHighAccuracyTimer timer, Func<bool> forceTrigger = null )
		{
			// The waiter does not own the timer and never disposes it.
			return new TimerWaiter( this, timer, forceTrigger );
		}

		/// <summary>
		/// Gets an event waiter which can be used to wait for an event from a task/thread.
		/// </summary>
		public IThreadSynchronizer GetEventWaiter( string name )
		{
			return new BaseThreadSynchronizer();
		}

		public class BaseThreadSynchronizer : IThreadSynchronizer
		{
			public void Dispose()
			{
			}

			public bool WaitOne( WaitHandle waitHandle, int timeout )
			{
				// Returns false when the timeout passes without a signal.
				return waitHandle.WaitOne( timeout );
			}

			public void WaitUntilAnyEvent( params WaitHandle[] waitHandles )
			{
				WaitHandle.WaitAny( waitHandles );
			}
		}

		public class TimerWaiter : BaseThreadSynchronizer, ITimerWaiter
		{
			private readonly MasterClock parent;
			private readonly IHighAccuracyTimer timer;
			private readonly Func<bool> forceTrigger;

			public TimerWaiter( MasterClock parent, IHighAccuracyTimer timer, Func<bool> forceTrigger )
			{
				this.parent = parent;
				this.timer = timer;
				this.forceTrigger = forceTrigger;
			}

			public void FreezeTimer()
			{
			}

			public void SetStarted()
			{
			}

			public void UnfreezeTimer()
			{
			}

			public void WaitUntilTimestamp( Milliseconds nextTimestamp )
			{
				// Waits tick by tick until the 1 ms clock reaches the target. forceTrigger is
				// checked before each wait and ends the loop early when true.
				while (parent.GetClockMS( Milliseconds.One ) < nextTimestamp)
				{
					if (forceTrigger?.Invoke() == true) break;
					timer.WaitForTrigger();
				}
			}
			public void WaitForNextTick( Milliseconds nextTimestamp )
			{
				// Returns at once, without waiting, when forceTrigger reports true.
				if (forceTrigger?.Invoke() == true) return;
				timer.WaitForTrigger();
			}
		}

	}
}
