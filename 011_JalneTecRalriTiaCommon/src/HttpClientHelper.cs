using System.Net;
using System.Net.Http;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// HTTP clients with the program's common handler settings: pooled connections are renewed every
/// few minutes so DNS changes are seen, and a connection attempt gives up after 10 seconds.
/// </summary>
public static class HttpClientHelper
{
    public static SocketsHttpHandler CreateHandler() => new()
    {
        PooledConnectionLifetime = TimeSpan.FromMinutes(5),
        ConnectTimeout = TimeSpan.FromSeconds(10),
        AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
    };

    /// <summary>A client on a new handler; the default timeout is HttpClient's own 100 seconds.</summary>
    public static HttpClient CreateClient(TimeSpan? timeout = null)
    {
        var client = new HttpClient(CreateHandler(), disposeHandler: true);
        if (timeout is { } value)
            client.Timeout = value;
        return client;
    }
}
