/*
 * Reads the standard-error capture file named by an environment variable, logs what it holds, and
 * deletes it. Parse normalizes line endings. When the crash report marker appears, Parse cuts the
 * report out, extracts a signal name and a managed exception type with two regexes, and keeps up
 * to 60000 characters; otherwise it keeps the last 4000. Report logs a crash at Error and any
 * other output at Debug.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Logging;

/// <summary>
/// Logs what the previous run wrote to standard error, reporting .NET crash
/// reports as errors, and deletes the capture file.
/// </summary>
public static partial class PreviousRunStderr
{
    public const string FileEnvironmentVariable = "JALNETEC_PREVIOUS_STDERR_FILE";
    public const string CrashReportMarker = ".NET Crash Report";
    public const int MaxCrashChars = 60000;
    public const int MaxOtherChars = 4000;

    public static void Report(ILogger log) =>
        Report(log, Environment.GetEnvironmentVariable(FileEnvironmentVariable));

    public static void Report(ILogger log, string? fileName)
    {
        if (string.IsNullOrEmpty(fileName))
            return;

        try
        {
            if (!File.Exists(fileName))
                return;

            var content = Parse(File.ReadAllText(fileName));
            if (content is not null)
            {
                if (content.IsCrash)
                    log.LogError(
                        "Previous run crashed: {CrashSignal}, {CrashException}\n{CrashReport}",
                        content.Signal ?? "unknown signal",
                        content.ExceptionType ?? "no managed exception",
                        content.Text);
                else
                    log.LogDebug("Previous run wrote to stderr:\n{StderrOutput}", content.Text);
            }

            // The file is deleted even when it held only whitespace. If reading, logging or
            // deleting throws, the exception is logged at Debug and the file may remain.
            File.Delete(fileName);
        }
        catch (Exception exception)
        {
            log.LogDebug(exception, "Could not read the previous run's stderr file {FileName}", fileName);
        }
    }

    public static Content? Parse(string? stderr)
    {
        if (string.IsNullOrWhiteSpace(stderr))
            return null;

        var text = stderr.Replace("\r\n", "\n").Trim();
        var markerIndex = text.LastIndexOf(CrashReportMarker, StringComparison.Ordinal);
        if (markerIndex < 0)
            return new Content(false, null, null, Tail(text, MaxOtherChars));

        var blockStart = text.LastIndexOf('\n', markerIndex);
        // The block starts one line above the marker line. For "abc\nxyz\n.NET Crash Report", the
        // newline before the marker is at 7 and the one before that is at 3, so blockStart is 4,
        // the start of "xyz". With no earlier newline, blockStart is 0.
        blockStart = blockStart < 0 ? 0 : text.LastIndexOf('\n', Math.Max(0, blockStart - 1)) + 1;
        var contentStart = blockStart;
        foreach (var marker in new[] { "Unhandled exception.", "Process terminated.", "Stack overflow." })
        {
            // This moves contentStart back to the earliest of these markers found at or before
            // blockStart, so the logged text also includes the exception output printed ahead of
            // the report. The signal and exception type are still read only from the block.
            var index = text.LastIndexOf(marker, blockStart, StringComparison.Ordinal);
            if (index >= 0 && index < contentStart)
                contentStart = index;
        }

        var block = text[blockStart..];
        var signal = SignalLine().Match(block);
        var exception = ManagedExceptionLine().Match(block);
        return new Content(
            true,
            signal.Success ? signal.Groups[1].Value : null,
            exception.Success ? exception.Groups[1].Value : null,
            Tail(text[contentStart..], MaxCrashChars));
    }

    private static string Tail(string text, int maxChars) =>
        text.Length <= maxChars
            ? text
            : "[...]\n" + text[^maxChars..];

    [GeneratedRegex(@"^signal \d+ \((\w+)\)", RegexOptions.Multiline)]
    private static partial Regex SignalLine();

    [GeneratedRegex(@"^\s*managed exception: (\S+)", RegexOptions.Multiline)]
    private static partial Regex ManagedExceptionLine();

    public sealed record Content(
        bool IsCrash,
        string? Signal,
        string? ExceptionType,
        string Text);
}
