/*
 * Upgrades version-0 system state to version 1. The default durations, loop, record settings and
 * LivePreview are copied directly. The preset id is turned into a code through the caller's
 * function. The version-0 fixture state is converted, using the caller's fixture and zone
 * id-to-code functions, into a runtime FixtureState and then into FixtureStateVersion2.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Storage;

public class SystemStateVersion0
{
    public FixtureStateVersion0 FixtureState { get; set; }
    public int? DefaultFadeDurationMS { get; set; }
    public int? DefaultEffectFadeDurationMS { get; set; }
    public int? DefaultCueFadeInDurationMS { get; set; }
    public int? DefaultCueFadeOutDurationMS { get; set; }
    public int? DefaultLoop { get; set; }
    public int? PresetId { get; set; }
    public int? RecordInputTriggerId { get; set; }
    public string RecordInputType { get; set; }
    public bool LivePreview { get; set; }

    public SystemStateVersion1 GetSystemState(Func<int, string> presetIdToCodeFunc, Func<int, string> fixtureInstanceIdToCodeFunc, Func<int, string> zoneIdToCodeFunc)
    {
        SystemStateVersion1 stateVersion1 = new SystemStateVersion1
        {
            DefaultFadeDurationMS = this.DefaultFadeDurationMS,
            DefaultEffectFadeDurationMS = this.DefaultEffectFadeDurationMS,
            DefaultCueFadeInDurationMS = this.DefaultCueFadeInDurationMS,
            DefaultCueFadeOutDurationMS = this.DefaultCueFadeOutDurationMS,
            DefaultLoop = this.DefaultLoop,
            RecordInputTriggerId = this.RecordInputTriggerId,
            RecordInputType = this.RecordInputType,
            LivePreview = this.LivePreview
        };
        // presetIdToCodeFunc is called only when an id exists, and otherwise PresetCode stays
        // unset.
        if (PresetId.HasValue)
        {
            stateVersion1.PresetCode = presetIdToCodeFunc(PresetId.Value);
        }
        
        // When there is no version-0 fixture state, FixtureState2 is left unset and neither lookup
        // function is called.
        if (this.FixtureState != null)
        {
            FixtureState state = this.FixtureState.GetFixtureState(fixtureInstanceIdToCodeFunc, zoneIdToCodeFunc);
            stateVersion1.FixtureState2 = new FixtureStateVersion2(state);
        }

        return stateVersion1;
    }
}
