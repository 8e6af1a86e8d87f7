using System.Net;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Device discovery for outputs that can find and poll nodes on the network.
    /// </summary>
    public interface IHasScanDevices
    {
        /// <summary>
        /// Scans for all devices
        /// </summary>
        /// <returns>A device discovery result.</returns>
        IObservable<DiscoverDevice> ScanDevices(CancellationToken cancellationToken = default);

        /// <summary>
        /// Polls a specific device by IP address and sets its disposition to Reachable if it responds
        /// </summary>
        /// <param name="deviceIP">IP address of the device to poll</param>
        /// <param name="timeout">Maximum time to wait for a response</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>True if the device responded and its disposition was set to Reachable; otherwise, false</returns>
        Task<bool> PollDeviceAsync(IPAddress deviceIP, TimeSpan timeout, CancellationToken cancellationToken = default);
    }
}
