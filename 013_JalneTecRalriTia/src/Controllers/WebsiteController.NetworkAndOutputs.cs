/*
 * ASP.NET Core endpoints for music shows, network adapter and Wi-Fi settings, the browser output
 * monitor and DMX-style output configuration, each handing work to storageManager, ioManager or
 * outputManager and wrapping the result in a WebModel response. Requests go from the route
 * attributes through an explicit permission or deployment check to the manager call, and then
 * through a WebModel.Transform mapping back to the client. The current host config supplies the
 * display time zone for music show responses and the hidden-type rule for output types. The output
 * monitor endpoints share one piece of state, the token that ActivateOutputMonitor returns. That
 * token must be passed back to select, status and release, and the X-SignalR-ConnectionId header
 * ties it to a hub connection.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Authorization;

namespace JalneTec.RalriTia.Controllers
{
    /// <summary>
    /// For all general web operations
    /// </summary>
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// /api/[get]/musicshow/list
        /// </summary>
        [HttpGet("/api/[controller]/musicshow/list")]
        [AnyAuthenticatedUser]
        public async Task<WebModel.ListResponse> ListMusicShows()
        {
            // The host config is read once here, so every item in the list is converted with the
            // same display time zone.
            var hc = configManager.CurrentHostConfig;
            var tz = hc.DisplayTimeZoneInfo;
            var items = await storageManager.ListMusicShows();
            // The total count passed is the size of the full returned list, so no paging is
            // applied here.
            return new WebModel.ListResponse(items.Select(x =>
                WebModel.Transform.MusicShowToWeb(tz, x, null)).ToList(), items.Count);
        }

        /// <summary>
        /// /api/GET/musicshow/{id}
        /// </summary>
        [HttpGet("/api/[controller]/musicshow/{id:int}")]
        [Authorization.RequiresLicense(BusinessObject.LicensedFeature.MusicShow)]
        [AnyAuthenticatedUser]
        public async Task<WebModel.ItemResponse> GetMusicShow([FromRoute] int id)
        {
            var musicShow = await storageManager.GetMusicShow(id);
            return new WebModel.ItemResponse(WebModel.Transform.MusicShowToWeb(
                configManager.CurrentHostConfig.DisplayTimeZoneInfo, musicShow, null));
        }

        /// <summary>
        /// /api/GET/musicshow/nextcode
        /// </summary>
        [HttpGet("/api/[controller]/musicshow/nextcode")]
        [Authorization.RequiresLicense(BusinessObject.LicensedFeature.MusicShow)]
        [AnyAuthenticatedUser]
        public async Task<IActionResult> GetNextMusicShowCode()
        {
            // Wrapped in an anonymous object so the JSON body has a single property named
            // nextCode.
            var nextCode = await storageManager.GetNextMusicShowCode();
            return Ok(new { nextCode });
        }

        /// <summary>
        /// /api/POST/musicshow/{id}
        /// </summary>
        /// <param name="id"></param>
        /// <param name="model"></param>
        [HttpPost("/api/[controller]/musicshow/{id:int}")]
        [Authorization.RequiresLicense(BusinessObject.LicensedFeature.MusicShow)]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.EditEffect)]
        public async Task<WebModel.SaveResponse<int>> SaveMusicShow([FromRoute] int id, [FromBody] WebModel.MusicShowModel model)
        {
            // An id of 0 means a new show: the model is mapped onto a fresh MusicShow marked
            // IsSaved = false. Otherwise the stored show is loaded and the model is written over
            // it in place.
            BusinessObject.MusicShow mus;

            try
            {
                if (id == 0)
                    mus = WebModel.Transform.MusicShow(model, new BusinessObject.MusicShow() { IsSaved = false });
                else
                {
                    mus = await storageManager.GetMusicShow(id);
                    WebModel.Transform.MusicShow(model, mus);
                }
            }
            catch (System.ArgumentException ex)
            {
                // Any ArgumentException thrown while loading or mapping is turned into a
                // UserFacingException with the same message, so validation text reaches the client
                // as a user error.
                throw new BusinessObject.UserFacingException(ex.Message);
            }

            // Saving happens outside the try block, so exceptions from SaveMusicShow are not
            // converted and propagate as they are.
            var rtn = new WebModel.SaveResponse(
                await storageManager.SaveMusicShow(mus), configManager.CurrentHostConfig.DisplayTimeZoneInfo
            );

            return rtn;
        }

        /// <summary>
        /// /api/POST/musicshow/{id}/clone
        /// </summary>
        /// <param name="id"></param>
        [HttpPost("/api/[controller]/musicshow/{id:int}/clone")]
        [Authorization.RequiresLicense(BusinessObject.LicensedFeature.MusicShow)]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.EditEffect)]
        public async Task<WebModel.SaveResponse<int>> CloneMusicShow([FromRoute] int id)
        {
            // The clone is created by storage and returned with the display time zone, just like a
            // normal save.
            return new WebModel.SaveResponse(await storageManager.CloneMusicShow(id), configManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }

        /// <summary>
        /// /api/DELETE/musicshow/{id}
        /// </summary>
        /// <param name="id"></param>
        [HttpDelete("/api/[controller]/musicshow/{id:int}")]
        [Authorization.RequiresLicense(BusinessObject.LicensedFeature.MusicShow)]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.DeleteEffect)]
        public async Task<WebModel.EmptyResponse> DeleteMusicShow([FromRoute] int id)
        {
            await storageManager.DeleteMusicShow(id);
            return new WebModel.EmptyResponse();
        }

        /// <summary>
        /// /api/GET/network/adapters
        /// </summary>
        [HttpGet("/api/[controller]/network/adapters")]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.ChangeNetworkSettings)]
        [UserActivities.NoUserActivity]
        public async Task<WebModel.ListResponse> GetNetworkAdapters()
        {
            // This check runs in addition to the RequiresPermission attribute: ValidateUser(false)
            // is asked again and an UnauthorizedAccessException is thrown when the permission is
            // missing.
            if (!(await ValidateUser(false)).HasPermission(BusinessObject.UserPermissions.ChangeNetworkSettings))
                throw new System.UnauthorizedAccessException();

            // Enum values are sent as upper-case names; for example, a Kind value named Wifi would
            // appear as "WIFI". All other adapter fields are copied unchanged.
            var items = (await ioManager.GetNetworkAdapters()).Select(x => new WebModel.NetworkAdapterModel
            {
                Id = x.Id,
                Label = x.Label,
                InterfaceName = x.InterfaceName,
                Driver = x.Driver,
                Kind = x.Kind.ToString().ToUpperInvariant(),
                IsUsb = x.IsUsb,
                Connected = x.Connected,
                UseDHCP = x.UseDHCP,
                Address = x.Address,
                NetmaskLength = x.NetmaskLength,
                Gateway = x.Gateway,
                RouteMetric = x.RouteMetric,
                DefaultRouteMetric = x.DefaultRouteMetric,
                ActiveSsid = x.ActiveSsid,
                Strength = x.Strength
            }).ToList();

            return new WebModel.ListResponse(items, items.Count);
        }

        /// <summary>
        /// /api/GET/network/wifi/scan
        /// </summary>
        /// <param name="adapterId"></param>
        /// <param name="refresh"></param>
        [HttpGet("/api/[controller]/network/wifi/scan")]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.ChangeNetworkSettings)]
        public async Task<WebModel.ListResponse> ScanWifiNetworks([FromQuery] string adapterId = null, [FromQuery] bool refresh = false)
        {
            // adapterId defaults to null and refresh to false; both are passed on to ioManager
            // without further interpretation.
            if (!(await ValidateUser(false)).HasPermission(BusinessObject.UserPermissions.ChangeNetworkSettings))
                throw new System.UnauthorizedAccessException();

            // Security is sent as its upper-cased enum name, in the same way as the adapter Kind.
            var items = (await ioManager.ScanWifiNetworks(adapterId, refresh)).Select(x => new WebModel.WifiNetworkModel
            {
                Ssid = x.Ssid,
                Strength = x.Strength,
                Security = x.Security.ToString().ToUpperInvariant(),
                Active = x.Active,
                Saved = x.Saved
            }).ToList();

            return new WebModel.ListResponse(items, items.Count);
        }

        /// <summary>
        /// /api/POST/network/wifi/connect
        /// Adds (or updates) a saved connection profile and connects using it.
        /// </summary>
        [HttpPost("/api/[controller]/network/wifi/connect")]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.ChangeNetworkSettings)]
        public async Task<WebModel.EmptyResponse> ConnectWifi([FromBody] WebModel.WifiConnectModel request)
        {
            if (!(await ValidateUser(false)).HasPermission(BusinessObject.UserPermissions.ChangeNetworkSettings))
                throw new System.UnauthorizedAccessException();

            // Checked after the permission check and before ioManager is touched, so on any
            // deployment other than Device the request fails with NotSupportedException and no
            // Wi-Fi change is attempted.
            if (Common.PlatformEnvironment.Current.Deployment != Common.DeploymentEnvironment.Device)
                throw new System.NotSupportedException("Wi-Fi configuration is only supported on the built-in device hardware");

            // The client's SSID, password, hidden flag and adapter id are copied as they are into
            // the business request; this controller does no validation of them.
            var success = await ioManager.ConnectWifi(new BusinessObject.WifiConnectRequest
            {
                Ssid = request.Ssid,
                Password = request.Password,
                Hidden = request.Hidden,
                AdapterId = request.AdapterId
            });
            // A false result from ConnectWifi becomes a UserFacingException that names the SSID in
            // its message.
            if (!success)
                throw new BusinessObject.UserFacingException("Unable to connect to " + request.Ssid + ". Check the password and that the network is in range.");

            return new WebModel.EmptyResponse { Info = "Connected to " + request.Ssid };
        }

        /// <summary>
        /// /api/POST/network/wifi/forget
        /// Removes a saved Wi-Fi connection profile.
        /// </summary>
        [HttpPost("/api/[controller]/network/wifi/forget")]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.ChangeNetworkSettings)]
        public async Task<WebModel.EmptyResponse> ForgetWifiNetwork([FromBody] WebModel.WifiForgetModel request)
        {
            if (!(await ValidateUser(false)).HasPermission(BusinessObject.UserPermissions.ChangeNetworkSettings))
                throw new System.UnauthorizedAccessException();

            if (Common.PlatformEnvironment.Current.Deployment != Common.DeploymentEnvironment.Device)
                throw new System.NotSupportedException("Wi-Fi configuration is only supported on the built-in device hardware");

            // A false result is not an error here; the request still succeeds, and only the Info
            // text differs between forgetting a network and finding none saved under that SSID.
            var removed = await ioManager.ForgetWifiNetwork(request.Ssid);

            return new WebModel.EmptyResponse { Info = removed ? "Forgot " + request.Ssid : "No saved network named " + request.Ssid };
        }

        /// <summary>
        /// /api/POST/network/ipconfig
        /// Applies an adapter's addressing directly: DHCP or a static address, and its route priority.
        /// </summary>
        [HttpPost("/api/[controller]/network/ipconfig")]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.ChangeNetworkSettings)]
        public async Task<WebModel.EmptyResponse> SetNetworkAdapterIpConfig([FromBody] WebModel.NetworkAdapterIpConfigModel request)
        {
            if (!(await ValidateUser(false)).HasPermission(BusinessObject.UserPermissions.ChangeNetworkSettings))
                throw new System.UnauthorizedAccessException();

            if (Common.PlatformEnvironment.Current.Deployment != Common.DeploymentEnvironment.Device)
                throw new System.NotSupportedException("Network configuration is only supported on the built-in device hardware");

            // Every field is forwarded even when UseDhcp is true; whatever ioManager does with the
            // static values in DHCP mode decides the outcome.
            await ioManager.SetAdapterIpv4(request.AdapterId, request.UseDhcp, request.Address, request.NetmaskLength, request.Gateway, request.RouteMetric);

            var summary = request.UseDhcp
                ? "DHCP"
                : $"{request.Address}/{request.NetmaskLength}";

            return new WebModel.EmptyResponse { Info = "Applied " + summary + ", route priority " + (request.RouteMetric?.ToString() ?? "automatic") };
        }

        /// <summary>
        /// /api/PUT/outputmonitor
        /// Activates the monitor.
        /// </summary>
        [HttpPut("/api/[controller]/outputmonitor")]
        [AnyAuthenticatedUser]
        public WebModel.ItemResponse ActivateOutputMonitor()
        {
            // Activation needs the caller's SignalR connection id from this header; a missing or
            // empty header ends the request with ArgumentNullException before any monitor state is
            // created.
            var connectionId = (string)Request.Headers["X-SignalR-ConnectionId"];

            if (string.IsNullOrEmpty(connectionId))
                throw new System.ArgumentNullException("SignalR-ConnectionId");

            // The token returned here is the key that select, status and release must send back
            // later.
            var token = storageManager.ActivateOutputMonitor(connectionId);

            return new WebModel.ItemResponse { Data = token };
        }

        /// <summary>
        /// /api/DELETE/outputmonitor
        /// Releases control of the monitor once the browser navigates away from the output monitor page. 
        /// </summary>
        [HttpDelete("/api/[controller]/outputmonitor")]
        [AnyAuthenticatedUser]
        public WebModel.EmptyResponse ReleaseOutputMonitor(string token)
        {
            // Only the token is used here; no connection header is read on release.
            storageManager.ReleaseOutputMonitor(token);

            return new WebModel.EmptyResponse();
        }

        /// <summary>
        /// /api/PUT/outputmonitor/select
        /// Browser → server: which cosmos the user wants to preview (null = no selection).
        /// </summary>
        [HttpPut("/api/[controller]/outputmonitor/select")]
        [AnyAuthenticatedUser]
        public WebModel.BaseResponse SelectOutputMonitorCosmos(int? cosmosId, string token)
        {
            // Refresh the monitor's binding to the hub connection of this request
            var connectionId = (string)Request.Headers["X-SignalR-ConnectionId"];
            // Unlike activation, the header is optional here. When it is present, the stored
            // connection id for this token is replaced, so a connection id that has changed since
            // activation is picked up.
            if (!string.IsNullOrEmpty(connectionId))
                storageManager.UpdateOutputMonitorConnectionId(token, connectionId);

            // A null cosmosId is passed through to storage as "no selection".
            storageManager.SelectOutputMonitorCosmos(token, cosmosId);

            return new WebModel.BaseResponse();
        }

        /// <summary>
        /// /api/GET/outputmonitor/status
        /// Tells the page if it's still the active tab. Used for the periodic check that detects when the user has opened the page in another tab.
        /// </summary>
        [HttpGet("/api/[controller]/outputmonitor/status")]
        [AnyAuthenticatedUser]
        [UserActivities.NoUserActivity]
        public WebModel.BaseResponse GetOutputMonitorStatus(string token)
        {
            // The same optional rebinding as in SelectOutputMonitorCosmos, so the periodic poll
            // also keeps the token tied to the current hub connection.
            var connectionId = (string)Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(connectionId))
                storageManager.UpdateOutputMonitorConnectionId(token, connectionId);

            // Success carries the answer to "is this token still the active monitor", not whether
            // the request itself worked.
            return new WebModel.BaseResponse { Success = storageManager.IsOutputMonitorActive(token) };
        }

        /// <summary>
        /// /api/GET/output/list
        /// </summary>
        [HttpGet("/api/[controller]/output/list")]
        [AnyAuthenticatedUser]
        public async Task<WebModel.ListResponse> ListOutputs()
        {
            var items = await storageManager.ListOutputs();
            var models = new System.Collections.Generic.List<WebModel.SearchOutputModel>();
            // Each stored output is paired with its live status from outputManager, looked up by
            // OutputId, before being mapped for the list.
            foreach (var x in items)
            {
                var os = outputManager.GetOutputStatus(x.OutputId);
                models.Add(WebModel.Transform.SearchOutputToWeb(x, os, null));
            }

            return new WebModel.ListResponse(models, models.Count);
        }

        /// <summary>
        /// /api/GET/output/{id}
        /// </summary>
        /// <param name="id"></param>
        [HttpGet("/api/[controller]/output/{id}")]
        [AnyAuthenticatedUser]
        public async Task<WebModel.ItemResponse> GetOutput([FromRoute] int id)
        {
            BusinessObject.Output item;
            // An id of 0 returns an unsaved template instead of a stored record. It gets the next
            // free code, starts at cosmos 1 and universe 1 with a single universe, and uses
            // OutputInstanceId 0.
            if (id == 0)
            {
                item = new BusinessObject.Output
                {
                    Code = await storageManager.GetNextOutputCode(),
                    Name = "New Output",
                    StartCosmosId = 1,
                    StartUniverseId = 1,
                    UniverseCount = 1,
                    OutputInstanceId = 0
                };
            }
            else
            {
                item = await storageManager.GetOutput(id);
                // The stored type, port and device are matched against the outputs outputManager
                // knows about now; when there is no match the instance id falls back to 0.
                var (outputInstanceId, _) = outputManager.FindOutputMatch(item.OutputType, item.PortId, item.DeviceId);
                item.OutputInstanceId = outputInstanceId ?? 0;
            }

            var output = WebModel.Transform.OutputToWeb(item, null);
            // SupportsUniverseId is taken from the resolved instance id, so a new or unmatched
            // output is asked about with instance 0.
            output.SupportsUniverseId = outputManager.SupportsUniverseId(item.OutputInstanceId);
            return new WebModel.ItemResponse(output);
        }

        /// <summary>
        /// /api/POST/output/{id}
        /// </summary>
        /// <param name="id"></param>
        /// <param name="model"></param>
        [HttpPost("/api/[controller]/output/{id}")]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.EditOutput)]
        public async Task<WebModel.SaveResponse<int>> SaveOutput([FromRoute] int id, [FromBody] WebModel.OutputModel model)
        {
            if (!(await ValidateUser(false)).HasPermission(BusinessObject.UserPermissions.EditOutput))
                throw new System.UnauthorizedAccessException();

            // For id 0 a blank Output is filled from the model; otherwise the model is mapped onto
            // the stored record.
            var check = id == 0 ? new BusinessObject.Output() : await storageManager.GetOutput(id);
            WebModel.Transform.Output(model, check);

            // ToDictionary throws ArgumentException if two available outputs share an
            // OutputInstanceId. If the chosen instance id is not found, the type, port and device
            // values keep whatever the stored record and mapping left.
            if (outputManager.ListOutputs().ToDictionary(x => x.OutputInstanceId).TryGetValue(check.OutputInstanceId, out var availableOutputs))
            {
                check.OutputType = availableOutputs.PortType;
                check.PortId = availableOutputs.PortId;
                check.DeviceId = availableOutputs.DeviceId;
                // PluginPortType is set to the port id only for plugin ports and cleared for every
                // other type.
                check.PluginPortType = availableOutputs.PortType == WelvaLio.Contract.StreamPortTypes.Plugin
                    ? availableOutputs.PortId
                    : null;
            }

            await storageManager.SaveOutput(check);

            // Runs after the save so the refresh sees the updated output list.
            await JalneTec.RalriTia.Services.SnapConfigIssueHelper.RefreshAsync(storageManager, configManager, log);

            // OutputId is read after SaveOutput has run, and no time zone or extra data is
            // returned for outputs.
            return new WebModel.SaveResponse<int>(check.OutputId, null, null);
        }

        /// <summary>
        /// /api/DELETE/output/{id}
        /// </summary>
        /// <param name="id"></param>
        [HttpDelete("/api/[controller]/output/{id}")]
        [Authorization.RequiresPermission(BusinessObject.UserPermissions.DeleteOutput)]
        public async Task<WebModel.EmptyResponse> DeleteOutput([FromRoute] int id)
        {
            if (!(await ValidateUser(false)).HasPermission(BusinessObject.UserPermissions.DeleteOutput))
                throw new System.UnauthorizedAccessException();

            await storageManager.GetOutput(id);

            await storageManager.DeleteOutput(id);

            // The same refresh as after a save, run once the output is gone.
            await JalneTec.RalriTia.Services.SnapConfigIssueHelper.RefreshAsync(storageManager, configManager, log);

            return new WebModel.EmptyResponse();
        }

        /// <summary>
        /// /api/GET/outputtypes
        /// </summary>
        /// <returns></returns>
        [HttpGet("/api/[controller]/outputtypes")]
        [AnyAuthenticatedUser]
        public WebModel.ListResponse GetOutputTypes()
        {
            var hc = configManager.CurrentHostConfig;
            // Port types that SigNetFeature hides for this host config are dropped first. The
            // remaining entries are keyed by OutputInstanceId, and ToDictionary throws on
            // duplicate ids.
            var avails = outputManager.ListOutputs()
                .Where(x => !Services.SigNetFeature.IsHiddenFromConfiguration(x.PortType, hc))
                .ToDictionary(x => x.OutputInstanceId)
                .Select(x => new WebModel.OutputTypeModel
                {
                    OutputInstanceId = x.Key,
                    DescriptionText = x.Value.Description,
                    SubPortCount = outputManager.GetOutputSubPortCount(x.Key) ?? 0,
                    MaxUniverseCount = 1000,
                    MaxUniverseId = WelvaLio.Contract.StreamPortOutput.GetMaxUniverseId(x.Value.PortType),
                    OutputType = x.Value.PortType != WelvaLio.Contract.StreamPortTypes.Plugin ? x.Value.PortType.ToString().ToUpper() : x.Value.PortId.ToUpper(),
                    SupportsUniverseId = outputManager.SupportsUniverseId(x.Key),
                    IsVirtual = x.Value.PortType == WelvaLio.Contract.StreamPortTypes.Virtual || x.Value.PortType == WelvaLio.Contract.StreamPortTypes.Plugin
                }).ToList();
            // The count is the size of the filtered list, so hidden types are not counted.
            return new WebModel.ListResponse(avails, avails.Count);
        }
    }
}
