/*
 * Exposes HTTP endpoints for running, polling and cancelling asset scripts, for listing settings,
 * and for discovering other main units on the local network. The script endpoints resolve an
 * IScriptManager from the request's services on each call and hand it the asset id from the route.
 * Run and cancel validate the user and require EditScript, while status is open to any
 * authenticated user and records no activity. Settings come from GetSettingsList and can be
 * narrowed to one section. Discovery results are mapped to web models and returned with their
 * count.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// Queues an asset script for immediate execution. The optional JSON body
        /// <c>{ "payload": "&lt;string&gt;" }</c> is passed to the script as its invocation payload.
        /// </summary>
        [HttpPost("/api/[controller]/script/{id}/run")]
        [RequiresPermission(UserPermissions.EditScript)]
        public async Task<ItemResponse> RunScript([FromRoute] int id, [FromBody(EmptyBodyBehavior = Microsoft.AspNetCore.Mvc.ModelBinding.EmptyBodyBehavior.Allow)] ScriptRunRequest? request = null)
        {
            // The user is checked here as well as by the attribute, and a missing EditScript
            // permission ends the request with UnauthorizedAccessException.
            User user = await ValidateUser();
            if(!user.HasPermission(UserPermissions.EditScript))
                throw new UnauthorizedAccessException();

            IScriptManager manager = HttpContext.RequestServices.GetRequiredService<IScriptManager>();
            // A missing body, a missing payload or an empty string all become null, so the script
            // never receives an empty payload.
            string? payload = string.IsNullOrEmpty(request?.Payload) ? null : request!.Payload;

            // Source is set to MANUAL to mark the run as started from this endpoint rather than by
            // another trigger.
            JalneTec.RalriTia.BusinessObject.ScriptInvocation invocation = new JalneTec.RalriTia.BusinessObject.ScriptInvocation()
            {
                Source = "MANUAL",
                Payload = payload
            };
            // The run is only queued, and the returned state is what the caller sees immediately;
            // later progress is read through the status endpoint.
            var state = await manager.QueueRunById(id, invocation);

            return new ItemResponse(state);
        }

        /// <summary>
        /// Returns the runtime state of a manual script run for the asset.
        /// </summary>
        [HttpGet("/api/[controller]/script/{id}/status")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public ItemResponse GetScriptStatus([FromRoute] int id)
        {
            IScriptManager manager = HttpContext.RequestServices.GetRequiredService<IScriptManager>();
            // The status comes straight from the manager for the given id, with no user lookup.
            return new ItemResponse(manager.GetStatus(id));
        }

        /// <summary>
        /// Cancels an in-flight manual script run for the asset, if any.
        /// </summary>
        [HttpPost("/api/[controller]/script/{id}/cancel")]
        [RequiresPermission(UserPermissions.EditScript)]
        public async Task<EmptyResponse> CancelScript([FromRoute] int id)
        {
            User user = await ValidateUser();
            if(!user.HasPermission(UserPermissions.EditScript))
                throw new UnauthorizedAccessException();

            IScriptManager manager = HttpContext.RequestServices.GetRequiredService<IScriptManager>();
            // The response is empty whether or not a run was in flight for this id.
            manager.CancelRun(id);

            return new EmptyResponse();
        }

        /// <summary>
        /// Returns every settings entry visible to the user, or only those of one section when a
        /// section name is given.
        /// </summary>
        [HttpGet("/api/[controller]/settings/{section}")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> GetSettings(string? section = null)
        {
            User user = await ValidateUser();
            (SettingsHandler primarySettings, List<SettingHeaderModel> settingsList) results = await GetSettingsList(user);
            
            // Parsing ignores case, and a name that matches no member leaves the list unfiltered.
            // A numeric string such as "3" also parses, and then only entries whose section value
            // is 3 are kept.
            if(!string.IsNullOrEmpty(section) && Enum.TryParse(section, true, out SettingHeaderModel.Sections sectionEnum))
                results.settingsList = results.settingsList.Where(x => x.Section == sectionEnum).ToList();

            return new ListResponse(results.settingsList, results.settingsList.Count);
        }

        /// <summary>
        /// Scans the local network for main units, excluding the local node.
        /// Pass refresh=true to re-scan.
        /// </summary>
        [HttpGet("/api/[controller]/linkedunits/discover")]
        [RequiresPermission(UserPermissions.EditLinkedUnits)]
        [NoUserActivity]
        public async Task<ListResponse> DiscoverMainUnits(bool refresh = false)
        {
            // The local node's Uuid is passed so discovery can leave it out, and it is null when
            // no current node is known. Setting refresh to true forces a new scan.
            IReadOnlyList<MainUnitCandidate> candidates = await MainUnitDiscovery.ListAsync(mdnsService,
                networkDiscovery.Current?.Uuid, refresh);

            // Each candidate's address is turned into a string and its HostLabel becomes Host.
            List<LinkedUnitCandidateModel> result = candidates.Select(x => new LinkedUnitCandidateModel()
            {
                Name = x.Name,
                UnitId = x.UnitId,
                Host = x.HostLabel,
                Address = x.Address.ToString(),
                Port = x.Port,
                Entry = x.Entry,
                Version = x.Version,
                Model = x.Model
            }).ToList();

            return new ListResponse(result, result.Count);
        }
    }
}
