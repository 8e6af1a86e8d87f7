using System.Net;

namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Splits a Main Unit address ("host" or "host:port") into its host and port. The port
/// is optional; a port appended without brackets to an address with more than one colon
/// cannot be told apart from an IPv6 address, so it counts as host-only.
/// </summary>
public readonly record struct LinkedUnitAddress(string Host, int Port)
{
    /// <summary>
    /// Parses "host", "host:port", "[v6]" or "[v6]:port". Throws ArgumentException when
    /// the address is empty; an out-of-range port falls back to the whole text as a host.
    /// </summary>
    public static LinkedUnitAddress Parse(string address, int defaultPort)
    {
        if (string.IsNullOrWhiteSpace(address))
            throw new ArgumentException("The Main Unit address is empty.", nameof(address));

        // Trimmed first so surrounding whitespace never ends up in the host or the port text.
        var text = address.Trim();

        // Bracketed IPv6 literal, with or without a port.
        if (text.StartsWith('['))
        {
            var close = text.IndexOf(']');
            // Index 0 is the opening bracket, so any found ']' is at 1 or later; with none, the
            // text is kept whole below.
            if (close > 0)
            {
                var host = text.Substring(1, close - 1);
                var rest = text.Substring(close + 1);
                if (rest.Length == 0)
                    return new LinkedUnitAddress(host, defaultPort);
                // Example: "[fe80::1]:8080" gives host "fe80::1" and port 8080. Anything else
                // after the bracket, or a bad port, keeps the whole text with the default port.
                if (rest[0] == ':' && TryParsePort(rest.Substring(1), out var port))
                    return new LinkedUnitAddress(host, port);
            }
            // Not a valid bracketed form; keep the text whole and let the socket reject it.
            return new LinkedUnitAddress(text, defaultPort);
        }

        // An unbracketed IPv6 literal uses several colons; never read its tail as a port.
        if (text.IndexOf(':') != text.LastIndexOf(':'))
            return new LinkedUnitAddress(text, defaultPort);

        var split = text.LastIndexOf(':');
        // split > 0 keeps a leading colon from yielding an empty host. Example: "host:9000" gives
        // ("host", 9000); "host:0" keeps "host:0" whole.
        if (split > 0 && TryParsePort(text.Substring(split + 1), out var hostPort))
            return new LinkedUnitAddress(text.Substring(0, split), hostPort);

        return new LinkedUnitAddress(text, defaultPort);
    }

    /// <summary>True when Host is an IP literal rather than a hostname that still needs resolving.</summary>
    public bool IsIPAddress => IPAddress.TryParse(Host, out _);

    /// <summary>
    /// Hosts containing a colon are bracketed so the text parses back through Parse to the same
    /// host and port.
    /// </summary>
    public override string ToString() => Host.Contains(':') ? $"[{Host}]:{Port}" : $"{Host}:{Port}";

    /// <summary>
    /// Only 1..65535 is accepted. int.TryParse's default style also lets a leading sign and
    /// surrounding whitespace through.
    /// </summary>
    private static bool TryParsePort(string text, out int port)
        => int.TryParse(text, out port) && port is >= 1 and <= 65535;
}
