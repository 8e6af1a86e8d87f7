/*
 * Reduces a broker string to a host and an optional port. It strips, in order, a scheme,
 * everything from the first slash, question mark or hash, and user info up to the last at sign,
 * then splits a bracketed IPv6 literal or a single colon.
 */
using System;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// "tcp://host:port" のように書かれたブローカー指定をホストとポートに分解する。
/// </summary>
public readonly record struct MqttServerAddress(string Host, int? Port)
{
    public static MqttServerAddress Parse(string input)
    {
        // Null is treated as an empty string.
        var value = (input ?? string.Empty).Trim();

        // "tcp://host:port" や "mqtt://host:port" のようなスキームを取り除く
        var schemeIndex = value.IndexOf("://", StringComparison.Ordinal);
        if (schemeIndex >= 0)
        {
            value = value[(schemeIndex + 3)..];
        }

        // パス以降を取り除く
        var pathIndex = value.IndexOfAny(['/', '?', '#']);
        if (pathIndex >= 0)
        {
            value = value[..pathIndex];
        }

        // "user:password@host" の付加情報を取り除く
        var credentialsIndex = value.LastIndexOf('@');
        if (credentialsIndex >= 0)
        {
            value = value[(credentialsIndex + 1)..];
        }

        // "[::1]:1883" のようなIPv6リテラルを扱う
        if (value.StartsWith('['))
        {
            var closeIndex = value.IndexOf(']');
            if (closeIndex > 0)
            {
                var literalHost = value[1..closeIndex];
                var remainder = value[(closeIndex + 1)..];
                // For "[::1]:1883" the host is "::1" and the port is 1883; without a colon after
                // the bracket, the port is null.
                return new MqttServerAddress(literalHost, remainder.StartsWith(':') ? ParsePort(remainder[1..]) : null);
            }
        }

        // コロンが1つだけならホストとポートの区切りとみなす。
        // 複数ある場合はポートを持たないIPv6アドレスそのものと判断する。
        var firstColon = value.IndexOf(':');
        // Example: "fe80::1" has two colons, so it is returned whole with no port.
        if (firstColon >= 0 && firstColon == value.LastIndexOf(':'))
        {
            return new MqttServerAddress(value[..firstColon], ParsePort(value[(firstColon + 1)..]));
        }

        return new MqttServerAddress(value, null);
    }

    private static int? ParsePort(string value) =>
        int.TryParse(value, out var port) && port is > 0 and <= 65535 ? port : null;
}
