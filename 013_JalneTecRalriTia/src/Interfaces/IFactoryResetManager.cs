using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// A factory reset is primed while running and carried out at the next start.
/// </summary>
public interface IFactoryResetManager
{
    bool IsPending { get; }
    Task PrimeAsync(HostConfig currentHostConfig, CancellationToken cancellationToken = default);
    /// <summary>Carries out a primed reset; true when one ran.</summary>
    bool TryExecutePending();
    void AdvanceAuditSequence(string databaseFolder);
}
