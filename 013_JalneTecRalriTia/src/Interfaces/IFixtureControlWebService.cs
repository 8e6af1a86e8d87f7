using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Fixture modifiers and dimmers set from the web UI and its live connection.
/// </summary>
public interface IFixtureControlWebService
{
    Task<FixtureControlModeResult> ApplyFixtureModifierAsync(FixtureControlRequest request);
    Task<IList<FixtureControlModeResult>> ApplyFixtureModifiersAsync(FixtureControlBatchRequest request);
    void PopulateModifier(IEnumerable<FixtureControlModifierModel> input, FixtureControlData fixtureData);
    Task SetMasterDimmerAsync(double value, int? fadeMs = null);
    Task SetZoneDimmerAsync(int zoneId, double value, int? fadeMs = null);
}
