using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// The protocols this device can receive DMX input on. SigNet is offered only while its
    /// experimental feature is on.
    /// </summary>
    public static class InputProtocols
    {
        private static readonly StreamPortTypes[] InputCapable =
        [
            StreamPortTypes.ArtNet,
            StreamPortTypes.sACN,
            StreamPortTypes.DmxSerial,
            StreamPortTypes.KiNet,
            StreamPortTypes.SigNet,
        ];

        public static bool IsAvailable(StreamPortTypes portType, HostConfig hostConfig) =>
            InputCapable.Contains(portType) && !SigNetFeature.IsHiddenFromConfiguration(portType, hostConfig);

        public static IEnumerable<StreamPortTypes> List(HostConfig hostConfig) =>
            InputCapable.Where(x => IsAvailable(x, hostConfig));
    }
}
