using Serilog.Core;
using Serilog.Events;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Adds the managed thread id to every log event, so interleaved work can be told apart when
/// reading a debug log.
/// </summary>
public class DebugLogEnricher : ILogEventEnricher
{
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("ThreadId", Environment.CurrentManagedThreadId));
    }
}
