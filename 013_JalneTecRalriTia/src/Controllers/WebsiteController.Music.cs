/*
 * Serves the HTTP endpoints for the metronome, monitored device attributes, music signal analysis
 * and Music Mode effects within the partial WebsiteController. Most handlers fetch a service from
 * the request's service provider, return Success = false when it is not registered, act on it,
 * then answer with a freshly built snapshot so the response shows the state after the change. Some
 * setters also call storageManager.SaveSystemState() after the change. Monitored attributes are
 * stored through storageManager, get a baseline from CaptureExpectedAsync, and are re-evaluated by
 * the monitor service once saved. Music levels are held in decibels but exchanged with clients as
 * linear amplitudes.
 */
using System;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using global::JalneTec.RalriTia.Authorization;
using global::JalneTec.RalriTia.BusinessObject;
using global::JalneTec.RalriTia.BusinessObject.Interfaces;
using global::JalneTec.RalriTia.Interfaces;
using global::JalneTec.RalriTia.Models;
using global::JalneTec.RalriTia.Services;
using global::JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Controllers;

public partial class WebsiteController : ControllerBase
{
    [HttpGet("/api/[controller]/metronome/state")]
    [AnyAuthenticatedUser]
    [UserActivities.NoUserActivity]
    public ItemResponse GetMetronomeState
    (
    )
    {
        // GetService returns null rather than throwing when no IMetronomeManager is registered, so
        // the caller gets Success = false instead of an exception; every metronome handler here
        // starts the same way.
        var metronome = HttpContext.RequestServices.GetService<IMetronomeManager>();
        if (metronome == null) { return new ItemResponse { Success = false }; }
        return new ItemResponse(SnapshotMetronome(metronome));
    }

    [HttpPost("/api/[controller]/metronome/tap")]
    [AnyAuthenticatedUser]
    [UserActivities.NoUserActivity]
    public ItemResponse MetronomeTap
    (
    )
    {
        var metronome = HttpContext.RequestServices.GetService<IMetronomeManager>();
        if (metronome == null) { return new ItemResponse { Success = false }; }

        // The snapshot is taken after Tap, so the returned state already includes this tap.
        metronome.Tap();
        return new ItemResponse(SnapshotMetronome(metronome));
    }

    [HttpPost("/api/[controller]/metronome/setbpm")]
    [AnyAuthenticatedUser]
    [UserActivities.UserActivity("Metronome", "Set BPM")]
    public ItemResponse MetronomeSetBpm
    (
        [FromBody]
        SetBpmRequest req
    )
    {
        var metronome = HttpContext.RequestServices.GetService<IMetronomeManager>();
        if (metronome == null) { return new ItemResponse { Success = false }; }

        // The value is passed on as received from the body.
        metronome.SetBpm(req.Bpm);
        return new ItemResponse(SnapshotMetronome(metronome));
    }

    [HttpPost("/api/[controller]/metronome/setsource")]
    [AnyAuthenticatedUser]
    [UserActivities.UserActivity("Metronome", "Set Source")]
    public async Task<BaseResponse> MetronomeSetSource
    (
        [FromBody]
        SetMetronomeSourceRequest req
    )
    {
        var metronome = HttpContext.RequestServices.GetService<IMetronomeManager>();
        if (metronome == null) { return new ItemResponse { Success = false }; }

        // Parsing ignores case, so "music" matches. TryParse also accepts numeric strings such as
        // "42" and yields an enum value with no name; IsDefined rejects those, so only named
        // sources get through.
        if (!Enum.TryParse<MetronomeSources>(req.Source, true, out var source) || !Enum.IsDefined(source))
        {
            return new ErrorResponse(200, $"Unknown metronome source '{req.Source}'");
        }
        // The music source is behind the Music Mode license.
        if (source == MetronomeSources.Music && !LicenseTiers.IsLicensed(configManager, LicensedFeature.MusicModeEffects))
        {
            return new ErrorResponse(new LicenseNotIncludedException());
        }

        // The source is set before saving so the saved system state includes it; unlike the BPM
        // and latency setters in this file, this one persists its change.
        metronome.SetSource(source);
        await storageManager.SaveSystemState();
        return new ItemResponse(SnapshotMetronome(metronome));
    }

    [HttpPost("/api/[controller]/metronome/setlatency")]
    [AnyAuthenticatedUser]
    [UserActivities.UserActivity("Metronome", "Set Latency")]
    public ItemResponse MetronomeSetLatency
    (
        [FromBody]
        SetLatencyRequest req
    )
    {
        var metronome = HttpContext.RequestServices.GetService<IMetronomeManager>();
        if (metronome == null) { return new ItemResponse { Success = false }; }

        // Latency is assigned directly on the manager and not followed by a save here.
        metronome.LatencyMs = req.LatencyMs;
        return new ItemResponse(SnapshotMetronome(metronome));
    }

    [HttpGet("/api/[controller]/device/{key}/attributes")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListMonitoredAttributes
    (
        [FromRoute]
        string key
    )
    {
        await ValidateUser(false);

        // Stored rows carry the saved definition; the status fields are overwritten below only
        // when the monitor service has a live entry.
        var attributes = await storageManager.ListMonitoredAttributesForDevice(key);

        // Decorate stored attributes with the live evaluator verdict.
        var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
        if (monitorService != null)
        {
            // ToDictionary throws on duplicate keys, so this relies on each MonitoredAttributeId
            // appearing at most once in the runtime list.
            var lookup = monitorService.MonitoredAttributeRuntime.ToDictionary(a => a.MonitoredAttributeId);
            foreach (var attribute in attributes)
            {
                // Attributes the evaluator has no entry for keep whatever Status, LastCheckUtc and
                // LastDetail they were stored with.
                if (lookup.TryGetValue(attribute.MonitoredAttributeId, out var runtime))
                {
                    attribute.Status = runtime.Status;
                    attribute.LastCheckUtc = runtime.LastCheckUtc;
                    attribute.LastDetail = runtime.LastDetail;
                }
            }
        }

        var models = attributes.Select(x => Transform.MonitoredAttributeToWeb(x, null)).ToList();
        return new ListResponse(models, models.Count);
    }

    [HttpPost("/api/[controller]/device/{key}/attribute")]
    [AnyAuthenticatedUser]
    public async Task<SaveResponse<int>> SaveMonitoredAttribute
    (
        [FromRoute]
        string key,
        [FromBody]
        MonitoredAttributeModel model,
        CancellationToken cancellationToken
    )
    {
        await ValidateUser(false);

        // Kind is parsed ignoring case, e.g. "inputminmax" works; Unknown is rejected by throwing
        // rather than by returning an error response.
        if (!Enum.TryParse<MonitoredAttributeKinds>(model.Kind, true, out var kind) || kind == MonitoredAttributeKinds.Unknown)
        {
            throw new ArgumentException($"Unsupported attribute kind: {model.Kind}");
        }

        // Adding an existing (kind, selector) pair updates that row rather than duplicating.
        var attribute = (await storageManager.ListMonitoredAttributesForDevice(key))
            .FirstOrDefault(a => a.Kind == kind && string.Equals(a.Selector ?? string.Empty, model.Selector ?? string.Empty, StringComparison.Ordinal))
            ?? new MonitoredAttributeInfo { DeviceKey = key, Kind = kind, Selector = model.Selector, Enabled = true };

        // Range kinds store their limits as the expectation. A missing bound becomes 0, e.g.
        // MinValue 2.5 with no MaxValue stores {"Min":2.5,"Max":0.0}.
        if (kind == MonitoredAttributeKinds.MappedMinMax || kind == MonitoredAttributeKinds.InputMinMax)
        {
            // The configured range is the expectation — there is no resolvable reading.
            attribute.ExpectedJson = JsonConvert.SerializeObject(new {
                Min = (float)(model.MinValue ?? 0), Max = (float)(model.MaxValue ?? 0) });
        }
        else
        {
            // Capture yields null when no resolver is registered or the device details cannot be
            // refreshed; that null is stored, replacing any earlier baseline when an existing row
            // is updated.
            var capture = await CaptureExpectedAsync(key, kind, model.Selector, cancellationToken);
            attribute.ExpectedJson = capture;
        }

        // Saving comes before evaluation so the evaluator works from the updated row, and the id
        // returned at the end is read after this save.
        await storageManager.SaveMonitoredAttribute(attribute);

        var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
        if (monitorService != null)
        {
            await monitorService.EvaluateAttributesAsync(key, cancellationToken);
        }

        return new SaveResponse<int>(attribute.MonitoredAttributeId);
    }

    [HttpPost("/api/[controller]/attribute/{id}/resnapshot")]
    [AnyAuthenticatedUser]
    public async Task<SaveResponse<int>> ResnapshotMonitoredAttribute
    (
        [FromRoute]
        int id,
        CancellationToken cancellationToken
    )
    {
        await ValidateUser(false);

        var attribute = await storageManager.GetMonitoredAttribute(id);

        // Only baseline kinds are re-captured; range kinds keep their ExpectedJson but are still
        // saved and re-evaluated below.
        if (attribute.Kind != MonitoredAttributeKinds.MappedMinMax && attribute.Kind != MonitoredAttributeKinds.InputMinMax)
        {
            attribute.ExpectedJson = await CaptureExpectedAsync(attribute.DeviceKey, attribute.Kind, attribute.Selector, cancellationToken);
        }
        // Range alerts have no baseline to refresh.
        await storageManager.SaveMonitoredAttribute(attribute);

        var monitorService = HttpContext.RequestServices.GetService<IDeviceMonitorService>();
        if (monitorService != null)
        {
            await monitorService.EvaluateAttributesAsync(attribute.DeviceKey, cancellationToken);
        }

        return new SaveResponse<int>(attribute.MonitoredAttributeId);
    }

    [HttpDelete("/api/[controller]/attribute/{id}")]
    [AnyAuthenticatedUser]
    public async Task<EmptyResponse> DeleteMonitoredAttribute
    (
        [FromRoute]
        int id
    )
    {
        await ValidateUser(false);
        // No re-evaluation follows a delete, unlike save and resnapshot.
        await storageManager.DeleteMonitoredAttribute(id);
        return new EmptyResponse();
    }

    /// <summary>
    /// Resolves the device and captures the value the observed attribute currently holds.
    /// </summary>
    private async Task<string?> CaptureExpectedAsync(string key, MonitoredAttributeKinds kind, string? selector, CancellationToken cancellationToken)
    {
        // Each missing step returns null, which both callers write straight into ExpectedJson.
        var resolver = HttpContext.RequestServices.GetService<IDeviceDetailsResolver>();
        if (resolver == null) return null;

        // RefreshAsync is awaited with the request's token, so cancelling the request can end the
        // capture.
        var details = await resolver.RefreshAsync(key, cancellationToken);
        if (details == null) return null;

        return AttributeSnapshot.Capture(kind, selector, details);
    }

    #region Music Beat

    /// <summary>
    /// Confidences are rounded to three decimals and the BPM to one, e.g. 127.96 becomes 128.0;
    /// NextBeatInBar is reported as 0 whenever HasTempo is false.
    /// </summary>
    internal static MusicBeatModel ToMusicBeatModel(BeatGrid beat) => new()
    {
        Locked = beat.Locked,
        HasTempo = beat.HasTempo,
        Confidence = Math.Round(beat.Confidence, 3),
        BarConfidence = Math.Round(beat.BarConfidence, 3),
        BpmEstimate = Math.Round(beat.BpmEstimate, 1),
        NextBeatInBar = beat.HasTempo ? beat.NextBeatInBar : 0
    };

    private static MusicStateModel SnapshotMusic(IMusicSignalManager m)
    {
        // Current is read once into a local, so every field below comes from the same state value
        // rather than from separate reads.
        BusinessObject.MusicState state = m.Current;
        return new MusicStateModel
        {
            // Rounded for a stable reading.
            Activity = Math.Round(state.Activity, 3),
            EnergyBand = state.EnergyBand.ToString().ToUpper(),
            State = state.State.ToString().ToUpper(),
            Listening = state.Listening,
            ActivityGain = Math.Round(m.ActivityGain, 3),
            Level = Math.Round(state.Level, 6),
            SilenceFloor = Math.Round(Math.Pow(10.0, m.SilenceFloorDb / 20.0), 6),
            Beat = ToMusicBeatModel(state.Beat)
        };
    }

    [HttpGet("/api/[controller]/music/state")]
    [AnyAuthenticatedUser]
    [UserActivities.NoUserActivity]
    public ItemResponse GetMusicState()
    {
        var music = HttpContext.RequestServices.GetService<IMusicSignalManager>();
        if (music == null) return new ItemResponse { Success = false };
        return new ItemResponse(SnapshotMusic(music));
    }

    [HttpPost("/api/[controller]/music/setactivitygain")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> SetMusicActivityGain
    (
        [FromBody]
        SetMusicActivityGainRequest req
    )
    {
        var music = HttpContext.RequestServices.GetService<IMusicSignalManager>();
        // IsFinite rejects NaN and both infinities; no other range check is applied to the gain.
        if (music == null || !double.IsFinite(req.ActivityGain)) return new ItemResponse { Success = false };

        music.ActivityGain = req.ActivityGain;
        await storageManager.SaveSystemState();
        return new ItemResponse(SnapshotMusic(music));
    }

    [HttpPost("/api/[controller]/music/setsilencefloor")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> SetMusicSilenceFloor
    (
        [FromBody]
        SetMusicSilenceFloorRequest req
    )
    {
        var music = HttpContext.RequestServices.GetService<IMusicSignalManager>();
        // Non-positive values are refused because Log10 of 0 is negative infinity and of a
        // negative number is NaN.
        if (music == null || !double.IsFinite(req.SilenceFloor) || req.SilenceFloor <= 0.0)
        {
            return new ItemResponse { Success = false };
        }

        // A linear level of 0.01 becomes 20 × -2 = -40 dB; SilenceFloorSet records that a floor
        // has been given explicitly.
        music.SilenceFloorDb = 20.0 * Math.Log10(req.SilenceFloor);
        music.SilenceFloorSet = true;
        await storageManager.SaveSystemState();
        return new ItemResponse(SnapshotMusic(music));
    }

    [HttpPost("/api/[controller]/music/measureroom")]
    [AnyAuthenticatedUser]
    [UserActivities.UserActivity("Music Silence Floor", "Measure Room")]
    public async Task<BaseResponse> MeasureMusicRoom
    (
        CancellationToken cancellationToken
    )
    {
        var music = HttpContext.RequestServices.GetService<IMusicSignalManager>();
        if (music == null) return new ItemResponse { Success = false };

        // The measurement runs for five seconds and honours the request's cancellation token; a
        // null result means the input stopped listening during that time.
        var measuredDb = await music.MeasureRoomAsync(TimeSpan.FromSeconds(5), cancellationToken);
        if (measuredDb == null)
        {
            return new ErrorResponse(200, "The input was not listening for the whole measurement. Check the input and try again.");
        }

        await storageManager.SaveSystemState();
        var model = SnapshotMusic(music);
        // The measured level comes back in decibels and is reported alongside the snapshot as a
        // linear amplitude using the same 10^(dB/20) conversion.
        model.MeasuredRoomLevel = Math.Round(Math.Pow(10.0, measuredDb.Value / 20.0), 6);
        return new ItemResponse(model);
    }

    #endregion

    #region Music Mode

    [HttpGet("/api/[controller]/musicmode/setup")]
    [RequiresLicense(LicensedFeature.MusicModeEffects)]
    [AnyAuthenticatedUser]
    [UserActivities.NoUserActivity]
    public async Task<ItemResponse> GetMusicModeSetup
    (
    )
    {
        var steps = await musicModeManager.GetSetupStepsAsync();
        // Step names are upper-cased with the invariant culture, while SnapshotMusic uses the
        // current-culture ToUpper for its enum names.
        return new ItemResponse(steps.Select(s => new MusicSetupStepModel
        {
            Step = s.Step.ToString().ToUpperInvariant(),
            Ok = s.Ok,
            Title = s.Title,
            Detail = s.Detail,
            Problem = s.Problem
        }).ToList());
    }

    [HttpPost("/api/[controller]/musicmode/style/preview")]
    [RequiresLicense(LicensedFeature.MusicModeEffects)]
    [AnyAuthenticatedUser]
    [UserActivities.NoUserActivity]
    public async Task<ItemResponse> PreviewMusicModeStyle
    (
        [FromBody]
        MusicModeStyleRequest request
    )
    {
        // Applies the style live with save: false, so a preview can be changed or dropped
        // without being saved.
        await musicModeManager.SetStyleAsync(request.ShowCode, request.Brightness, request.Excitement, request.Background, save: false);
        // The status returned reflects the previewed style, since SetStyleAsync has already
        // applied it.
        return new ItemResponse(musicModeManager.GetStatus());
    }

    [HttpPost("/api/[controller]/musicmode/style")]
    [RequiresLicense(LicensedFeature.MusicModeEffects)]
    [AnyAuthenticatedUser]
    [UserActivities.UserActivity("Music Mode", "Style")]
    public async Task<BaseResponse> SetMusicModeStyle
    (
        [FromBody]
        MusicModeStyleRequest request
    )
    {
        // A null result from SetStyleAsync means there was no Music Show to apply the style to,
        // and is reported as an error message instead of a status.
        var result = await musicModeManager.SetStyleAsync(request.ShowCode, request.Brightness, request.Excitement, request.Background, save: true);
        return result == null
            ? new ErrorResponse(200, "There is no Music Show to set the style on.")
            : new ItemResponse(musicModeManager.GetStatus());
    }

    // Status stays reachable without the license.
    [HttpGet("/api/[controller]/musicmode/status")]
    [AnyAuthenticatedUser]
    [UserActivities.NoUserActivity]
    public ItemResponse GetMusicModeStatus()
    {
        return new ItemResponse(musicModeManager.GetStatus());
    }

    [HttpPost("/api/[controller]/musicmode/on")]
    [RequiresLicense(LicensedFeature.MusicModeEffects)]
    [AnyAuthenticatedUser]
    [UserActivities.UserActivity("Music Mode", "On")]
    public async Task<ItemResponse> MusicModeOn
    (
        [FromBody]
        MusicModeOnRequest request
    )
    {
        // A missing body, or a blank or whitespace-only ShowCode, is passed on as null; any other
        // code is trimmed first.
        await musicModeManager.TurnOnAsync(string.IsNullOrWhiteSpace(request?.ShowCode) ? null : request!.ShowCode!.Trim());
        return new ItemResponse(musicModeManager.GetStatus());
    }

    [HttpPost("/api/[controller]/musicmode/off")]
    [AnyAuthenticatedUser]
    [UserActivities.UserActivity("Music Mode", "Off")]
    public async Task<ItemResponse> MusicModeOff()
    {
        // Unlike On, Off carries no RequiresLicense attribute.
        await musicModeManager.TurnOffAsync();
        return new ItemResponse(musicModeManager.GetStatus());
    }

    /// <summary>
    /// Blinder and strobe require the ManipulatePlayback permission instead of the
    /// AnyAuthenticatedUser attribute used elsewhere.
    /// </summary>
    [HttpPost("/api/[controller]/musicmode/blinder")]
    [RequiresLicense(LicensedFeature.MusicModeEffects)]
    [RequiresPermission(UserPermissions.ManipulatePlayback)]
    [UserActivities.UserActivity("Music Mode", "Blinder")]
    public async Task<ItemResponse> MusicModeBlinder
    (
        [FromBody]
        MusicModeBlinderRequest request
    )
    {
        if (request.On)
        {
            // Brightness defaults to 1.0 and is clamped to 0–1, e.g. 1.5 becomes 1 and -0.2
            // becomes 0; a negative FadeMS becomes 0.
            await musicModeManager.StartBlinderAsync(request.Color, Math.Clamp(request.Brightness ?? 1.0, 0, 1), Math.Max(0, request.FadeMS));
        }
        else
        {
            // The same FadeMS floor of 0 applies when fading the blinder out.
            await musicModeManager.StopBlinderAsync(Math.Max(0, request.FadeMS));
        }
        return new ItemResponse(musicModeManager.GetStatus());
    }

    [HttpPost("/api/[controller]/musicmode/strobe")]
    [RequiresLicense(LicensedFeature.MusicModeEffects)]
    [RequiresPermission(UserPermissions.ManipulatePlayback)]
    [UserActivities.UserActivity("Music Mode", "Strobe")]
    public async Task<ItemResponse> MusicModeStrobe
    (
        [FromBody]
        MusicModeStrobeRequest request
    )
    {
        if (request.On)
        {
            // An unrecognised or missing shape falls back to SOFT; a blank zone code is passed as
            // null and the rate defaults to 10 Hz when absent.
            var shape = Enum.TryParse<StrobeShapes>(request.Shape, true, out var parsed) ? parsed : StrobeShapes.SOFT;
            await musicModeManager.StartStrobeAsync(string.IsNullOrWhiteSpace(request.ZoneCode) ? null : request.ZoneCode!.Trim(), request.RateHz ?? 10, shape);
        }
        else
        {
            // StopStrobe is synchronous, so the returned status is built right after it returns.
            musicModeManager.StopStrobe();
        }
        return new ItemResponse(musicModeManager.GetStatus());
    }

    #endregion

    [HttpPost("/api/[controller]/musicshow/starter")]
    [RequiresLicense(LicensedFeature.MusicModeEffects)]
    [RequiresPermission(UserPermissions.EditEffect)]
    [UserActivities.UserActivity("Music Show", "Create Starter Styles")]
    public async Task<ItemResponse> CreateStarterMusicShows
    (
    )
    {
        // The storage call reports what it created and what already existed, and both are returned
        // to the client.
        var (created, existing) = await storageManager.CreateStarterMusicShows();
        return new ItemResponse(new { Created = created, AlreadyExisted = existing });
    }
}
