using System;
using System.Net;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Checks an ArtNet device's presence by unicasting an ArtPoll and waiting for
    /// an ArtPollReply. Unlike ping, this verifies the device is actually running
    /// an ArtNet-capable application, so a stopped server is detected even when
    /// the IP address still responds to ICMP.
    /// </summary>
    public class ArtNetPollDeviceChecker : IDeviceChecker
    {
        // Some devices can take a few seconds to reply, so give them enough headroom.
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(3);

        private readonly ILogger<ArtNetPollDeviceChecker> log;
        private readonly IOutputManager outputManager;

        public ArtNetPollDeviceChecker(ILogger<ArtNetPollDeviceChecker> log, IOutputManager outputManager)
        {
            this.log = log;
            this.outputManager = outputManager;
        }

        public MonitoredDeviceCheckMethods Method => MonitoredDeviceCheckMethods.ArtNetPoll;

        public async Task<DeviceCheckResult> CheckAsync(MonitoredDeviceInfo device, System.Threading.CancellationToken cancellationToken = default)
        {
            // A device without an address fails with a reason rather than throwing, so the caller
            // can show why it is down.
            if (string.IsNullOrEmpty(device.IPAddress))
                return new DeviceCheckResult(false, "No IP address configured");

            if (!IPAddress.TryParse(device.IPAddress, out var address))
                return new DeviceCheckResult(false, $"Invalid IP address: {device.IPAddress}");

            try
            {
                // The timeout is passed down, so a silent device gives false instead of an
                // exception.
                bool replied = await outputManager.PollDeviceAsync(address, PollTimeout, cancellationToken);
                return replied
                    ? new DeviceCheckResult(true, null)
                    : new DeviceCheckResult(false, "No ArtPollReply received");
            }
            catch (OperationCanceledException)
            {
                return new DeviceCheckResult(false, "Check canceled");
            }
            catch (Exception ex)
            {
                // Any other failure is logged and reported as absent, with its message carried in
                // the result for display.
                log.LogWarning(ex, "Error during ArtNet poll check for {DeviceKey}", device.DeviceKey);
                return new DeviceCheckResult(false, $"ArtNet poll error: {ex.Message}");
            }
        }
    }
}
