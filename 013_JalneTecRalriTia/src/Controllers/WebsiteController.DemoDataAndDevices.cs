/*
 * Serves bundled demo content and device monitoring for the website controller. Demo presets,
 * effects, palettes and panels are listed from JSON files and sample files shipped with the
 * application, filtered by type and by host configuration flags, and imported into storage by
 * code. Device endpoints read monitored-device records from storage and overlay the live state
 * kept by an optional IDeviceMonitorService, which is resolved from the request services on each
 * call. Saving a monitored device reloads that service so its runtime state follows the stored
 * configuration.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.WebModel;
using JalneTec.RalriTia.UserActivities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// Imports either a whole demo palette group or a single palette, matching the code
        /// case-insensitively. An unknown code still calls ImportColorPalettes, with empty lists.
        /// When LoadDemoPalettes returns null, nothing is imported.
        /// </summary>
        private async Task CreateDemoDataPalette(string type, string code)
        {
            var demoPalettes = LoadDemoPalettes();
            if (demoPalettes == null)
            {
                return;
            }

            List<ColorPalette> palettes;
            List<ColorPaletteGroup> groups;
            if (string.Equals(type, DemoPaletteGroupType, StringComparison.OrdinalIgnoreCase))
            {
                groups = demoPalettes.GetGroups()
                    .Where(g => string.Equals(g.Code, code, StringComparison.OrdinalIgnoreCase))
                    .ToList();
                // The case-insensitive set makes group members match palettes whatever their
                // casing, and merges codes shared by several matched groups. For example, members
                // "Warm" and "warm" become one entry, so that palette is selected once.
                var memberCodes = new HashSet<string>(groups.SelectMany(g => g.PaletteCodes), StringComparer.OrdinalIgnoreCase);
                palettes = demoPalettes.GetPalettes()
                    .Where(p => memberCodes.Contains(p.Code))
                    .ToList();
            }
            else
            {
                palettes = demoPalettes.GetPalettes()
                    .Where(p => string.Equals(p.Code, code, StringComparison.OrdinalIgnoreCase))
                    .ToList();
                groups = new List<ColorPaletteGroup>();
            }

            // Unlike presets and effects, no existing-name check is done here, so the lists go to
            // storage as selected.
            await storageManager.ImportColorPalettes(palettes, groups);
        }

        private static bool IsDemoPanelType(string type)
        {
            return string.Equals(type, DemoPanelType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only lists panels whose sample file exists on disk, so a panel without its JSON file is
        /// never offered. The result is sorted by name without regard to case.
        /// </summary>
        private static List<DemoDataModel> ListDemoPanels()
        {
            return DemoPanels.All
                .Where(panel => System.IO.File.Exists(DemoPanelSampleFile(panel)))
                .OrderBy(panel => panel.Name, StringComparer.OrdinalIgnoreCase)
                .Select(panel => new DemoDataModel
                {
                    Type = DemoPanelType,
                    Code = panel.Code,
                    Name = panel.Name
                })
                .ToList();
        }

        private static string DemoPanelSampleFile(DemoPanel panel)
        {
            // Builds the sample path from SampleName, not Code. A SampleName of "stage" gives
            // "stage.panel.json" inside PanelSampleFolder.
            return System.IO.Path.Combine(PanelSampleFolder, panel.SampleName + ".panel.json");
        }

        private static bool IsBundledDemoType(string type)
        {
            return string.Equals(type, DemoPresetType, StringComparison.OrdinalIgnoreCase)
                || string.Equals(type, DemoEffectType, StringComparison.OrdinalIgnoreCase)
                || IsDemoPaletteType(type)
                || IsDemoPanelType(type);
        }

        /// <summary>
        /// Never returns null. A missing file, a file whose JSON is null, and any read or parse
        /// exception each yield an empty list. Exceptions are only logged as a warning, so a
        /// corrupt demo file just hides that kind of content.
        /// </summary>
        private List<T> LoadDemoContent<T>(string fileName)
        {
            var folder = System.IO.Path.Combine(JalneTec.RalriTia.Common.ApplicationPaths.BaseApplicationFolder, "Assets", "DemoContent");
            var file = System.IO.Path.Combine(folder, fileName);
            try
            {
                if (!System.IO.File.Exists(file))
                {
                    return new List<T>();
                }
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(System.IO.File.ReadAllText(file), jsonSettings) ?? new List<T>();
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to read the demo content {Path}: {Message}", file, ex.Message);
                return new List<T>();
            }
        }

        private List<BusinessObject.Storage.PresetVersion1> LoadDemoPresets()
        {
            return LoadDemoContent<BusinessObject.Storage.PresetVersion1>("demo-presets.json");
        }

        private List<BusinessObject.Storage.EffectVersion1> LoadDemoEffects()
        {
            return LoadDemoContent<BusinessObject.Storage.EffectVersion1>("demo-effects.json");
        }

        /// <summary>
        /// A null type lists every kind, in the order presets, effects, palettes, panels. Presets,
        /// effects and panels are each sorted by name within their kind. HideFixtureFeature hides
        /// presets, palettes and panels but never effects. Panels also need canChangeCustomMenus.
        /// </summary>
        private List<DemoDataModel> ListBundledDemoData(string? type, bool canChangeCustomMenus)
        {
            var items = new List<DemoDataModel>();
            var hideFixtureFeature = configManager.CurrentHostConfig.HideFixtureFeature;

            if (!hideFixtureFeature)
            {
                if (type == null || string.Equals(type, DemoPresetType, StringComparison.OrdinalIgnoreCase))
                {
                    items.AddRange(LoadDemoPresets()
                    .OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                    .Select(p => new DemoDataModel
                    {
                        Type = DemoPresetType,
                        Code = p.Code,
                        Name = p.Name
                    }));
                }
            }

            if (type == null || string.Equals(type, DemoEffectType, StringComparison.OrdinalIgnoreCase))
            {
                items.AddRange(LoadDemoEffects()
                    .OrderBy(e => e.Name, StringComparer.OrdinalIgnoreCase)
                    .Select(e => new DemoDataModel
                    {
                        Type = DemoEffectType,
                        Code = e.Code,
                        Name = e.Name
                    }));
            }

            if (!hideFixtureFeature)
            {
                if (type == null || IsDemoPaletteType(type))
                {
                    items.AddRange(ListDemoPalettes());
                }
            }

            if (!hideFixtureFeature && canChangeCustomMenus)
            {
                if (type == null || IsDemoPanelType(type))
                {
                    items.AddRange(ListDemoPanels());
                }
            }

            return items;
        }

        /// <summary>
        /// Returns null both when no demo preset has the code and when a stored preset already has
        /// the same name. The caller cannot tell these two cases apart.
        /// </summary>
        private async Task<string> CreateDemoDataPreset(string code)
        {
            var presetStorage = LoadDemoPresets()
                .FirstOrDefault(p => string.Equals(p.Code, code, StringComparison.OrdinalIgnoreCase));
            if (presetStorage == null)
            {
                return null;
            }

            var existingPresets = await storageManager.ListPresets(false, null);
            // Name comparison is ordinal and case-sensitive, unlike the code lookup above, so
            // "Sunset" does not block importing "sunset".
            if (existingPresets.Any(x => x.Name == presetStorage.Name))
            {
                return null;
            }

            var newPreset = presetStorage.GetPreset();
            // The bundled demo code is cleared before saving, so the returned value is whatever
            // Code the preset holds after SavePreset, not the demo's own code.
            newPreset.Code = string.Empty;
            await storageManager.SavePreset(newPreset);
            return newPreset.Code;
        }

        /// <summary>
        /// Mirrors CreateDemoDataPreset for effects: null for an unknown code or an existing effect
        /// of the same name, with case-sensitive name matching.
        /// </summary>
        private async Task<string> CreateDemoDataEffect(string code)
        {
            var effectStorage = LoadDemoEffects()
                .FirstOrDefault(e => string.Equals(e.Code, code, StringComparison.OrdinalIgnoreCase));
            if (effectStorage == null)
            {
                return null;
            }

            var existingEffects = await storageManager.ListEffects();
            if (existingEffects.Any(x => x.Name == effectStorage.Name))
            {
                return null;
            }

            var newEffect = effectStorage.GetEffect();
            newEffect.Code = string.Empty;
            await storageManager.SaveEffect(newEffect);
            return newEffect.Code;
        }

        [HttpGet("/api/[controller]/device/{key}/details")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public async Task<ActionResult<DeviceDetailsModel>> GetDeviceDetails([FromRoute] string key, [FromQuery] bool refresh, CancellationToken cancellationToken)
        {
            // The user is validated before any resolver call, so an invalid session never reaches
            // device lookups.
            await ValidateUser(false);

            var resolver = HttpContext.RequestServices.GetService<IDeviceDetailsResolver>();
            if (resolver == null)
            {
                // The resolver is optional in the service container, so its absence is reported as
                // a 500 rather than thrown.
                return StatusCode(500, "Device details resolver unavailable.");
            }

            // With refresh the resolver is asked to refetch. Otherwise a cached result no older
            // than DetailsMaxAge may be returned.
            DeviceDetailsModel details = refresh
                ? await resolver.RefreshAsync(key, cancellationToken)
                : await resolver.GetAsync(key, DetailsMaxAge, cancellationToken);

            if (details == null)
            {
                return NotFound();
            }

            // Run device-attribute checks when data is freshly authoritative (Refresh button).
            if (refresh && details.Reachable)
            {
                var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
                if (monitorService != null)
                {
                    // Attribute evaluation is skipped silently when no monitor service is
                    // registered. The details are still returned.
                    await monitorService.EvaluateAttributesAsync(key, details, cancellationToken);
                }
            }

            return Ok(details);
        }

        [HttpGet("/api/[controller]/monitoreddevices")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListMonitoredDevices()
        {
            // Stored records are modified in place below, so the web models carry live values
            // where the monitor has them.
            var devices = await storageManager.ListMonitoredDevices();

            // Overlay live runtime state from the monitor service (status, last-seen, failures)
            var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
            if (monitorService != null)
            {
                // Builds the dictionary once, so each stored device is matched in constant time.
                // ToDictionary requires unique MonitoredDeviceId values and throws on a duplicate.
                var runtime = monitorService.MonitoredDevices.ToDictionary(d => d.MonitoredDeviceId);
                // Snapshot of the per-attribute runtime, taken once before iteration.
                var attrRuntime = monitorService.MonitoredAttributeRuntime;
                foreach (var d in devices)
                {
                    if (runtime.TryGetValue(d.MonitoredDeviceId, out var live))
                    {
                        d.Status = live.Status;
                        d.LastSeenUtc = live.LastSeenUtc;
                        d.LastCheckUtc = live.LastCheckUtc;
                        d.LastError = live.LastError;
                        d.ConsecutiveFailures = live.ConsecutiveFailures;
                    }
                }

                // A disabled device reports DISABLED whatever its live or attribute state. Enabled
                // devices combine their overlaid status with the attribute runtime entries whose
                // DeviceKey matches.
                var models = devices.Select(x =>
                {
                    var model = Transform.MonitoredDeviceToWeb(x);

                    if (!x.Enabled)
                    {
                        model.OverallStatus = "DISABLED";
                    }
                    else
                    {
                        // Attributes are matched by DeviceKey rather than MonitoredDeviceId,
                        // scanning the whole snapshot once per device.
                        var deviceAttrs = attrRuntime.Where(a => a.DeviceKey == x.DeviceKey);
                        model.OverallStatus = ComputeOverallStatus(x.Status, deviceAttrs);
                    }

                    return model;
                }).ToList();

                return new ListResponse(models, models.Count);
            }
            else
            {
                // Without a monitor service, OverallStatus is left as
                // Transform.MonitoredDeviceToWeb sets it, and stored status values are returned
                // unchanged.
                var models = devices.Select(x => Transform.MonitoredDeviceToWeb(x)).ToList();
                return new ListResponse(models, models.Count);
            }
        }

        /// <summary>
        /// Computes a unified overall status from device-level status and attribute health.
        /// </summary>
        private static string ComputeOverallStatus(PeripheralDeviceStatuses deviceStatus, IEnumerable<MonitoredAttributeInfo> attrs)
        {
            // Device-level Disconnected and AuthError take precedence over any attribute state.
            // After that, attributes decide in the order RdmDeviceMissing, OutOfRange, Unknown,
            // Changed, Ok. For example, attributes [Ok, Changed] give "DRIFTED", and [Changed,
            // Unknown] give "DISCONNECTED".
            if (deviceStatus == PeripheralDeviceStatuses.Disconnected)
            {
                return "DISCONNECTED";
            }
            if (deviceStatus == PeripheralDeviceStatuses.AuthError)
            {
                return "AUTHERROR";
            }

            // Device is physically reachable — check attribute health
            var statuses = attrs.Select(a => a.Status).ToList();
            if (statuses.Any(s => s == MonitoredAttributeStatuses.RdmDeviceMissing))
            {
                return "RDMOFFLINE";
            }
            if (statuses.Any(s => s == MonitoredAttributeStatuses.OutOfRange))
            {
                return "OUTOFRANGE";
            }
            if (statuses.Any(s => s == MonitoredAttributeStatuses.Unknown))
            {
                // An Unknown attribute is reported as DISCONNECTED, the same label as a
                // disconnected device.
                return "DISCONNECTED";
            }
            if (statuses.Any(s => s == MonitoredAttributeStatuses.Changed))
            {
                return "DRIFTED";
            }
            if (statuses.Any(s => s == MonitoredAttributeStatuses.Ok))
            {
                return "HEALTHY";
            }

            // Reached only when there are no attributes, or none has one of the five checked
            // statuses. The result then depends on the device status alone.
            return deviceStatus switch
            {
                PeripheralDeviceStatuses.Connected => "CONNECTED",
                PeripheralDeviceStatuses.Healthy => "HEALTHY",
                _ => "UNKNOWN"
            };
        }

        [HttpGet("/api/[controller]/monitoreddevice/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetMonitoredDevice([FromRoute] int id)
        {
            // The same five live fields as in the list endpoint are overlaid below, but no
            // OverallStatus is computed for a single device.
            var device = await storageManager.GetMonitoredDevice(id);

            // Overlay live runtime state
            var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
            if (monitorService != null)
            {
                // Scans the live list linearly for the matching id. If no entry matches, the
                // stored values are kept.
                var live = monitorService.MonitoredDevices.FirstOrDefault((MonitoredDeviceInfo d) => d.MonitoredDeviceId == id);
                if (live != null)
                {
                    device.Status = live.Status;
                    device.LastSeenUtc = live.LastSeenUtc;
                    device.LastCheckUtc = live.LastCheckUtc;
                    device.LastError = live.LastError;
                    device.ConsecutiveFailures = live.ConsecutiveFailures;
                }
            }

            return new ItemResponse(Transform.MonitoredDeviceToWeb(device));
        }

        [HttpPost("/api/[controller]/monitoreddevice/{id}")]
        [AnyAuthenticatedUser]
        public async Task<SaveResponse<int>> SaveMonitoredDevice([FromRoute] int id, [FromBody] MonitoredDeviceModel model)
        {
            MonitoredDeviceInfo device;
            // An id of 0 means a new, unsaved record. Any other id is loaded from storage and
            // updated in place.
            if (id == 0)
            {
                device = new MonitoredDeviceInfo { IsSaved = false };
            }
            else
            {
                device = await storageManager.GetMonitoredDevice(id);
            }

            // The posted model is copied onto the device before saving, so the route id, not any
            // id in the body, decides which record is edited.
            Transform.MonitoredDevice(model, device);
            await storageManager.SaveMonitoredDevice(device);

            var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
            if (monitorService != null)
            {
                // The reload comes after the save, so the monitor service reads the saved
                // configuration.
                await monitorService.ReloadAsync();
            }

            // The id is read after saving, so for a new record it is the value left on the object
            // by SaveMonitoredDevice.
            return new SaveResponse<int>(device.MonitoredDeviceId);
        }
    }
}
