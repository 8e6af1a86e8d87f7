using System.Net.Sockets;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Tracks outputs that failed to start because their destination port is already bound by
/// another process on this host. Conflicts are keyed by protocol, one issue per protocol.
/// </summary>
public class OutputPortConflicts
{
    /// <summary>Result code prefix for port-in-use conflicts; the full code is
    /// <c>OUTPUT_PORT_IN_USE_&lt;PROTOCOL&gt;</c>.</summary>
    public const string IssueCodePrefix = "OUTPUT_PORT_IN_USE_";

    private readonly object lockObject = new();
    /// <summary>
    /// Keys are the protocol names as given, compared case-insensitively, so "sACN" and "SACN"
    /// share one entry.
    /// </summary>
    private readonly Dictionary<string, ConfigIssue> conflicts = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Active conflicts, one per protocol.</summary>
    public IReadOnlyList<ConfigIssue> Issues
    {
        get
        {
            // Returns a copy so callers can enumerate it while other threads add or remove
            // conflicts.
            lock (lockObject) return [.. conflicts.Values];
        }
    }

    /// <summary>Result code for a protocol, e.g. <c>OUTPUT_PORT_IN_USE_DATA4DMX</c> for
    /// "Data-4-DMX"; non-alphanumeric characters are removed.</summary>
    public static string IssueCode(string protocol)
    {
        // "Art-Net" becomes "ARTNET". Protocols differing only in punctuation map to the same
        // code, although they are kept under separate keys.
        var normalised = new string(protocol.Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
        return IssueCodePrefix + normalised;
    }

    /// <summary>
    /// True when the exception chain contains a socket error reporting access denied or
    /// address already in use.
    /// </summary>
    public static bool IsPortInUse(Exception ex)
    {
        for (var e = ex; e != null; e = e.InnerException)
            if (e is SocketException { SocketErrorCode: SocketError.AccessDenied or SocketError.AddressAlreadyInUse })
                return true;
        return false;
    }

    /// <summary>Builds the issue for a protocol and port.</summary>
    public static ConfigIssue BuildIssue(string protocol, int port) => new(
        IssueCode(protocol),
        $"{protocol} port in use",
        $"{protocol} output is not available because UDP port {port} is used by another " +
        $"application on this computer, often other lighting software. Close that application, " +
        $"then restart DMX Core 100.",
        IssueSeverities.Error);

    /// <summary>Registers a port-in-use conflict, replacing any earlier detail for the protocol.
    /// Returns true when the issue is new or its detail changed.</summary>
    public bool Add(string protocol, int port)
    {
        var issue = BuildIssue(protocol, port);
        lock (lockObject)
        {
            // Only the description is compared; the port appears only there, so a new port counts
            // as a change while re-adding the same port does not.
            var changed = !conflicts.TryGetValue(protocol, out var existing)
                          || existing.ErrorDescription != issue.ErrorDescription;
            conflicts[protocol] = issue;
            return changed;
        }
    }

    /// <summary>Clears the protocol's conflict and returns its issue code, or null when there
    /// was none.</summary>
    public string? Remove(string protocol)
    {
        lock (lockObject)
            return conflicts.Remove(protocol) ? IssueCode(protocol) : null;
    }

    /// <summary>Clears every conflict and returns their issue codes.</summary>
    public IReadOnlyList<string> Clear()
    {
        lock (lockObject)
        {
            // Codes are computed before clearing so the caller can retract every reported issue.
            var codes = conflicts.Keys.Select(IssueCode).ToList();
            conflicts.Clear();
            return codes;
        }
    }
}
