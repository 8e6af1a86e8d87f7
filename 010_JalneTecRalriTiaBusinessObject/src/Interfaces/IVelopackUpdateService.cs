/*
 * Declares the update service contract: platform and install checks, current version, mapping a
 * configured channel to the effective one, listing and applying a channel's releases, and
 * restarting after exit.
 */
using JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.BusinessObject.Interfaces {
    public interface IVelopackUpdateService {
        bool IsSupportedPlatform { get; }
        bool IsInstalled { get; }
        string CurrentVersion { get; }
        string GetEffectiveChannel(string configuredChannel);
        Task<IList<Release>> GetReleasesAsync(string channel);
        Task ApplyReleaseAsync(string channel, long releaseId);
        bool TryStartAfterExit(string[] startArgs);
    }
}
