/*
 * Mutable holder for an untyped request and result, an optional logger and source filename, and
 * sync-frame state.
 */
using Microsoft.Extensions.Logging;
namespace JalneTec.WelvaLio.Contract;
public class ProcessorContext
{
        public object? RequestObject { get; set; }
        public object? ResultObject { get; set; }
        public ILogger? Log { get; set; }
        public string? SourceFilename { get; set; }
        public bool HasSyncFrames { get; set; }
        public Milliseconds FirstSyncTimestampMS { get; set; }
}
