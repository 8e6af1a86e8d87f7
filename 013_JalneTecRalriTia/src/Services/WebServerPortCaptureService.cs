/*
 * Records which HTTP and HTTPS ports the web server actually listens on. StartAsync only registers
 * CaptureServerPorts on ApplicationStarted, because the bound addresses come from the server's
 * address feature once it is listening. The callback parses each address, keeps one port per
 * scheme, stores both in the shared IWebServerInfo, and logs them.
 */
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.Services;

public class WebServerPortCaptureService : IHostedService
{
    private readonly IServer server;
    private readonly IWebServerInfo webServerInfo;
    private readonly ILogger<WebServerPortCaptureService> log;
    private readonly IHostApplicationLifetime applicationLifetime;

    public WebServerPortCaptureService(
        IServer server,
        IWebServerInfo webServerInfo,
        ILogger<WebServerPortCaptureService> logger,
        IHostApplicationLifetime applicationLifetime)
    {
        this.server = server;
        this.webServerInfo = webServerInfo;
        log = logger;
        this.applicationLifetime = applicationLifetime;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // Registering returns at once, so host startup is not held up. The callback runs after the
        // application has started.
        applicationLifetime.ApplicationStarted.Register(CaptureServerPorts);
        return Task.CompletedTask;
    }

    private void CaptureServerPorts()
    {
        var serverAddresses = server.Features.Get<IServerAddressesFeature>();
        // Without the feature, no ports are stored and SetPorts is never called.
        if (serverAddresses == null)
        {
            log.LogWarning("Unable to retrieve server addresses feature");
            return;
        }

        int? httpPort = null;
        int? httpsPort = null;

        // When several addresses share a scheme, the last one's port wins. Addresses with any
        // other scheme are skipped.
        foreach (var address in serverAddresses.Addresses)
        {
            try
            {
                // An address that Uri cannot parse is logged and skipped, and the remaining
                // addresses are still read.
                var uri = new Uri(address);
                
                if (uri.Scheme == "http")
                {
                    httpPort = uri.Port;
                    log.LogInformation("HTTP server bound to port {Port}", httpPort);
                }
                else if (uri.Scheme == "https")
                {
                    httpsPort = uri.Port;
                    log.LogInformation("HTTPS server bound to port {Port}", httpsPort);
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to parse server address: {Address}", address);
            }
        }

        // Store the captured ports in the singleton service
        webServerInfo.SetPorts(httpPort, httpsPort);

        // Log warning if not using defaults
        if (!webServerInfo.UsingDefaultPorts && httpPort.HasValue)
        {
            // Warns only when an HTTP port was found and the info reports non-default ports. A
            // missing HTTPS port is shown as N/A.
            log.LogWarning(
                "Web server is using non-default port(s) - HTTP: {HttpPort}, HTTPS: {HttpsPort}",
                httpPort,
                httpsPort?.ToString() ?? "N/A");
        }
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
