using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Single gate for the SigNet experimental feature, switched on/off from
    /// HostConfig.ExperimentalFeatures. Callers check here rather than reading
    /// <see cref="HostConfig"/> directly.
    /// </summary>
    public static class SigNetFeature
    {
        /// <summary>
        /// SigNet is currently the only subsystem behind the global experimental
        /// toggle.
        /// </summary>
        public static bool IsEnabled(HostConfig hostConfig) => hostConfig.ExperimentalFeatures;

        /// <summary>
        /// True if <paramref name="portType"/> is a SigNet port and SigNet is
        /// currently disabled.
        /// </summary>
        public static bool IsHiddenFromConfiguration(StreamPortTypes portType, HostConfig hostConfig) =>
            portType == StreamPortTypes.SigNet && !IsEnabled(hostConfig);
    }
}
