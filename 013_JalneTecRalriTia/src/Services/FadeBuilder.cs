using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    public partial class FixtureManager
    {
        /// <summary>
        /// Builds the fade of one fixture state: claims the selected fixtures for the preset (or for
        /// direct control), collects the fader data from each fixture's current modifier to its
        /// target, and starts the fade, which lands on the full state when it ends.
        /// </summary>
        private sealed class FadeBuilder
        {
            private readonly FixtureManager manager;
            private readonly ILogger log;
            private readonly List<FaderData> faders = new();
            private Dictionary<int, FixtureModifier> targets = new();
            private Dictionary<string, List<int>>? zoneFixtureIds;
            private FixtureState destination;
            private Preset? preset;
            private Milliseconds duration;
            private CancellationToken cancellationToken;

            public FadeBuilder(FixtureManager manager, ILogger log)
            {
                this.manager = manager;
                this.log = log;
            }

            /// <summary>Fixtures that take part in the fade, for LTP registration.</summary>
            public List<int> FaderFixtureIds { get; } = new();

            /// <summary>Effect id per fixture that the state puts an effect on.</summary>
            public Dictionary<int, int> FixtureEffectInstances { get; } = new();

            public Task AddFixtures(Milliseconds duration, FixtureState destination, CancellationToken cancellationToken, Preset? preset, List<int> fixtureInstances, Dictionary<int, string> fixtureIdToZoneCode)
            {
                this.duration = duration;
                this.destination = destination;
                this.preset = preset;
                this.cancellationToken = cancellationToken;
                if (cancellationToken.IsCancellationRequested)
                    return Task.CompletedTask;

                this.zoneFixtureIds = fixtureIdToZoneCode.Count == 0 ? null : fixtureIdToZoneCode
                    .GroupBy(x => x.Value)
                    .ToDictionary(g => g.Key, g => g.Select(x => x.Key).ToList());
                this.targets = manager.BuildFixtureTargetModifiers(fixtureInstances, destination, this.zoneFixtureIds, destination.IsGlobal);
                var controlledBy = preset != null ? ControlledBy.Preset : ControlledBy.Direct;
                var presetCode = preset?.Code;

                lock (manager.lockObject)
                {
                    foreach (var (fixtureId, target) in this.targets)
                    {
                        // Control is claimed before the fade starts, so while it runs the fixtures
                        // already report their new owner.
                        manager.modifierControlledBy[fixtureId] = controlledBy;
                        manager.modifierPresetCodes[fixtureId] = presetCode;
                        var (hasIntensity, hasColor, hasCustom) = manager.GetFixtureCategories(fixtureId, destination, fixtureIdToZoneCode);
                        if (hasIntensity)
                        {
                            manager.intensityControlledBy[fixtureId] = controlledBy;
                            manager.intensityPresetCodes[fixtureId] = presetCode;
                        }
                        if (hasColor)
                        {
                            manager.colorControlledBy[fixtureId] = controlledBy;
                            manager.colorPresetCodes[fixtureId] = presetCode;
                        }
                        if (hasCustom)
                        {
                            manager.customControlledBy[fixtureId] = controlledBy;
                            manager.customPresetCodes[fixtureId] = presetCode;
                        }

                        if (manager.modifiers.TryGetValue(fixtureId, out var current))
                        {
                            var functions = manager.GetFixtureFunctions(fixtureId);
                            functions.Add(FixtureFunctions.Intensity.ToString().ToUpper());
                            manager.FilterFadeableFixtureFunctions(functions);
                            // Only the categories this state drives are faded; the others keep
                            // their current values.
                            manager.FilterFunctionsByCategories(functions, fixtureId, destination, fixtureIdToZoneCode);
                            this.faders.AddRange(current.GetFaderData(target, functions).Select(x => new FaderData(x.Start, x.End, x.Setter)));
                        }
                        this.FaderFixtureIds.Add(fixtureId);
                    }

                    if (destination.FixtureEffectIds != null)
                    {
                        foreach (var (code, effectId) in destination.FixtureEffectIds)
                        {
                            foreach (var fixtureId in manager.ExpandZoneFixtures([code]))
                                this.FixtureEffectInstances[fixtureId] = effectId;
                        }
                    }
                }

                log.LogDebug("Fade of {Preset} built for {Count} fixtures with {Faders} faders over {Duration}",
                    presetCode ?? "(direct)", this.targets.Count, this.faders.Count, duration);
                return Task.CompletedTask;
            }

            /// <summary>
            /// Starts the preset's fade. The fade itself runs on in the fixture player.
            /// </summary>
            public Task FadeInFaders()
            {
                this.Start();
                return Task.CompletedTask;
            }

            /// <summary>
            /// Starts the fade of a state that belongs to no preset.
            /// </summary>
            public void PerformOtherActions() => this.Start();

            private void Start()
            {
                if (this.cancellationToken.IsCancellationRequested)
                {
                    log.LogDebug("Fade superseded before it started");
                    return;
                }

                var releaseFixtureIds = this.preset?.ReleaseAtEnd == true ? this.targets.Keys.ToList() : [];

                void Complete()
                {
                    // A preset stopped while it faded keeps its stop.
                    if (this.preset != null && !manager.IsPresetActive(this.preset.Code))
                    {
                        return;
                    }
                    // Values that were not faded (custom channels, other categories) land exactly
                    // on the destination at the end.
                    manager.ApplyFixtureState(this.destination, false, this.zoneFixtureIds);
                    if (releaseFixtureIds.Count > 0)
                    {
                        log.LogDebug("ReleaseAtEnd: releasing {Count} fixtures", releaseFixtureIds.Count);
                        manager.ReleaseFixtureControl(releaseFixtureIds);
                    }
                    manager.SignalControlChanged();
                }

                if (this.faders.Count == 0 || this.duration < Consts.MinimumFadeDuration)
                {
                    Complete();
                    return;
                }

                var fader = manager.AddPresetFade(this.targets.Keys, this.duration, this.faders, Complete);
                log.LogDebug("Fade to state with fade id {FadeId}", fader.FadeId);
            }
        }
    }
}
