/*
 * Handles the web API endpoints for fixture profiles, fixture splitting and cloning, and zones;
 * each action reads from or writes through the shared storageManager and returns a response
 * wrapper. Editing actions call ValidateUser and check the relevant permission before touching
 * storage, on top of their permission attributes. Profile editing follows a fixed order: the
 * editor loads a document and its current usage, validation runs an impact analysis without
 * saving, and saving repeats that analysis and writes only when it reports no errors. Several
 * actions re-list all fixture instances to compute per-profile counts or usage, so the figures
 * they return reflect storage at the time of the call.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessObject.JsonProfile;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.FixtureProfiles;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        // Combine multiple FixtureInstances, that were previously split
        [HttpPost("/api/[controller]/fixturesettings/{id}/combine")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<EmptyResponse> CombineFixtureSettings([FromRoute] int id)
        {
            User? user = await ValidateUser(false);

            // Check that user has permission
            if (!user.HasPermission(UserPermissions.EditFixtures))
            {
                throw new UnauthorizedAccessException();
            }

            FixtureInstance fixture = await this.storageManager.GetFixtureInstance(id);
            // GetSplitBaseCode returning null means this fixture's code has no split base, so
            // there is nothing to recombine and the request fails with an ArgumentException.
            string baseCode = GetSplitBaseCode(fixture.Code) ?? throw new ArgumentException("Fixture code does not match split pattern");

            // Collects every instance that shares the profile, personality and split base code and
            // has Copies equal to 1; the requested fixture is included when it meets these tests
            // itself.
            int[] ids = (await this.storageManager.ListFixtureInstances())
                .Where(f => f.FixtureProfileId == fixture.FixtureProfileId &&
                            f.Personality == fixture.Personality &&
                            f.Copies == 1 &&
                            GetSplitBaseCode(f.Code) == baseCode)
                .Select(f => f.FixtureInstanceId)
                .ToArray();

            await this.storageManager.CombineFixtures(ids);

            return new EmptyResponse();
        }

        // Fixture profiles, for the fixture settings split/join action
        [HttpGet("/api/[controller]/fixtureprofile/list")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListFixtureProfilesForSettings()
        {
            IList<FixtureProfile> items = await this.storageManager.ListFixtureProfiles();

            // The total passed to ListResponse is the profile count, which equals the list length
            // because every profile is mapped.
            List<FixtureProfileModel> list = items.Select(x => x.FixtureProfileToWeb()).ToList();

            return new ListResponse(list, items.Count);
        }

        // Fixture profile library, for the Library page
        [HttpGet("/api/[controller]/fixtureprofile/library")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListFixtureProfileLibrary()
        {
            User? user = await ValidateUser(false);

            IList<FixtureProfile> profiles = await this.storageManager.ListFixtureProfiles();
            // Maps profile id to instance count; profiles with no instances have no key.
            Dictionary<int, int> counts = await FixtureCountsByProfile();

            // GetValueOrDefault turns a missing key into 0. For example, a profile used by three
            // instances gets 3, and an unused profile gets 0.
            List<FixtureProfileLibraryModel> list = profiles.Select(p => p.FixtureProfileToLibrary(counts.GetValueOrDefault(p.FixtureProfileId))).ToList();

            return new ListResponse(list, list.Count);
        }

        [HttpGet("/api/[controller]/fixtureprofile/library/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetFixtureProfileLibraryItem([FromRoute] int id)
        {
            User? user = await ValidateUser(false);

            FixtureProfile profile = await this.storageManager.GetFixtureProfile(id);
            List<FixtureProfileUsageModel> usedBy = await FixturesUsingProfile(id);

            return new ItemResponse(profile.FixtureProfileToDetail(usedBy));
        }

        [HttpPost("/api/[controller]/fixtureprofile/import")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<ItemResponse> ImportFixtureProfileLibrary([FromForm] List<IFormFile> file)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditFixtures))
            {
                throw new UnauthorizedAccessException();
            }

            // A null file list is treated as empty, so it ends in the same user-facing error as an
            // empty upload.
            List<IFormFile> files = file ?? new List<IFormFile>();
            if (files.Count == 0)
            {
                throw new UserFacingException("Choose a fixture profile file to import.");
            }

            FixtureProfileImportResult? lastResult = null;
            List<string> messages = new List<string>();
            // Files are imported one at a time, in upload order. Each one is copied to a temporary
            // file with a random name that keeps only the uploaded file's extension.
            foreach (IFormFile uploaded in files)
            {
                string extension = Path.GetExtension(uploaded.FileName);
                string tempFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
                try
                {
                    // The using block disposes the stream before the import runs, so the temp file
                    // is fully written and closed when it is read.
                    using (FileStream fs = System.IO.File.Create(tempFileName))
                    {
                        await uploaded.CopyToAsync(fs);
                        await fs.FlushAsync();
                    }

                    // lastResult is overwritten on each pass, so only the last file's profile ends
                    // up in the response, while messages keeps one line for every file.
                    lastResult = await this.storageManager.ImportFixtureProfileFromFile(tempFileName);
                    string verb = lastResult.Updated ? "Updated" : "Imported";
                    messages.Add($"{verb} {lastResult.Profile.Manufacturer} - {lastResult.Profile.Name}");
                }
                catch (UserFacingException ex)
                {
                    // Only UserFacingException is logged here. It is rethrown, which fails the
                    // whole request even though earlier files in the batch have already been
                    // imported; other exceptions propagate without this log.
                    this.log.LogWarning("Fixture profile import failed for {FileName} ({FileSize} bytes): {Message}", uploaded.FileName, uploaded.Length, ex.Message);
                    throw;
                }
                finally
                {
                    // Runs on both success and failure. Errors while deleting are swallowed so
                    // they cannot replace the import result or the exception being thrown.
                    try
                    {
                        if (System.IO.File.Exists(tempFileName))
                        {
                            System.IO.File.Delete(tempFileName);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // Counts are taken after all imports so the returned fixture count matches storage
            // after this request.
            Dictionary<int, int> counts = await FixtureCountsByProfile();
            // lastResult is non-null here because the list has at least one file and any import
            // failure has already thrown out of the loop.
            FixtureProfile profile = lastResult!.Profile!;
            FixtureProfileLibraryModel model = profile.FixtureProfileToLibrary(counts.GetValueOrDefault(profile.FixtureProfileId));

            return new ItemResponse(new
            {
                profile = model,
                updated = lastResult.Updated,
                message = string.Join("\n", messages)
            });
        }

        [HttpDelete("/api/[controller]/fixtureprofile/library/{id}")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<EmptyResponse> DeleteFixtureProfileLibraryItem([FromRoute] int id)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditFixtures))
            {
                throw new UnauthorizedAccessException();
            }

            await this.storageManager.DeleteFixtureProfile(id);

            return new EmptyResponse();
        }

        // Opens a profile for editing: the profile as an editable document, and who it affects.
        [HttpGet("/api/[controller]/fixtureprofile/library/{id}/edit")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<ItemResponse> GetFixtureProfileForEdit([FromRoute] int id)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditFixtures))
            {
                throw new UnauthorizedAccessException();
            }

            // Profiles provided by a plugin can't be edited here.
            if (id < 0)
            {
                // Negative ids are rejected before any storage lookup.
                throw new UserFacingException("Plugin profiles are provided by their plugin and cannot be edited.");
            }

            FixtureProfile profile = await this.storageManager.GetFixtureProfile(id);

            // Warnings are moved out of the document and returned as adjustments.
            JsonProfileDocument document = JsonProfileExporter.ToDocument(profile, forEditor: true);
            // A null warning list becomes an empty list. Clearing it on the document means the
            // warnings reach the client only once, as Adjustments.
            List<string> adjustments = document.Warnings ?? new List<string>();
            document.Warnings = null;

            List<FixtureProfileUsageModel> usedBy = await FixturesUsingProfile(id);

            // FixtureCount is taken from the usage list, so it always matches the number of UsedBy
            // entries.
            return new ItemResponse(new FixtureProfileEditModel
            {
                FixtureProfileId = profile.FixtureProfileId,
                ExternalId = profile.ExternalId,
                FixtureCount = usedBy.Count,
                UsedBy = usedBy,
                Document = document,
                Adjustments = adjustments
            });
        }

        // Checks an edit without changing anything.
        [HttpPost("/api/[controller]/fixtureprofile/library/validate")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        [NoUserActivity]
        public async Task<ItemResponse> ValidateFixtureProfile([FromBody] FixtureProfileSaveRequest request)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditFixtures))
            {
                throw new UnauthorizedAccessException();
            }

            (FixtureProfileValidationModel validation, FixtureProfile? _) = await AnalyzeFixtureProfileSave(request, request.FixtureProfileId ?? 0);
            // A missing FixtureProfileId becomes 0, so the request is checked as a new profile.
            // The action saves nothing, and NoUserActivity marks the call as one that is not
            // tracked as user activity.
            return new ItemResponse(validation);
        }

        // Saves an edited profile.
        [HttpPut("/api/[controller]/fixtureprofile/library/{id}")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<ItemResponse> SaveFixtureProfileEdit([FromRoute] int id, [FromBody] FixtureProfileSaveRequest request)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditFixtures))
            {
                throw new UnauthorizedAccessException();
            }

            // Id 0 is refused because it is the value CreateFixtureProfile uses to mean a new
            // profile.
            if (id <= 0)
            {
                throw new UserFacingException(id < 0 ? "Plugin profiles are provided by their plugin and cannot be edited." : "Choose a profile to save.");
            }

            // The result may report Saved = false with validation errors instead of throwing.
            return await SaveFixtureProfileDocument(request, id);
        }

        // Saves an upload as a new library profile.
        [HttpPost("/api/[controller]/fixtureprofile/library")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<ItemResponse> CreateFixtureProfile([FromBody] FixtureProfileSaveRequest request)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditFixtures))
            {
                throw new UnauthorizedAccessException();
            }

            // Passing 0 routes the shared save path to create a profile instead of editing one.
            return await SaveFixtureProfileDocument(request, 0);
        }

        // Shared by editing (fixtureProfileId > 0) and uploading a new profile (id 0).
        private async Task<ItemResponse> SaveFixtureProfileDocument(FixtureProfileSaveRequest request, int fixtureProfileId)
        {
            (FixtureProfileValidationModel validation, FixtureProfile? existing) = await AnalyzeFixtureProfileSave(request, fixtureProfileId);
            // When validation finds errors, nothing is written and the caller gets Saved = false
            // with the findings, not an HTTP error.
            if (validation.Errors.Count > 0)
            {
                return new ItemResponse(new FixtureProfileSaveResultModel
                {
                    Saved = false,
                    Validation = validation
                });
            }

            // Builds the profile from the submitted document. existing is null for a new profile
            // and the stored profile when editing.
            FixtureProfile updated = JsonProfileImporter.Build(request.Document!, existing);
            // Explicit renames from the request are combined with renames the analyzer infers by
            // comparing the stored profile with the document.
            List<FixtureProfileModeRename> modeRenames = FixtureProfileImpactAnalyzer.WithImplicitRenames(existing, request.Document!, GetModeRenames(request));

            // A new profile has no stored modes to rename from, so an empty rename list is passed
            // in that case.
            await this.storageManager.SaveEditedFixtureProfile(updated, existing is null ? new List<FixtureProfileModeRename>() : modeRenames);

            // Counts are read after the save, and the lookup uses the id carried by the updated
            // profile.
            Dictionary<int, int> counts = await FixtureCountsByProfile();
            return new ItemResponse(new FixtureProfileSaveResultModel
            {
                Saved = true,
                Profile = updated.FixtureProfileToLibrary(counts.GetValueOrDefault(updated.FixtureProfileId)),
                Validation = validation
            });
        }

        // Checks an edit against the stored profile, fixtures, profiles and presets; the stored
        // profile (null for a new one) is returned with the result.
        private async Task<(FixtureProfileValidationModel Validation, FixtureProfile? Existing)> AnalyzeFixtureProfileEdit(FixtureProfileSaveRequest request, int fixtureProfileId)
        {
            // A null request or a request without a document is reported as a user-facing error.
            if (request?.Document is null)
            {
                throw new UserFacingException("The profile document is missing.");
            }

            // Ids of 0 or below load nothing and are analyzed as a new profile.
            FixtureProfile? existing = fixtureProfileId > 0 ? await this.storageManager.GetFixtureProfile(fixtureProfileId) : null;
            // The analyzer gets the full current fixtures, profiles and presets. ToDictionary
            // throws if two profiles share an id.
            var context = new FixtureProfileImpactAnalyzer.Context
            {
                Existing = existing,
                Fixtures = (await this.storageManager.ListFixtureInstances()).ToList(),
                Profiles = (await this.storageManager.ListFixtureProfiles()).ToDictionary(p => p.FixtureProfileId),
                Presets = (await this.storageManager.ListPresets(false, null, true)).ToList()
            };

            // The same filtered mode renames used when saving are passed to the analysis.
            return (FixtureProfileImpactAnalyzer.Analyze(request.Document, GetModeRenames(request), context), existing);
        }

        private static List<FixtureProfileModeRename> GetModeRenames(FixtureProfileSaveRequest request)
        {
            // Null entries and renames where From equals To are dropped before To is trimmed, so
            // "A" to "A " passes the filter and becomes "A" to "A". A null To becomes an empty
            // string.
            return (request.ModeRenames ?? new List<FixtureProfileModeRenameModel>())
                .Where(r => r is not null && r.From != r.To)
                .Select(r => new FixtureProfileModeRename(r.From, r.To?.Trim() ?? string.Empty))
                .ToList();
        }

        private async Task<Dictionary<int, int>> FixtureCountsByProfile()
        {
            IList<FixtureInstance> instances = await this.storageManager.ListFixtureInstances();
            // Groups instances by profile id. Profiles with no instances get no entry, and callers
            // read them as 0.
            return instances.GroupBy(f => f.FixtureProfileId).ToDictionary(g => g.Key, g => g.Count());
        }

        private async Task<List<FixtureProfileUsageModel>> FixturesUsingProfile(int fixtureProfileId)
        {
            IList<FixtureInstance> instances = await this.storageManager.ListFixtureInstances();
            // Only instances of the given profile are returned, ordered by Code, with the fields
            // the usage list shows.
            return instances
                .Where(f => f.FixtureProfileId == fixtureProfileId)
                .OrderBy(f => f.Code)
                .Select(f => new FixtureProfileUsageModel
                {
                    FixtureInstanceId = f.FixtureInstanceId,
                    Code = f.Code,
                    Name = f.Name,
                    Personality = f.Personality,
                    CosmosId = f.CosmosId,
                    StartChannel = f.StartChannel
                })
                .ToList();
        }

        [HttpPost("/api/[controller]/fixture/{id}/clone")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<SaveResponse<int>> CloneFixture([FromRoute] int id)
        {
            User? user = await ValidateUser(false);

            if (!user.HasPermission(UserPermissions.EditFixtures))
            {
                throw new UnauthorizedAccessException();
            }

            // The new fixture's id is returned so the client can open the copy.
            var newId = await this.storageManager.CloneFixture(id);

            return new SaveResponse(newId, this.configManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }

        // Zones
        [HttpGet("/api/[controller]/zone/list")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListZones()
        {
            // The total passed to ListResponse is the zone count, which equals the list length.
            IList<Zone> items = await this.storageManager.ListZones();

            List<SearchZoneModel> list = items.Select(x => x.SearchZoneToWeb()).ToList();

            return new ListResponse(list, items.Count);
        }

        [HttpGet("/api/[controller]/zone/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetZone([FromRoute] int id)
        {
            Zone target;

            // Id 0 returns an unsaved template zone with the next zone code; nothing is stored
            // until SaveZone is called.
            if (id == 0)
            {
                target = new Zone { Name = "New Zone", Code = await this.storageManager.GetNextZoneCode() };
            }
            else
            {
                target = await this.storageManager.GetZone(id);
            }

            return new ItemResponse(Transform.ZoneToWeb(this.configManager.CurrentHostConfig.DisplayTimeZoneInfo, target));
        }

        [HttpPost("/api/[controller]/zone/{id}")]
        [RequiresPermission(UserPermissions.EditZones)]
        public async Task<SaveResponse<int>> SaveZone([FromRoute] int id, [FromBody] ZoneModel model)
        {
            User? user = await ValidateUser(false);

            // Check that user has permission
            if (!user.HasPermission(UserPermissions.EditZones))
            {
                throw new UnauthorizedAccessException();
            }

            Zone zone;

            // Id 0 creates a new zone; any other id loads the stored zone, which the model's
            // values then overwrite.
            if (id == 0)
            {
                zone = new Zone();
            }
            else
            {
                zone = await this.storageManager.GetZone(id);
            }

            Transform.Zone(model, zone);

            await this.storageManager.SaveZone(zone);

            // The response carries the zone's id after saving.
            return new SaveResponse<int>(zone.ZoneId, null, null);
        }

        [HttpDelete("/api/[controller]/zone/{id}")]
        [RequiresPermission(UserPermissions.EditZones)]
        public async Task<EmptyResponse> DeleteZone([FromRoute] int id)
        {
            User? user = await ValidateUser(false);

            // Check that user has permission
            if (!user.HasPermission(UserPermissions.EditZones))
            {
                throw new UnauthorizedAccessException();
            }

            Zone zone = await storageManager.GetZone(id);
            // Removes the zone with the given id from storage.
            await storageManager.DeleteZone(id);

            return new EmptyResponse();
        }
    }
}
