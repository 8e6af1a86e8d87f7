/*
 * Applies control requests from the website to fixtures. Each request's id/value pairs are mapped
 * onto a copy of the fixture's current modifier, which is handed to the storage manager either as
 * a fade or as an immediate update. The resulting control ownership and preset codes are then read
 * back and returned. Master and zone dimmer setters clamp to 0..1 and fade or set directly.
 */
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JalneTec.RalriTia.BusinessObject;
    using JalneTec.RalriTia.WebModel;

    /// <inheritdoc />
    public class FixtureControlWebService : Interfaces.IFixtureControlWebService
    {
        /// <summary>
        /// Source tag passed to UpdateFixtureControl for immediate website changes;
        /// ApplyFixtureModifier uses a source supplied by its caller instead.
        /// </summary>
        private const string ControlSource = "WebsiteController";

        private readonly ILogger log;
        private readonly IStorageManager storageManager;
        private readonly IFixtureControlSource fixtureManager;

        public FixtureControlWebService(
            ILogger<FixtureControlWebService> logger,
            IStorageManager storageManager,
            IFixtureControlSource fixtureManager)
        {
            this.log = logger;
            this.storageManager = storageManager;
            this.fixtureManager = fixtureManager;
        }

        /// <summary>
        /// Each item is resolved in order. The pseudo-id INTENSITY goes to Modifier.Intensity only
        /// when the personality has no intensity function; otherwise it falls through to id
        /// matching. Next comes a single-function match set through SetValue, then a multi-function
        /// match stored with SetOther. Unmatched ids are logged at debug and dropped. A repeated id
        /// in the input is applied again, so its last value wins.
        /// </summary>
        public void PopulateModifier(IEnumerable<FixtureControlModifierModel> input, FixtureControlData fixtureData)
        {
            var personality = fixtureData.Personality;

            foreach (var item in input)
            {
                if (item.Id == "INTENSITY" && !personality.HasIntensity)
                {
                    fixtureData.Modifier.Intensity = item.Value;
                    continue;
                }

                var singleFunction = personality
                    .GetSingleFunctions()
                    .FirstOrDefault(x => x.Id == item.Id);
                if (singleFunction != null)
                {
                    fixtureData.Modifier.SetValue(singleFunction, item.Value);
                    continue;
                }

                var multiFunction = personality
                    .GetMultiFunctions()
                    .FirstOrDefault(x => x.Id == item.Id);
                if (multiFunction != null)
                {
                    fixtureData.Modifier.SetOther(item.Id, item.Value);
                    continue;
                }

                this.log.LogDebug("Unable to find function with id {FunctionId}", item.Id);
            }
        }

        /// <inheritdoc />
        public async Task<FixtureControlModeResult> ApplyFixtureModifierAsync(FixtureControlRequest request)
        {
            // An unknown instance throws here, while the batch method checks first and skips
            // unknown ids.
            var fixtureData = this.fixtureManager.GetFixtureControlData(request.FixtureInstanceId)
                ?? throw new InvalidOperationException($"Unknown fixture instance {request.FixtureInstanceId}");

            // Called before PopulateModifier and the id sets below, all of which look up functions
            // through the personality.
            fixtureData.Personality.PopulateFunctions();
            // Changes build on a copy of the current modifier. The intensity is captured before
            // any request values are applied, so EnsureVisibleColor sees the value from before the
            // change.
            var modifier = new FixtureModifier(fixtureData.Modifier);
            var previousIntensity = modifier.Intensity;

            // Assigned back before PopulateModifier because that method writes through
            // fixtureData.Modifier.
            fixtureData.Modifier = modifier;
            this.PopulateModifier(request.Modifiers, fixtureData);

            // Calls that set intensity without any color should still be visible even if the
            // prior preset had no color set.
            var intensityIds = fixtureData.Personality
                .GetSingleFunctions()
                .Where(x => x.Function == FixtureFunctions.Intensity)
                .Select(x => x.Id)
                .Append("INTENSITY")
                .ToHashSet();
            var colorIds = fixtureData.Personality
                .GetSingleFunctions()
                .Where(x => x.Function == FixtureFunctions.Red
                         || x.Function == FixtureFunctions.Green
                         || x.Function == FixtureFunctions.Blue)
                .Select(x => x.Id)
                .ToHashSet();
            // INSERT is not involved here: INTENSITY is always counted as an intensity id. For
            // example, a request with only INTENSITY=1 gives touchesIntensity true and
            // touchesColor false, so EnsureVisibleColor runs. Adding a Red id to that request
            // skips it.
            var touchesIntensity = request.Modifiers.Any(x => intensityIds.Contains(x.Id));
            var touchesColor = request.Modifiers.Any(x => colorIds.Contains(x.Id));

            if (touchesIntensity && !touchesColor)
            {
                Models.FixtureColorDefaults.EnsureVisibleColor(
                    fixtureData.Modifier, fixtureData.Personality.HasColor, previousIntensity);
            }

            // A fade is awaited through FadeFixtureControl, which is not given ControlSource.
            // Without FadeMs the change is applied at once under the website source.
            if (request.FadeMs.HasValue)
            {
                await this.storageManager
                    .FadeFixtureControl(
                        request.FixtureInstanceId,
                        new WelvaLio.Contract.Milliseconds(request.FadeMs.Value),
                        fixtureData.Modifier)
                    .ConfigureAwait(false);
            }
            else
            {
                this.storageManager.UpdateFixtureControl(
                    request.FixtureInstanceId, fixtureData.Modifier, ControlSource, false);
            }

            // Re-read after the update so the result reflects ownership as changed by the storage
            // manager. If the fixture is gone, Input and None are reported as defaults.
            var updated = this.fixtureManager.GetFixtureControlData(request.FixtureInstanceId);

            return new FixtureControlModeResult
            {
                FixtureInstanceId = request.FixtureInstanceId,
                ModifierControlledBy = updated?.ModifierControlledBy.ToString().ToUpperInvariant()
                    ?? ControlledBy.Input.ToString().ToUpperInvariant(),
                ModifierPresetCode = updated?.ModifierPresetCode,
                EffectControlledBy = updated?.EffectControlledBy.ToString().ToUpperInvariant()
                    ?? ControlledBy.None.ToString().ToUpperInvariant(),
                EffectPresetCode = updated?.EffectPresetCode
            };
        }

        /// <inheritdoc />
        public async Task<IList<FixtureControlModeResult>> ApplyFixtureModifiersAsync(FixtureControlBatchRequest request)
        {
            // A null Fixtures list yields an empty result instead of an exception.
            var results = new List<FixtureControlModeResult>(request.Fixtures?.Count ?? 0);

            foreach (var fixture in request.Fixtures ?? new List<FixtureControlRequest>())
            {
                var fixtureData = this.fixtureManager.GetFixtureControlData(fixture.FixtureInstanceId);
                if (fixtureData == null)
                {
                    // Unknown ids are skipped instead of failing the whole batch.
                    this.log.LogDebug(
                        "Skipping unknown fixture instance {FixtureInstanceId} in batch",
                        fixture.FixtureInstanceId);
                    continue;
                }

                if (request.FadeMs.HasValue)
                {
                    // A batch-level fade overrides each fixture's own FadeMs, and the request
                    // object passed in is modified.
                    fixture.FadeMs = request.FadeMs;
                }

                // Fixtures are applied one after another. Results cover only known fixtures, in
                // request order, so the list can be shorter than the request.
                results.Add(await this.ApplyFixtureModifierAsync(fixture));
            }

            return results;
        }

        /// <inheritdoc />
        public bool ApplyFixtureModifier(int fixtureInstanceId, Action<FixtureModifier> change, string source)
        {
            var fixtureData = this.fixtureManager.GetFixtureControlData(fixtureInstanceId);
            if (fixtureData == null)
            {
                return false;
            }

            // The change delegate edits a copy, which is then stored as a whole. For an unknown
            // fixture, the method returns false before the delegate is invoked.
            var modifier = new FixtureModifier(fixtureData.Modifier);
            change(modifier);
            this.storageManager.UpdateFixtureControl(fixtureInstanceId, modifier, source, false);
            return true;
        }

        public async Task SetMasterDimmerAsync(double value, int? fadeMs = null)
        {
            // Out-of-range input is clamped, not rejected: 1.3 becomes 1.0 and -0.2 becomes 0.0.
            // The float literals are widened to double.
            value = Math.Clamp(value, 0.0f, 1.0f);
            if (fadeMs.HasValue)
            {
                await this.storageManager.FadeMasterDimmer(
                    new WelvaLio.Contract.Milliseconds(fadeMs.Value),
                    value);
            }
            else
            {
                this.storageManager.MasterDimmer = value;
            }
        }

        public async Task SetZoneDimmerAsync(int zoneId, double value, int? fadeMs = null)
        {
            // Applies the same 0..1 clamp as the master dimmer before fading or setting the zone
            // value.
            value = Math.Clamp(value, 0.0f, 1.0f);
            if (fadeMs.HasValue)
            {
                await this.storageManager.FadeZoneDimmer(
                    zoneId,
                    new WelvaLio.Contract.Milliseconds(fadeMs.Value),
                    value);
            }
            else
            {
                this.storageManager.SetZoneDimmer(zoneId, value);
            }
        }
    }
}
