using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio;

public sealed class SingleThreadSynchronizationContext : SynchronizationContext, IDisposable {

	public SingleThreadSynchronizationContext(string threadName) {
		thread = new Thread(WorkLoop) {
			Name = threadName,
			IsBackground = true,
			// Give this thread priority over other threads
			Priority = ThreadPriority.AboveNormal
		};
		thread.Start();
	}

	/// <summary>
	/// Unbounded queue; Post never blocks, and after CompleteAdding it throws
	/// InvalidOperationException, which Post catches.
	/// </summary>
	readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue
		= new BlockingCollection<(SendOrPostCallback, object)>();
	readonly Thread thread;
	int disposed;

	public override void Post(SendOrPostCallback d, object state) {
		try {
			queue.Add((d, state));
		} catch (InvalidOperationException) {
			// The context is already disposed. Run the delegate on the thread pool instead
			// of crashing the calling thread; invoking it inline could confuse an async caller.
			ThreadPool.QueueUserWorkItem(_ => d(state));
		}
	}
	// We don't support running on the same thread as we'd have to bring back threadids and do all kinds of stuff..
	// Async functions are supported through Run instead.
	public override void Send(SendOrPostCallback d, object state) { throw new NotSupportedException("Synchronous Send is not supported"); }

	public Task Run(Func<Task> asyncFunc) {
		// Continuations run asynchronously so awaiting callers are not resumed inline on this
		// dedicated thread.
		var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

		// The lambda is async void; exceptions are caught inside and routed to tcs, since WorkLoop
		// only sees the first synchronous part.
		Post(async _ => {
			try {
				await asyncFunc();
				tcs.TrySetResult(null);
			} catch (OperationCanceledException) {
				// Keeps cancellation distinguishable from failure for the caller awaiting the
				// returned task.
				tcs.TrySetCanceled();
			} catch (Exception ex) {
				tcs.TrySetException(ex);
			}
		}, null);

		return tcs.Task;
	}

	void WorkLoop() {
		// Install this context for the dedicated thread so that any async continuation
		// (e.g. code after `await Task.Yield()`) is posted back to this queue. This keeps
		// the work on this single thread, so its priority applies to the actual work.
		SetSynchronizationContext(this);

		// Ends once CompleteAdding is called and the queue drains, so work posted before Dispose
		// still runs.
		foreach (var item in queue.GetConsumingEnumerable()) {
			var (callback, state) = item;
			try {
				callback(state);
			} catch {
				// Don't abort the thread
			}
		}
	}

	public void Dispose() {
		if (Interlocked.CompareExchange(ref disposed, 1, 0) == 1)
			return; // First call wins
		// Work already queued still runs after this; later Posts go to the thread pool.
		queue.CompleteAdding();
		// Never join ourselves, e.g. when Dispose runs from a delegate on this context's own thread.
		if (Thread.CurrentThread == thread || !thread.Join(5000))
			return; // Own thread still enumerating, or thread blocked elsewhere, so never call queue.Dispose()
		// Only reached when the work loop has finished.
		queue.Dispose();
	}
}
