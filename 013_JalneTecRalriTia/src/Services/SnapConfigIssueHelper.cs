using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// In a snap, USB DMX interfaces, USB MIDI surfaces and Stream Decks are reachable only through
    /// snap interfaces the user connects by hand. After the outputs or control surfaces change, this
    /// raises an issue for each interface that the configuration needs and that is not connected,
    /// and clears it once it is connected or no longer needed. Outside a snap it does nothing.
    /// </summary>
    public static class SnapConfigIssueHelper
    {
        private static readonly (string Interface, string Need)[] Interfaces =
        [
            ("raw-usb", "USB DMX interfaces and Stream Decks"),
            ("serial-port", "USB DMX interfaces"),
            ("alsa", "USB MIDI control surfaces"),
        ];

        public static async Task RefreshAsync(IStorageManager storageManager, IConfigManager configManager, ILogger log)
        {
            if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.Snap)
                return;

            try
            {
                var outputs = await storageManager.ListOutputs();
                var surfaces = await storageManager.ListControlSurfaces();
                bool serial = outputs.Any(x => x.Enabled && x.OutputType == StreamPortTypes.DmxSerial);
                bool streamDeck = surfaces.Any(x => x.Transport == ControlSurfaceTransport.StreamDeck);
                bool midi = surfaces.Any(x => x.Transport == ControlSurfaceTransport.Midi);

                foreach (var (name, need) in Interfaces)
                {
                    bool needed = name switch
                    {
                        "raw-usb" => serial || streamDeck,
                        "serial-port" => serial,
                        _ => midi,
                    };
                    string code = "SNAP:" + name.ToUpperInvariant();
                    if (needed && !await LinuxIoHelper.CheckSnapInterfaceConnected(name, log))
                    {
                        configManager.AddConfigIssue(new ConfigIssue(code, $"Snap {name} connected",
                            $"Snap doesn't have {name} connected, which {need} need. Connect it with 'sudo snap connect ralritia:{name}'.",
                            IssueSeverities.Warning));
                    }
                    else
                    {
                        configManager.RemoveConfigIssue(code);
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Snap interface check failed: {Message}", ex.Message);
            }
        }
    }
}
