using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The logger a plugin writes to: the plugin's own logger with a minimum level the operator can
/// change at run time, so a chatty plugin can be quietened without touching the host's levels.
/// </summary>
public sealed class PluginLogFilter : ILogger
{
    private readonly ILogger inner;

    public PluginLogFilter(ILogger inner, LogLevel minimumLevel)
    {
        this.inner = inner;
        MinimumLevel = minimumLevel;
    }

    public LogLevel MinimumLevel { get; set; }

    public IDisposable? BeginScope<TState>(TState state) where TState : notnull => inner.BeginScope(state);

    public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None && logLevel >= MinimumLevel && inner.IsEnabled(logLevel);

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
    {
        if (IsEnabled(logLevel))
            inner.Log(logLevel, eventId, state, exception, formatter);
    }
}
