/*
 * Adapts a local fixture manager to the fixture-control-source interface by forwarding each read
 * and release call to it unchanged, with no state or caching of its own.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// Exposes a local <see cref="JalneTec.RalriTia.Interfaces.IFixtureManager"/>'s fixture-control state
/// as an <see cref="IFixtureControlSource"/>.
/// </summary>
public sealed class LocalFixtureControlSource : IFixtureControlSource
{
    /// <summary>
    /// The one collaborator every member delegates to.
    /// </summary>
    private readonly IFixtureManager fixtureManager;

    public LocalFixtureControlSource(IFixtureManager fixtureManager)
    {
        this.fixtureManager = fixtureManager;
    }

    public IList<(FixtureInstance Instance, FixtureControlData Data)> GetAllFixtureControlDataWithInstances()
    {
        return fixtureManager.GetAllFixtureControlDataWithInstances();
    }

    public FixtureControlData? GetFixtureControlData(int fixtureInstanceId)
    {
        // A null result from the manager is passed straight back to the caller.
        return fixtureManager.GetFixtureControlData(fixtureInstanceId);
    }

    public void ReleaseFixtureControl(IEnumerable<int> fixtureInstanceIds)
    {
        fixtureManager.ReleaseFixtureControl(fixtureInstanceIds);
    }
}
