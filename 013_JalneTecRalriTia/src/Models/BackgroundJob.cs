namespace JalneTec.RalriTia.Models
{
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// One running job, with its cancellation source, task and progress state.
    /// </summary>
    public class BackgroundJob
    {
        /// <summary>
        /// A copy of canceltoken needed to cancel the background thread
        /// </summary>
        public CancellationTokenSource Cancel { get; private set; } = new CancellationTokenSource();
        
        public string JobId { get; set; }
        
        public JobTypes Type { get; set; }
       
        public BackgroundJobStatuses Status { get; set; }

        public int PercentComplete { get; set; }

        public Task Task { get; set; }
        
        /// <summary>
        /// Connection to which this job's progress notifications are sent.
        /// </summary>
        public string SignalConnectionId { get; set; }
        
        /// <summary>
        /// Text response if there is one for the job
        /// </summary>
        public string? Result { get; set; }

        /// <summary>
        /// The time stamp for the last progress notification of this job
        /// </summary>
        public Stopwatch? LastNotify { get; set; }
    }
}
