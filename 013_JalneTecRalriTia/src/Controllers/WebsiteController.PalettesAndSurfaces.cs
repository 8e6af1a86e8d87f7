/*
 * Serves the web API for color palettes, color palette groups and control surfaces. Palette and
 * group endpoints share one pattern: reads map storage entities to web models in the host's
 * display time zone, saves either build a new entity (id 0) or load and overwrite an existing one,
 * and clone and delete go straight to the storage manager. Control surface reads first refresh the
 * Snap config issues. They then layer live state from the control surface manager onto each stored
 * surface through the private Populate helpers. A control surface save checks network settings,
 * fills in missing UDP ports, validates port reservations and persists the surface, then rescans
 * devices, refreshes issues and broadcasts the change.
 */
using System;
using Transform = JalneTec.RalriTia.WebModel.Transform;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using JalneTec.WelvaLio;

namespace JalneTec.RalriTia.Controllers;

public partial class WebsiteController : ControllerBase
{
    [HttpGet("/api/[controller]/colorpalette/list")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListColorPalettes()
    {
        // The time zone is read once, outside the lambda, so every item in the list is rendered
        // with the same zone.
        var timeZone = configManager.CurrentHostConfig.DisplayTimeZoneInfo;
        var items = await storageManager.ListColorPalettes();
        // The count passed alongside is the number of items returned, because the storage call has
        // no paging.
        return new ListResponse(items.Select(x => Transform.ColorPaletteToWeb(timeZone, x)).ToList(), items.Count);
    }

    [HttpGet("/api/[controller]/colorpalette/{id:int}")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetColorPalette([FromRoute] int id)
    {
        var item = await storageManager.GetColorPalette(id);
        // Timestamps on the palette are shown in the host's configured display time zone, not the
        // server's local zone.
        var dto = Transform.ColorPaletteToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, item);
        return new ItemResponse(dto);
    }

    [HttpGet("/api/[controller]/colorpalette/nextcode")]
    [AnyAuthenticatedUser]
    public async Task<IActionResult> GetNextColorPaletteCode()
    {
        var code = await storageManager.GetNextColorPaletteCode();
        // The anonymous object serializes as a JSON object with a single "code" property.
        return Ok(new { code });
    }

    [HttpPost("/api/[controller]/colorpalette/{id:int}")]
    [RequiresPermission(UserPermissions.EditEffect)]
    public async Task<SaveResponse<int>> SaveColorPalette([FromRoute] int id, [FromBody] ColorPaletteModel model)
    {
        ColorPalette item;
        // An id of 0 means "create": no lookup is made, and a fresh entity marked unsaved is
        // filled from the model.
        if (id == 0)
        {
            item = Transform.ColorPalette(model, new ColorPalette { IsSaved = false });
        }
        else
        {
            item = await storageManager.GetColorPalette(id);
            // The transform's return value is not used here, so this branch depends on the
            // transform writing the model into the loaded entity itself.
            Transform.ColorPalette(model, item);
        }

        var result = await storageManager.SaveColorPalette(item);
        // The response is built from whatever the storage save returns, with times in the display
        // zone.
        return new SaveResponse(result, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
    }

    [HttpPost("/api/[controller]/colorpalette/{id:int}/clone")]
    [RequiresPermission(UserPermissions.EditEffect)]
    public async Task<SaveResponse<int>> CloneColorPalette([FromRoute] int id)
    {
        // Cloning is done entirely by the storage manager, and the response describes the copy it
        // returns.
        var result = await storageManager.CloneColorPalette(id);
        return new SaveResponse(result, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
    }

    /// <summary>
    /// Deleting needs DeleteEffect, a different permission from the EditEffect needed to save or
    /// clone.
    /// </summary>
    [HttpDelete("/api/[controller]/colorpalette/{id:int}")]
    [RequiresPermission(UserPermissions.DeleteEffect)]
    public async Task<EmptyResponse> DeleteColorPalette([FromRoute] int id)
    {
        await storageManager.DeleteColorPalette(id);
        return new EmptyResponse();
    }

    [HttpGet("/api/[controller]/colorpalettegroup/list")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListColorPaletteGroups()
    {
        var timeZone = configManager.CurrentHostConfig.DisplayTimeZoneInfo;
        var items = await storageManager.ListColorPaletteGroups();
        return new ListResponse(items.Select(x => Transform.ColorPaletteGroupToWeb(timeZone, x)).ToList(), items.Count);
    }

    [HttpGet("/api/[controller]/colorpalettegroup/{id:int}")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetColorPaletteGroup([FromRoute] int id)
    {
        var item = await storageManager.GetColorPaletteGroup(id);
        var dto = Transform.ColorPaletteGroupToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, item);
        return new ItemResponse(dto);
    }

    [HttpGet("/api/[controller]/colorpalettegroup/nextcode")]
    [AnyAuthenticatedUser]
    public async Task<IActionResult> GetNextColorPaletteGroupCode()
    {
        var code = await storageManager.GetNextColorPaletteGroupCode();
        return Ok(new { code });
    }

    /// <summary>
    /// Mirrors SaveColorPalette: id 0 builds a new unsaved group, and any other id loads the stored
    /// group and overwrites it from the model.
    /// </summary>
    [HttpPost("/api/[controller]/colorpalettegroup/{id:int}")]
    [RequiresPermission(UserPermissions.EditEffect)]
    public async Task<SaveResponse<int>> SaveColorPaletteGroup([FromRoute] int id, [FromBody] ColorPaletteGroupModel model)
    {
        ColorPaletteGroup item;
        if (id == 0)
        {
            item = Transform.ColorPaletteGroup(model, new ColorPaletteGroup { IsSaved = false });
        }
        else
        {
            item = await storageManager.GetColorPaletteGroup(id);
            Transform.ColorPaletteGroup(model, item);
        }

        var result = await storageManager.SaveColorPaletteGroup(item);
        return new SaveResponse(result, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
    }

    [HttpPost("/api/[controller]/colorpalettegroup/{id:int}/clone")]
    [RequiresPermission(UserPermissions.EditEffect)]
    public async Task<SaveResponse<int>> CloneColorPaletteGroup([FromRoute] int id)
    {
        var result = await storageManager.CloneColorPaletteGroup(id);
        return new SaveResponse(result, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
    }

    [HttpDelete("/api/[controller]/colorpalettegroup/{id:int}")]
    [RequiresPermission(UserPermissions.DeleteEffect)]
    public async Task<EmptyResponse> DeleteColorPaletteGroup([FromRoute] int id)
    {
        await storageManager.DeleteColorPaletteGroup(id);
        return new EmptyResponse();
    }

    /// <summary>
    /// Flags a Stream Deck surface when the host has a non-informational "SNAP:RAW_USB" config
    /// issue, so the UI can show a short label and the issue's description.
    /// </summary>
    private void PopulateTransportConfigIssue(ControlSurfaceModel dto)
    {
        // The three fields are cleared first, so every early return below leaves the DTO reporting
        // no issue.
        dto.TransportConfigIssue = false;
        dto.TransportConfigIssueLabel = null;
        dto.TransportConfigIssueDescription = null;
        // Only the "STREAMDECK" transport is checked; every other transport, "STREAMDECKNETWORK"
        // included, returns here.
        if (dto.Transport != "STREAMDECK")
        {
            return;
        }

        var issue = configManager.ConfigIssues.FirstOrDefault(x => x.Code == "SNAP:RAW_USB");
        // A missing issue and an Info-level issue are treated alike: neither raises the flag.
        if (issue == null || issue.Severity == IssueSeverities.Info)
        {
            return;
        }

        dto.TransportConfigIssue = true;
        // Maps severity to a label, e.g. Critical gives "permission error" and Warning gives
        // "check failed"; any other severity falls back to "config error".
        dto.TransportConfigIssueLabel = issue.Severity switch
        {
            IssueSeverities.Warning => "check failed",
            IssueSeverities.Error => "config error",
            IssueSeverities.Critical => "permission error",
            _ => "config error"
        };
        dto.TransportConfigIssueDescription = issue.ErrorDescription;
    }

    /// <summary>
    /// Works out whether a MIDI surface's named input port is connected to this surface, taken by
    /// another surface, or unbound. Non-MIDI surfaces, and those without a port name, keep whatever
    /// values the transform set.
    /// </summary>
    private static void PopulatePortStatus(ControlSurfaceModel dto, IReadOnlyDictionary<string, MidiPortSnapshot> portsByName)
    {
        if (dto.Transport != "MIDI" || string.IsNullOrWhiteSpace(dto.MidiPortName))
        {
            return;
        }

        // The lookup uses the dictionary's ignore-case comparer, so a stored name of "port a"
        // finds an enumerated "Port A".
        if (!portsByName.TryGetValue(dto.MidiPortName, out var snapshot))
        {
            // Port isn't enumerated right now.
            dto.MidiPortConnected = false;
            dto.MidiPortShadowedByName = null;
            dto.MidiPortShadowedById = null;
            return;
        }

        var bound = snapshot.BoundControlSurfaceId;
        // The comparison is between nullable ints, so a port with no bound surface never matches
        // here. Example: for surface 7, a port bound to 7 is connected, and a port bound to 9
        // falls through to the next check.
        if (bound == dto.ControlSurfaceId)
        {
            dto.MidiPortConnected = true;
            dto.MidiPortShadowedByName = null;
            dto.MidiPortShadowedById = null;
            return;
        }

        // The port is held by another surface: this surface is reported as not connected, along
        // with the other surface's name and id.
        if (bound.HasValue)
        {
            dto.MidiPortConnected = false;
            dto.MidiPortShadowedByName = snapshot.BoundControlSurfaceName;
            dto.MidiPortShadowedById = snapshot.BoundControlSurfaceId;
            return;
        }

        // Port exists and is free, but nothing is bound to it.
        dto.MidiPortConnected = false;
        dto.MidiPortShadowedByName = null;
        dto.MidiPortShadowedById = null;
    }

    /// <summary>
    /// Prefers the active bank recorded by the storage manager for this surface; otherwise it uses
    /// the lowest bank index present, and null when there are no banks. Example: banks with indexes
    /// 2, 0 and 1 and no recorded entry give 0. Only GetControlSurface calls this.
    /// </summary>
    private void PopulateActiveBankIndex(ControlSurfaceModel dto)
    {
        if (storageManager.ControlSurfaceActiveBanks.TryGetValue(dto.ControlSurfaceId, out var active))
        {
            dto.ActiveBankIndex = active;
        }
        else if (dto.Banks.Count > 0)
        {
            dto.ActiveBankIndex = dto.Banks.OrderBy(b => b.BankIndex).First().BankIndex;
        }
        else
        {
            dto.ActiveBankIndex = null;
        }
    }

    [HttpGet("/api/[controller]/controlsurface/list")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListControlSurfaces()
    {
        // Refreshed before the DTOs are built, so PopulateTransportConfigIssue reads current
        // config issues.
        await SnapConfigIssueHelper.RefreshAsync(storageManager, configManager, log);
        var items = await storageManager.ListControlSurfaces();
        // The control surface manager is resolved from the request's service provider, not held in
        // a field.
        var csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        // Duplicate names collapse to the first port, and "Port A" and "port a" count as duplicates
        // under the ignore-case comparer.
        var portsByName = csm.ListMidiInputPorts()
            .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
        // Port status is filled in first, because the "MIDI" branch below copies MidiPortConnected
        // into TransportConnected.
        var dtos = items.Select(s =>
            {
                var dto = Transform.ControlSurfaceToWeb(s);
                PopulatePortStatus(dto, portsByName);
                // Surface id 0 gets no live session lookups.
                if (dto.ControlSurfaceId != 0)
                {
                    var rtpStatus = csm.GetRtpMidiStatus(dto.ControlSurfaceId);
                    if (rtpStatus.HasValue)
                    {
                        dto.RtpMidiSessionConnected = rtpStatus.Value.Connected;
                        dto.RtpMidiRemoteName = rtpStatus.Value.RemoteName;
                        dto.TransportConnected = rtpStatus.Value.Connected;
                        dto.TransportRemoteName = rtpStatus.Value.RemoteName;
                    }

                    // When both RTP-MIDI and Network MIDI 2.0 statuses exist, the Network MIDI 2.0
                    // values overwrite TransportConnected and TransportRemoteName, and the
                    // transport checks below overwrite TransportConnected again.
                    var nmStatus = csm.GetNetworkMidi2Status(dto.ControlSurfaceId);
                    if (nmStatus.HasValue)
                    {
                        dto.NetworkMidi2SessionConnected = nmStatus.Value.Connected;
                        dto.NetworkMidi2RemoteName = nmStatus.Value.RemoteName;
                        dto.TransportConnected = nmStatus.Value.Connected;
                        dto.TransportRemoteName = nmStatus.Value.RemoteName;
                    }
                    if (dto.Transport == "MIDI")
                    {
                        dto.TransportConnected = dto.MidiPortConnected;
                    }
                    if (dto.Transport == "STREAMDECK")
                    {
                        dto.TransportConnected = csm.IsStreamDeckConnected(dto.ControlSurfaceId);
                    }
                    if (dto.Transport == "STREAMDECKNETWORK")
                    {
                        dto.TransportConnected = csm.IsStreamDeckNetworkConnected(dto.ControlSurfaceId);
                    }
                    if (dto.Transport == "KEYDIGITAL")
                    {
                        dto.TransportConnected = csm.IsKeyDigitalConnected(dto.ControlSurfaceId);
                    }
                }
                // Runs last for each surface, after all connectivity fields are set.
                PopulateTransportConfigIssue(dto);
                return dto;
            })
            .ToList();
        return new ListResponse(dtos, dtos.Count);
    }

    [HttpGet("/api/[controller]/controlsurface/{id}")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetControlSurface([FromRoute] int id)
    {
        await SnapConfigIssueHelper.RefreshAsync(storageManager, configManager, log);
        JalneTec.RalriTia.BusinessObject.ControlSurface entity;
        // Id 0 returns an unsaved template for a new surface: empty name, MIDI transport, enabled.
        if (id == 0)
        {
            entity = new JalneTec.RalriTia.BusinessObject.ControlSurface
            {
                IsSaved = false,
                Name = string.Empty,
                Transport = ControlSurfaceTransport.Midi,
                Enabled = true
            };
        }
        else
        {
            entity = await storageManager.GetControlSurface(id);
        }

        var dto = Transform.ControlSurfaceToWeb(entity);
        var csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        // Built as in ListControlSurfaces: port names are grouped ignoring case and the first port
        // of each group is kept.
        var portsByName = csm.ListMidiInputPorts()
            .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
        PopulatePortStatus(dto, portsByName);
        PopulateActiveBankIndex(dto);
        if (dto.Transport == "STREAMDECK")
        {
            var streamDeckDevices = new List<StreamDeckDeviceModel>();
            // Each device the scan reports is added as a model, with a null serial number or model
            // name replaced by an empty string.
            StreamDeckServer.ScanPeripheralDevices(log)
                .Subscribe(d => streamDeckDevices.Add(new StreamDeckDeviceModel
                {
                    SerialNumber = d.SerialNumber ?? string.Empty,
                    ModelName = d.ModelName ?? string.Empty,
                    InUse = d.InUse
                }));
            dto.AvailableStreamDeckDevices = streamDeckDevices;
        }
        // Live status is applied in the same order as in ListControlSurfaces, so for a given
        // transport the same value wins in both endpoints.
        if (dto.ControlSurfaceId != 0)
        {
            // Apply live connectivity from the control surface manager on top of the stored values.
            var rtpStatus = csm.GetRtpMidiStatus(dto.ControlSurfaceId);
            if (rtpStatus.HasValue)
            {
                dto.RtpMidiSessionConnected = rtpStatus.Value.Connected;
                dto.RtpMidiRemoteName = rtpStatus.Value.RemoteName;
                dto.TransportConnected = rtpStatus.Value.Connected;
                dto.TransportRemoteName = rtpStatus.Value.RemoteName;
            }
            var nmStatus = csm.GetNetworkMidi2Status(dto.ControlSurfaceId);
            if (nmStatus.HasValue)
            {
                dto.NetworkMidi2SessionConnected = nmStatus.Value.Connected;
                dto.NetworkMidi2RemoteName = nmStatus.Value.RemoteName;
                dto.TransportConnected = nmStatus.Value.Connected;
                dto.TransportRemoteName = nmStatus.Value.RemoteName;
            }
            if (dto.Transport == "MIDI")
            {
                dto.TransportConnected = dto.MidiPortConnected;
            }
            if (dto.Transport == "STREAMDECK")
            {
                dto.TransportConnected = csm.IsStreamDeckConnected(dto.ControlSurfaceId);
            }
            if (dto.Transport == "STREAMDECKNETWORK")
            {
                dto.TransportConnected = csm.IsStreamDeckNetworkConnected(dto.ControlSurfaceId);
            }
            if (dto.Transport == "KEYDIGITAL")
            {
                dto.TransportConnected = csm.IsKeyDigitalConnected(dto.ControlSurfaceId);
            }
        }
        PopulateTransportConfigIssue(dto);
        if (dto.ControlSurfaceId != 0)
        {
            // Continuous-control snapshots exist only for saved surfaces; each is copied field by
            // field into its web model.
            var snapshots = csm.GetContinuousSnapshots(dto.ControlSurfaceId, entity);
            dto.ContinuousSnapshots = snapshots.Select(s => new ContinuousAssignmentSnapshotModel
            {
                ControlSurfaceAssignmentId = s.ControlSurfaceAssignmentId,
                Value = s.Value,
                PhysicalValue = s.PhysicalValue,
                TakeoverActive = s.TakeoverActive,
                SoftwareValue = s.SoftwareValue
            }).ToList();
        }
        return new ItemResponse(dto);
    }

    [HttpPost("/api/[controller]/controlsurface/{id}")]
    [RequiresPermission(UserPermissions.EditControlSurfaces)]
    public async Task<SaveResponse<int>> SaveControlSurface([FromRoute] int id, [FromBody] ControlSurfaceModel model)
    {
        // The user is loaded and EditControlSurfaces is checked again in code, on top of the
        // attribute; failing this check throws UnauthorizedAccessException.
        var user = await ValidateUser(false);
        if (!user.HasPermission(UserPermissions.EditControlSurfaces))
        {
            throw new UnauthorizedAccessException();
        }

        JalneTec.RalriTia.BusinessObject.ControlSurface entity;
        if (id == 0)
        {
            entity = new JalneTec.RalriTia.BusinessObject.ControlSurface { IsSaved = false };
        }
        else
        {
            entity = await storageManager.GetControlSurface(id);
        }

        // The model is written onto either the new entity or the loaded one before any of the
        // checks below, so they all see the submitted values.
        Transform.ControlSurface(model, entity);
        if (entity.Transport == ControlSurfaceTransport.StreamDeck)
        {
            // Only USB Stream Deck surfaces have their serial number normalized before saving.
            entity.SerialNumber = NormalizeStreamDeckSerial(entity.SerialNumber);
        }

        // Auto-assign a UDP port to enabled local surfaces that don't have one yet.
        if (entity.Enabled && entity.Transport == ControlSurfaceTransport.RtpMidi
            && entity.RtpMidiMode == ControlSurfaceRtpMidiMode.Local
            && !entity.RtpMidiPort.HasValue)
        {
            // A port is suggested from the host's OSC port and the stored surfaces, and this
            // surface's own id is passed in as well.
            var existing = await storageManager.ListControlSurfaces();
            entity.RtpMidiPort = UdpPortReservations.SuggestNextRtpMidiPort(
                configManager.CurrentHostConfig.OscPort,
                existing,
                entity.ControlSurfaceId);
        }
        if (entity.Enabled && entity.Transport == ControlSurfaceTransport.NetworkMidi2
            && entity.NetworkMidi2Mode == ControlSurfaceNetworkMidi2Mode.Local
            && !entity.NetworkMidi2Port.HasValue)
        {
            var existingNm2 = await storageManager.ListControlSurfaces();
            entity.NetworkMidi2Port = UdpPortReservations.SuggestNextNetworkMidi2Port(
                configManager.CurrentHostConfig.OscPort,
                existingNm2,
                entity.ControlSurfaceId);
        }
        // Address and port are required only when a Stream Deck network or KeyDigital surface is
        // enabled, so a disabled one can be saved without them.
        if (entity.Enabled
            && (entity.Transport == ControlSurfaceTransport.StreamDeckNetwork
                || entity.Transport == ControlSurfaceTransport.KeyDigital))
        {
            if (string.IsNullOrWhiteSpace(entity.NetworkAddress))
            {
                throw new UserFacingException("An IP address or hostname is required to enable this surface.");
            }

            // The port must be set and within 1 to 65535; for example 0 or 70000 is rejected.
            if (!entity.NetworkPort.HasValue || entity.NetworkPort.Value is < 1 or > 65535)
            {
                throw new UserFacingException("A port between 1 and 65535 is required to enable this surface.");
            }
        }
        // The surfaces are listed again here, after any port assignment above, and validation runs
        // before SaveControlSurface, so its checks apply before anything is stored.
        var allSurfaces = await storageManager.ListControlSurfaces();
        UdpPortReservations.ValidateControlSurface(entity, configManager.CurrentHostConfig.OscPort, allSurfaces);
        var result = await storageManager.SaveControlSurface(entity);
        var manager = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
        // After the save, devices are rescanned, config issues are refreshed, and then the update
        // is broadcast using the saved id.
        await manager.ScanDevices();
        await SnapConfigIssueHelper.RefreshAsync(storageManager, configManager, log);
        await manager.BroadcastSurfaceUpdated(result.Id);
        // Only the saved id is returned; the two other response values are null.
        return new SaveResponse<int>(result.Id, null, null);
    }
}
