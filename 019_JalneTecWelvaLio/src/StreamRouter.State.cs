using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio;

/// <summary>
/// The router's start: its players, one per live source, and the worker that services them.
/// </summary>
public partial class StreamRouter
{
	/// <summary>Players of the sources being routed; locked when read or changed.</summary>
	private readonly List<RouterPlayer> players = new();

	public StreamRouter(ILoggerFactory loggerFactory, StreamScheduler scheduler)
	{
		this.loggerFactory = loggerFactory;
		this.log = loggerFactory.CreateLogger<StreamRouter>();
		this.scheduler = scheduler;
		this.sources = new ConcurrentDictionary<SourceKey, Source>();
		this.wakeEvent = new ManualResetEvent(false);
		this.cts = new CancellationTokenSource();
		this.masterDimmer = 1.0;
		this.workerTask = Task.Factory.StartNew(Worker, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
	}

	internal sealed partial class Source
	{
		/// <summary>The player routing this source, while it has one.</summary>
		public RouterPlayer? Player { get; set; }
	}
}
