using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.Interfaces;
using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Integration;

/// <summary>
/// Shared types and helpers for the HTTP integration API: the JSON wire options,
/// the conversion of engine entities/states to their wire form, plus the parsing
/// of commands and playback options on entities.
/// </summary>
public static class IntegrationWire
{
    /// <summary>
    /// Camel-cased web options that skip null values and leave non-ASCII text unescaped.
    /// </summary>
    public static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    /// <summary>
    /// Converts an engine entity to its wire form. Range fields are kept only for
    /// numbers, the fixed options only for enums.
    /// </summary>
    public static IntegrationEntityModel ToEntity(PluginEntity entity)
    {
        // Choices and the range fields are nulled for other kinds so that the null-skipping
        // options drop them from the JSON entirely.
        return new IntegrationEntityModel
        {
            Code = entity.Code,
            Name = entity.Name,
            Kind = KindName(entity.Kind),
            Choices = entity.Kind == PluginEntityKind.Enum ? entity.Choices : null,
            Min = entity.Kind == PluginEntityKind.Number ? entity.Min : null,
            Max = entity.Kind == PluginEntityKind.Number ? entity.Max : null,
            Step = entity.Kind == PluginEntityKind.Number ? entity.Step : null
        };
    }

    /// <summary>Converts an engine entity state to its wire form.</summary>
    public static IntegrationStateModel ToState(PluginEntityState state)
    {
        return new IntegrationStateModel
        {
            Code = state.Code,
            IsOn = state.IsOn,
            Level = state.Level,
            Choice = state.Choice,
            Text = state.Text,
            Number = state.Number
        };
    }

    /// <summary>The lower-cased wire name of an entity kind.</summary>
    public static string KindName(PluginEntityKind kind) => kind.ToString().ToLowerInvariant();

    /// <summary>The wire name of a command, its first letter lower-cased (e.g. <c>SetLevel</c> is <c>setLevel</c>).</summary>
    public static string CommandName(PluginEntityCommandType type)
    {
        var name = type.ToString();
        // Assumes a non-empty enum name; only the first character changes, so SetLevel becomes
        // setLevel and Activate becomes activate.
        return char.ToLowerInvariant(name[0]) + name[1..];
    }

    /// <summary>
    /// The control commands exposed for an entity: those of its kind, plus
    /// <c>Activate</c> for flag entities whose code starts with <c>output.</c>.
    /// </summary>
    /// <summary>The commands an entity of a kind accepts, in the SDK's words.</summary>
    public static IReadOnlyList<PluginEntityCommandType> CommandsFor(PluginEntityKind kind) => kind switch
    {
        PluginEntityKind.Toggle => [PluginEntityCommandType.TurnOn, PluginEntityCommandType.TurnOff, PluginEntityCommandType.Toggle],
        PluginEntityKind.Slider => [PluginEntityCommandType.SetLevel],
        PluginEntityKind.Combo => [PluginEntityCommandType.SetChoice],
        PluginEntityKind.Number => [PluginEntityCommandType.SetNumber],
        PluginEntityKind.Activation or PluginEntityKind.Action => [PluginEntityCommandType.Activate],
        _ => []
    };

    public static IReadOnlyList<PluginEntityCommandType> CommandsFor(PluginEntity entity)
    {
        var commands = CommandsFor(entity.Kind);
        // The prefix test ignores case, so a flag coded OUTPUT.x also gets Activate appended after
        // its kind's commands.
        return entity.Kind == PluginEntityKind.Flag && entity.Code.StartsWith(
            "output.",
            StringComparison.OrdinalIgnoreCase)
            ? [..commands, PluginEntityCommandType.Activate]
            : commands;
    }

    /// <summary>
    /// Builds the command targeting an entity from an execute request. The command
    /// must be one the entity accepts: <c>setLevel</c> takes a <c>Level</c> clamped
    /// to 0-1, <c>setNumber</c> a finite <c>Number</c>, <c>setChoice</c> a
    /// case-insensitive <c>Choice</c>.
    /// </summary>
    public static bool TryBuildCommand(
        IntegrationExecuteRequest request,
        PluginEntity entity,
        out PluginEntityCommand? command,
        out string? error)
    {
        command = null;
        error = null;

        if (string.IsNullOrWhiteSpace(request.Command))
        {
            error = "command is required.";
            return false;
        }

        // Enum.TryParse also accepts numeric strings such as "3", so a number is parsed as a
        // command type, and the CommandsFor check below is what rejects it if it isn't valid for
        // the entity.
        if (!Enum.TryParse(request.Command.Trim(), ignoreCase: true,
                out PluginEntityCommandType type))
        {
            // The hint lists every defined command, not just the ones this entity accepts.
            var valid = string.Join(", ", Enum.GetValues<PluginEntityCommandType>().Select(CommandName));
            error = $"Unknown command '{request.Command}'. Valid commands: {valid}.";
            return false;
        }

        var commands = CommandsFor(entity);

        // Checking against the entity's own list keeps, say, setLevel off a scene even when the
        // name parses.
        if (!commands.Contains(type))
        {
            // Empty list means the kind exposes nothing, so the message says so instead of listing
            // an empty set.
            error = commands.Count == 0
                ? $"Entity {entity.Code} is a {KindName(entity.Kind)} and accepts no commands."
                : $"Command {CommandName(type)} does not apply to {entity.Code} (kind {KindName(entity.Kind)}); it accepts {string.Join(", ", commands.Select(CommandName))}.";
            return false;
        }

        switch (type)
        {
            case PluginEntityCommandType.SetLevel:
                // NaN or infinity would make no meaningful level; a finite value outside 0-1 is
                // not rejected but clamped, so 1.7 becomes 1.0 and -0.2 becomes 0.0.
                if (request.Level is not { } level || double.IsNaN(level) || double.IsInfinity(level))
                {
                    error = "setLevel requires a numeric level between 0 and 1.";
                    return false;
                }

                // Clamping is silent, so callers get success even when their value was altered.
                command = PluginEntityCommand.SetLevel(Math.Clamp(level, 0.0, 1.0));
                break;
            case PluginEntityCommandType.SetChoice:
                if (string.IsNullOrWhiteSpace(request.Choice))
                {
                    error = "setChoice requires a choice.";
                    return false;
                }

                // Accepted case-insensitively; the engine gets the entity's own spelling.
                var exact = entity.Choices.FirstOrDefault(
                    choice => string.Equals(choice, request.Choice.Trim(), StringComparison.OrdinalIgnoreCase));
                if (exact is null)
                {
                    error = $"'{request.Choice}' is not a choice of {entity.Code}; choices: {string.Join(", ", entity.Choices)}.";
                    return false;
                }

                command = PluginEntityCommand.SetChoice(exact);
                break;
            case PluginEntityCommandType.SetNumber:
                // A missing or non-finite number is rejected; finite values go on to range
                // clamping.
                if (request.Number is not { } number || !double.IsFinite(number))
                {
                    error = "setNumber requires a numeric number.";
                    return false;
                }

                // Clamped to the entity's declared range when it has one; an open
                // continuous parameter passes through untouched.
                if (entity.Min is { } min && entity.Max is { } max)
                    number = Math.Clamp(number, min, max);

                command = PluginEntityCommand.SetNumber(number);
                break;
            case PluginEntityCommandType.TurnOn:
                command = PluginEntityCommand.TurnOn();
                break;
            case PluginEntityCommandType.TurnOff:
                command = PluginEntityCommand.TurnOff();
                break;
            case PluginEntityCommandType.Toggle:
                command = PluginEntityCommand.Toggle();
                break;
            // Only Activate can reach here, because the earlier membership check admits no other
            // type.
            default:
                command = PluginEntityCommand.Activate();
                break;
        }

        return true;
    }

    /// <summary>
    /// Recorded is reported as ACTIVE; every other state is its enum name upper-cased, e.g. Idle
    /// becomes IDLE.
    /// </summary>
    public static string RecorderName(RecordStates state)
        => state == RecordStates.PreviewActive ? "ACTIVE" : state.ToString().ToUpperInvariant();

    /// <summary>
    /// Builds the playback options (loop count and fades) from an execute request.
    /// They only apply to activate on a scene entity; a request that sets none of
    /// them yields no playback options.
    /// </summary>
    public static bool TryBuildPlayback(
        IntegrationExecuteRequest request,
        PluginEntity entity,
        PluginEntityCommandType type,
        out EntityPlaybackOptions? playback,
        out string? error)
    {
        playback = null;
        error = null;

        // No playback fields at all is success with a null result, so plain commands never carry
        // options.
        if (request.Loop is null && request.FadeInMs is null && request.FadeOutMs is null) return true;

        // Any playback field on a command other than activate on a scene fails the whole request
        // instead of being ignored.
        if (type != PluginEntityCommandType.Activate || entity.Kind != PluginEntityKind.Scene)
        {
            error = $"loop, fadeInMs and fadeOutMs only apply to activate on a scene entity, not to {CommandName(type)} on {entity.Code} (kind {KindName(entity.Kind)}).";
            return false;
        }

        // Zero means loop forever, so only negatives are refused; a null loop is left null.
        if (request.Loop is < 0)
        {
            error = "loop must be 0 (forever) or a positive play count.";
            return false;
        }

        // Zero is an instant fade; each fade may also stay null independently.
        if (request.FadeInMs is < 0 || request.FadeOutMs is < 0)
        {
            error = "fadeInMs and fadeOutMs must be 0 or a positive number of milliseconds.";
            return false;
        }

        // Unset fields stay null, so with only fadeInMs given, Loop and FadeOutMs stay null.
        playback = new EntityPlaybackOptions
        {
            Loop = request.Loop,
            FadeInMs = request.FadeInMs,
            FadeOutMs = request.FadeOutMs
        };
        return true;
    }
}
