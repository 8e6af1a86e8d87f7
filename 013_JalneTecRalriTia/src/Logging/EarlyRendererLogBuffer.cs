/*
 * Holds renderer-related startup log messages in memory and replays them into a real logger later.
 * The provider gives a capturing logger only to categories that ShouldCapture accepts, and a null
 * logger to all others. Capturing loggers append formatted entries to one shared static list under
 * a lock, up to a cap. Flush empties the list under the same lock and writes each entry out,
 * lowering known benign warnings to Debug. Nothing stops capture after a Flush.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace JalneTec.RalriTia.Logging;

/// <summary>
/// Buffers renderer startup log messages until the persistent log
/// provider is available.
/// </summary>
/// <remarks>
/// Only renderer-related categories are captured; the buffer holds at most
/// <see cref="MaxEntries"/> entries and counts the ones it drops.
/// </remarks>
public static class EarlyRendererLogBuffer
{
    private const int MaxEntries = 200;
    private const string GraphicsNegotiationCategory = "Uno.UI.Composition.Drawing.GraphicsRegistry";
    /// <summary>
    /// Messages are formatted when they are logged, so Flush never needs the original state
    /// objects.
    /// </summary>
    private static readonly List<(LogLevel Level, string Category, string Message, Exception? Exception)> entries = new();
    private static readonly object lockObject = new();
    private static int dropped;

    public static ILoggerProvider Provider { get; } = new BufferProvider();

    private sealed class BufferProvider : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName) =>
            ShouldCapture(categoryName)
                ? new BufferLogger(categoryName)
                : NullLogger.Instance;

        public void Dispose()
        {
        }
    }

    private sealed class BufferLogger : ILogger
    {
        private readonly string category;

        public BufferLogger(string category) => this.category = category;

        public IDisposable? BeginScope<TState>(TState state) => null;

        /// <summary>
        /// Every level is enabled, so Trace and Debug messages from captured categories are
        /// buffered as well.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(
            LogLevel logLevel,
            EventId eventId,
            TState state,
            Exception? exception,
            Func<TState, Exception?, string> formatter)
        {
            lock (lockObject)
            {
                // Once 200 entries are held, new messages are only counted in dropped, so the
                // earliest startup messages are the ones kept.
                if (entries.Count >= MaxEntries)
                {
                    dropped++;
                    return;
                }

                entries.Add((logLevel, category, formatter(state, exception), exception));
            }
        }
    }

    /// <summary>
    /// Forwards captured renderer logs into the given logger, then drops the
    /// buffer.
    /// </summary>
    public static void Flush(ILogger log)
    {
        List<(LogLevel Level, string Category, string Message, Exception? Exception)> snapshot;
        int dropCount;
        lock (lockObject)
        {
            // The copy, the clear and the counter reset happen while the lock is held. The writes
            // below run after the lock is released, so the target logger is never called while
            // lockObject is held.
            snapshot = entries.ToList();
            dropCount = dropped;
            entries.Clear();
            // Setting Capacity to 0 releases the list's backing array instead of keeping room for
            // 200 tuples.
            entries.Capacity = 0;
            dropped = 0;
        }

        foreach (var e in snapshot)
        {
            // Known benign warnings are lowered to Debug.
            var level = IsBenign(e.Level, e.Message) ? LogLevel.Debug : e.Level;
            log.Log(level, e.Exception, "Renderer init [{RendererCategory}]: {RendererMessage}", e.Category, e.Message);
        }

        if (dropCount > 0)
            log.LogWarning("Renderer init logging dropped {DroppedCount} entries over the {MaxEntries} entry buffer", dropCount, MaxEntries);
    }

    private static readonly string[] benignMessages = new[]
    {
        "Timed out waiting for the next present during synchronous render",
        "received an unexpected ClientMessage event on foreign window",
    };

    private static readonly string[] rendererHostClasses = new[]
    {
        ".X11XamlRootHost",
        ".Win32WindowWrapper",
        ".MacSkiaHost",
        ".MacOSWindowHost",
    };

    /// <summary>
    /// Only Warning and higher levels can be lowered. A message matches when it contains one of
    /// benignMessages as an exact, case-sensitive substring.
    /// </summary>
    private static bool IsBenign(LogLevel level, string message)
    {
        if (level < LogLevel.Warning)
            return false;

        foreach (var b in benignMessages)
            if (message.Contains(b, StringComparison.Ordinal))
                return true;

        return false;
    }

    private static bool ShouldCapture(string category)
    {
        // Captures the graphics negotiation category and the renderer-related
        // runtime host categories.
        if (category == GraphicsNegotiationCategory)
            return true;

        // All checks are ordinal and case-sensitive. For example,
        // "Uno.UI.Runtime.Skia.X11.X11XamlRootHost" passes here through "Runtime.Skia", contains
        // none of the renderer words below, and is kept by its ".X11XamlRootHost" suffix.
        if (!category.Contains("Runtime.Skia", StringComparison.Ordinal) &&
            !category.StartsWith("Uno.UI.Runtime.", StringComparison.Ordinal))
            return false;

        if (category.Contains("Vulkan", StringComparison.Ordinal) ||
            category.Contains("Render", StringComparison.Ordinal) ||
            category.Contains("OpenGL", StringComparison.Ordinal) ||
            category.Contains("Metal", StringComparison.Ordinal))
            return true;

        foreach (var hostClass in rendererHostClasses)
            if (category.EndsWith(hostClass, StringComparison.Ordinal))
                return true;

        return false;
    }
}
