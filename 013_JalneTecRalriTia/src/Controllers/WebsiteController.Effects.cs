using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;

using Humanizer;
using Microsoft.Extensions.Primitives;

using Newtonsoft.Json;

namespace JalneTec.RalriTia.Controllers;

public partial class WebsiteController
{
    /// <summary>
    /// Delete Monitored Device
    /// </summary>
    [HttpDelete("/api/[controller]/monitoreddevice/{id}")]
    [AnyAuthenticatedUser]
    public async Task<EmptyResponse> DeleteMonitoredDevice([FromRoute] int id)
    {
        // The device is removed from storage before the reload, so the monitor service stops
        // tracking it. When no monitor service is registered, only the stored record is deleted.
        await storageManager.DeleteMonitoredDevice(id);
        var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
        if (monitorService != null) await monitorService.ReloadAsync();
        return new EmptyResponse();
    }

    /// <summary>
    /// Manually add a monitored device by IP address or host name. Monitors, printers and phones
    /// are checked by ping (they may not maintain a heartbeat); other types use automatic checking.
    /// </summary>
    [HttpPost("/api/[controller]/monitoreddevice/manual")]
    [AnyAuthenticatedUser]
    public async Task<SaveResponse<int>> CreateManualMonitor([FromBody] ManualMonitorModel model)
    {
        var host = model.Host?.Trim();
        if (string.IsNullOrEmpty(host)) return new SaveResponse<int> { Success = false, Warnings = { "A host name or IP address is required." } };

        // The "manual:" prefix keeps hand-added keys apart from keys assigned to detected devices.
        // The duplicate check below is an exact string comparison on this key, so "Host1" and
        // "host1" count as two different monitors.
        var deviceKey = "manual:" + host;
        var existing = await storageManager.ListMonitoredDevices();
        if (existing.Any(d => d.DeviceKey == deviceKey))
            return new SaveResponse<int> { Success = false, Warnings = { $"A monitor for \"{host}\" already exists." } };

        var name = model.Name?.Trim();
        // A missing, empty or unrecognised DeviceType leaves deviceType at the enum's default
        // value (0), and the failed parse is not reported to the client. Only Monitor, Printer and
        // Phone are switched to ping checking; every other result, including that default, gets
        // automatic checking.
        Enum.TryParse<PeripheralDeviceTypes>(model.DeviceType ?? string.Empty, true, out var deviceType);
        var method = deviceType is PeripheralDeviceTypes.Monitor or PeripheralDeviceTypes.Printer or PeripheralDeviceTypes.Phone
            ? MonitoredDeviceCheckMethods.Ping
            : MonitoredDeviceCheckMethods.Auto;

        var device = new MonitoredDeviceInfo
        {
            IsSaved = false,
            Name = string.IsNullOrEmpty(name) ? host : name,
            DeviceKey = deviceKey,
            DeviceType = deviceType,
            ConnectionType = PeripheralDeviceConnections.TCP,
            IPAddress = host,
            CheckMethod = method,
            CheckIntervalSeconds = Math.Max(5, model.CheckIntervalSeconds ?? 60),
            Enabled = true,
        };

        await storageManager.SaveMonitoredDevice(device);

        var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
        if (monitorService != null)
        {
            // Reload first so the monitor service knows about the new device; the check that
            // follows looks the device up by the id that SaveMonitoredDevice assigned.
            await monitorService.ReloadAsync();
            await monitorService.CheckDeviceAsync(device.MonitoredDeviceId);
        }

        return new SaveResponse<int>(device.MonitoredDeviceId);
    }

    /// <summary>
    /// Currently-detected devices for the UI picker.
    /// </summary>
    [HttpGet("/api/[controller]/detecteddevices")]
    [AnyAuthenticatedUser]
    public ListResponse ListDetectedDevices()
    {
        var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
        // With no monitor service registered, the picker receives an empty list with a count of 0
        // instead of an error.
        if (monitorService == null) return new ListResponse(new List<PeripheralDeviceModel>(), 0);
        var list = monitorService.DetectedDevices.Select(x => x.PeripheralDeviceToWeb()).ToList();
        return new ListResponse(list, list.Count);
    }

    /// <summary>
    /// Starts a device scan in the background and returns immediately.
    /// </summary>
    [HttpPost("/api/[controller]/scandevices")]
    [AnyAuthenticatedUser]
    public EmptyResponse ScanDevices()
    {
        var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
        // The task is not awaited, so the request returns while the scan is still running. Any
        // exception from the scan is not seen by this request. If no monitor service is
        // registered, nothing happens and the call still reports success.
        monitorService?.ForceScanAsync();
        // Client polls detecteddevices while the scan runs
        return new EmptyResponse();
    }

    /// <summary>
    /// Force an immediate ping/heartbeat check on one monitored device and return its updated state.
    /// </summary>
    [HttpPut("/api/[controller]/monitoreddevice/{id}/check")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> CheckMonitoredDevice([FromRoute] int id)
    {
        var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
        if (monitorService == null) return new ItemResponse { Success = false };

        // The check runs before the lookup, so the device returned reflects the fresh result. An
        // id the service does not track results in Success = false rather than an error.
        await monitorService.CheckDeviceAsync(id);
        var device = monitorService.MonitoredDevices.FirstOrDefault(d => d.MonitoredDeviceId == id);
        if (device == null) return new ItemResponse { Success = false };
        return new ItemResponse(device.MonitoredDeviceToWeb());
    }

    // ── Effects ──────────────────────────────────────────────────────

    /// <summary>
    /// Get all saved effects.
    /// </summary>
    [HttpGet("/api/[controller]/effect/list")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListEffects()
    {
        var effects = await storageManager.ListEffects();
        return new ListResponse(effects.Select(x => x.SearchEffectToWeb()).ToList(), effects.Count);
    }

    /// <summary>
    /// Get a single effect by id.
    /// </summary>
    [HttpGet("/api/[controller]/effect/{id:int}")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetEffect([FromRoute] int id)
    {
        var effect = await storageManager.GetEffect(id);
        return new ItemResponse(Transform.EffectToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, effect));
    }

    /// <summary>
    /// Save an effect (create if id is 0, update otherwise).
    /// </summary>
    [HttpPost("/api/[controller]/effect/{id:int}")]
    [RequiresPermission(UserPermissions.EditEffect)]
    public async Task<SaveResponse<int>> SaveEffect([FromRoute] int id, [FromBody] EffectModel model)
    {
        Effect effect;
        // An id of 0 means create. Any other id loads the stored effect and overwrites it with the
        // posted model.
        if (id == 0)
        {
            effect = new Effect { IsSaved = false };
            Transform.Effect(model, effect);
            // Code is set only on create. The update branch never assigns it, so a Code sent with
            // an update is not applied by this method.
            effect.Code = model.Code; // Immutable after creation; always read from model so clients can send it on create.
        }
        else
        {
            effect = await storageManager.GetEffect(id);
            Transform.Effect(model, effect);
        }

        var savedId = await storageManager.SaveEffect(effect);
        return new SaveResponse(savedId, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
    }

    /// <summary>
    /// Clone an existing effect.
    /// </summary>
    [HttpPost("/api/[controller]/effect/{id:int}/clone")]
    [RequiresPermission(UserPermissions.EditEffect)]
    public async Task<SaveResponse<int>> CloneEffect([FromRoute] int id)
    {
        var cloneId = await storageManager.CloneEffect(id);
        return new SaveResponse(cloneId, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
    }

    /// <summary>
    /// Delete an effect.
    /// </summary>
    [HttpDelete("/api/[controller]/effect/{id:int}")]
    [RequiresPermission(UserPermissions.DeleteEffect)]
    public async Task<EmptyResponse> DeleteEffect([FromRoute] int id)
    {
        await storageManager.DeleteEffect(id);
        return new EmptyResponse();
    }

    /// <summary>
    /// Get available effect generator types with their parameter metadata.
    /// </summary>
    [HttpGet("/api/[controller]/effect/generators")]
    [AnyAuthenticatedUser]
    public IActionResult GetEffectGenerators()
    {
        // The generators are sorted by enum name so the list comes out in a stable alphabetical
        // order. Type is upper-cased, so clients must compare it without regard to case or send it
        // back as it came; the apply endpoints parse it case-insensitively.
        var generators = Enum.GetValues<EffectGenerator.GeneratorType>()
            .OrderBy(g => g.ToString())
            .Select(g =>
            {
                var parameterInfo = EffectGenerator.GetParameterInfo(g);
                
                return new
                {
                    Type = g.ToString().ToUpperInvariant(),
                    
                    // Convert PascalCase enum name to a human-friendly label
                    Label = g.ToString().Humanize(LetterCasing.Title), 
                    
                    HasColors = EffectGenerator.HasColors(g),
                    Affects = EffectGenerator.GetAffects(g).ToString(),

                    SupportsReverse = EffectGenerator.SupportsReverse(g),
                    
                    Parameters = parameterInfo.Select(p => new
                    {
                        Name = p.Name,
                        Label = p.Label,
                        DefaultValue = p.DefaultValue,
                        Min = p.Min,
                        Max = p.Max,
                        Step = p.Step,
                        Type = p.Type,
                        Group = p.Group,
                        Options = p.Options?.Select(o => new { value = o.Value, label = o.Label }),
                    }),
                };
            });

        return Ok(generators);
    }

    /// <summary>
    /// Get the next auto-generated effect code (e.g. ef_3).
    /// </summary>
    [HttpGet("/api/[controller]/effect/nextcode")]
    [AnyAuthenticatedUser]
    public async Task<IActionResult> GetNextEffectCode()
    {
        var code = await storageManager.GetNextEffectCode();
        return Ok(new { code });
    }

    /// <summary>
    /// Preview an effect by overwriting the existing in-memory generator instance in place.
    /// Does not persist to database.
    /// Flagged with NoUserActivity so stage undo is not triggered.
    /// </summary>
    [HttpPut("/api/[controller]/effect/preview")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public EmptyResponse PreviewEffect([FromBody] EffectModel model)
    {
        // An unrecognised generator name is silently ignored, and the request still returns an
        // empty success.
        if (Enum.TryParse<EffectGenerator.GeneratorType>(model.Generator, true, out var variant))
        {
            var generator = fixtureManager.CreateEffectGenerator(variant, model.Parameters, model.Colors, model.PaletteCode);
            // The effect is only replaced in memory under model.EffectId and nothing is stored.
            // Because of NoUserActivity, a preview never triggers stage undo.
            fixtureManager.UpdateEffectById(model.EffectId, generator);
        }

        return new EmptyResponse();
    }

    /// <summary>
    /// Start an effect globally. Constructs the generator from the posted effect and applies it.
    /// </summary>
    [HttpPut("/api/[controller]/effect/applyglobal")]
    [AnyAuthenticatedUser]
    [UserActivity("Effect", "Apply Globally")]
    public EmptyResponse ApplyEffectGlobally([FromBody] EffectModel model)
    {
        if (Enum.TryParse<EffectGenerator.GeneratorType>(model.Generator, true, out var variant))
        {
            var generator = fixtureManager.CreateEffectGenerator(variant, model.Parameters, model.Colors, model.PaletteCode);
            fixtureManager.SetGlobalEffect(generator, model.EffectId);
        }

        return new EmptyResponse();
    }

    /// <summary>
    /// Set the global effect from a stored effect, or stop it when no effect id is given.
    /// </summary>
    [HttpPut("/api/[controller]/effect/global")]
    [AnyAuthenticatedUser]
    public async Task<EmptyResponse> SetGlobalWebEffect(int? effectId)
    {
        if (effectId.HasValue)
        {
            var storedEffect = await storageManager.GetEffect(effectId.Value);
            // The null-forgiving operator only silences the compiler. An unknown effectId still
            // reaches CreateEffectGenerator with whatever GetEffect returned.
            var generator = fixtureManager.CreateEffectGenerator(storedEffect!);
            fixtureManager.SetGlobalEffect(generator, effectId.Value);
        }
        else
        {
            // Passing a null generator with id 0 stops the global effect.
            fixtureManager.SetGlobalEffect(null, 0);
        }

        return new EmptyResponse();
    }

    /// <summary>
    /// Update the global effect dimmer.
    /// </summary>
    [HttpPut("/api/[controller]/effect/globaldimmer")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public EmptyResponse SetGlobalEffectDimmer(double value)
    {
        // The dimmer value is forwarded unchanged. Any clamping happens in the fixture manager, if
        // it happens at all.
        fixtureManager.SetGlobalEffectDimmer(value);
        return new EmptyResponse();
    }

    /// <summary>
    /// Start an effect on a zone. Constructs the generator from the posted effect and applies it
    /// to the zone.
    /// </summary>
    [HttpPut("/api/[controller]/effect/applyzone")]
    [AnyAuthenticatedUser]
    [UserActivity("Effect", "Apply To Zone")]
    public EmptyResponse ApplyEffectToZone([FromQuery] int zoneId, [FromBody] EffectModel model)
    {
        if (Enum.TryParse<EffectGenerator.GeneratorType>(model.Generator, true, out var variant))
        {
            var generator = fixtureManager.CreateEffectGenerator(variant, model.Parameters, model.Colors, model.PaletteCode);
            fixtureManager.SetZoneEffect(zoneId, generator, model.EffectId);
        }

        return new EmptyResponse();
    }

    /// <summary>
    /// Set a zone's effect from a stored effect, or stop it when no effect id is given.
    /// </summary>
    [HttpPut("/api/[controller]/effect/zone")]
    [AnyAuthenticatedUser]
    public async Task<EmptyResponse> SetZoneEffect(int zoneId, int? effectId)
    {
        if (effectId.HasValue)
        {
            var storedEffect = await storageManager.GetEffect(effectId.Value);
            // As with the global endpoint, a missing stored effect is passed on to
            // CreateEffectGenerator without being checked.
            var generator = fixtureManager.CreateEffectGenerator(storedEffect!);
            fixtureManager.SetZoneEffect(zoneId, generator, effectId.Value);
        }
        else
        {
            // A null generator with id 0 stops the effect for this zone only.
            fixtureManager.SetZoneEffect(zoneId, null, 0);
        }

        return new EmptyResponse();
    }

    /// <summary>
    /// Update a zone's effect dimmer.
    /// </summary>
    [HttpPut("/api/[controller]/effect/zonedimmer")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public EmptyResponse SetZoneEffectDimmer(int zoneId, double value)
    {
        fixtureManager.SetZoneEffectDimmer(zoneId, value);
        return new EmptyResponse();
    }

    /// <summary>
    /// Start an effect on a fixture. Constructs the generator from the stored effect and applies
    /// it to the target fixture instance.
    /// </summary>
    [HttpPut("/api/[controller]/effect/fixture")]
    [AnyAuthenticatedUser]
    public async Task<EmptyResponse> SetFixtureEffect(int fixtureInstanceId, int? effectId)
    {
        var instance = await storageManager.GetFixtureInstance(fixtureInstanceId);
        // An unknown fixture instance is answered with an empty success, and no effect is changed.
        if (instance == null) return new EmptyResponse();

        if (effectId.HasValue)
        {
            var storedEffect = await storageManager.GetEffect(effectId.Value);
            // Unlike the global and zone endpoints, an unknown effect id is skipped here, and the
            // fixture keeps its current effect.
            if (storedEffect != null)
            {
                // Reuse the running generator if there is one, otherwise build a new one
                var generator = fixtureManager.GetRunningEffectGenerator(storedEffect.EffectId) ?? fixtureManager.CreateEffectGenerator(storedEffect);
                // Fixtures are addressed by the instance's Code, not by its numeric id.
                fixtureManager.SetFixtureEffect(new[] { instance.Code }, generator, storedEffect.EffectId);
            }
        }
        else
        {
            fixtureManager.SetFixtureEffect(new[] { instance.Code }, null, 0);
        }

        return new EmptyResponse();
    }

    /// <summary>
    /// Update a fixture's effect dimmer.
    /// </summary>
    [HttpPut("/api/[controller]/effect/fixturedimmer")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public EmptyResponse SetFixtureEffectDimmer(int fixtureInstanceId, double value)
    {
        // The dimmer is keyed by the numeric instance id, whereas SetFixtureEffect uses the
        // instance Code. The value is passed through without any range check here.
        fixtureManager.SetFixtureEffectDimmer(fixtureInstanceId, value);
        return new EmptyResponse();
    }

}
