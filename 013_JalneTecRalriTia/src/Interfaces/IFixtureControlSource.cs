using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Live fixture control data: this unit's own, or on a Satellite Unit the Main Unit's mirror.
/// </summary>
public interface IFixtureControlSource
{
    IList<(FixtureInstance Instance, FixtureControlData Data)> GetAllFixtureControlDataWithInstances();
    FixtureControlData? GetFixtureControlData(int fixtureInstanceId);
}
