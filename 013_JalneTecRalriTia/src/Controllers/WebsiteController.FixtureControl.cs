/*
 * Serves the HTTP endpoints for live fixture control. They list fixtures and their current
 * modifier state, and report which controllable functions the whole rig, a zone or one fixture
 * offers. They also apply and release overrides, set master and zone dimmers, save or preview
 * intensity trims, snapshot fixture state into a preset and read cue fade masks. Reads come from
 * storageManager and fixtureManager, while modifier and dimmer writes go to
 * fixtureControlWebService. The capability endpoints pass one profile cache per request into
 * BuildFixtureCapabilities, so fixtures that share a profile id load it once.
 */
namespace JalneTec.RalriTia.Controllers;

using JalneTec.RalriTia;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using UnitsNet;

public partial class WebsiteController : ControllerBase
{
    /// <summary>
    /// Throws ArgumentException at the first failing check and returns nothing, so any rule that
    /// gets through is accepted. The shared checks come first: a known rule type, a source id of at
    /// least 1, and a source range inside 1-512 whose end is not before its start. For example,
    /// ChannelStart 10 with ChannelEnd 9 fails on the end check.
    /// </summary>
    private static void ValidateChannelRule(ChannelRule channelRule)
    {
        if (channelRule.RuleType == ChannelRuleTypes.None)
        {
            throw new ArgumentException("Unknown rule type");
        }

        if (channelRule.CosmosId < 1)
        {
            throw new ArgumentException("Slot id must be 1 or higher");
        }

        if (channelRule.ChannelStart < 1 || channelRule.ChannelStart > 512)
        {
            throw new ArgumentException("Start channel must be within 1-512");
        }

        if (channelRule.ChannelEnd < channelRule.ChannelStart || channelRule.ChannelEnd > 512)
        {
            throw new ArgumentException($"End channel must be within {channelRule.ChannelStart}-512");
        }

        // The remaining fields depend on the type: ShiftChannel and MoveRange need a destination,
        // and every other type needs only a Limit.
        switch (channelRule.RuleType)
        {
            case ChannelRuleTypes.ShiftChannel:
                if (!channelRule.DestinationCosmosId.HasValue || channelRule.DestinationCosmosId < 1)
                {
                    throw new ArgumentException("Destination slot id must be 1 or higher");
                }

                // ShiftChannel keeps the source width, so the destination end is derived rather
                // than given. For channels 10-19 the count is 10, so a destination start of 503
                // ends at 512 and passes, while 504 would end at 513 and fail.
                int count = channelRule.ChannelEnd - channelRule.ChannelStart + 1;
                if (!channelRule.DestinationChannelStart.HasValue ||
                    channelRule.DestinationChannelStart < 1 ||
                    channelRule.DestinationChannelStart + count - 1 > 512)
                {
                    throw new ArgumentException("Destination range must fit within channels 1-512");
                }

                break;

            // MoveRange takes an explicit destination start and end, each checked on its own, so
            // the destination width does not have to match the source width.
            case ChannelRuleTypes.MoveRange:
                if (!channelRule.DestinationCosmosId.HasValue || channelRule.DestinationCosmosId < 1)
                {
                    throw new ArgumentException("Destination slot id must be 1 or higher");
                }

                if (!channelRule.DestinationChannelStart.HasValue ||
                    channelRule.DestinationChannelStart < 1 ||
                    channelRule.DestinationChannelStart > 512)
                {
                    throw new ArgumentException("Destination start channel must be within 1-512");
                }

                if (!channelRule.DestinationChannelEnd.HasValue ||
                    channelRule.DestinationChannelEnd < channelRule.DestinationChannelStart ||
                    channelRule.DestinationChannelEnd > 512)
                {
                    throw new ArgumentException($"Destination end channel must be within {channelRule.DestinationChannelStart}-512");
                }

                break;

            default:
                // Every type other than ShiftChannel and MoveRange lands here and must carry a
                // Limit in the byte range 0-255.
                if (!channelRule.Limit.HasValue ||
                    channelRule.Limit < 0 ||
                    channelRule.Limit > 255)
                {
                    throw new ArgumentException("Limit must be within 0-255");
                }

                break;
        }
    }

    #region Messages
    #region Fixture

    [HttpGet("/api/[controller]/fixture/list")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListFixtures()
    {
        var fixtures = await storageManager.ListFixtureInstances();
        var zones = await storageManager.ListZones();
        // Mapping zone ids to codes turns each fixture's zone lookup into a dictionary hit. A
        // fixture with no zone, or with a zone id not in the list, gets a null code.
        var zoneIdToCode = zones.ToDictionary(z => z.ZoneId, z => z.Code);
        return new ListResponse(
            fixtures.Select(x =>
                Transform.SearchLightFixtureToWeb(x, x.ZoneId.HasValue && zoneIdToCode.TryGetValue(x.ZoneId.Value, out var code) ? code : null)).ToList(),
            fixtures.Count);
    }

    [HttpGet("/api/[controller]/fixturemod/list")]
    [AnyAuthenticatedUser]
    public ListResponse ListFixtureModifiers()
    {
        // Pairs each fixture instance with its live control data. PopulateFunctions fills the
        // personality's functions before the transform reads them.
        var fixtures = fixtureManager.GetAllFixtureControlDataWithInstances();
        var rv = new List<FixtureControlModel>(fixtures.Count);
        foreach (var (fixture, controlData) in fixtures)
        {
            controlData.Personality.PopulateFunctions();
            rv.Add(Transform.FixtureControlToWeb(fixture, controlData));
        }

        return new ListResponse(rv, rv.Count);
    }

    /// <summary>
    /// Returns the combined set of controllable channel types for the
    /// requested scope: the whole rig, a zone, or a single fixture.
    /// </summary>
    [HttpGet("/api/[controller]/fixturemod/capabilities")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public async Task<ItemResponse> GetModifierCapabilities([FromQuery] string scope, [FromQuery] int? zoneId = null, [FromQuery] string code = null)
    {
        IList<FixtureInstance> fixtures;
        // The scope is matched case-insensitively. A null, empty or unrecognised scope falls to
        // the default branch and covers every fixture instance.
        switch (scope?.ToUpperInvariant())
        {
            case "ZONE":
                fixtures = await storageManager.ListFixtureInstancesInZone(zoneId);
                break;
            case "FIXTURE":
                // FIXTURE with an empty or unknown code yields an empty list, so the response
                // reports no color, no dimming and no functions rather than an error.
                fixtures = string.IsNullOrEmpty(code)
                    ? new List<FixtureInstance>()
                    : storageManager.GetFixtureInstanceFromCode(code) is { } single
                        ? new List<FixtureInstance>(1) { single }
                        : new List<FixtureInstance>();
                break;
            default:
                fixtures = await storageManager.ListFixtureInstances();
                break;
        }

        var profileCache = new Dictionary<int, FixtureProfile>();
        return new ItemResponse(await BuildFixtureCapabilities(fixtures, profileCache));
    }

    [HttpGet("/api/[controller]/fixturemod/capabilities/batch")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public async Task<ItemResponse> GetModifierCapabilitiesBatch([FromQuery] string codes)
    {
        // Blank entries and surrounding spaces are dropped, so "A1, ,B2" yields A1 and B2. Codes
        // that match no fixture are left out of the result, and a repeated code is built again and
        // overwrites its own entry.
        var codeList = (codes ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // One cache spans the whole batch, so fixtures sharing a profile id fetch that profile
        // from storage once.
        var profileCache = new Dictionary<int, FixtureProfile>();
        var results = new Dictionary<string, object>();
        foreach (var requestedCode in codeList)
        {
            var fixture = storageManager.GetFixtureInstanceFromCode(requestedCode);
            if (fixture == null) continue;
            results[requestedCode] = await BuildFixtureCapabilities(new[] { fixture }, profileCache);
        }
        return new ItemResponse(results);
    }

    /// <summary>
    /// Merges the functions of the enabled fixtures into a union keyed by function id; the first
    /// fixture to offer an id supplies its model, and later duplicates are ignored. Fixtures whose
    /// profile or personality cannot be found are skipped. hasColor and canBeDimmed become true if
    /// any remaining fixture has that property.
    /// </summary>
    private async Task<object> BuildFixtureCapabilities(IEnumerable<FixtureInstance> fixtures, Dictionary<int, FixtureProfile> profileCache)
    {
        var combinedTypes = new Dictionary<string, FixtureModifierModel>();
        var combinedMultiFunctions = new Dictionary<string, MultiFixtureFunctionModel>();
        bool hasColor = false;
        bool canBeDimmed = false;

        foreach (var fixture in fixtures.Where(x => x.Enabled))
        {
            // A missing profile is not cached, so a later fixture with the same profile id queries
            // storage again.
            if (!profileCache.TryGetValue(fixture.FixtureProfileId, out var profile))
            {
                profile = await storageManager.GetFixtureProfile(fixture.FixtureProfileId);
                if (profile == null) continue;
                profileCache[fixture.FixtureProfileId] = profile;
            }

            var personality = profile.GetPersonality(fixture.Personality);
            if (personality == null) continue;
            personality.PopulateFunctions();

            // HiddenFunctions excludes functions for this fixture only; another fixture exposing
            // the same id can still add it to the union.
            var hidden = fixture.HiddenFunctions;
            if (personality.HasColor) hasColor = true;
            if (personality.CanBeDimmed) canBeDimmed = true;

            foreach (var func in personality.GetSingleFunctions().Where(x => !hidden.Contains(x.Id)))
            {
                // Value 0 is passed because the model describes what can be set, not a current
                // level.
                var model = Transform.FixtureModifierToWeb(func, 0);
                if (!combinedTypes.ContainsKey(model.Id))
                {
                    combinedTypes[model.Id] = model;
                }
            }

            foreach (var func in personality.GetMultiFunctions().Where(x => !hidden.Contains(x.Id)))
            {
                if (!combinedMultiFunctions.ContainsKey(func.Id))
                {
                    // Each channel range becomes one option whose Value equals its start. A
                    // missing range name falls back to the humanized function name, and missing
                    // Continuous or Default flags become false.
                    combinedMultiFunctions[func.Id] = new MultiFixtureFunctionModel
                    {
                        Id = func.Id,
                        Name = func.Name ?? func.Id,
                        Options = func.ChannelRanges.Select(r => new MultiFixtureFunctionOptionModel
                        {
                            Name = r.Range.Name ?? r.Function.Humanize(),
                            Value = r.Range.Start,
                            Start = r.Range.Start,
                            End = r.Range.End,
                            Continuous = r.Range.Continuous.GetValueOrDefault(),
                            Default = r.Range.Default.GetValueOrDefault()
                        }).ToList()
                    };
                }
            }
        }

        // Intensity is available whenever any fixture in the scope can be dimmed.
        if (canBeDimmed && !combinedTypes.ContainsKey("INTENSITY"))
        {
            // This entry is added only if no personality already supplied an INTENSITY function,
            // so a personality's own definition takes precedence.
            combinedTypes["INTENSITY"] = new FixtureModifierModel
            {
                Id = "INTENSITY",
                Name = "Intensity",
                Type = FixtureFunctions.Single.ToString().ToUpper(),
                Value = 0
            };
        }

        // The reply uses the lower-case property names hasColor, canBeDimmed, types and
        // multiFunctions, listed in the order in which ids were first seen.
        return new
        {
            hasColor,
            canBeDimmed,
            types = combinedTypes.Values.ToList(),
            multiFunctions = combinedMultiFunctions.Values.ToList()
        };
    }

    [HttpPut("/api/[controller]/fixturemod")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public async Task<ItemResponse> SetFixtureModifier([FromBody] FixtureControlRequest request)
    {
        return new ItemResponse(await fixtureControlWebService.ApplyFixtureModifierAsync(request));
    }

    /// <summary>
    /// Delegates to fixtureControlWebService, which writes the requested modifier values into
    /// fixtureData; CreatePreset relies on this before it reads the values back.
    /// </summary>
    private void PopulateModifier(IEnumerable<FixtureControlModifierModel> input, FixtureControlData fixtureData)
    {
        fixtureControlWebService.PopulateModifier(input, fixtureData);
    }

    [HttpPost("/api/[controller]/fixturemod/release")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> ReleaseFixtureControl([FromBody] FixtureControlReleaseRequest request)
    {
        // A list of ids takes precedence. The single FixtureInstanceId is used only when the list
        // is null, and it is first looked up in storage.
        if (request.FixtureInstanceIds != null)
        {
            fixtureManager.ReleaseFixtureControl(request.FixtureInstanceIds);
        }
        else
        {
            var fixtureInstance = await storageManager.GetFixtureInstance(request.FixtureInstanceId);
            fixtureManager.ReleaseFixtureControl(fixtureInstance.FixtureInstanceId);
        }
        // Every release returns the same fixed state: mode NONE and no effect code.
        return new ItemResponse(new
        {
            mode = "NONE",
            effectCode = (string?)null
        });
    }

    [HttpGet("/api/[controller]/dimmers")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetDimmers()
    {
        var zones = await storageManager.ListZones();
        // GetZoneDimmer is read once per zone while the map is built, so the reply is a snapshot
        // of the master and each zone dimmer at call time.
        var zoneDimmers = zones.ToDictionary(z => z.ZoneId, z => storageManager.GetZoneDimmer(z.ZoneId));
        return new ItemResponse(new { master = storageManager.MasterDimmer, zones = zoneDimmers });
    }

    [HttpPut("/api/[controller]/masterdimmer")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public async Task<EmptyResponse> SetMasterDimmer([FromQuery] double value, [FromQuery] int? fadeMs = null)
    {
        await fixtureControlWebService.SetMasterDimmerAsync(value, fadeMs);
        return new EmptyResponse();
    }

    [HttpPut("/api/[controller]/zonedimmer")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public async Task<EmptyResponse> SetZoneDimmer([FromQuery] int zoneId, [FromQuery] double value, [FromQuery] int? fadeMs = null)
    {
        await fixtureControlWebService.SetZoneDimmerAsync(zoneId, value, fadeMs);
        return new EmptyResponse();
    }

    [HttpPut("/api/[controller]/fixture/{id}/intensitytrims")]
    [RequiresPermission(UserPermissions.EditFixtures)]
    public async Task<ItemResponse> SetFixtureIntensityTrims([FromRoute] int id, [FromBody] FixtureIntensityTrimsRequest request)
    {
        // Besides the attribute, the user is loaded and EditFixtures is checked here as well;
        // failing it throws UnauthorizedAccessException before anything is saved.
        User user = await ValidateUser(false);
        if (!user.HasPermission(UserPermissions.EditFixtures))
        {
            throw new UnauthorizedAccessException();
        }

        // Returns the trims that storage reports as saved; a null result becomes a null trims
        // field.
        var trims = await storageManager.SaveFixtureIntensityTrims(id, request.Trims);
        return new ItemResponse(new
        {
            trims = trims?.ToList()
        });
    }

    [HttpPut("/api/[controller]/fixture/{id}/intensitytrims/preview")]
    [RequiresPermission(UserPermissions.EditFixtures)]
    [NoUserActivity]
    public EmptyResponse PreviewFixtureIntensityTrims([FromRoute] int id, [FromBody] FixtureIntensityTrimsRequest request)
    {
        // Hands the trims to fixtureManager as an overlay together with IntensityTrimPreviewTtl.
        // Nothing is written to storage here, so keeping the trims takes SetFixtureIntensityTrims.
        fixtureManager.SetIntensityTrimOverlay(id, request.Trims, IntensityTrimPreviewTtl);
        return new EmptyResponse();
    }


    [HttpPost("/api/[controller]/fixture/createpreset")]
    [RequiresPermission(UserPermissions.EditPreset)]
    public async Task<CreatePresetResponse> CreatePreset([FromBody] CreatePresetRequest request)
    {
        // Maps effect id to code, storing null for an effect that is not found, so each effect is
        // fetched at most once per request.
        var entries = new List<PresetEntry>();
        var effectCodes = new Dictionary<int, string?>();

        foreach (var fixture in request.Fixtures)
        {
            var fixtureInstance = await storageManager.GetFixtureInstance(fixture.FixtureInstanceId);
            var fixtureData = await storageManager.GetFixtureControlData(fixture.FixtureInstanceId);
            fixtureData.Personality.PopulateFunctions();
            // The request's modifiers are applied onto a new FixtureModifier built from the stored
            // one, and the preset entry then reads its values from that result.
            fixtureData.Modifier = new FixtureModifier(fixtureData.Modifier);

            PopulateModifier(fixture.Modifiers, fixtureData);

            // Each fixture becomes one entry scoped by its code. It holds the intensity and all
            // eight color channels, whether or not the request set them.
            var entry = new PresetEntry
            {
                ScopeType = PresetScopeType.Fixture,
                ScopeCode = fixtureInstance.Code,
                IntensityModifier = new LightIntensityModifier
                {
                    Intensity = fixtureData.Modifier.Intensity
                },
                ColorModifier = new ColorModifier
                {
                    Red = fixtureData.Modifier.Red,
                    Green = fixtureData.Modifier.Green,
                    Blue = fixtureData.Modifier.Blue,
                    Amber = fixtureData.Modifier.Amber,
                    White = fixtureData.Modifier.White,
                    CoolWhite = fixtureData.Modifier.CoolWhite,
                    WarmWhite = fixtureData.Modifier.WarmWhite,
                    UltraViolet = fixtureData.Modifier.UltraViolet
                }
            };

            // Channels outside intensity and color go into a CustomModifier only when at least one
            // exists; otherwise the entry's CustomModifier is left unset.
            if (fixtureData.Modifier.Others != null && fixtureData.Modifier.Others.Count > 0)
            {
                var customModifier = new CustomModifier();
                foreach (var kvp in fixtureData.Modifier.Others)
                {
                    customModifier.SetValue(kvp.Key, kvp.Value);
                }

                entry.CustomModifier = customModifier;
            }

            // Only a positive effect id is considered. An effect that does not resolve to a code
            // is left out of the entry, and so is its dimmer.
            if (fixtureData.EffectId is > 0)
            {
                var effectId = fixtureData.EffectId.Value;
                if (!effectCodes.TryGetValue(effectId, out var cachedCode))
                {
                    var effect = await storageManager.GetEffect(effectId);
                    cachedCode = effect?.Code;
                    effectCodes[effectId] = cachedCode;
                }

                if (cachedCode != null)
                {
                    entry.EffectCode = cachedCode;
                    entry.EffectDimmer = fixtureData.EffectDimmer;
                }
            }

            entries.Add(entry);
        }

        var hostConfig = configManager.CurrentHostConfig;
        // The name stamps the host's current time in long time format, and the response takes Id
        // and Code from what SavePreset returns rather than from this object.
        var preset = new Preset
        {
            Code = string.Empty,
            Name = $"Snapshot {hostConfig.CurrentTime:T}",
            Entries = entries
        };

        var saveData = await storageManager.SavePreset(preset);
        return new CreatePresetResponse
        {
            PresetId = saveData.Id,
            Code = saveData.Code
        };
    }

    #endregion
    #region CueFadeMask
    // returns a cuefademask even if it doesn't exist in the database.
    // this is because cuefademaks are auto generated in the engine, and the website mostly controls
    // them.
    [HttpGet("/api/[controller]/cuefademask/{id}")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetCueFadeMask([FromRoute] int id)
    {
        CueFadeMask? cueFadeMask;
        // Id 0 builds an unsaved default instead of reading storage: CosmosId 1, disabled, with
        // 512 channel flags all false.
        if (id == 0)
        {
            cueFadeMask = new CueFadeMask
            {
                CosmosId = 1,
                Enabled = false,
                Bitmask = new bool[512]
            };
        }
        else
        {
            cueFadeMask = await storageManager.GetCueFadeMask(id);
        }

        // The host's display time zone goes to the transform along with the mask, which is typed
        // nullable when it comes from storage.
        return new ItemResponse(Transform.CueFadeMaskToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, cueFadeMask));
    }



    #endregion
    #endregion
}
