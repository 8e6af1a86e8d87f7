/*
 * Holds the web server's HTTP and HTTPS ports, which stay null until SetPorts stores them.
 */
namespace JalneTec.RalriTia.Services
{
    public class WebServerInfo : IWebServerInfo
    {
        private int? httpPort;
        private int? httpsPort;

        public int? HttpPort => httpPort;
        public int? HttpsPort => httpsPort;

        /// <summary>
        /// Unset ports read as 0 here, so null ports count as default only in the Collapsed
        /// deployment.
        /// </summary>
        public bool UsingDefaultPorts => Common.PlatformEnvironment.Current.Deployment == Common.DeploymentEnvironment.Collapsed ||
            (httpPort.GetValueOrDefault() == 8000 && httpsPort.GetValueOrDefault() == 8001);

        public void SetPorts(int? httpPort,
            int? httpsPort)
        {
            this.httpPort = httpPort;
            this.httpsPort = httpsPort;
        }
    }
}
