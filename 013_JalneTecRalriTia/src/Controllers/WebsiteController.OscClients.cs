/*
 * HTTP endpoints on the partial website controller, grouped into four areas: control-surface
 * runtime actions, control-surface templates fetched from the cloud web service, OSC client
 * configuration and sender lists, and control values. Handlers combine the injected
 * storageManager, webServiceClient and configManager with services resolved from
 * HttpContext.RequestServices on each call, such as IControlSurfaceManager, OscServer and
 * IControlValueManager. Saving or deleting an OSC client writes to storage first. It then rescans
 * devices and refreshes the OscServer client configuration, so the live listener picks up the
 * change. Template download failures become an empty list for the listing and a
 * KeyNotFoundException for a single template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JalneTec.RalriTia.Authorization;
using JalneTec.CloudApi;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Controllers;

public partial class WebsiteController
{
    /// <summary>
    /// Release a trigger assignment — fired by the frontend when a surface
    /// button is let go.
    /// </summary>
    [HttpPost]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/controlsurface/release")]
    public async Task<EmptyResponse> ReleaseControlSurfaceAssignment([FromBody] TriggerAssignmentRequest request)
    {
        await ValidateUser();

        var surface = await storageManager.GetControlSurface(request.ControlSurfaceId);
        // The assignment is looked up only within the requested surface's own assignments. A
        // missing id, or an id from another surface, throws KeyNotFoundException instead of
        // continuing with null.
        var assignment = surface.Assignments.FirstOrDefault(a => a.ControlSurfaceAssignmentId == request.AssignmentId)
            ?? throw new KeyNotFoundException($"Assignment {request.AssignmentId} not found on surface {request.ControlSurfaceId}.");
        // Only the assignment's configured Action object is passed to ProcessTriggerRelease, so an
        // assignment without one is rejected before storage is called.
        if (assignment.Action == null)
            throw new InvalidOperationException("Assignment has no trigger action configured.");
        await storageManager.ProcessTriggerRelease(assignment.Action);
        return new();
    }

    /// <summary>
    /// Pushes a continuous value to one surface assignment through the control-surface manager. It
    /// is marked NoUserActivity, like the polling endpoints, so these updates are not recorded as
    /// user activity.
    /// </summary>
    [HttpPost]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    [Route("/api/[controller]/controlsurface/continuous")]
    public async Task<EmptyResponse> ApplyContinuousValue([FromBody] ContinuousValueRequest request)
    {
        await ValidateUser();
        var manager = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        // The manager reports failure as false rather than throwing. That result is turned into an
        // exception here, so the caller never gets an empty success for a value that was not
        // applied.
        if (!await manager.ApplyContinuousValue(request.ControlSurfaceId, request.AssignmentId, request.Value))
            throw new InvalidOperationException("Assignment is not CC-bound or was not found.");
        return new();
    }

    /// <summary>
    /// Active-bank change request from the frontend.
    /// </summary>
    [HttpPost]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/controlsurface/setbank")]
    public async Task<EmptyResponse> SetActiveBank([FromBody] SetActiveBankRequest request)
    {
        await ValidateUser();
        var manager = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        // The bank index is passed through unchanged. Any range check on it is left to the
        // manager.
        await manager.SetActiveBank(request.ControlSurfaceId, request.BankIndex);
        return new();
    }

    /// <summary>
    /// Lists the UDP ports claimed by the host's OSC listener and by the stored control surfaces,
    /// so the frontend can show which ports are taken.
    /// </summary>
    [HttpGet]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/controlsurface/reservedports")]
    public async Task<ListResponse> ListReservedUdpPorts()
    {
        await ValidateUser();
        var surfaces = await storageManager.ListControlSurfaces();
        // Resolve combines the host config's OscPort with every stored surface. The results are
        // then sorted by port in ascending order, and each enum owner kind is turned into its name
        // string for the web model.
        var reservations = UdpPortReservations.Resolve(configManager.CurrentHostConfig.OscPort, surfaces);
        var list = reservations
            .OrderBy(r => r.Port)
            .Select(r => new UdpPortReservationModel
            {
                Port = r.Port,
                OwnerKind = r.OwnerKind.ToString(),
                ControlSurfaceId = r.ControlSurfaceId,
                Description = r.Description,
            })
            .ToList();
        return new ListResponse(list, list.Count);
    }

    [HttpGet]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/controlsurface/templates")]
    public async Task<ListResponse> ListControlSurfaceTemplates()
    {
        // The list starts empty, so a failed fetch below still returns a valid response with a
        // count of 0.
        var templates = new List<ControlSurfaceTemplateInfoModel>();
        try
        {
            var templateFiles = await webServiceClient.GetDemoFiles(ControlSurfaceTemplateCloudType);

            // Templates with a blank Code are dropped because Code becomes Model, the value the
            // template/{model} endpoint takes. DisplayName falls back to Code, and Description
            // falls back to an empty string. The transport parse ignores case, and an unparseable
            // transport gives a null Type instead of failing the whole list. A null CompanionFiles
            // stays null, and companions with a blank Kind are skipped.
            templates = templateFiles.Where(t => !string.IsNullOrWhiteSpace(t.Code)).Select(t => new ControlSurfaceTemplateInfoModel
            {
                Model = t.Code!,
                DisplayName = t.Name ?? t.Code!,
                Description = t.Description ?? string.Empty,
                Transport = t.Transport,
                // Web DTO carries a transport *group* string. Derive it from
                // the template's own wire transport via the shared mapper.
                Type = Enum.TryParse<ControlSurfaceTransport>(t.Transport, true, out var templateTransport)
                    ? templateTransport.FromTransport().ToString().ToUpperInvariant()
                    : null,
                CompanionFiles = t.CompanionFiles?
                    .Where(c => !string.IsNullOrWhiteSpace(c.Kind))
                    .Select(c => new ControlSurfaceTemplateCompanionModel
                    {
                        Kind = c.Kind!,
                        DisplayName = string.IsNullOrWhiteSpace(c.DisplayName) ? c.Kind! : c.DisplayName!,
                        FileName = c.BlobName ?? string.Empty,
                        SizeBytes = c.SizeBytes,
                        Available = c.Available,
                    })
                    .ToList(),
            }).ToList();
        }
        catch (Exception ex)
        {
            // Every exception from the fetch or the mapping ends here and is only logged as a
            // warning. As a result, the frontend sees the same empty list whether the service
            // failed or simply has no templates.
            log.LogWarning(ex, "Failed to fetch control-surface templates from MainWebApi: {Message}", ex.Message);
        }
        return new ListResponse(templates, templates.Count);
    }

    [HttpGet]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/controlsurface/template/{model}")]
    public async Task<ItemResponse> GetControlSurfaceTemplate([FromRoute] string model)
    {
        CloudTemplateEnvelope? envelope;
        try
        {
            // The download stream is disposed when the try block ends, after deserialization has
            // read it.
            using var templateStream = await webServiceClient.GetDemoFile(ControlSurfaceTemplateCloudType, model);
            // Property names are matched without regard to case, so camelCase and PascalCase JSON
            // both bind to the envelope.
            envelope = await System.Text.Json.JsonSerializer.DeserializeAsync<CloudTemplateEnvelope>(templateStream, new System.Text.Json.JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
            });
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Failed to download control-surface template '{Model}' from MainWebApi: {Message}", model, ex.Message);
            // Download errors and JSON errors are both reported to the caller as not found. The
            // original exception appears only in the log.
            throw new KeyNotFoundException($"Template '{model}' could not be downloaded.");
        }

        // A JSON body of null, or an envelope without a Surface, is treated the same as a missing
        // template.
        if (envelope?.Surface == null)
            throw new KeyNotFoundException($"Template '{model}' has no surface payload.");

        // Identity and runtime state are cleared so the template comes back as an unsaved surface.
        // This means no port connection, no shadowing and no active bank. Id 0 is the same value
        // this controller uses for new, unsaved OSC clients.
        envelope.Surface.ControlSurfaceId = 0;
        envelope.Surface.MidiPortConnected = false;
        envelope.Surface.MidiPortShadowedByName = null;
        envelope.Surface.MidiPortShadowedById = null;
        envelope.Surface.ActiveBankIndex = null;
        return new ItemResponse(envelope.Surface);
    }

    #region OSC Client

    /// <summary>List all saved OSC clients.</summary>
    [HttpGet]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/oscclient/list")]
    public async Task<ListResponse> ListOscClients()
    {
        var clients = await storageManager.ListOscClients();
        var list = clients.Select(c => Transform.OscClientToWeb(c)).ToList();
        return new ListResponse(list, list.Count);
    }

    /// <summary>Get an OSC client by id. Use id = 0 to return a new unsaved client.</summary>
    [HttpGet]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/oscclient/{id}")]
    public async Task<ItemResponse> GetOscClient([FromRoute] int id)
    {
        OscClient client;
        // Id 0 builds an in-memory client with empty name and IP and Enabled set to true. Nothing
        // is stored. Any other id is loaded from storage, and what happens when it does not exist
        // is up to storageManager.
        if (id == 0)
        {
            client = new OscClient
            {
                IsSaved = false,
                Name = string.Empty,
                SourceIp = string.Empty,
                Enabled = true,
            };
        }
        else
        {
            client = await storageManager.GetOscClient(id);
        }
        return new ItemResponse(Transform.OscClientToWeb(client));
    }

    /// <summary>Create or update an OSC client.</summary>
    [HttpPost]
    [RequiresPermission(UserPermissions.EditControlSurfaces)]
    [Route("/api/[controller]/oscclient/{id}")]
    public async Task<SaveResponse<int>> SaveOscClient([FromRoute] int id, [FromBody] OscClientModel model)
    {
        // The permission is checked again in code on top of the RequiresPermission attribute. A
        // user without it gets UnauthorizedAccessException before anything is loaded.
        var user = await ValidateUser();
        if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            throw new UnauthorizedAccessException();

        OscClient client;
        // For id 0 an empty unsaved client is created. Otherwise the stored client is loaded, and
        // Transform.OscClient then overwrites its fields from the posted model.
        if (id == 0)
        {
            client = new OscClient { IsSaved = false };
        }
        else
        {
            client = await storageManager.GetOscClient(id);
        }

        Transform.OscClient(model, client);
        // The id in the result is returned. For a new client it is the id storage assigned, not
        // the 0 from the route.
        var result = await storageManager.SaveOscClient(client);

        // Force any ControlSurfaces already bound to this OscClient to kick off
        // their (re)connect now, rather than waiting for the next periodic scan.
        var csManager = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        // The rescan runs after the save so that surfaces bound to this client see the stored
        // values. The OscServer refresh comes last.
        await csManager.ScanDevices();

        // Apply the sender filter to the live listener right away.
        await HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Services.OscServer>().RefreshClientConfigAsync();

        return new SaveResponse<int>(result.Id);
    }

    /// <summary>Delete an OSC client by id.</summary>
    [HttpDelete]
    [RequiresPermission(UserPermissions.EditControlSurfaces)]
    [Route("/api/[controller]/oscclient/{id}")]
    public async Task<EmptyResponse> DeleteOscClient([FromRoute] int id)
    {
        var user = await ValidateUser();
        if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            throw new UnauthorizedAccessException();
        // Deletion is followed by the same rescan-then-refresh order as saving, so bound surfaces
        // and the listener stop using the client immediately.
        await storageManager.DeleteOscClient(id);

        // Rescan so ControlSurfaces still bound to the just-deleted OscClient
        // react now rather than at the next periodic scan.
        var csManager = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        await csManager.ScanDevices();

        await HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Services.OscServer>().RefreshClientConfigAsync();

        return new();
    }

    /// <summary>
    /// Senders seen on the OSC listen port, for the client configuration
    /// "discovery" list. Senders that already have a configured client are left out.
    /// </summary>
    [HttpGet]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    [Route("/api/[controller]/oscclient/discovery")]
    public async Task<ListResponse> ListOscDiscovery()
    {
        var manager = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        // Discovery entries come from the manager, not from storage. Clients are read from storage
        // only to filter the entries.
        var entries = manager.GetOscDiscoveryEntries();

        // Hide senders that already have a configured client.
        var clients = await storageManager.ListOscClients();
        // Blank source IPs are left out of the set, and matching ignores case.
        var configuredIps = clients.Select(c => c.SourceIp)
            .Where(ip => !string.IsNullOrWhiteSpace(ip))
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

        // An entry is hidden only when its SourceIp matches the SourceIp of a configured client.
        // Entries from unconfigured senders pass through with their counts and timestamps.
        var list = entries
            .Where(e => !configuredIps.Contains(e.SourceIp))
            .Select(e => new OscDiscoveryEntryModel
            {
                SourceIp = e.SourceIp,
                FirstSeen = e.FirstSeen,
                LastSeen = e.LastSeen,
                MessageCount = e.MessageCount,
                LastAddress = e.LastAddress,
            })
            .ToList();

        return new ListResponse(list, list.Count);
    }

    /// <summary>Clear the OSC client discovery list.</summary>
    [HttpDelete]
    [RequiresPermission(UserPermissions.EditControlSurfaces)]
    [Route("/api/[controller]/oscclient/discovery")]
    public async Task<EmptyResponse> ClearOscDiscovery()
    {
        var user = await ValidateUser();
        if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            throw new UnauthorizedAccessException();

        var manager = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        // Clearing is synchronous and affects only the manager's discovery list, not stored OSC
        // clients.
        manager.ClearOscDiscoveryEntries();
        return new();
    }

    /// <summary>
    /// Senders currently subscribed on the OSC listen port, ordered by name
    /// and source IP.
    /// </summary>
    [HttpGet]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    [Route("/api/[controller]/oscclient/subscribed")]
    public ListResponse ListOscSubscribedSenders()
    {
        // GetService is used instead of GetRequiredService, so if no OscServer is registered the
        // endpoint returns an empty list rather than throwing.
        var server = HttpContext.RequestServices.GetService<JalneTec.RalriTia.Services.OscServer>();
        // A null name sorts as an empty string, so unnamed senders come first. Senders with the
        // same name are then ordered by source IP.
        var senders = (server?.GetSubscribedSenders()
                ?? new List<JalneTec.RalriTia.Services.OscServer.SubscribedSender>())
            .OrderBy(s => s.Name ?? string.Empty)
            .ThenBy(s => s.SourceIp)
            .Select(s => new OscSubscribedSenderModel
            {
                Name = s.Name,
                SourceIp = s.SourceIp,
                SourcePort = s.SourcePort,
                LastSeen = s.LastSeen,
                Receiving = s.Receiving,
            })
            .ToList();

        return new ListResponse(senders, senders.Count);
    }

    /// <summary>Clear every subscribed OSC sender.</summary>
    [HttpDelete]
    [RequiresPermission(UserPermissions.EditControlSurfaces)]
    [Route("/api/[controller]/oscclient/subscribed")]
    public async Task<EmptyResponse> ClearOscSubscribedSenders()
    {
        var user = await ValidateUser();
        if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            throw new UnauthorizedAccessException();

        var server = HttpContext.RequestServices.GetService<JalneTec.RalriTia.Services.OscServer>();
        // If no OscServer is registered, the call is skipped and the request still succeeds.
        server?.ClearSubscribedSenders();
        return new();
    }

    #endregion

    #region Control Values

    [HttpGet]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/controlvalue/list")]
    public async Task<ListResponse> ListControlValues()
    {
        var controlValues = await storageManager.ListControlValues();
        var list = controlValues.Select(x => Transform.SearchControlValueToWeb(x)).ToList();
        // The count comes from the stored collection, which has the same length as the projected
        // list.
        return new ListResponse(list, controlValues.Count);
    }

    /// <summary>
    /// Snapshot of every Control Value's current status. Polling endpoint for
    /// the dashboard — no-activity-marked so the polling itself doesn't count
    /// as user activity.
    /// </summary>
    [HttpGet]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    [Route("/api/[controller]/controlvalue/statuses")]
    public ListResponse GetControlValueStatuses()
    {
        var manager = HttpContext.RequestServices.GetRequiredService<IControlValueManager>();
        var statuses = manager.GetStatuses();
        // The statuses are cast to object so they fit ListResponse. The count is taken from the
        // original collection.
        var list = statuses.Cast<object>().ToList();
        return new ListResponse(list, statuses.Count);
    }

    /// <summary>
    /// Set a Control Value's level. With a positive <paramref name="fadeMs"/>
    /// the level is ramped to <paramref name="value"/> over that many
    /// milliseconds; otherwise it is set at once. Source is recorded as "WEB".
    /// </summary>
    [HttpPut]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    [Route("/api/[controller]/controlvalue/level")]
    public async Task<EmptyResponse> SetControlValueLevel(
        [FromQuery] string code,
        [FromQuery] double value,
        [FromQuery] int? fadeMs = null)
    {
        // A blank code is rejected before any manager is resolved or called.
        if (string.IsNullOrWhiteSpace(code))
            throw new ArgumentException("No Control Value code supplied");

        var manager = HttpContext.RequestServices.GetRequiredService<IControlValueManager>();
        // Only a fadeMs above zero ramps the level. For example, fadeMs=500 ramps over 500 ms,
        // while null, 0 or a negative value sets the level at once.
        if (fadeMs is > 0)
            await manager.RampLevel(code, value, fadeMs.Value, "WEB");
        else
            await manager.SetLevel(code, value, "WEB");
        return new();
    }

    /// <summary>
    /// List the names of the registered control-value plugins.
    /// </summary>
    [HttpGet]
    [AnyAuthenticatedUser]
    [Route("/api/[controller]/controlvalue/backends")]
    public ListResponse ListControlValueBackends()
    {
        // The registry is required, so the request fails if it is not registered. The names are
        // cast to object for ListResponse.
        var registry = HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Services.PluginControlValueRegistry>();
        var names = registry.GetNames();
        return new ListResponse(names.Cast<object>().ToList(), names.Count);
    }

    #endregion
}
