/*
 * Handles the web API for driving fixture modifiers and effects, reporting stream routing status,
 * and viewing and editing the site's DMX input setup: the recording port, the routing switch,
 * input mapping rows and input triggers. Effect requests turn fixture instance ids into fixture
 * codes through the stored fixture instance list before they reach the fixture manager. Input
 * configuration reads combine the current output config, the stored recording port type, the
 * mapping rows and the routing loops. Saves check the user's permission and the license first,
 * then persist, and finally re-apply the routing configuration. Protocol and enum values go to the
 * client as uppercase names, and the case-insensitive parse on save accepts them back.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Controllers;

public partial class WebsiteController : ControllerBase
{
    [HttpPut("/api/[controller]/fixturemod/batch")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public async Task<ListResponse> SetFixtureModifiers([FromBody] FixtureControlBatchRequest request)
    {
        // The batch goes straight to the fixture control service, and its result list is returned
        // with its own count.
        var modeResults = await fixtureControlWebService.ApplyFixtureModifiersAsync(request);
        return new ListResponse(modeResults, modeResults.Count);
    }

    [HttpPut("/api/[controller]/effect/fixtures")]
    [AnyAuthenticatedUser]
    public async Task<EmptyResponse> SetFixturesEffect([FromBody] FixtureEffectBatchRequest request)
    {
        // Instance ids that storage does not know are dropped without error. If none resolve, the
        // method returns before the fixture manager is touched.
        var fixtureCodes = await GetFixtureCodes(request.FixtureInstanceIds);

        if (fixtureCodes.Count == 0)
        {
            return new EmptyResponse();
        }

        // A null EffectId clears the effect on the fixtures by passing no generator and effect id
        // 0. An EffectId that storage cannot find leaves the fixtures unchanged and still returns
        // success.
        if (request.EffectId != null)
        {
            var effect = await storageManager.GetEffect(request.EffectId.Value);
            if (effect != null)
            {
                // Uses a generator the fixture manager already has running for this effect id, and
                // creates one only when none is returned.
                var effectGenerator = fixtureManager.GetRunningEffectGenerator(effect.EffectId) ?? fixtureManager.CreateEffectGenerator(effect);
                fixtureManager.SetFixtureEffect(fixtureCodes, effectGenerator, effect.EffectId);
            }
        }
        else
        {
            fixtureManager.SetFixtureEffect(fixtureCodes, null, 0);
        }

        return new EmptyResponse();
    }

    [HttpPut("/api/[controller]/effect/fixturesdimmer")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public EmptyResponse SetFixturesEffectDimmer([FromBody] FixtureEffectDimmerBatchRequest request)
    {
        // A null id list counts as empty. Distinct keeps the same fixture from being set twice.
        // Unlike SetFixturesEffect, the ids go to the fixture manager without first being matched
        // against stored instances.
        foreach (var fixtureInstanceId in (request.FixtureInstanceIds ?? new List<int>()).Distinct())
        {
            fixtureManager.SetFixtureEffectDimmer(fixtureInstanceId, request.Value);
        }

        return new EmptyResponse();
    }

    /// <summary>
    /// The hash set removes duplicate ids and gives constant-time lookups while the stored list is
    /// filtered. Null or empty input returns an empty list without loading storage. Results follow
    /// storage order, not request order: ids [5, 5, 2] against stored instances 2 (code "A") then 5
    /// (code "B") yield ["A", "B"].
    /// </summary>
    private async Task<List<string>> GetFixtureCodes(IEnumerable<int> fixtureInstanceIds)
    {
        var ids = (fixtureInstanceIds ?? Array.Empty<int>()).ToHashSet();
        if (ids.Count == 0)
        {
            return new List<string>();
        }

        var all = await storageManager.ListFixtureInstances();
        return all.Where(x => ids.Contains(x.FixtureInstanceId)).Select(x => x.Code).ToList();
    }

    [HttpGet("/api/[controller]/routing/status")]
    [RequiresLicense(LicensedFeature.Routing)]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public async Task<RoutingStatusResponse> GetRoutingStatus()
    {
        var outputConfig = configManager.CurrentOutputConfig;
        var router = portOperationManager.StreamRouter;
        var portType = storageManager.InputPortType;

        // Keeps only enabled outputs whose StartCosmosId is at least 1 and that have no zone.
        var outputs = (await storageManager.ListOutputs())
            .Where(x => x.Enabled && x.StartCosmosId >= 1 && !x.ZoneId.HasValue)
            .ToList();

        // Each source reported by the router becomes one model. Each universe's display text is
        // formatted with its source's port type, so the same universe number can read differently
        // under different protocols.
        var sources = router.GetStatus().Select(status => new RoutingSourceModel()
        {
            Key = status.Key,
            PortType = status.PortType.ToString(),
            Address = status.Address?.ToString(),
            Name = status.Name,
            Staging = status.Staging,
            Universes = status.Universes.Select(universe => new RoutingUniverseModel()
            {
                UniverseId = universe.UniverseId,
                UniverseText = DataFormatting.GetUniverseDisplay(universe.UniverseId, status.PortType),
                CosmosId = universe.CosmosId,
                Priority = universe.Priority,
                FramesPerSecond = universe.FramesPerSecond,
                AgeMS = universe.AgeMS,
                Live = universe.Live,
                Outputs = new List<RoutingOutputModel>(),
            }).ToList(),
        }).ToList();

        // RoutingEnabled and Parked come from the port operation manager's live state, not from
        // the saved output config that GetInputsConfig reports.
        return new RoutingStatusResponse()
        {
            RoutingEnabled = portOperationManager.RoutingEnabled,
            Parked = portOperationManager.RoutingParked,
            Streaming = router.IsStreaming,
            RecordingPortType = portType.ToString().ToUpper(),
            // Distinct protocols of the enabled input mappings.
            ListeningPortTypes = (await storageManager.ListInputMappings())
                .Where(x => x.Enabled)
                .Select(x => x.PortType.ToString().ToUpper())
                .Distinct()
                .Order()
                .ToList(),
            InputLossTimeoutMS = outputConfig.InputLossTimeoutMS,
            InputLossOperation = outputConfig.InputLossOperation.ToString().ToUpper(),
            MasterDimmerAppliedToRouting = outputConfig.MasterDimmerAppliedToRouting,
            Sources = sources,
        };
    }

    /// <summary>
    /// Keeps protocol display text in one place. The config responses and the validation error
    /// messages in this controller both use it.
    /// </summary>
    internal static string InputPortTypeText(StreamPortTypes portType)
    {
        return DataFormatting.GetInputPortTypeDisplay(portType);
    }

    /// <summary>
    /// The site-wide DMX input configuration: the recording port, the routing
    /// settings, the input loss handling and the input mapping list.
    /// </summary>
    [HttpGet("/api/[controller]/inputs/config")]
    [AnyAuthenticatedUser]
    public async Task<GetInputsConfigResponse> GetInputsConfig()
    {
        var outputConfig = configManager.CurrentOutputConfig;
        var portType = storageManager.InputPortType;

        var inputMappings = await storageManager.ListInputMappings();

        var loops = await storageManager.GetInputRoutingLoops();

        // Input-capable protocols of enabled mapping rows that this device supports.
        var hostConfig = configManager.CurrentHostConfig;
        // Deduplicates the protocols of enabled rows, drops those the host config cannot receive,
        // and sorts by enum name. For example, enabled rows on protocols X, Y and X plus a
        // disabled row on Z give [X, Y], provided the host supports both. A Y that the host could
        // not receive would leave just [X].
        var mappedPortTypes = inputMappings
            .Where(x => x.Enabled)
            .Select(x => x.PortType)
            .Distinct()
            .Where(x => InputProtocols.IsAvailable(x, hostConfig))
            .OrderBy(x => x.ToString())
            .ToList();

        // InputPriority is sent as its integer value, while the other enums are sent as uppercase
        // names. For each mapping row, the routing loops are matched on InputMappingId, and their
        // output names are deduplicated. A row with no loop gets an empty sequence.
        var response = new GetInputsConfigResponse
        {
            // Uppercase so the client matches the option values.
            RecordingPortType = portType.ToString().ToUpper(),
            RecordingPortTypeText = InputPortTypeText(portType),
            MappedPortTypes = mappedPortTypes.Select(ToInputProtocolModel).ToList(),
            InputProtocols = InputProtocols.List(hostConfig).Select(ToInputProtocolModel).ToList(),
            RoutingEnabled = outputConfig.RoutingEnabled,
            InputPriority = (int)outputConfig.InputPriority,
            OverrideInputPriority = outputConfig.OverrideInputPriority,
            InputLossTimeoutMS = outputConfig.InputLossTimeoutMS,
            InputLossOperation = outputConfig.InputLossOperation.ToString().ToUpper(),
            SerialPassthru = outputConfig.SerialPassthruFunction.ToString().ToUpper(),
            // The mapping list, with the outputs of any routing loop per row.
            InputMappings = inputMappings
                .Select(x => WebModel.Transform.SearchInputMappingToWeb(x, loops.Where(loop => loop.InputMappingId == x.InputMappingId).Select(loop => loop.OutputName).Distinct()))
                .ToList(),
        };

        return response;
    }

    /// <summary>
    /// Pairs the uppercase enum name, which the client uses as the option value, with the display
    /// text shown to the user.
    /// </summary>
    private static InputProtocolModel ToInputProtocolModel(StreamPortTypes portType)
    {
        return new InputProtocolModel { PortType = portType.ToString().ToUpper(), PortTypeText = InputPortTypeText(portType) };
    }

    /// <summary>
    /// Saves the recording port and the routing switch, then applies the routing configuration.
    /// </summary>
    [HttpPut("/api/[controller]/inputs/config")]
    [RequiresPermission(UserPermissions.EditInputTrigger)]
    public async Task<BaseResponse> SaveInputsConfig([FromBody] UpdateInputsConfigRequest request)
    {
        // The permission is checked again on the user returned by ValidateUser, in addition to the
        // attribute, before anything is written.
        var authenticatedUser = await ValidateUser();
        if (!authenticatedUser.HasPermission(UserPermissions.EditInputTrigger))
        {
            throw new UnauthorizedAccessException();
        }

        // Only turning routing on needs the license. A false or absent RoutingEnabled passes
        // without it. The check comes before any write, so a rejected request changes nothing.
        if (request.RoutingEnabled == true && !LicenseTiers.IsLicensed(configManager, LicensedFeature.Routing))
        {
            throw new LicenseNotIncludedException();
        }

        // A null or empty RecordingPortType leaves the stored recording port unchanged.
        if (!String.IsNullOrEmpty(request.RecordingPortType))
        {
            // The parse ignores case, so the uppercase names sent by GetInputsConfig parse back. A
            // name that is not a StreamPortTypes member throws.
            var portType = Enum.Parse<StreamPortTypes>(request.RecordingPortType, true);

            if (!InputProtocols.IsAvailable(portType, configManager.CurrentHostConfig))
            {
                throw new ArgumentException($"{portType} cannot receive input");
            }

            var inputMappings = await storageManager.ListInputMappings();

            // When any mapping row is enabled, the recording port must be the protocol of at least
            // one enabled row. When no row is enabled, any protocol the host can receive is
            // accepted.
            if (inputMappings.Any(x => x.Enabled) && !inputMappings.Any(x => x.Enabled && x.PortType == portType))
            {
                throw new ArgumentException($"{WebsiteController.InputPortTypeText(portType)} has no enabled input mapping rows to record from");
            }

            this.storageManager.InputPortType = portType;
        }

        // RoutingEnabled is nullable, so leaving it out keeps the current setting. The config is
        // saved and the change logged only when the value actually differs.
        if (request.RoutingEnabled.HasValue)
        {
            var outputConfig = configManager.CurrentOutputConfig;
            var newValue = request.RoutingEnabled.Value;
            if (outputConfig.RoutingEnabled != newValue)
            {
                outputConfig.RoutingEnabled = newValue;
                configManager.SaveOutputConfig();
                log.LogInformation("Stream routing switched {State} by {User}", newValue ? "on" : "off", authenticatedUser.Name);
            }
        }

        // Apply the routing configuration.
        await storageManager.ApplyRoutingConfig();

        // The routing configuration is applied on every successful call, even when neither setting
        // changed.
        return new EmptyResponse();
    }

    /// <summary>
    /// Lists all live input mappings.
    /// </summary>
    [HttpGet("/api/[controller]/inputmapping/list")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListInputMappings()
    {
        var rows = await this.storageManager.ListInputMappings();
        // The list uses the search transform with no routing loop data. The item count is the
        // number of stored rows.
        return new ListResponse(rows.Select(x => WebModel.Transform.SearchInputMappingToWeb(x)).ToList(), rows.Count);
    }

    /// <summary>
    /// Get a single input mapping row by ID.
    /// </summary>
    /// <param name="id">The input mapping id.</param>
    [HttpGet("/api/[controller]/inputmapping/{id}")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetInputMapping([FromRoute] int id)
    {
        var mapping = await this.storageManager.GetInputMapping(id);
        // A single row uses the full InputMappingToWeb transform, not the search transform used by
        // the list.
        return new ItemResponse(WebModel.Transform.InputMappingToWeb(mapping));
    }

    /// <summary>
    /// Save a new or existing input mapping row.
    /// </summary>
    /// <param name="id">0 to create a new row, or the existing row id to update.</param>
    /// <param name="model">The edited values from the input mapping editor.</param>
    [HttpPost("/api/[controller]/inputmapping/{id}")]
    [RequiresPermission(UserPermissions.EditInputTrigger)]
    public async Task<SaveResponse<int>> SaveInputMapping([FromRoute] int id, [FromBody] InputMappingModel model)
    {
        var authenticatedUser = await this.ValidateUser();
        if (!authenticatedUser.HasPermission(UserPermissions.EditInputTrigger))
        {
            throw new UnauthorizedAccessException();
        }

        InputMapping inputMapping;
        // A new row starts on the current recording port. The model copied onto it below may still
        // change its PortType.
        if (id == 0)
        {
            // New mappings follow the active recording port.
            inputMapping = new InputMapping { PortType = this.storageManager.InputPortType };
        }
        else
        {
            inputMapping = await this.storageManager.GetInputMapping(id);
        }

        // For a new row, oldPortType is null, so protocol availability is always checked. For an
        // existing row, it is checked only when the port type changes, so a row on a protocol the
        // host cannot receive can still be edited if its protocol stays the same.
        var oldPortType = id == 0 ? (StreamPortTypes?)null : inputMapping.PortType;
        WebModel.Transform.InputMapping(model, inputMapping);

        if (inputMapping.PortType != oldPortType && !InputProtocols.IsAvailable(inputMapping.PortType, configManager.CurrentHostConfig))
        {
            throw new UserFacingException(WebsiteController.InputPortTypeText(inputMapping.PortType) + " cannot receive input on this device.");
        }

        await this.storageManager.SaveInputMapping(inputMapping);

        // Returns the InputMappingId read from the entity after SaveInputMapping, which is what
        // the client gets back for a new row.
        return new SaveResponse<int>(inputMapping.InputMappingId);
    }

    /// <summary>
    /// Delete an input mapping row.
    /// </summary>
    /// <param name="id">The input mapping id.</param>
    [HttpDelete("/api/[controller]/inputmapping/{id}")]
    [RequiresPermission(UserPermissions.DeleteInputTrigger)]
    public async Task<EmptyResponse> DeleteInputMapping([FromRoute] int id)
    {
        // Deleting needs the separate DeleteInputTrigger permission, checked here as in the other
        // write endpoints.
        var authenticatedUser = await this.ValidateUser();
        if (!authenticatedUser.HasPermission(UserPermissions.DeleteInputTrigger))
        {
            throw new UnauthorizedAccessException();
        }

        // Validate the row exists before attempting to delete.
        await this.storageManager.GetInputMapping(id);
        await this.storageManager.DeleteInputMapping(id);

        return new EmptyResponse();
    }

    /// <summary>
    /// Lists all live input triggers.
    /// </summary>
    [HttpGet("/api/[controller]/inputtrigger/list")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListInputTriggers()
    {
        var rows = await this.storageManager.ListInputTriggers();
        return new ListResponse(rows.Select(x => WebModel.Transform.SearchInputTriggerToWeb(x)).ToList(), rows.Count);
    }

    /// <summary>
    /// Snapshot of the live input trigger states.
    /// </summary>
    [HttpGet("/api/[controller]/inputtrigger/states")]
    [AnyAuthenticatedUser]
    [NoUserActivity]
    public ListResponse ListInputTriggerStates()
    {
        // The connection manager is resolved from the request's service provider on each call, not
        // held as a controller field.
        var extManager = this.Request.HttpContext.RequestServices.GetRequiredService<IExtConnManager>();
        // Copies the state fields into web models so the response is a list built at the time of
        // the call.
        var rows = extManager.GetInputTriggerStates().Select(x => new InputTriggerStateModel
        {
            InputTriggerId = x.InputTriggerId,
            IsTriggered = x.IsTriggered,
            ValueText = x.ValueText,
            LastUpdate = x.LastUpdate,
            FireCount = x.FireCount,
        }).ToList();
        return new ListResponse(rows, rows.Count);
    }

    /// <summary>
    /// Get an input trigger by ID.
    /// </summary>
    /// <param name="id">The input trigger id. Use 0 for new default values.</param>
    [HttpGet("/api/[controller]/inputtrigger/{id}")]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetInputTrigger([FromRoute] int id)
    {
        InputTrigger inputTrigger;
        // Id 0 builds an unsaved template with storage's next trigger code and defaults for port,
        // address, universe, channel, threshold and DMX mode, so the editor has values whichever
        // fields apply. Nothing is persisted here.
        if (id == 0)
        {
            inputTrigger = new InputTrigger()
            {
                IsSaved = false,
                Code = await storageManager.GetNextInputTriggerCode(),
                Name = "New Trigger",
                Action = new TriggerActionBase() { Type = TriggerActionTypes.None },
                Port = 9999,
                Channel = 1,
                Address = "/trigger",
                UniverseId = 1,
                Threshold = 1,
                DmxTriggerMode = DmxTriggerModes.AboveThreshold,
            };
        }
        else
        {
            inputTrigger = await storageManager.GetInputTrigger(id);
        }
        // The host's display time zone is passed to the transform along with the trigger.
        return new ItemResponse(WebModel.Transform.InputTriggerToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, inputTrigger));
    }

    /// <summary>
    /// Save an input trigger by ID.
    /// </summary>
    /// <param name="id">The input trigger id, and use 0 for a new input trigger.</param>
    /// <param name="model">The edited input trigger values from the web editor.</param>
    [HttpPost("/api/[controller]/inputtrigger/{id}")]
    [RequiresPermission(UserPermissions.EditInputTrigger)]
    public async Task<SaveResponse<int>> SaveInputTrigger([FromRoute] int id, [FromBody] InputTriggerModel model)
    {
        var authenticatedUser = await this.ValidateUser();
        if (!authenticatedUser.HasPermission(UserPermissions.EditInputTrigger))
        {
            throw new UnauthorizedAccessException();
        }

        InputTrigger inputTrigger;

        if (id == 0)
        {
            // A new trigger starts with only IsSaved set to false. Every other value comes from
            // the model copied onto it below.
            inputTrigger = new InputTrigger() { IsSaved = false };
        }
        else
        {
            inputTrigger = await storageManager.GetInputTrigger(id);
        }

        // The edited values are copied onto the loaded or new entity, which SaveInputTrigger then
        // persists. The returned id is read from the entity after that save.
        WebModel.Transform.InputTrigger(model, inputTrigger);

        await this.storageManager.SaveInputTrigger(inputTrigger);

        return new SaveResponse<int>(inputTrigger.InputTriggerId);
    }
}
