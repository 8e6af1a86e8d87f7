/*
 * Gives an MCP client five tools over the unit: four that only read and one that commands an
 * entity. Each tool object holds the provider and the user of the request it serves, and it asks
 * the provider for the catalog, storage or fixture manager at each call rather than keeping them.
 * Entity tools first load the whole catalog and resolve the reference against it. A failed entity
 * lookup returns the error text from get_entity_state but throws from execute_entity. The
 * extension at the end registers one tool for each attributed method.
 */
using System.ComponentModel;
using System.Reflection;
using System.Security.Claims;
using System.Text.Json;
using JalneTec.PluginSdk;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Integration;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using ModelContextProtocol.Server;

namespace JalneTec.RalriTia.Mcp;

/// <summary>
/// The assistant's tools: list the controllable entities, read one entity's state, command one,
/// read a fixture's functions and read the live output status. Entities are named by code or name
/// and found through <see cref="McpEntityResolver"/>; commands go through the entity catalog, the
/// same path the Integration API takes. A read-only MCP key may read but not command.
/// </summary>
public sealed class JalneTecMcpTools
{
    private readonly IServiceProvider services;
    /// <summary>
    /// May be null; ExecuteEntity refuses a command only when this user carries the read-only
    /// api_type claim.
    /// </summary>
    private readonly ClaimsPrincipal? user;

    public JalneTecMcpTools(IServiceProvider services, ClaimsPrincipal? user)
    {
        this.services = services;
        this.user = user;
    }

    /// <summary>
    /// This is resolved on each use, so a tool that reads the catalog twice, as GetEntityState
    /// does, asks the provider twice.
    /// </summary>
    private IEntityCatalogManager Catalog => services.GetRequiredService<IEntityCatalogManager>();

    [McpServerTool(Name = "list_entities", ReadOnly = true)]
    [Description("Lists the cues, presets, scenes, control values and system controls that can be commanded, with the commands each accepts. Optionally only those whose code starts with the given type, e.g. 'preset' or 'cue'.")]
    public async Task<string> ListEntities([Description("Code prefix to filter by, e.g. 'preset'.")] string? type = null)
    {
        var catalog = await Catalog.GetCatalog();
        // Trailing dots are dropped, so 'preset' and 'preset.' filter alike; a null or blank type
        // keeps every entity.
        var prefix = type?.Trim().TrimEnd('.');
        // The prefix must be followed by a dot, so 'preset' matches 'Preset.x' but not
        // 'presetgroup.x'; case is ignored.
        var entities = catalog
            .Where(e => string.IsNullOrEmpty(prefix) || e.Code.StartsWith(prefix + ".", StringComparison.OrdinalIgnoreCase))
            .Select(e => new { entity = IntegrationWire.ToEntity(e), commands = IntegrationWire.CommandsFor(e).Select(IntegrationWire.CommandName) });
        return JsonSerializer.Serialize(entities, IntegrationWire.JsonOptions);
    }

    [McpServerTool(Name = "get_entity_state", ReadOnly = true)]
    [Description("Reads the current state of one entity, named by its code or its name.")]
    public async Task<string> GetEntityState(
        [Description("The entity's code or name.")] string reference,
        [Description("Optional code prefix that narrows the search, e.g. 'preset'.")] string? type = null)
    {
        var resolved = McpEntityResolver.Resolve(await Catalog.GetCatalog(), type, reference);
        // A failed lookup returns its error message as the tool's answer instead of throwing.
        if (resolved.Entity is null)
            return resolved.Error!;
        // An entity with no state yet reads as its code alone, as in the Integration API.
        var state = Catalog.GetState(resolved.Entity.Code);
        return JsonSerializer.Serialize(state is null ? new IntegrationStateModel { Code = resolved.Entity.Code } : IntegrationWire.ToState(state), IntegrationWire.JsonOptions);
    }

    [McpServerTool(Name = "execute_entity", Destructive = false)]
    [Description("Commands one entity: activate, turnOn, turnOff, toggle, setLevel (0-1), setChoice or setNumber, as list_entities shows it accepts. A scene's activate may take loop, fadeInMs and fadeOutMs.")]
    public async Task<string> ExecuteEntity(
        [Description("The entity's code or name.")] string reference,
        [Description("The command, e.g. 'activate' or 'setLevel'.")] string command,
        double? level = null,
        string? choice = null,
        double? number = null,
        int? loop = null,
        int? fadeInMs = null,
        int? fadeOutMs = null,
        [Description("Optional code prefix that narrows the search, e.g. 'preset'.")] string? type = null)
    {
        // Compares the claim's text with the enum member's name; a missing user or claim does not
        // block the command.
        if (user?.FindFirst("api_type")?.Value == ApiTypes.McpReadOnly.ToString())
            throw new UnauthorizedAccessException("This key may only read: it cannot command entities.");

        var resolved = McpEntityResolver.Resolve(await Catalog.GetCatalog(), type, reference);
        // Unlike the read tools, an unresolved reference here throws, carrying the resolver's
        // message.
        if (resolved.Entity is null)
            throw new ArgumentException(resolved.Error);

        var request = new IntegrationExecuteRequest
        {
            Code = resolved.Entity.Code,
            Command = command,
            Level = level,
            Choice = choice,
            Number = number,
            Loop = loop,
            FadeInMs = fadeInMs,
            FadeOutMs = fadeOutMs,
        };
        // The playback step runs only when the command was built, so entityCommand is set when it
        // is dereferenced; whichever step fails leaves its message in error.
        if (!IntegrationWire.TryBuildCommand(request, resolved.Entity, out var entityCommand, out var error)
            || !IntegrationWire.TryBuildPlayback(request, resolved.Entity, entityCommand!.Type, out var playback, out error))
            throw new ArgumentException(error);

        // The catalog receives the resolved code, not the caller's reference.
        await Catalog.Execute(resolved.Entity.Code, entityCommand, playback);
        return $"{IntegrationWire.CommandName(entityCommand.Type)} sent to {resolved.Entity.Code} ({resolved.Entity.Name}).";
    }

    [McpServerTool(Name = "get_fixture_capabilities", ReadOnly = true)]
    [Description("Lists what a patched fixture can do: its profile, mode and the functions (intensity, colours, movement, ...) of that mode. The fixture is named by its code or name.")]
    public async Task<string> GetFixtureCapabilities([Description("The fixture's code or name.")] string reference)
    {
        var storageManager = services.GetRequiredService<IStorageManager>();
        var key = reference.Trim();
        var fixtures = await storageManager.ListFixtureInstances();
        // An exact code match comes first, ignoring case. Names are tried only when no code
        // matches, so a code wins even if another fixture has that text as its name.
        var matches = fixtures.Where(x => string.Equals(x.Code, key, StringComparison.OrdinalIgnoreCase)).ToList();
        if (matches.Count == 0)
            matches = fixtures.Where(x => string.Equals(x.Name, key, StringComparison.OrdinalIgnoreCase)).ToList();
        // Several fixtures sharing a name, say two named 'Wash', produce an error that lists their
        // codes, so the caller can retry by code.
        if (matches.Count != 1)
            throw new ArgumentException(matches.Count == 0
                ? $"No fixture matched '{key}'."
                : $"Ambiguous reference '{key}'; matches: {string.Join(", ", matches.Select(x => x.Code))}");

        var fixture = matches[0];
        var profile = await storageManager.GetFixtureProfile(fixture.FixtureProfileId);
        // A null profile, or a null from GetPersonality, ends as an empty functions list rather
        // than an error.
        var personality = profile?.GetPersonality(fixture.Personality);
        // Each function is reported by name once, however many of the mode's single functions
        // share it.
        return JsonSerializer.Serialize(new
        {
            code = fixture.Code,
            name = fixture.Name,
            profile = profile == null ? null : $"{profile.Manufacturer} {profile.Name}",
            mode = fixture.Personality,
            functions = personality?.GetSingleFunctions().Select(x => x.Function.ToString()).Distinct().ToList() ?? [],
        }, IntegrationWire.JsonOptions);
    }

    [McpServerTool(Name = "get_live_status", ReadOnly = true)]
    [Description("Reads what the unit is doing now: master dimmer, blackout and mute states, the active presets and ambient presets, and the music show when Music Mode is on.")]
    public string GetLiveStatus()
    {
        // Live values come straight from storage's current server state, read afresh at each call.
        var state = services.GetRequiredService<IStorageManager>().CurrentServerState;
        var fixtureManager = services.GetRequiredService<IFixtureManager>();
        // The music mode service is optional: when it is absent or off, musicShow is null.
        var musicMode = services.GetService<IMusicModeManager>();
        return JsonSerializer.Serialize(new
        {
            masterDimmer = state.MasterDimmer,
            blackout = state.Blackout,
            outputMute = state.OutputMute,
            masterMute = state.MasterMute,
            activePresets = fixtureManager.GetActiveTempPresetCodes(),
            activeAmbientPresets = fixtureManager.GetActiveAmbientPresetCodes(),
            musicShow = musicMode is { IsOn: true } ? musicMode.ShowCode : null,
        }, IntegrationWire.JsonOptions);
    }
}

public static class JalneTecMcpServerBuilderExtensions
{
    /// <summary>
    /// Adds the <see cref="JalneTecMcpTools"/> tools. Each call gets a tools object for the
    /// request's services and user; tool arguments bind from the client's input, never from
    /// registered services of the same type.
    /// </summary>
    public static IMcpServerBuilder WithJalneTecMcpTools(this IMcpServerBuilder builder)
    {
        // Only public instance methods declared on this class and marked as tools are taken, so
        // inherited object methods are skipped.
        var methods = typeof(JalneTecMcpTools).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(m => m.GetCustomAttribute<McpServerToolAttribute>() != null);
        foreach (var method in methods)
        {
            // Each tool is registered as a singleton whose factory makes a fresh tools object per
            // request, preferring the request's services and falling back to the root provider sp.
            builder.Services.AddSingleton(sp => McpServerTool.Create(method,
                request => new JalneTecMcpTools(request.Services ?? sp, request.User),
                new McpServerToolCreateOptions { Services = new McpToolArgumentServiceProvider(sp) }));
        }
        return builder;
    }
}
