/*
 * HTTP API endpoints for reading, saving, deleting and testing output events, listing plugin
 * action providers and their targets, reading and switching Internet Passthrough, finding Connect
 * Helpers over mDNS, and administering satellite unit API keys, with a metronome snapshot helper
 * at the end. Endpoints that declare a permission for input triggers, output events or passthrough
 * also load the user with ValidateUser and check that permission again, throwing
 * UnauthorizedAccessException when it is missing. Persistent data goes through storageManager. The
 * plugin action registry, MdnsService and SatelliteUnitAdmin are resolved from the request's
 * service provider on each use. Helper discovery runs mDNS results through SelectReachableAddress
 * and IsSameSubnet before the models are sorted by name.
 */
using JalneTec.RalriTia.Authorization;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.PluginSdk;
using Haukcode.Network;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Controllers
{

    public partial class WebsiteController : ControllerBase
    {

        #region Input Triggers

        /// <summary>
        /// Delete input trigger
        /// </summary>
        [HttpDelete("/api/[controller]/inputtrigger/{id}")]
        [RequiresPermission(UserPermissions.DeleteInputTrigger)]
        public async Task<EmptyResponse> DeleteInputTrigger([FromRoute] int id)
        {
            // The permission attribute is backed by an explicit check on the validated user, so
            // the method refuses the call even when the attribute check is not applied.
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.DeleteInputTrigger))
                throw new UnauthorizedAccessException();

            await this.storageManager.GetInputTrigger(id);
            await this.storageManager.DeleteInputTrigger(id);
            return new EmptyResponse();
        }

        #endregion

        #region Output Events

        /// <summary>
        /// List output events
        /// </summary>
        [HttpGet("/api/[controller]/outputevent/list")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListOutputEvents()
        {
            var outputEvents = await this.storageManager.ListOutputEvents();
            var actionRegistry = HttpContext.RequestServices.GetRequiredService<PluginActionRegistry>();
            var extMgr = HttpContext.RequestServices.GetRequiredService<IExtConnManager>();
            // Each stored event maps to one web model, so the count passed to ListResponse is
            // exactly the number of stored events.
            var results = outputEvents.Select(x => Transform.SearchOutputEventToWeb(x)).ToList();
            return new ListResponse(results, results.Count);
        }

        /// <summary>
        /// Get output event
        /// </summary>
        [HttpGet("/api/[controller]/outputevent/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetOutputEvent([FromRoute] int id)
        {
            OutputEvent outputEvent;
            // Id 0 asks for a blank template rather than a stored event. It is built in memory
            // with the next free code and fixed defaults, and IsSaved is false because nothing is
            // written to storage here.
            if (id == 0)
            {
                outputEvent = new OutputEvent()
                {
                    IsSaved = false,
                    Code = await this.storageManager.GetNextOutputEventCode(),
                    Name = "New Event",
                    Port = 9999,
                    Channel = 1,
                    Address = "/event",
                    UniverseId = 1
                };
            }
            else
            {
                outputEvent = await this.storageManager.GetOutputEvent(id);
            }
            // The host's display time zone goes to the transform together with the event, so both
            // the template and stored events are shaped by the same host setting.
            var result = Transform.OutputEventToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, outputEvent);
            return new ItemResponse(result);
        }

        /// <summary>
        /// Saves an output event
        /// </summary>
        [HttpPost("/api/[controller]/outputevent/{id}")]
        [RequiresPermission(UserPermissions.EditOutputEvent)]
        public async Task<SaveResponse<int>> SaveOutputEvent([FromRoute] int id, [FromBody] OutputEventModel model)
        {
            var user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditOutputEvent))
                throw new UnauthorizedAccessException();

            OutputEvent outputEvent;
            // Id 0 creates a new event with IsSaved false. Any other id loads the stored event so
            // the model's values are applied on top of it instead of replacing it wholesale.
            if (id == 0)
            {
                outputEvent = new OutputEvent()
                {
                    IsSaved = false,
                };
            }
            else
            {
                outputEvent = await this.storageManager.GetOutputEvent(id);
            }

            // The model is copied into the entity before saving. The id returned below is read
            // only after SaveOutputEvent has returned.
            Transform.OutputEvent(model, outputEvent);
            await this.storageManager.SaveOutputEvent(outputEvent);

            return new SaveResponse<int>(outputEvent.OutputEventId);
        }

        /// <summary>
        /// Delete output event
        /// </summary>
        [HttpDelete("/api/[controller]/outputevent/{id}")]
        [RequiresPermission(UserPermissions.DeleteOutputEvent)]
        public async Task<EmptyResponse> DeleteOutputEvent([FromRoute] int id)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.DeleteOutputEvent))
                throw new UnauthorizedAccessException();

            await this.storageManager.GetOutputEvent(id);
            await this.storageManager.DeleteOutputEvent(id);
            return new EmptyResponse();
        }

        /// <summary>
        /// Test output event
        /// </summary>
        [HttpPut("/api/[controller]/outputevent/{id}/test")]
        [RequiresPermission(UserPermissions.EditOutputEvent)]
        public async Task<BaseResponse> TestOutputEvent([FromRoute] int id)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditOutputEvent))
                throw new UnauthorizedAccessException();
            // A null result means the test passed. Any other string is the failure text and goes
            // back to the caller inside an ErrorResponse built with 200 rather than as an
            // exception.
            string error = await this.storageManager.TestOutputEvent(id);
            if (error != null)
                return new ErrorResponse(200, error);
            return new EmptyResponse();
        }

        /// <summary>
        /// List available output event action providers (installed plugins with IoActionProvider)
        /// </summary>
        [HttpGet("/api/[controller]/outputevent/actionproviders")]
        [AnyAuthenticatedUser]
        public ListResponse ListOutputEventActionProviders()
        {
            // Only the plugin name and display name of each registered provider are exposed, and
            // the list order is the registry's order.
            var registry = HttpContext.RequestServices.GetRequiredService<PluginActionRegistry>();
            var providers = registry.GetProviders().Select(x => new PluginActionProviderModel
            {
                PluginName = x.PluginName,
                DisplayName = x.DisplayName,
            }).ToList();
            return new ListResponse(providers, providers.Count);
        }

        /// <summary>
        /// List available targets for a given plugin action provider
        /// </summary>
        [HttpGet("/api/[controller]/outputevent/actiontargets/{pluginName}")]
        [AnyAuthenticatedUser]
        public async Task<BaseResponse> ListOutputEventActionTargets([FromRoute] string pluginName)
        {
            var registry = HttpContext.RequestServices.GetRequiredService<PluginActionRegistry>();
            var provider = registry.Get(pluginName);
            // An unknown or stopped plugin is reported as an ErrorResponse rather than thrown,
            // matching how provider failures are returned below.
            if (provider == null)
                return new ErrorResponse(200, $"Plugin {pluginName} is not running or has no action provider registered");

            try
            {
                // RequestAborted is passed on so the provider's target lookup can be cancelled
                // when the client disconnects.
                var targets = await provider.GetTargetsAsync(HttpContext.RequestAborted);
                var results = targets.Select(x => new PluginActionTargetModel
                {
                    Id = x.Id,
                    Label = x.Label,
                    Group = x.Group,
                }).ToList();
                return new ListResponse(results, results.Count);
            }
            catch (Exception ex)
            {
                // Any exception from the provider becomes an error message prefixed with the
                // provider's display name, so the caller can tell which plugin failed.
                return new ErrorResponse(200, $"{provider.DisplayName}: {ex.Message}");
            }
        }

        #endregion

        /// <summary>
        /// Get Internet Passthrough activation status (the JalneTec Connect gateway).
        /// </summary>
        [HttpGet("/api/[controller]/internetpassthrough/status")]
        [RequiresPermission(UserPermissions.ChangeNetworkSettings)]
        [NoUserActivity]
        public async Task<ItemResponse> GetInternetPassthroughStatus()
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.ChangeNetworkSettings))
                throw new UnauthorizedAccessException();

            // The manager's status is copied field by field into the web model, so a status field
            // missing from this initializer does not reach the client.
            var status = await ioManager.GetInternetPassthroughStatus();

            return new ItemResponse(new InternetPassthroughStatusModel
            {
                Supported = status.Supported,
                Active = status.Active,
                HelperAddress = status.HelperAddress,
                HelperPort = status.HelperPort,
                ActivatedUtc = status.ActivatedUtc,
                HelperReachable = status.HelperReachable,
                InternetReachable = status.InternetReachable,
                VpnConnected = status.VpnConnected,
                AlreadyOnline = status.AlreadyOnline,
            });
        }

        /// <summary>
        /// List JalneTec Connect Helper services currently discoverable via mDNS.
        /// </summary>
        [HttpGet("/api/[controller]/internetpassthrough/discover")]
        [RequiresPermission(UserPermissions.ChangeNetworkSettings)]
        public async Task<ListResponse> DiscoverConnectHelpers([FromQuery] bool refresh = false)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.ChangeNetworkSettings))
                throw new UnauthorizedAccessException();

            // The service type is the same for both branches. Only refresh decides whether a new
            // probe runs or the maintained cache is read.
            var mdnsService = HttpContext.RequestServices.GetRequiredService<MdnsService>();
            // Refresh re-probes (so the list is current); GetDiscovered returns the maintained cache.
            var helpers = refresh
                ? await mdnsService.RefreshDiscoveredServicesAsync(ConnectHelperServiceType)
                : await mdnsService.GetDiscoveredServicesAsync(ConnectHelperServiceType);

            // Local interfaces are read once per request and shared by every helper's address
            // selection.
            var localInterfaces = Utils.GetCommonInterfaces(true);
            var result = helpers
                .Select(p => new { Service = p, Address = SelectReachableAddress(p, localInterfaces) })
                .Where(x => x.Address != null)
                .Select(x =>
                {
                    string version = null;
                    // Missing TXT properties leave version and auth null. AuthRequired is true
                    // only for the exact value "1": "1" gives true, while "true", "0" or a missing
                    // key give false.
                    x.Service.Properties.TryGetValue("version", out version);
                    string auth = null;
                    x.Service.Properties.TryGetValue("auth", out auth);
                    return new ConnectHelperModel
                    {
                        Name = x.Service.InstanceName,
                        Address = x.Address.ToString(),
                        Port = x.Service.Port,
                        Version = version,
                        AuthRequired = auth == "1",
                    };
                })
                .OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .ToList();

            return new ListResponse(result, result.Count);
        }

        private static System.Net.IPAddress SelectReachableAddress(global::Haukcode.Mdns.ServiceProfile helper, IList<(string Interface, string IP, System.Net.IPAddress Network, System.Net.IPAddress Netmask)> localInterfaces)
        {
            // The Addresses list takes priority over the single Address. If both are empty the
            // helper has nothing to offer and null is returned.
            var addresses = helper.Addresses.Count > 0
                ? helper.Addresses
                : helper.Address != null
                    ? new[] { helper.Address }
                    : Array.Empty<System.Net.IPAddress>();

            if (addresses.Count == 0)
                return null;

            foreach (var localInterface in localInterfaces)
            {
                foreach (var address in addresses)
                {
                    if (IsSameSubnet(address, localInterface.Network, localInterface.Netmask))
                        return address;
                }
            }

            return addresses[0];
        }

        private static bool IsSameSubnet(System.Net.IPAddress left, System.Net.IPAddress right, System.Net.IPAddress netmask)
        {
            if (netmask == null)
                return false;

            var leftValue = left.GetAddressBytes();
            var rightValue = right.GetAddressBytes();
            var maskValue = netmask.GetAddressBytes();
            if (leftValue.Length != 4 || rightValue.Length != 4 || maskValue.Length != 4)
                return false;

            for (int i = 0; i < 4; i++)
            {
                if ((leftValue[i] & maskValue[i]) != (rightValue[i] & maskValue[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Activate Internet Passthrough with the supplied Helper coordinates.
        /// </summary>
        [HttpPost("/api/[controller]/internetpassthrough/activate")]
        [RequiresPermission(UserPermissions.ChangeNetworkSettings)]
        public async Task<EmptyResponse> ActivateInternetPassthrough([FromBody] InternetPassthroughActivateModel request)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.ChangeNetworkSettings))
                throw new UnauthorizedAccessException();

            // The deployment check comes after the permission check and before ioManager is
            // called, so on other deployments an authorised user gets NotSupportedException and
            // networking is left untouched.
            if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.BuiltIn)
                throw new NotSupportedException("Internet Passthrough is only supported on the built-in device hardware");

            // Address, port, login and password are passed through unchecked. The returned Info
            // only echoes the address and port.
            await ioManager.ActivateInternetPassthrough(request.Address, request.Port, request.Login, request.Password);
            return new EmptyResponse { Info = $"Activating passthrough via {request.Address}:{request.Port}" };
        }

        /// <summary>
        /// Deactivate Internet Passthrough and restore normal networking.
        /// </summary>
        [HttpPost("/api/[controller]/internetpassthrough/deactivate")]
        [RequiresPermission(UserPermissions.ChangeNetworkSettings)]
        public async Task<EmptyResponse> DeactivateInternetPassthrough()
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.ChangeNetworkSettings))
                throw new UnauthorizedAccessException();

            // Same deployment gate as activation, so deactivation can only be requested where
            // activation was possible.
            if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.BuiltIn)
                throw new NotSupportedException("Internet Passthrough is only supported on the built-in device hardware");

            await ioManager.DeactivateInternetPassthrough();
            return new EmptyResponse();
        }

        #region Satellite Units

        /// <summary>
        /// List API keys with hardware-software unit type (to access service from satellite JalneTec controllers).
        /// </summary>
        [HttpGet("/api/[controller]/linkedunits/satellites")]
        [RequiresLicense(LicensedFeature.DistributedRig)]
        [RequiresPermission(UserPermissions.EditLinkedUnits)]
        [NoUserActivity] // Polled by the Satellite Units settings page; would flood LastActivity/AuditLog.
        public async Task<ItemResponse> ListSatelliteUnits()
        {
            // A unit running as a satellite reports only its own role and version. The key list is
            // read only when this unit is not a satellite, and otherwise Units keeps whatever the
            // model initializes it to.
            var model = new SatelliteUnitListModel
            {
                IsSatellite = configManager.RunsAsSatellite,
                ThisVersion = configManager.GetCurrentVersion(),
            };

            if (!model.IsSatellite)
            {
                var apis = await storageManager.ListSatelliteUnitApis();
                // Ordering by the boolean puts false before true, which is what places unapproved
                // keys ahead of approved ones. Names then sort case-insensitively under the
                // current culture.
                model.Units = apis.Select(ToSatelliteUnitModel)
                    .OrderBy(x => x.Approved) // pending requests first
                    .ThenBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
                    .ToList();
            }

            return new ItemResponse(model);
        }

        /// <summary>
        /// Approved satellite API keys, for the Linked Unit IO "Owner API Key" dropdown (not admin-gated, since that form allocation users need it too).
        /// </summary>
        [HttpGet("/api/[controller]/linkedunits/satellites/options")]
        [RequiresLicense(LicensedFeature.DistributedRig)]
        [RequiresPermission(UserPermissions.EditLinkedUnits, UserPermissions.EditOutputEvent)]
        [NoUserActivity] // Fetched on Linked Unit IO form open/refresh; would flood LastActivity/AuditLog.
        public async Task<ListResponse> ListSatelliteUnitOptions()
        {
            var apis = await storageManager.ListSatelliteUnitApis();
            // Only approved keys are offered. Each becomes a Value/Text pair of API id and name,
            // cast to object so the list can be handed to ListResponse.
            var results = apis.Where(x => x.Approved).OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
                .Select(x => new { Value = x.ApiId, Text = x.Name }).Cast<object>().ToList();
            return new ListResponse(results, results.Count);
        }

        /// <summary>
        /// Approve a pending satellite unit requesting to connect.
        /// </summary>
        [HttpPost("/api/[controller]/linkedunits/satellites/{apiId}/approve")]
        [RequiresLicense(LicensedFeature.DistributedRig)]
        [RequiresPermission(UserPermissions.EditLinkedUnits)]
        [UserActivity("Satellite Unit", "Approve")]
        public async Task<ItemResponse> ApproveSatelliteUnit(int apiId)
        {
            // Approval, revocation, renaming and removal are all delegated to SatelliteUnitAdmin.
            // The returned key is mapped with ToSatelliteUnitModel so the response also carries
            // the live connection state.
            Api api = await SatelliteUnitAdmin.Approve(apiId);
            return new ItemResponse(ToSatelliteUnitModel(api));
        }

        /// <summary>
        /// Revoke approval of a satellite unit (it will be refused when it next connects).
        /// </summary>
        [HttpPost("/api/[controller]/linkedunits/satellites/{apiId}/revoke")]
        [RequiresLicense(LicensedFeature.DistributedRig)]
        [RequiresPermission(UserPermissions.EditLinkedUnits)]
        [UserActivity("Satellite Unit", "Revoke")]
        public async Task<ItemResponse> RevokeSatelliteUnitApproval(int apiId)
        {
            Api api = await SatelliteUnitAdmin.Revoke(apiId);
            return new ItemResponse(ToSatelliteUnitModel(api));
        }

        /// <summary>
        /// Rename a satellite unit.
        /// </summary>
        [HttpPost("/api/[controller]/linkedunits/satellites/{apiId}/rename")]
        [RequiresLicense(LicensedFeature.DistributedRig)]
        [RequiresPermission(UserPermissions.EditLinkedUnits)]
        [UserActivity("Satellite Unit", "Rename")]
        public async Task<ItemResponse> RenameSatelliteUnit(int apiId, [FromBody] RenameSatelliteUnitRequest request)
        {
            Api api = await SatelliteUnitAdmin.Rename(apiId, request.Name);
            return new ItemResponse(ToSatelliteUnitModel(api));
        }

        /// <summary>
        /// Delete a satellite unit API key (it will no longer be able to connect).
        /// </summary>
        [HttpDelete("/api/[controller]/linkedunits/satellites/{apiId}")]
        [RequiresLicense(LicensedFeature.DistributedRig)]
        [RequiresPermission(UserPermissions.EditLinkedUnits)]
        [UserActivity("Satellite Unit", "Delete")]
        public async Task<BaseResponse> DeleteSatelliteUnit(int apiId)
        {
            // Unlike the other satellite actions, deletion returns a plain BaseResponse, since
            // there is no key left to describe.
            await SatelliteUnitAdmin.Remove(apiId);
            return new BaseResponse();
        }

        /// <summary>
        /// Resolved from the request's services on every access rather than stored, so each action
        /// resolves it once inside the current request.
        /// </summary>
        private SatelliteUnitAdmin SatelliteUnitAdmin
        {
            get { return HttpContext.RequestServices.GetRequiredService<SatelliteUnitAdmin>(); }
        }

        /// <summary>
        /// Combines the stored key with two registry lookups by ApiId: reported unit info and the
        /// live connection. Either may be null. Address, Version and ConnectedSince then become
        /// null, and Connected is false when there is no connection entry.
        /// </summary>
        private SatelliteUnitModel ToSatelliteUnitModel(Api api)
        {
            var info = linkedUnitRegistry.GetInfo(api.ApiId);
            var connection = linkedUnitRegistry.Get(api.ApiId);
            return new SatelliteUnitModel
            {
                ApiId = api.ApiId,
                Name = api.Name,
                Approved = api.Approved,
                Created = api.Created,
                LastConnect = api.LastConnect,
                Address = info?.Address,
                Version = info?.AppVersion,
                VersionMismatch = info?.DataModelHash != null && info.DataModelHash != "403afdd5e34c8ba25ba3b8c01d4a2da7f72d91f0aaeeb9b4d694a226f3ae1b8f",
                Connected = connection != null,
                ConnectedSince = connection?.ConnectedAt,
            };
        }

        #endregion

        #region Metronome

        /// <summary>
        /// Captures the metronome's current values for the client. Bpm is rounded to one decimal,
        /// so 120.46 becomes 120.5, while ManualBpm is passed unrounded. Source and FollowState are
        /// sent as upper-case enum names.
        /// </summary>
        static MetronomeStateModel SnapshotMetronome(IMetronomeManager m) => new MetronomeStateModel
        {
            Bpm = Math.Round(m.CurrentBpm, 1),
            ManualBpm = m.ManualBpm,
            IsRunning = m.IsRunning,
            LatencyMs = m.LatencyMs,
            Source = m.Source.ToString().ToUpper(),
            FollowState = m.FollowState.ToString().ToUpper(),
        };

        #endregion
    }
}
