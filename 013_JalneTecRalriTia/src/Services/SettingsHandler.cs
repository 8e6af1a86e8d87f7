using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Collects what a settings save changed, so the save can reapply only those parts: the
    /// settings' change callbacks set the flags, and the network settings read for the page are
    /// the ones proposed when the network changed.
    /// </summary>
    public class SettingsHandler
    {
        public SettingsHandler(NetworkInterfaceSettings networkSettings)
        {
            NetworkSettings = networkSettings;
        }

        public NetworkInterfaceSettings NetworkSettings { get; }

        public bool NetworkChanged { get; set; }
        public bool LinkedUnitsChanged { get; set; }
        public bool OutputsChanged { get; set; }
        public bool RoutingChanged { get; set; }
        public bool MqttChanged { get; set; }
        public bool AudioChanged { get; set; }
    }
}
