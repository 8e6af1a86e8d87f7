/*
 * Serves the plugin administration endpoints: refreshing and presenting the package catalog,
 * installing, updating, uploading and reloading plugins, toggling auto-update, listing installed
 * plugins and reading or saving registry feed settings. Most actions resolve the caller with
 * ValidateUser and reject anyone without ChangePluginSettings. They then hand the work to the
 * request-scoped plugin manager, the storage manager or the update service, log the user and the
 * outcome, and wrap a small result in an ItemResponse. BuildCatalogModel joins the cached catalog
 * with installed rows, host config and the host SDK version. ListPlugins joins stored install rows
 * with runtime statuses. Registry settings saved here are the same host config fields the catalog
 * view reads back.
 */
#region

using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.WebModel;
using JalneTec.RalriTia.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using UnitsNet;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Models;
using Newtonsoft.Json;
using System.Linq;


#endregion

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        // ----- plugin registry (catalog cache) ------------------------------------------------

        [HttpPost("/api/[controller]/plugins/catalog/refresh")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ItemResponse> CheckPluginUpdates()
        {
            // The permission is checked again in code once the user is resolved, so a caller
            // without ChangePluginSettings gets UnauthorizedAccessException before any update
            // check starts.
            var authenticatedUser = await ValidateUser(false);
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings)) { throw new System.UnauthorizedAccessException(); }
            string? error = null;
            // The check is tied to the request's abort token. A cancellation caused by the client
            // disconnecting is rethrown below, so it is not reported as a failed check.
            try { await this.PluginUpdateService.CheckAsync(true, this.HttpContext.RequestAborted); }
            catch (System.OperationCanceledException) when (this.HttpContext.RequestAborted.IsCancellationRequested)
            {
                throw;
            }
            catch (System.Exception exception)
            {
                // Any other failure is kept as a message rather than failing the request. The
                // caller still receives whatever catalog is cached, flagged stale and carrying the
                // error text.
                error = exception.Message;
            }
            // The error is appended to the message template, so a failed check logs as "...
            // checked for plugin updates (failed: <message>)" and a successful one adds nothing.
            log.LogInformation("User {User} checked for plugin updates{Error}", authenticatedUser.Name, error != null ? " (failed: " + error + ")" : string.Empty);
            // The cache is read after the check, so a failed check shows the previous fetch. The
            // result may be null, in which case BuildCatalogModel fills only the header fields.
            var catalog = await this.PluginFeedClient.GetCachedAsync();
            return new ItemResponse(await BuildCatalogModel(catalog, error != null, error));
        }

        [HttpPost("/api/[controller]/plugins/install")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ItemResponse> InstallPluginFromRegistry([FromBody] PluginInstallRequestModel request)
        {
            var authenticatedUser = await ValidateUser(false);
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings)) { throw new System.UnauthorizedAccessException(); }
            System.ArgumentNullException.ThrowIfNull(request);
            // A blank or whitespace PackageId is rejected here. Version is forwarded to the plugin
            // manager without any check and may be null.
            if (string.IsNullOrWhiteSpace(request.PackageId)) { throw new System.ArgumentException("packageId is required"); }
            var status = await this.PluginManager.InstallFromRegistryAsync(request.PackageId, request.Version);
            log.LogInformation("User {User} installed plugin {PluginCode} {Version} from registry package {PackageId} (state {State})",
                authenticatedUser.Name, status.Code, status.Version, request.PackageId, status.State);
            // The enabled flag comes from the global DisablePlugins switch, not from any
            // per-plugin setting, so every install reports false while plugins are globally
            // disabled.
            return new ItemResponse(new { code = status.Code, name = status.Name, version = status.Version, enabled = !JalneTec.RalriTia.Services.PluginManager.DisablePlugins, state = status.State, error = status.Error });
        }

        [HttpPost("/api/[controller]/plugins/{code}/update")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ItemResponse> UpdatePluginFromRegistry([FromRoute] string code)
        {
            var authenticatedUser = await ValidateUser(false);
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings)) { throw new System.UnauthorizedAccessException(); }
            // The route code is passed through as received, with no check that such a plugin is
            // installed; any failure surfaces from the plugin manager.
            var status = await this.PluginManager.UpdateFromRegistryAsync(code);
            // The log uses the route code rather than status.Code, so it records exactly what the
            // caller asked for.
            log.LogInformation("User {User} updated plugin {PluginCode} to {Version} from the registry (state {State})",
                authenticatedUser.Name, code, status.Version, status.State);
            return new ItemResponse(new { code = status.Code, name = status.Name, version = status.Version, enabled = !JalneTec.RalriTia.Services.PluginManager.DisablePlugins, state = status.State, error = status.Error });
        }

        [HttpPost("/api/[controller]/plugins/{code}/autoupdate")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ItemResponse> SetPluginAutoUpdate([FromRoute] string code, [FromBody] PluginAutoUpdateModel request)
        {
            var authenticatedUser = await ValidateUser(false);
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings)) { throw new System.UnauthorizedAccessException(); }
            System.ArgumentNullException.ThrowIfNull(request);
            // Only the stored flag changes; no update is triggered here. The response echoes the
            // route code and the requested value and does not read the stored row back.
            await this.storageManager.SetInstalledPluginAutoUpdate(code, request.AutoUpdate);
            return new ItemResponse(new { code, autoUpdate = request.AutoUpdate });
        }

        [HttpGet("/api/[controller]/plugins/registry/settings")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ItemResponse> GetPluginRegistrySettings()
        {
            var authenticatedUser = await ValidateUser(false);
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings)) { throw new System.UnauthorizedAccessException(); }
            var hostConfig = this.configManager.CurrentHostConfig;
            // Feeds may be empty, and the save endpoint logs that case as "(default)". DefaultFeed
            // is returned alongside so the client can show which feed that fallback means.
            return new ItemResponse(new PluginRegistrySettingsModel
            {
                Feeds = hostConfig.PluginFeeds.ToList(),
                DefaultFeed = "https://api.nuget.org/v3/index.json",
                UpdatePolicy = hostConfig.PluginUpdatePolicy,
                IncludePrerelease = hostConfig.IncludePrereleasePlugins
            });
        }

        [HttpPost("/api/[controller]/plugins/registry/settings")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ItemResponse> SavePluginRegistrySettings([FromBody] PluginRegistrySettingsModel request)
        {
            var authenticatedUser = await ValidateUser(false);
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings)) { throw new System.UnauthorizedAccessException(); }
            System.ArgumentNullException.ThrowIfNull(request);
            // The policy is trimmed and upper-cased before validation, so " notify " is compared
            // as "NOTIFY". A null policy becomes an empty string and goes through the same check.
            var policy = (request.UpdatePolicy ?? string.Empty).Trim().ToUpperInvariant();
            if (!System.Linq.Enumerable.Contains(JalneTec.RalriTia.BusinessObject.PluginUpdatePolicies.All, policy))
            {
                throw new System.ArgumentException("updatePolicy must be one of " + string.Join(", ", JalneTec.RalriTia.BusinessObject.PluginUpdatePolicies.All));
            }
            // Entries are trimmed, blanks are dropped and duplicates are removed ignoring case,
            // with Distinct keeping the first spelling. For example, ["x ", "X", " "] becomes
            // ["x"].
            var feeds = (request.Feeds ?? new System.Collections.Generic.List<string>()).Select(x => (x ?? string.Empty).Trim()).Where(x => x.Length > 0).Distinct(System.StringComparer.OrdinalIgnoreCase).ToList();
            // Every feed is validated before any config field is assigned, so a single bad URL
            // rejects the whole request and leaves the saved settings unchanged.
            foreach (var feed in feeds)
            {
                // Only absolute http or https URIs pass. Whether the URL really points at a NuGet
                // V3 service index is not checked here.
                if (!System.Uri.TryCreate(feed, System.UriKind.Absolute, out var uri) || (uri.Scheme != System.Uri.UriSchemeHttps && uri.Scheme != System.Uri.UriSchemeHttp))
                {
                    throw new System.ArgumentException($"'{feed}' is not an http(s) NuGet V3 service index URL");
                }
            }
            var hostConfig = this.configManager.CurrentHostConfig;
            // All three fields are assigned before SaveHostConfig runs, so they are persisted
            // together.
            hostConfig.PluginFeeds = feeds;
            hostConfig.PluginUpdatePolicy = policy;
            hostConfig.IncludePrereleasePlugins = request.IncludePrerelease;
            this.configManager.SaveHostConfig();
            log.LogInformation("User {User} saved plugin registry settings: policy {Policy}, prerelease {Prerelease}, feeds {Feeds}",
                authenticatedUser.Name, policy, request.IncludePrerelease, feeds.Count == 0 ? "(default)" : string.Join(" ", feeds));
            // The response returns the normalised policy and the cleaned feed list, not the raw
            // request, so the client sees what was actually stored.
            return new ItemResponse(new PluginRegistrySettingsModel
            {
                Feeds = feeds,
                DefaultFeed = "https://api.nuget.org/v3/index.json",
                UpdatePolicy = policy,
                IncludePrerelease = request.IncludePrerelease
            });
        }

        /// <summary>
        /// Header fields are filled even without a catalog. With no catalog, Feeds falls back to
        /// the feed client's configured list and FeedErrors to an empty dictionary. Each package is
        /// then matched to an installed row by PackageId, ignoring case.
        /// </summary>
        private async System.Threading.Tasks.Task<PluginCatalogModel> BuildCatalogModel(PluginCatalog? catalog, bool stale, string? error)
        {
            var hostConfig = this.configManager.CurrentHostConfig;
            // HostSdkVersion is shown as Major.Minor only, so an SDK version of 1.4.2 is displayed
            // as "1.4".
            var hostSdk = this.PluginManager.HostSdkVersion;
            var includePrerelease = hostConfig.IncludePrereleasePlugins;
            var model = new PluginCatalogModel
            {
                FetchedAt = catalog?.FetchedAt,
                Stale = stale,
                Feeds = catalog?.Feeds ?? this.PluginFeedClient.Feeds.ToList(),
                FeedErrors = catalog?.FeedErrors ?? new System.Collections.Generic.Dictionary<string, string>(),
                Error = error,
                HostSdkVersion = $"{hostSdk.Major}.{hostSdk.Minor}",
                IncludePrerelease = includePrerelease,
                UpdatePolicy = hostConfig.PluginUpdatePolicy,
                LastUpdateCheck = this.PluginUpdateService.LastCheck,
                LastUpdateCheckError = this.PluginUpdateService.LastError,
                UpdateCheckInProgress = this.PluginUpdateService.CheckInProgress
            };
            // Without a catalog there are no packages to merge, so storage is not queried.
            if (catalog == null) { return model; }
            var installed = await this.storageManager.ListInstalledPlugins();
            var mqttUnavailable = this.MqttUnavailableText();
            foreach (var package in catalog.Packages)
            {
                // Latest ignores the host SDK, while compatible is the newest version this host
                // can run. Both respect the prerelease setting.
                var latest = package.Latest(includePrerelease);
                var compatible = package.LatestCompatible(hostSdk, includePrerelease);
                var installedRow = installed.FirstOrDefault(x => string.Equals(x.PackageId, package.PackageId, System.StringComparison.OrdinalIgnoreCase));
                string? incompatibleReason = null;
                // A reason is set only when nothing compatible exists. It cites the latest
                // version's SDK range, or "?" if that range is null, and says "No listed versions"
                // when there is no latest at all.
                if (compatible == null)
                {
                    incompatibleReason = latest != null
                        ? $"Requires plugin SDK {latest.SdkRange ?? "?"}; this device has {model.HostSdkVersion} - update the device software"
                        : "No listed versions";
                }
                // An update is offered only for an installed package with a compatible version
                // whose parsed version is strictly greater. Installed "1.2.0" against compatible
                // 1.3.0 gives true, equal versions give false, and an installed version that
                // cannot be parsed gives false.
                var updateAvailable = installedRow != null && compatible != null
                    && PluginPackageVersion.TryParse(installedRow.Version, out var installedParsed)
                    && compatible.ParsedVersion > installedParsed;
                // A package needs MQTT if it carries a "requires-mqtt" tag, matched ignoring case,
                // or if its id is in KnownMqttPackageIds.
                var requiresMqtt = package.Tags.Any(x => string.Equals(x, "requires-mqtt", System.StringComparison.OrdinalIgnoreCase))
                    || KnownMqttPackageIds.Contains(package.PackageId);
                // FirstParty is decided purely by the package id prefix. The warning is set only
                // when MQTT is needed and currently unavailable. Versions lists only listed
                // entries, and prereleases only when they are enabled, each marked with its own
                // host compatibility.
                model.Packages.Add(new PluginCatalogPackageModel
                {
                    PackageId = package.PackageId,
                    Title = package.Title,
                    Description = package.Description,
                    Authors = package.Authors,
                    ProjectUrl = package.ProjectUrl,
                    IconUrl = package.IconUrl,
                    LicenseUrl = package.LicenseUrl,
                    Verified = package.Verified,
                    FirstParty = package.PackageId.StartsWith("JalneTec.", System.StringComparison.OrdinalIgnoreCase),
                    RequiresMqtt = requiresMqtt,
                    MqttWarning = requiresMqtt && mqttUnavailable != null ? "This plugin needs an MQTT connection, but " + mqttUnavailable : null,
                    TotalDownloads = package.TotalDownloads,
                    FeedUrl = package.FeedUrl,
                    LatestVersion = latest?.Version,
                    LatestCompatibleVersion = compatible?.Version,
                    IncompatibleReason = incompatibleReason,
                    InstalledCode = installedRow?.Code,
                    InstalledVersion = installedRow?.Version,
                    UpdateAvailable = updateAvailable,
                    Versions = package.Versions.Where(x => x.Listed && (includePrerelease || !x.IsPrerelease)).Select(x => new PluginCatalogVersionModel
                    {
                        Version = x.Version,
                        SdkRange = x.SdkRange,
                        Published = x.Published,
                        Compatible = x.IsCompatibleWithHost(hostSdk),
                        Prerelease = x.IsPrerelease
                    }).ToList()
                });
            }
            return model;
        }

        /// <summary>
        /// The manager is resolved from the request's service provider on every access rather than
        /// injected, so each use within a request goes through GetRequiredService.
        /// </summary>
        private JalneTec.RalriTia.Interfaces.IPluginManager PluginManager => HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Interfaces.IPluginManager>();

        /// <summary>
        /// Returns null while MQTT is connected. Otherwise it returns a lowercase clause that
        /// callers append after "...but ", chosen in order: external server configured, then a
        /// platform with a built-in broker, then nothing configured.
        /// </summary>
        private string? MqttUnavailableText()
        {
            if (this.mqttManager.IsConnected) { return null; }
            var hostConfig = this.configManager.CurrentHostConfig;
            // The external branch needs both the enabled flag and a non-blank server; enabled with
            // a blank server falls through to the later messages.
            if (hostConfig.ExternalMqttEnabled && !string.IsNullOrWhiteSpace(hostConfig.ExternalMqttServer))
            {
                return "the external MQTT server is not connected - check the MQTT settings.";
            }
            if (PlatformEnvironment.Current.IsBalena)
            {
                return "the built-in MQTT broker is not connected.";
            }
            return "no MQTT connection is configured. This installation has no built-in MQTT broker - configure an external MQTT server under Settings → MQTT.";
        }

        [HttpGet("/api/[controller]/plugins")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ListResponse> ListPlugins()
        {
            // Stored install rows drive the list, and runtime statuses are matched to them by
            // code, ignoring case.
            var installed = await this.storageManager.ListInstalledPlugins();
            var statuses = this.PluginManager.GetStatuses();
            var mqttUnavailable = this.MqttUnavailableText();
            var result = new System.Collections.Generic.List<PluginModel>();
            foreach (var row in installed)
            {
                var status = statuses.FirstOrDefault(x => string.Equals(x.Code, row.Code, System.StringComparison.OrdinalIgnoreCase));
                // Without a matching status, name and version come from the stored row, State is
                // "MISSING", FaultCount is 0, and the settings and trigger lists are empty.
                var model = new PluginModel
                {
                    Code = row.Code,
                    Name = status?.Name ?? row.Name,
                    Version = status?.Version ?? row.Version,
                    Enabled = row.Enabled,
                    State = status?.State ?? "MISSING",
                    Error = status?.Error,
                    FaultCount = status?.FaultCount ?? 0,
                    PackageHash = row.PackageHash,
                    Settings = (status?.Settings ?? System.Array.Empty<JalneTec.PluginSdk.PluginSettingDescriptor>()).Select(x => new PluginSettingDescriptorModel
                    {
                        Key = x.Key,
                        Label = x.Label,
                        Type = x.Type.ToString().ToUpper(),
                        Description = x.Description,
                        DefaultValue = x.DefaultValue,
                        Secret = x.Secret,
                        Choices = x.Choices.Select(choice => new PluginSettingChoiceModel { Value = choice.Value, Label = choice.Label }).ToList()
                    }).ToList(),
                    Triggers = (status?.Triggers ?? System.Array.Empty<JalneTec.PluginSdk.PluginTriggerDescriptor>()).Select(x => new PluginTriggerDescriptorModel
                    {
                        Code = x.Code,
                        Label = x.Label,
                        Description = x.Description
                    }).ToList(),
                    BuiltIn = status?.BuiltIn ?? false,
                    Connected = status?.Connected,
                    ConnectionDetail = status?.ConnectionDetail,
                    MqttWarning = status?.UsesMqtt == true && mqttUnavailable != null ? "This plugin needs MQTT, but " + mqttUnavailable : null,
                    PackageId = row.PackageId,
                    Source = row.Source,
                    AvailableVersion = row.AvailableVersion,
                    AutoUpdate = row.AutoUpdate
                };
                // Stored setting values are read per row. Any read or JSON parse failure is
                // swallowed, so one bad row cannot fail the whole listing.
                try
                {
                    var currentSettings = await this.storageManager.GetInstalledPluginSettingsJson(row.Code);
                    if (!string.IsNullOrEmpty(currentSettings)) { model.SettingsValues = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(currentSettings) ?? new System.Collections.Generic.Dictionary<string, string>(); }
                }
                catch { }
                // Secrets never leave the host: an empty value means no value is set, anything else comes back
                // masked.
                foreach (var secretKey in model.Settings.Where(x => x.Secret).Select(x => x.Key))
                {
                    if (model.SettingsValues.TryGetValue(secretKey, out var secretValue) && !string.IsNullOrEmpty(secretValue))
                    {
                        // Only the copy in the response is replaced; the stored value is left as
                        // it is.
                        model.SettingsValues[secretKey] = "••••••••";
                    }
                }
                result.Add(model);
            }
            // Running plugins with no stored row are appended as uploads, shown as enabled,
            // carrying only basic fields.
            foreach (var status in statuses)
            {
                if (!result.Any(x => string.Equals(x.Code, status.Code, System.StringComparison.OrdinalIgnoreCase)))
                {
                    result.Add(new PluginModel
                    {
                        Code = status.Code,
                        Name = status.Name,
                        Version = status.Version,
                        Enabled = true,
                        State = status.State,
                        Error = status.Error,
                        Source = "UPLOAD"
                    });
                }
            }
            // Sorting uses Name, falling back to Code when Name is null, with the default string
            // comparer. The total passed to ListResponse is the full list length, with no paging.
            var ordered = result.OrderBy(x => x.Name ?? x.Code).ToList();
            return new ListResponse(ordered, ordered.Count);
        }

        [HttpPost("/api/[controller]/plugins/upload")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ItemResponse> UploadPlugin()
        {
            var authenticatedUser = await ValidateUser(false);
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings)) { throw new System.UnauthorizedAccessException(); }
            var files = this.Request.Form.Files;
            // Zero files or several files are both rejected before anything is read.
            if (files.Count != 1) { throw new System.ArgumentException("Exactly one .dmxplugin file is expected"); }
            // The upload stream is disposed when the method returns, including when staging
            // throws.
            await using var stream = files[0].OpenReadStream();
            // Staged uploads are tagged "UPLOAD", the same source that ListPlugins gives running
            // plugins with no stored row.
            var staged = await this.PluginManager.StageUploadAsync(stream, "UPLOAD");
            JalneTec.RalriTia.Models.PluginRuntimeStatus? status = null;
            // While plugins are globally disabled the package is only staged. The response then
            // reports active false with a null state, and the log shows PENDING_INSTALL.
            if (!JalneTec.RalriTia.Services.PluginManager.DisablePlugins)
            {
                status = await this.PluginManager.ReloadPluginAsync(staged.Code);
            }
            log.LogInformation("User {User} uploaded plugin {PluginCode} {Version} (state {State})", authenticatedUser.Name, staged.Code, staged.Version, status?.State ?? "PENDING_INSTALL");
            return new ItemResponse(new { code = staged.Code, name = staged.Name, version = staged.Version, packageHash = staged.PackageHash, active = status != null, state = status?.State, error = status?.Error });
        }

        [HttpPost("/api/[controller]/plugins/{code}/reload")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(JalneTec.RalriTia.BusinessObject.UserPermissions.ChangePluginSettings)]
        public async System.Threading.Tasks.Task<ItemResponse> ReloadPlugin([FromRoute] string code)
        {
            var authenticatedUser = await ValidateUser(false);
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings)) { throw new System.UnauthorizedAccessException(); }
            // The plugin manager's returned status is passed to the client as is, including any
            // error.
            var status = await this.PluginManager.ReloadPluginAsync(code);
            log.LogInformation("User {User} reloaded plugin {PluginCode} (state {State})", authenticatedUser.Name, code, status.State);
            return new ItemResponse(new { code = status.Code, state = status.State, error = status.Error });
        }

}
}
