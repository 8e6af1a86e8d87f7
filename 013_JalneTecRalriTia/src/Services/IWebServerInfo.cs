namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// The ports the web server listens on, known once it has started.
    /// </summary>
    public interface IWebServerInfo
    {
        int? HttpPort { get; }
        int? HttpsPort { get; }
        bool UsingDefaultPorts { get; }

        void SetPorts(int? httpPort, int? httpsPort);
    }
}
