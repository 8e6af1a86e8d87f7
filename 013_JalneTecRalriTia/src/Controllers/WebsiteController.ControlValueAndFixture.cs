/*
 * Handles three POST actions for control values and fixture patching, and each one first checks
 * the caller's permission through ValidateUser. The two save actions share one shape: an id of 0
 * builds a new object, any other id loads it from storageManager, Transform copies the posted
 * model onto it, and the code checks it before saving. The import preview buffers an uploaded
 * file, parses it, and passes the parsed patch to FixturePatchImporter. It also passes a context
 * of stored profiles, fixtures and zones, plus two callbacks for slot and plugin checks.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.DMX;
using JalneTec.RalriTia.FixturePatch;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <exception cref="UnauthorizedAccessException">The user may not change control values.</exception>
        [HttpPost]
        public async Task<SaveResponse<int>> ControlValue(int id, ControlValueModel model)
        {
            // Do we have permission?
            if (!(await ValidateUser()).HasPermission(UserPermissions.EditControlValue))
                throw new UnauthorizedAccessException();

            // After Transform, a value whose Drives targets a ControlValue with the same code,
            // compared trimmed and ignoring case (for example "Dim" and " dim "), throws
            // ArgumentException before anything is saved.
            ControlValue controlvalue;

            // New or editing
            if (id == 0)
            {
                // A new value starts with IsSaved set to false.
                controlvalue = new ControlValue()
                {
                    IsSaved = false,
                };
            }
            else
            {
                // Get the controlvalue
                controlvalue = await storageManager.GetControlValue(id);
            }

            // Transform
            Transform.ControlValue(model, controlvalue);

            // Validations
            if (controlvalue.Drives != null && controlvalue.Drives.Target == ContinuousActionTarget.ControlValue && string.Equals(controlvalue.Drives.TargetCode?.Trim(), controlvalue.Code?.Trim(), StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("A Control Value cannot drive itself");

            // Internal control values without a target ID use their code as the ID.
            if (string.Equals(controlvalue.PluginName, "INTERNAL", StringComparison.OrdinalIgnoreCase)
                && string.IsNullOrWhiteSpace(controlvalue.ControlId))
            {
                // For example, an INTERNAL value with code "MASTER" and a blank ControlId is saved
                // with ControlId "MASTER".
                controlvalue.ControlId = controlvalue.Code;
            }

            // Save the controlvalue
            var saveData = await storageManager.SaveControlValue(controlvalue);

            // All done
            return new SaveResponse<int>(controlvalue.ControlValueId, null);
        }

        /// <exception cref="UnauthorizedAccessException">The user may not patch fixtures.</exception>
        [HttpPost]
        public async Task<SaveResponse<int>> FixtureInstance(int id, FixtureInstanceModel model)
        {
            // Do we have permission?
            if (!(await ValidateUser()).HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();

            FixtureInstance fixtureinstance;

            // New or editing
            if (id == 0)
            {
                fixtureinstance = new FixtureInstance();
            }
            else
            {
                // Get the fixtureinstance
                fixtureinstance = await storageManager.GetFixtureInstance(id);
            }

            // Transform
            Transform.FixtureInstance(model, fixtureinstance);

            // A negative FixtureProfileId is looked up in PluginProfileCatalog instead of being
            // treated as a stored profile id.
            if (fixtureinstance.FixtureProfileId < 0)
            {
                // If the id is not in the catalog, the action returns a response carrying 0 and
                // saves nothing.
                if (!PluginProfileCatalog.TryGetById(fixtureinstance.FixtureProfileId, out var profile))
                    return new SaveResponse<int>(0);

                // The catalog profile's ExternalId becomes the instance's PluginProfileCode.
                fixtureinstance.PluginProfileCode = profile.ExternalId;
            }
            else
            {
                // External profile codes are only meaningful for plugin profile IDs.
                fixtureinstance.PluginProfileCode = null;

                // This branch only sees ids of 0 or more, so this test only rejects 0, which
                // returns 0 without saving.
                if (fixtureinstance.FixtureProfileId < 1)
                    return new SaveResponse<int>(0);
            }

            // Save the fixtureinstance
            await storageManager.SaveFixtureInstance(fixtureinstance);

            // All done
            var response = new SaveResponse<int>(fixtureinstance.FixtureInstanceId);
            // Warnings are gathered after the save, starting with slot warnings for the fixture's
            // CosmosId.
            response.Warnings = await GetFixtureSlotWarnings(fixtureinstance.CosmosId);
            // AddRange relies on the list assigned on the line above not being null.
            response.Warnings.AddRange(await GetPluginMappingWarnings(fixtureinstance));
            // Intensity-trim warnings come last.
            response.Warnings.AddRange(GetIntensityTrimWarnings(fixtureinstance));
            return response;
        }

        /// <summary>
        /// options arrives as a JSON string in the form data, and canCreateZones is passed through
        /// to the import context.
        /// </summary>
        [HttpPost]
        public async Task<FixturePatchImportResult> FixturePatchImportPreview(IFormFile file, [FromForm] string? options = null, bool canCreateZones = false)
        {
            // Do we have permission?
            if (!(await ValidateUser()).HasPermission(UserPermissions.EditFixtures))
                throw new UnauthorizedAccessException();

            // A missing or zero-length upload is rejected with a message the user can read.
            if (file is null || file.Length == 0)
                throw new UserFacingException("Choose a CSV or Excel file to import.");

            // Files over MaxFixturePatchFileBytes are refused before any bytes are copied.
            if (file.Length > MaxFixturePatchFileBytes)
                throw new UserFacingException("The file is larger than 10 MB.");

            // The whole upload is buffered into memory so the reader gets a stream it can seek.
            using var memory = new MemoryStream();
            await using (var input = file.OpenReadStream())
                await input.CopyToAsync(memory);

            // CopyToAsync leaves the position at the end, so without this rewind the reader would
            // see no data.
            memory.Position = 0;
            var import = FixturePatchReader.Read(memory, file.FileName);
            // A null or empty options string, or JSON that deserializes to null, falls back to
            // default options.
            var importOptions = string.IsNullOrEmpty(options) ? new FixturePatchImportOptionsModel() : JsonConvert.DeserializeObject<FixturePatchImportOptionsModel>(options) ?? new FixturePatchImportOptionsModel();
            var outputs = await storageManager.ListOutputs();
            // Keyed by descriptor id, ignoring case. ToDictionary throws if two protocols share an
            // id that differs only in case.
            var protocols = pluginOutputRegistry.ListProtocols().ToDictionary(x => x.Descriptor.Id, StringComparer.OrdinalIgnoreCase);
            var context = new FixturePatchImportContext
            {
                Profiles = await storageManager.ListFixtureProfiles(),
                Fixtures = await storageManager.ListFixtureInstances(),
                Zones = await storageManager.ListZones(),
                SlotHasEnabledOutput = slot =>
                {
                    // The slot is wrapped in a CosmosId with zero leading parts only to derive its
                    // OutputId.
                    var address = new CosmosId(0, 0, slot);
                    var output = outputs.FirstOrDefault(x => x.CosmosId.OutputId == address.OutputId);
                    // A slot counts as enabled when its output exists and is either virtual or has
                    // a Type that matches a registered protocol whose descriptor is enabled.
                    return output is not null && (output.IsVirtualOutput || protocols.TryGetValue(output.Type, out var protocol) && protocol.Descriptor.IsEnabled);
                },
                PluginMappingWarnings = (instance, profile) =>
                {
                    // Non-plugin profiles and blank mapping text produce no warnings.
                    if (!profile.IsPluginProfile || string.IsNullOrWhiteSpace(instance.PluginMappingText)) return [];
                    // The plugin is found by name first, then by scanning the protocols for a
                    // PluginName equal to the ExternalId, ignoring case.
                    var plugin = PluginOutputRegistry.Instance.FindByPluginName(profile.ExternalId) ?? PluginOutputRegistry.Instance.ListProtocols().FirstOrDefault(p => string.Equals(p.PluginInstance.PluginName, profile.ExternalId, StringComparison.OrdinalIgnoreCase))?.PluginInstance;
                    if (plugin is null) return [JalneTec.RalriTia.Resources.Website.PluginDeviceMappingUnavailable];
                    // An explicit PluginDeviceId skips the device lookup.
                    if (!string.IsNullOrWhiteSpace(instance.PluginDeviceId)) return [];
                    try
                    {
                        // The callback is synchronous, so it blocks on creating the client. Any
                        // exception in this block becomes the unavailable warning.
                        using var client = plugin.CreatePluginClient(ClientRole.MCP).GetAwaiter().GetResult();
                        var devices = client.ListDevices(matchString: null, CancellationToken.None) ?? [];
            // Devices are matched by trimmed name, and the mode is ignored when PluginDeviceMode
            // is blank.
            var matches = devices.Where(d => string.Equals(d.DeviceName, instance.PluginDeviceName?.Trim(), StringComparison.OrdinalIgnoreCase)
                                             && (string.IsNullOrWhiteSpace(instance.PluginDeviceMode) || string.Equals(d.DeviceMode, instance.PluginDeviceMode.Trim(), StringComparison.OrdinalIgnoreCase)))
                .ToArray();
                        // Zero or several matches give the unavailable warning, for example two
                        // devices named "Wash" when no mode is set.
                        if (matches.Length != 1) return [JalneTec.RalriTia.Resources.Website.PluginDeviceMappingUnavailable];
                        var mapping = client.GetDeviceMappingRaw(matches[0].DeviceId, CancellationToken.None);
                        var rows = client.GetDeviceProfile(matches[0].DeviceId, CancellationToken.None) ?? [];
            // Any warnings come from checking the raw mapping against the device's profile rows.
            return JalneTec.RalriTia.BusinessObject.DMX.PluginWindowMapping.ValidateRawForInstance(mapping, rows);
                    }
                    catch { return [JalneTec.RalriTia.Resources.Website.PluginDeviceMappingUnavailable]; }
                },
                CanCreateZones = canCreateZones
            };
            // The importer's result is returned directly to the caller.
            return FixturePatchImporter.Run(import, context, importOptions);
        }
    }
}
