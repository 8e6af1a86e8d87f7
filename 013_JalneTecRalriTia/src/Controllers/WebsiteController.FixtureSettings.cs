/*
 * Serves the web API for cue fade masks and fixture instances, reading and writing through
 * storageManager. Every endpoint that changes data calls ValidateUser first, and all but the
 * fixture save throw UnauthorizedAccessException when the user lacks the needed permission. Patch
 * import is split into preview and apply, which both go through RunFixturePatchImport to parse the
 * uploaded file and match it against stored fixtures; apply then writes the saves, deletions and
 * new zones in one SaveFixtureInstances call. Reading one fixture attaches warnings about slot
 * outputs, plugin mappings and intensity trims, and counts sibling fixtures that could be combined
 * with it.
 */
using JalneTec.RalriTia.Authorization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.FixturePatch;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Common.Logging;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        // ---------------------------------------------------------------------
        // Cue fade masks
        // ---------------------------------------------------------------------

        [HttpPost("/api/[controller]/cuefademask/{id}")]
        [RequiresPermission(UserPermissions.EditCueFadeMasks)]
        public async Task<SaveResponse<int>> SaveCueFadeMask([FromRoute] int id, [FromBody] CueFadeMaskModel model)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditCueFadeMasks))
                throw new UnauthorizedAccessException();

            CueFadeMask cueFadeMask;
            // An id of 0 means create: a blank mask is filled from the model, while any other id
            // loads the stored mask so the model is applied over its current values.
            if (id == 0)
            {
                cueFadeMask = new CueFadeMask();
            }
            else
            {
                cueFadeMask = await storageManager.GetCueFadeMask(id);
            }

            Transform.CueFadeMask(model, cueFadeMask);
            await storageManager.SaveCueFadeMask(cueFadeMask);

            // The id is read from the object after saving rather than from the route, so a create
            // does not answer with 0.
            return new SaveResponse<int>(cueFadeMask.CueFadeMaskId);
        }

        [HttpPost("/api/[controller]/cuefademask/{id}/clone")]
        [RequiresPermission(UserPermissions.EditCueFadeMasks)]
        public async Task<SaveResponse<int>> CloneCueFadeMask([FromRoute] int id)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditCueFadeMasks))
                throw new UnauthorizedAccessException();

            return new SaveResponse(await storageManager.CloneCueFadeMask(id),
                configManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }

        [HttpDelete("/api/[controller]/cuefademask/{id}")]
        [RequiresPermission(UserPermissions.EditCueFadeMasks)]
        public async Task<EmptyResponse> DeleteCueFadeMask([FromRoute] int id)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditCueFadeMasks))
                throw new UnauthorizedAccessException();

            // The fetched mask is discarded; the call runs before the delete, so any exception it
            // raises ends the request before anything is removed.
            await storageManager.GetCueFadeMask(id);
            await storageManager.DeleteCueFadeMask(id);

            return new EmptyResponse();
        }

        // ---------------------------------------------------------------------
        // Fixture patch import / export
        // ---------------------------------------------------------------------

        [HttpGet("/api/[controller]/fixturesettings/export")]
        [AnyAuthenticatedUser]
        public async Task<IActionResult> ExportFixtureSettings([FromQuery] string format = "xlsx")
        {
            var fixtures = await storageManager.ListFixtureInstances();
            var profiles = await storageManager.ListFixtureProfiles();
            var rows = FixturePatchWriter.BuildRows(fixtures, profiles);

            // Only "csv" (in any case) selects CSV; any other value, including an unknown one,
            // falls through to the default XLSX export.
            if (format.Equals("csv", StringComparison.OrdinalIgnoreCase))
            {
                return File(FixturePatchWriter.ToCsv(rows), "text/csv", "fixtures.csv");
            }

            // The host's show name is passed to the XLSX writer, while the CSV path uses only the
            // rows.
            var stream = FixturePatchWriter.ToXlsx(rows, configManager.CurrentHostConfig.ShowName);
            return File(stream, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "fixtures.xlsx");
        }

        [HttpPost("/api/[controller]/fixturesettings/import/preview")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        [NoUserActivity]
        public async Task<ItemResponse> PreviewFixturePatchImport([FromForm] IFormFile file, [FromForm] string options)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();

            // Preview and apply share this parse-and-match step, so the preview counts match what
            // an apply of the same file and options would do against the same stored patch.
            var result = await RunFixturePatchImport(file, options, user.HasPermission(UserPermissions.EditFixtures));
            return new ItemResponse(result.Preview);
        }

        [HttpPost("/api/[controller]/fixturesettings/import/apply")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        [UserActivity("Fixture Patch", "Import")]
        public async Task<ItemResponse> ApplyFixturePatchImport([FromForm] IFormFile file, [FromForm] string options)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();

            // The file is parsed and matched again on apply rather than reusing an earlier
            // preview, so the result reflects the current patch. Zones can only be created when
            // the user holds EditFixtures.
            var result = await RunFixturePatchImport(file, options, user.HasPermission(UserPermissions.EditFixtures));
            var preview = result.Preview;
            // Any row error blocks the whole import before storage is touched, so an apply never
            // writes part of a file.
            if (preview.ErrorCount > 0)
            {
                throw new UserFacingException(
                    $"{preview.ErrorCount} row(s) have errors. Fix them in the file or match the fixture types, then try again.");
            }

            // Storage is called only when something is to be saved or deleted; a file that matches
            // the patch exactly still reaches the log and the response with all counts taken from
            // the preview.
            if (result.ToSave.Count > 0 || result.ToDelete.Count > 0)
            {
                try
                {
                    // Saves, deletions and new zones go to storage in a single call, with
                    // deletions passed by id only.
                    await storageManager.SaveFixtureInstances(
                        result.ToSave,
                        result.ToDelete.Select(f => f.FixtureInstanceId).ToList(),
                        result.NewZones);
                }
                catch (DuplicateException exception)
                {
                    // A DuplicateException becomes a user-facing message that says nothing was
                    // imported and asks for a new preview.
                    throw new UserFacingException(
                        $"Nothing was imported: {exception.Message}. Another change may have happened meanwhile; preview again.");
                }
            }

            log.LogInformation("Imported fixture patch {FileName}: {Added} added, {Updated} updated, {Unchanged} unchanged, {Deleted} replaced, {ZonesCreated} zones created",
                file?.FileName, preview.NewCount, preview.UpdateCount, preview.UnchangedCount, preview.DeleteCount,
                result.NewZones.Count);

            return new ItemResponse(new FixturePatchApplyResultModel
            {
                Added = preview.NewCount,
                Updated = preview.UpdateCount,
                Unchanged = preview.UnchangedCount,
                Deleted = preview.DeleteCount,
                ZonesCreated = result.NewZones.Count
            });
        }

        /// <summary>
        /// Validates the upload and option string, then parses the options JSON and hands the file
        /// stream, file name, options, storage and the zone-creation flag to FixturePatchReader,
        /// returning its preview and change sets.
        /// </summary>
        private async Task<FixturePatchImportResult> RunFixturePatchImport(IFormFile file, string options, bool canCreateZones)
        {
            // A missing or zero-length upload is rejected before any parsing work starts.
            if (file == null || file.Length == 0)
                throw new UserFacingException("Select a patch file to import.");
            if (string.IsNullOrWhiteSpace(options))
                throw new UserFacingException("Fixture patch import options are missing.");

            // The parse and match run inside Task.Run, off the request thread; a
            // UserFacingException thrown inside still reaches the caller through the awaited task.
            return await Task.Run(async () =>
            {
                // Options arrive as a JSON string form field; a JSON literal null deserializes to
                // null and gets the same message as an empty field.
                var importOptions = JsonConvert.DeserializeObject<FixturePatchImportOptionsModel>(options);
                if (importOptions == null)
                    throw new UserFacingException("Fixture patch import options are missing.");

                var stream = file.OpenReadStream();
                return await FixturePatchReader.ReadAndMatchAsync(
                    stream, file.FileName, importOptions, storageManager, canCreateZones);
            });
        }

        [HttpGet("/api/[controller]/fixturesettings/list")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListFixtureSettings()
        {
            var fixtures = await storageManager.ListFixtureInstances();

            var profiles = await storageManager.ListFixtureProfiles();
            // Each profile id maps to a "Manufacturer - Name" label for the list rows.
            var profileLookup = profiles.ToDictionary(p => p.FixtureProfileId, p => $"{p.Manufacturer} - {p.Name}");

            // A fixture whose profile id is not in the lookup gets a null label from
            // GetValueOrDefault instead of throwing.
            var list = fixtures.Select(x => Transform.SearchFixtureInstanceToWeb(x, profileLookup.GetValueOrDefault(x.FixtureProfileId))).ToList();

            return new ListResponse(list, list.Count);
        }

        [HttpGet("/api/[controller]/fixturesettings/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetFixtureSettings([FromRoute] int id)
        {
            // Id 0 returns an unsaved template with the next free code and defaults of one copy,
            // slot 1, channel 1 and enabled; nothing is stored until SaveFixtureSettings.
            var fixture = id == 0
                ? new FixtureInstance { Code = await storageManager.GetNextFixtureInstanceCode(), Name = "New light", Copies = 1, CosmosId = 1, StartChannel = 1, Enabled = true }
                : await storageManager.GetFixtureInstance(id);
            var webModel = Transform.FixtureInstanceToWeb(fixture);
            if (id != 0)
            {
                // Warnings are gathered only for stored fixtures; the slot check creates the list
                // and the plugin mapping and intensity trim checks append to it in that order.
                webModel.Warnings = await GetFixtureSlotWarnings(fixture.CosmosId);
                webModel.Warnings.AddRange(await GetPluginMappingWarnings(fixture));
                webModel.Warnings.AddRange(GetIntensityTrimWarnings(fixture));
            }

            // Count sibling fixtures that follow the same "{base}_{copy}" naming convention as this one,
            // so the UI can offer to combine them - but only when this fixture could itself be one branch of that group
            if (id != 0 && fixture.Copies == 1)
            {
                // For example a fixture coded "LedBar33_1" has base "LedBar33", so "LedBar33_2"
                // and "LedBar33_3" with the same profile and personality and a single copy would
                // give a count of 2.
                var baseCode = GetSplitBaseCode(fixture.Code);
                if (baseCode != null)
                {
                    // All instances are loaded and filtered in memory; the fixture itself is left
                    // out by id.
                    var all = await storageManager.ListFixtureInstances();
                    var siblings = all.Where(f =>
                        f.FixtureInstanceId != fixture.FixtureInstanceId &&
                        f.FixtureProfileId == fixture.FixtureProfileId &&
                        f.Personality == fixture.Personality &&
                        f.Copies == 1 &&
                        GetSplitBaseCode(f.Code) == baseCode).ToList();
                    webModel.CombinableCount = siblings.Count;
                }
            }

            return new ItemResponse(webModel);
        }


        /// <summary>
        /// Warns when no enabled output covers the slot, testing whether the slot lies inside an
        /// output's inclusive StartCosmosId to EndCosmosId range; with no outputs at all the
        /// warning is always added.
        /// </summary>
        private async Task<List<string>> GetFixtureSlotWarnings(int cosmosId)
        {
            var warnings = new List<string>();
            var outputs = await storageManager.ListOutputs();
            var hasOutput = outputs.Any(o => o.Enabled && cosmosId >= o.StartCosmosId && cosmosId <= o.EndCosmosId);
            if (!hasOutput)
            {
                // The message carries an HTML link, so the client has to render warnings as
                // markup.
                warnings.Add($"Slot {cosmosId} does not have a configured and enabled output. Set up an output in the <a href=\"/op/outputs\">Outputs</a> page to send DMX data on this slot.");
            }

            return warnings;
        }

        /// <summary>
        /// Compares the fixture's channel span (start channel plus its personality's channel count) against any
        /// enabled plugin output mapped to the fixture's slot, and warns when the fixture reaches channels outside
        /// the range the mapped device receives.
        /// </summary>
        private async Task<List<string>> GetPluginMappingWarnings(FixtureInstance fixture)
        {
            // If the profile is not found or has no matching personality, the channel span cannot
            // be worked out and no plugin warnings are given.
            var personality = (await storageManager.GetFixtureProfile(fixture.FixtureProfileId))?.GetPersonality(fixture.Personality);
            if (personality == null)
            {
                return new List<string>();
            }

            var outputs = await storageManager.ListOutputs();
            // Protocols are keyed by descriptor id without regard to case, so an output's
            // PluginProtocol matches regardless of its casing.
            var protocols = pluginOutputRegistry.ListProtocols().ToDictionary(x => x.Descriptor.Id, StringComparer.OrdinalIgnoreCase);
            return PluginMappingWarnings(fixture, personality, outputs, protocols);
        }

        /// <summary>
        /// The checking behind <see cref="GetPluginMappingWarnings"/>.
        /// </summary>
        private static List<string> PluginMappingWarnings(FixtureInstance fixture, Personality personality,
            IEnumerable<Output> outputs, IReadOnlyDictionary<string, PluginOutputRegistry.RegisteredProtocol> protocols)
        {
            var warnings = new List<string>();
            var fixtureFirstChannel = fixture.StartChannel;
            // The span covers every copy: start 10, 8 channels and 3 copies give channels 10 to
            // 33; a Copies value of 0 or less is treated as one copy.
            var fixtureLastChannel = fixture.StartChannel + personality.MaxChannels * Math.Max(1, fixture.Copies) - 1;

            foreach (var output in outputs)
            {
                // Only enabled plugin outputs whose StartCosmosId equals the fixture's slot and
                // whose protocol is registered are checked; outputs that merely cover the slot in
                // a range are not.
                if (!output.Enabled
                    || string.IsNullOrEmpty(output.PluginProtocol)
                    || output.StartCosmosId != fixture.CosmosId
                    || !protocols.TryGetValue(output.PluginProtocol, out var registered))
                {
                    continue;
                }

                int mappedChannels;
                try
                {
                    mappedChannels = registered.Protocol.GetChannelCount(new PluginSdk.PluginOutputMappingConfig
                    {
                        DestinationAddress = output.DestinationAddress,
                        ChannelOffset = output.ChannelOffset,
                        UniverseId = output.StartCosmosId,
                        Options = output.Options ?? new Dictionary<string, string>()
                    });
                }
                catch
                {
                    // If the protocol can't evaluate this mapping there's nothing useful to warn about
                    continue;
                }

                // ChannelOffset is zero-based, so offset 0 with 16 channels covers channels 1 to
                // 16.
                var mappedFirst = output.ChannelOffset + 1;
                var mappedLast = output.ChannelOffset + mappedChannels;
                // Outputs the span does not overlap at all are skipped, since the fixture is not
                // sent through them; only a partial overlap gives a warning.
                var fixtureMapped = fixtureFirstChannel <= mappedLast && fixtureLastChannel >= mappedFirst;
                if (!fixtureMapped)
                {
                    continue;
                }

                // With the 10 to 33 span against a mapping of 1 to 16, the overlap holds but 33
                // exceeds 16, so a warning is added; one warning is added per such output.
                if (fixtureFirstChannel < mappedFirst || fixtureLastChannel > mappedLast)
                {
                    warnings.Add(
                        $"This fixture spans channels {fixtureFirstChannel}-{fixtureLastChannel} on slot {fixture.CosmosId}, but the mapped device \"{output.Name}\" " +
                        $"({registered.Descriptor.DisplayName}) only receives channels {mappedFirst}-{mappedLast} - channels outside that range will not reach the device. " +
                        $"Check that the fixture's personality matches the output's protocol.");
                }
            }

            return warnings;
        }

        /// <summary>
        /// Warns about copies of the fixture whose intensity trim is set to 0%, as they will stay dark.
        /// </summary>
        private static List<string> GetIntensityTrimWarnings(FixtureInstance fixture)
        {
            var warnings = new List<string>();
            var trims = fixture.IntensityTrims;
            if (trims == null)
            {
                return warnings;
            }

            var disabledCopies = new List<int>();
            // Trims are indexed per copy, so index i reports as copy i + 1.
            for (var i = 0; i < trims.Length; i++)
            {
                // A trim at or below zero counts as dark, so negative values are reported too.
                if (trims[i] <= 0)
                {
                    disabledCopies.Add(i + 1);
                }
            }

            // One dark copy gets a singular message; for trims [1, 0, 0.5, 0] copies 2 and 4 give
            // one plural message reading "Copies #2, #4".
            if (disabledCopies.Count == 1)
            {
                warnings.Add($"Copy #{disabledCopies[0]} has its intensity trim set to 0% and will stay dark. Adjust it on the <a href=\"/op/fixturecontrol\">Fixture Control</a> page.");
            }
            else if (disabledCopies.Count > 1)
            {
                warnings.Add($"Copies #{string.Join(", #", disabledCopies)} have their intensity trim set to 0% and will stay dark. Adjust them on the <a href=\"/op/fixturecontrol\">Fixture Control</a> page.");
            }

            return warnings;
        }

        /// <summary>
        /// Returns the "{base}" part of a "{base}_{copy}" fixture code, ie "LedBar33_1" -> "LedBar33".
        /// Returns null if the code doesn't follow that convention.
        /// </summary>
        private static string GetSplitBaseCode(string code)
        {
            // The last underscore is used, so "Rig_A_2" gives base "Rig_A".
            var underscore = code.LastIndexOf('_');
            // An underscore at index 0, as in "_3", or none at all yields null, so a base is never
            // empty.
            if (underscore <= 0) return null;
            var suffix = code.Substring(underscore + 1);
            // The suffix must parse as an int: "Bar_x" and "Bar_" give null, while "Bar_-1" gives
            // "Bar" because int.TryParse accepts a sign.
            return int.TryParse(suffix, out _) ? code.Substring(0, underscore) : null;
        }

        [HttpPost("/api/[controller]/fixturesettings/{id}")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<SaveResponse<int>> SaveFixtureSettings([FromRoute] int id, [FromBody] FixtureInstanceModel model)
        {
            var user = await ValidateUser();
            // The EditFixtures flag here decides only whether an existing fixture may be moved to
            // a different profile.
            var canManageFixtureTypes = user.HasPermission(UserPermissions.EditFixtures);

            if (id == 0)
            {
                // Is there room for this instance
                var lastCosmosId = await storageManager.GetLastCosmosId(model.FixtureProfileId, model.Personality);
                // A negative result skips the room check; otherwise a new fixture is accepted only
                // when the model's FirstCosmosId is above the returned value and its LastCosmosId
                // equals it.
                if (lastCosmosId >= 0)
                {
                    if (!(model.FirstCosmosId > lastCosmosId && model.LastCosmosId == lastCosmosId))
                    {
                        throw new UserFacingException("There is not room for that fixture");
                    }
                }
            }
            else if ((!canManageFixtureTypes) && (await storageManager.GetFixtureInstance(id)).FixtureProfileId != model.FixtureProfileId)
            {
                throw new UnauthorizedAccessException();
            }

            // A new object carrying only the route id is filled from the model, so stored fields
            // the model does not set are not copied over.
            var fixture = new FixtureInstance { FixtureInstanceId = id };
            Transform.FixtureInstance(model, fixture);

            await storageManager.SaveFixtureInstance(fixture);

            // The shared in-memory fixture store is reloaded from storage after the save, so code
            // reading FixtureInstanceDataStore sees the saved change.
            FixtureInstanceDataStore.Instance.LoadInstancedFixtures(storageManager);

            return new SaveResponse<int>(fixture.FixtureInstanceId);
        }

        [HttpDelete("/api/[controller]/fixturesettings/{id}")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<EmptyResponse> DeleteFixtureSettings([FromRoute] int id)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();
            await storageManager.DeleteFixtureInstance(id);
            return new EmptyResponse();
        }

        [HttpPost("/api/[controller]/fixturesettings/batch/delete")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        [UserActivity("Fixtures", "Batch Delete")]
        public async Task<ItemResponse> DeleteFixtureSettingsBatch([FromBody] FixtureBatchDeleteRequest request)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();

            // Duplicate ids are dropped first so counts and the not-found list are not inflated;
            // requesting [3, 3, 7] where only 3 is deleted gives Changed 1 and NotFound [7].
            var requested = request.FixtureInstanceIds.Distinct().ToList();
            var deletedIds = await storageManager.DeleteFixtureInstances(requested);
            log.LogInformation("Deleted {Count} fixtures in a batch", deletedIds.Count);

            return new ItemResponse(new FixtureBatchResultModel
            {
                Changed = deletedIds.Count,
                NotFound = requested.Except(deletedIds).ToList()
            });
        }

        [HttpPost("/api/[controller]/fixturesettings/batch/enabled")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        [UserActivity("Fixtures", "Batch Enable/Disable")]
        public async Task<ItemResponse> SetFixtureSettingsEnabledBatch([FromBody] FixtureBatchEnabledRequest request)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();

            var requested = request.FixtureInstanceIds.Distinct().ToList();
            // Storage returns both the affected ids and a separate count, and the response uses
            // the count for Changed and the ids for NotFound.
            var (changedIds, changedCount) = await storageManager.SetFixtureInstancesEnabled(requested, request.Enabled);
            log.LogInformation("{Action} {Count} fixtures in a batch", request.Enabled ? "Enabled" : "Disabled", changedCount);

            return new ItemResponse(new FixtureBatchResultModel
            {
                Changed = changedCount,
                NotFound = requested.Except(changedIds).ToList()
            });
        }

        [HttpPost("/api/[controller]/fixturesettings/{id}/clone")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<SaveResponse<int>> CloneFixtureSettings([FromRoute] int id)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();
            // The clone result is returned with the host's display time zone.
            return new SaveResponse(await storageManager.CloneFixture(id), configManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }

        [HttpGet("/api/[controller]/fixturesettings/functions")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetFixtureFunctions([FromQuery] int fixtureProfileId, [FromQuery] string personality = null)
        {
            var profile = await storageManager.GetFixtureProfile(fixtureProfileId);
            var selectedPersonality = profile.GetPersonality(personality);
            // A personality that cannot be resolved returns an empty function list in the same
            // shape as a normal answer, not an error.
            if (selectedPersonality == null)
            {
                return new ItemResponse(new { functions = Array.Empty<object>() });
            }

            selectedPersonality.PopulateFunctions();
            // Colour intensity and variable colour channels are left out of the single function
            // list; multi functions are all listed without this filter.
            var colourFunctions = new HashSet<FixtureFunctions>
            {
                FixtureFunctions.RedIntensity, FixtureFunctions.GreenIntensity,
                FixtureFunctions.BlueIntensity, FixtureFunctions.CyanIntensity,
                FixtureFunctions.MagentaIntensity, FixtureFunctions.YellowIntensity,
                FixtureFunctions.IntegratedWhiteIntensity, FixtureFunctions.DedicatedWhiteIntensity,
                FixtureFunctions.AmberIntensity, FixtureFunctions.UVIntensity,
                FixtureFunctions.VariableColour
            };

            var functions = new List<object>();
            foreach (var singleFunction in selectedPersonality.GetSingleFunctions())
            {
                if (colourFunctions.Contains(singleFunction.Function))
                {
                    continue;
                }

                functions.Add(new
                {
                    id = singleFunction.Id,
                    name = singleFunction.Name ?? singleFunction.Id,
                    type = "single"
                });
            }

            foreach (var multiFunction in selectedPersonality.GetMultiFunctions())
            {
                functions.Add(new
                {
                    id = multiFunction.Id,
                    name = multiFunction.Name ?? multiFunction.Id,
                    type = "multi"
                });
            }

            return new ItemResponse(new { functions });
        }

        [HttpPost("/api/[controller]/fixturesettings/{id}/split")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<EmptyResponse> SplitFixtureSettings([FromRoute] int id)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();

            // Splitting is done entirely by storage; this endpoint checks the permission and
            // returns an empty response.
            await storageManager.SplitFixture(id);
            return new EmptyResponse();
        }
    }
}
