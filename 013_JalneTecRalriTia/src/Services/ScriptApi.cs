using System.Globalization;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.BusinessObject;
using static JalneTec.RalriTia.BusinessObject.EffectGenerator;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Microsoft.Extensions.DependencyInjection;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The API surface exposed to scripts as the global <c>dmx</c> object.
/// Each script run gets its own instance.
/// </summary>
public class ScriptApi
{
    /// <summary>
    /// Each manager is resolved from this provider on every use rather than held in a field.
    /// </summary>
    private readonly IServiceProvider serviceProvider;
    // Receives the run's log() and warning output.
    private readonly Action<string> logLine;
    // Run deadline, honoured by blocking steps such as sleep().
    private readonly DateTime deadlineUtc;
    private readonly CancellationToken cancellationToken;
    // Lazily created and cached for the life of this run.
    private ISunTimeProvider sunTimeProvider;

    /// <summary>
    /// scriptId 0 means the run has no saved store: the store neither loads nor saves, and keeps
    /// its data only for this run.
    /// </summary>
    public ScriptApi(IServiceProvider serviceProvider, Action<string> logLine,
                     DateTime deadlineUtc, CancellationToken cancellationToken,
                     int scriptId = 0)
    {
        this.serviceProvider = serviceProvider;
        this.logLine = logLine;
        this.deadlineUtc = deadlineUtc;
        this.cancellationToken = cancellationToken;
        // The sub-APIs hold this instance as their parent and reach the managers, Await and Warn
        // through it, so they share its deadline and cancellation.
        controlValue = new ScriptControlValueApi(this);
        osc = new ScriptOscApi(this);
        mqtt = new ScriptMqttApi(this);
        schedule = new ScriptScheduleApi(this);
        store = new ScriptStoreApi(this, scriptId);
    }

    public ScriptControlValueApi controlValue { get; }
    public ScriptOscApi osc { get; }
    public ScriptMqttApi mqtt { get; }
    public ScriptScheduleApi schedule { get; }
    public ScriptStoreApi store { get; }

    private IStorageManager StorageManager => serviceProvider.GetRequiredService<IStorageManager>();
    private IFixtureManager FixtureManager => serviceProvider.GetRequiredService<IFixtureManager>();
    internal IControlValueManager ControlValueManager => serviceProvider.GetRequiredService<IControlValueManager>();
    internal IMqttManager MqttManager => serviceProvider.GetRequiredService<IMqttManager>();
    internal OscServer OscServer => serviceProvider.GetRequiredService<OscServer>();

    /// <summary>
    /// Plays a cue.
    /// options = { fadeIn: ms, fadeOut: ms, loop: n, dimmer: 0..1, toggle: bool }
    /// </summary>
    public void playCue(string code, JsValue options = null)
    {
        // Options not given or not numeric fall back to the defaults here: no fade, one loop, full
        // dimmer, play rather than toggle. The fades and loop are not clamped, so negative values
        // pass through.
        Dispatch(new TriggerActionBase()
        {
            Type = TriggerActionTypes.Cue,
            PlayCode = code,
            FadeInDurationMS = GetInt(options, "fadeIn", 0),
            FadeOutDurationMS = GetInt(options, "fadeOut", 0),
            Loop = GetInt(options, "loop", 1),
            DimmerScale = Math.Clamp(GetNumber(options, "dimmer", 1), 0, 1),
            Mode = GetBool(options, "toggle", false) ? TriggerActionMode.Toggle : TriggerActionMode.Normal
        });
    }

    /// <summary>
    /// Plays a sound.
    /// options = { fadeIn: ms, fadeOut: ms, loop: n, volume: 0..1, toggle: bool }
    /// </summary>
    public void playSound(string code, JsValue options = null)
    {
        // Same defaults as playCue, with volume in place of dimmer and clamped to 0..1.
        Dispatch(new TriggerActionBase()
        {
            Type = TriggerActionTypes.Sound,
            PlayCode = code,
            FadeInDurationMS = GetInt(options, "fadeIn", 0),
            FadeOutDurationMS = GetInt(options, "fadeOut", 0),
            Loop = GetInt(options, "loop", 1),
            Volume = Math.Clamp(GetNumber(options, "volume", 1), 0, 1),
            Mode = GetBool(options, "toggle", false) ? TriggerActionMode.Toggle : TriggerActionMode.Normal
        });
    }

    /// <summary>Plays a timeline. options = { loop: n, fadeIn: ms, fadeOut: ms, dimmer: 0..1, volume: 0..1 }</summary>
    public void playTimeline(string code, JsValue options = null)
    {
        // Loop is left null when not given, unlike playCue and playSound which default to 1.
        Dispatch(new TriggerActionBase()
        {
            Type = TriggerActionTypes.Timeline,
            PlayCode = code,
            Loop = GetIntOrNull(options, "loop"),
            FadeInDurationMS = GetInt(options, "fadeIn", 0),
            FadeOutDurationMS = GetInt(options, "fadeOut", 0),
            DimmerScale = Math.Clamp(GetNumber(options, "dimmer", 1), 0, 1),
            Volume = Math.Clamp(GetNumber(options, "volume", 1), 0, 1)
        });
    }

    /// <summary>Fades to a preset. durationMs 0 = snap.</summary>
    public void fadeToPreset(string code, int durationMs = 0)
    {
        // Negative durations are raised to 0, which snaps.
        Dispatch(new TriggerActionBase()
        {
            Type = TriggerActionTypes.Preset,
            PlayCode = code,
            FadeInDurationMS = Math.Max(0, durationMs)
        });
    }

    /// <summary>Stops all playback.</summary>
    public void stopPlayback()
    {
        Dispatch(new TriggerActionBase() { Type = TriggerActionTypes.StopPlayback });
    }

    /// <summary>Fades all playback out. durationMs 0 = use the global setting.</summary>
    public void fadeOut(int durationMs = 0)
    {
        // Negative durations become 0, which this action reads as "use the global setting".
        Dispatch(new TriggerActionBase()
        {
            Type = TriggerActionTypes.FadeOut,
            FadeOutDurationMS = Math.Max(0, durationMs)
        });
    }

    /// <summary>Fires an output event. operation: "on", "off" or "" for on/off.</summary>
    public void fireOutputEvent(string code, string operation = null)
    {
        // Matching ignores case and surrounding spaces. Anything unrecognised, including null or
        // empty, becomes OnOff rather than an error.
        OutputEventOperation mode = (operation ?? String.Empty).Trim().ToLowerInvariant() switch
        {
            "on" or "seton" or "set_on" => OutputEventOperation.On,
            "off" or "setoff" or "set_off" => OutputEventOperation.OFF,
            _ => OutputEventOperation.OnOff
        };
        Dispatch(new TriggerActionBase()
        {
            Type = TriggerActionTypes.OutputEvent,
            PlayCode = code,
            OutputEventOperation = mode
        });
    }

    /// <summary>True when the cue, timeline or sound is currently running.</summary>
    public bool isPlaying(string code)
    {
        // The status can be null before any operation has been reported; that counts as nothing
        // playing.
        OperationStatus status = serviceProvider.GetRequiredService<PortOperationManager>().OperationStatus.Value;
        if (status == null)
        {
            return false;
        }
        // The code is checked as a cue, then a timeline, then a sound, so the same code in any of
        // the three counts.
        return status.IsPlaying(PlayingDataTypes.Cue, code)
            || status.IsPlaying(PlayingDataTypes.Timeline, code)
            || status.IsPlaying(PlayingDataTypes.Sound, code);
    }

    /// <summary>Sets the switchboard dimmer. durationMs 0 = snap.</summary>
    public void masterDimmer(double level, int durationMs = 0)
    {
        // The level is clamped to 0..1 and negative durations snap.
        FixtureManager.FadeMasterDimmer(Milliseconds.FromMS(Math.Max(0, durationMs)), Math.Clamp(level, 0, 1));
    }

    /// <summary>Sets a zone's dimmer by zone code. durationMs 0 = snap.</summary>
    public void zoneDimmer(string zoneCode, double level, int durationMs = 0)
    {
        Zone zone = StorageManager.GetZoneFromCode(zoneCode);
        if (zone == null)
        {
            // A missing zone only logs a warning, so the script keeps running.
            Warn($"zone with code {zoneCode} doesn't exist");
            return;
        }
        FixtureManager.FadeZoneDimmer(zone.ZoneId, Milliseconds.FromMS(Math.Max(0, durationMs)), Math.Clamp(level, 0, 1));
    }

    /// <summary>
    /// Sets channels directly on a fixture (bypasses the active preset).
    /// values = { red: 1, intensity: 0.5, myExtraChannel: 0.8 }
    /// </summary>
    public void setFixture(string fixtureCode, JsValue values)
    {
        // A non-object value, or a missing fixture or control data, only warns and changes
        // nothing.
        if (values is not ObjectInstance map)
        {
            Warn("setFixture needs a values object, e.g. { red: 1, intensity: 0.5 }");
            return;
        }
        FixtureInstance fixture = StorageManager.GetFixtureInstanceFromCode(fixtureCode);
        if (fixture == null)
        {
            Warn($"fixture with code {fixtureCode} doesn't exist");
            return;
        }
        FixtureControlData data = FixtureManager.GetFixtureControlData(fixture.FixtureInstanceId);
        if (data == null)
        {
            Warn($"fixture with code {fixtureCode} has no control data");
            return;
        }
        // Start from the fixture's current values so unset channels are kept.
        FixtureModifier modifier = new FixtureModifier(data.Modifier);
        foreach (var item in map.GetOwnPropertyKeys())
        {
            string name = item.ToString();
            JsValue value = map.Get(item);
            // Non-numeric entries are skipped without a warning.
            if (!value.IsNumber())
            {
                continue;
            }
            double channel = Math.Clamp(value.AsNumber(), 0, 1);
            switch (name)
            {
                case "intensity": modifier.Intensity = channel; break;
                case "red": modifier.Red = channel; break;
                case "green": modifier.Green = channel; break;
                case "blue": modifier.Blue = channel; break;
                case "amber": modifier.Amber = channel; break;
                case "white": modifier.White = channel; break;
                case "coolWhite": modifier.CoolWhite = channel; break;
                case "warmWhite": modifier.WarmWhite = channel; break;
                case "ultraViolet": modifier.UltraViolet = channel; break;
                // Names are case-sensitive, so "Red" falls through to SetOther as an extra channel
                // rather than setting red.
                default: modifier.SetOther(name, channel); break;
            }
        }
        FixtureManager.UpdateFixtureModifier(fixture.FixtureInstanceId, modifier, "Script", false);
    }

    /// <summary>Returns the fixture's current channel values, or null when it doesn't exist.</summary>
    public Dictionary<string, object> getFixture(string fixtureCode)
    {
        FixtureInstance fixture = StorageManager.GetFixtureInstanceFromCode(fixtureCode);
        if (fixture == null)
        {
            Warn($"fixture with code {fixtureCode} doesn't exist");
            return null;
        }
        FixtureControlData data = FixtureManager.GetFixtureControlData(fixture.FixtureInstanceId);
        if (data == null)
        {
            return null;
        }
        FixtureModifier modifier = data.Modifier;
        // "others" is copied so the script cannot change the modifier's own dictionary.
        return new Dictionary<string, object>
        {
            { "intensity", modifier.Intensity },
            { "red", modifier.Red },
            { "green", modifier.Green },
            { "blue", modifier.Blue },
            { "amber", modifier.Amber },
            { "white", modifier.White },
            { "coolWhite", modifier.CoolWhite },
            { "warmWhite", modifier.WarmWhite },
            { "ultraViolet", modifier.UltraViolet },
            { "others", new Dictionary<string, double>(modifier.Others) },
            { "controlledBy", data.ModifierControlledBy.ToString().ToUpper() },
            { "presetCode", data.ModifierPresetCode },
            { "effectId", data.EffectId }
        };
    }

    /// <summary>Hands a fixture back to light-scene playback.</summary>
    public void releaseFixture(string fixtureCode)
    {
        FixtureInstance fixture = StorageManager.GetFixtureInstanceFromCode(fixtureCode);
        if (fixture == null)
        {
            Warn($"fixture with code {fixtureCode} doesn't exist");
            return;
        }
        FixtureManager.ReleaseFixtureControl(fixture.FixtureInstanceId);
    }

    /// <summary>Applies an effect to a zone by code. No code clears the zone's effect.</summary>
    public void setZoneEffect(string zoneCode, string effectCode = null)
    {
        Zone zone = StorageManager.GetZoneFromCode(zoneCode);
        if (zone == null)
        {
            Warn($"zone with code {zoneCode} doesn't exist");
            return;
        }
        // Both null and empty mean "clear"; an unknown effect code warns and leaves the current
        // effect in place.
        if (String.IsNullOrEmpty(effectCode))
        {
            Await(StorageManager.SetZoneEffect(zone.ZoneId, null));
            return;
        }
        Effect effect = Await(StorageManager.GetEffectByCode(effectCode));
        if (effect == null)
        {
            Warn($"effect with code {effectCode} doesn't exist");
            return;
        }
        Await(StorageManager.SetZoneEffect(zone.ZoneId, effect.EffectId));
    }

    /// <summary>
    /// Applies an effect globally, used when no zone is targeted.
    /// No code clears the global effect.
    /// </summary>
    public void setGlobalEffect(string effectCode = null)
    {
        if (String.IsNullOrEmpty(effectCode))
        {
            Await(StorageManager.SetGlobalEffect(null));
            return;
        }
        Effect effect = Await(StorageManager.GetEffectByCode(effectCode));
        if (effect == null)
        {
            Warn($"effect with code {effectCode} doesn't exist");
            return;
        }
        Await(StorageManager.SetGlobalEffect(effect.EffectId));
    }

    /// <summary>
    /// Pauses for the given time. The step is capped at 100ms so the script's
    /// time budget and cancellation are honoured during the wait.
    /// </summary>
    public void sleep(int milliseconds)
    {
        // Negative or zero waits return at once, but a cancelled token still throws below.
        int remainingMs = Math.Max(0, milliseconds);
        while (remainingMs > 0)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (DateTime.UtcNow >= deadlineUtc)
            {
                // The deadline is checked before each slice, so a wait can overrun it by at most
                // about 100 ms.
                throw new TimeoutException("Script timed out while sleeping");
            }
            int slice = Math.Min(remainingMs, 100);
            System.Threading.Thread.Sleep(slice);
            remainingMs -= slice;
        }
        // This final check ensures a cancellation that arrives during the last slice is still
        // thrown.
        cancellationToken.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Sunrise on the given local date, or today when none is given.
    /// Returns { hour, minute, minutesSinceMidnight }, or null when there is no
    /// sunrise that day (polar day/night) or the date doesn't parse.
    /// </summary>
    public Dictionary<string, object> sunrise(string date = null)
    {
        return GetSunTime(date, isSunrise: true);
    }

    /// <summary>Sunset, same shape as <see cref="sunrise"/>.</summary>
    public Dictionary<string, object> sunset(string date = null)
    {
        return GetSunTime(date, isSunrise: false);
    }

    private Dictionary<string, object> GetSunTime(string date, bool isSunrise)
    {
        DateOnly day;
        if (String.IsNullOrEmpty(date))
        {
            // With no date given, "today" is the configured host timezone's date, not the server's
            // UTC date.
            day = DateOnly.FromDateTime(GetLocalNow());
        }
        else if (!DateOnly.TryParse(date, CultureInfo.InvariantCulture, out day))
        {
            // A date that doesn't parse only warns and returns null, the same result as a day with
            // no sunrise.
            Warn($"invalid date {date}, expected yyyy-MM-dd");
            return null;
        }
        // Lazily create and cache the provider so it is built once per run
        // rather than on every sunrise/sunset call. The location and local
        // timezone are read from the current config through delegates.
        sunTimeProvider ??= new CachedSunTimeProvider(
            () => ConfigManager.CurrentHostConfig.LocationCoordinates,
            () => ConfigManager.CurrentHostConfig.DisplayTimeZoneInfo);
        SunTimes? times = sunTimeProvider.GetSunTimes(day);
        // A null times, or a missing sunrise or sunset within it, both give null.
        TimeSpan? value = isSunrise ? times?.Sunrise : times?.Sunset;
        if (value == null)
        {
            return null;
        }
        // For example, 06:45:30 gives hour 6, minute 45 and minutesSinceMidnight 405; seconds are
        // truncated.
        return new Dictionary<string, object>
        {
            { "hour", value.Value.Hours },
            { "minute", value.Value.Minutes },
            { "minutesSinceMidnight", (int)value.Value.TotalMinutes }
        };
    }

    /// <summary>
    /// The current local time: UTC converted with the host's configured
    /// timezone when one is set, otherwise the process local time.
    /// </summary>
    private DateTime GetLocalNow()
    {
        if (ConfigManager.CurrentHostConfig.DisplayTimeZoneInfo != null)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, ConfigManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }
        return DateTime.Now;
    }

    private IConfigManager ConfigManager => serviceProvider.GetRequiredService<IConfigManager>();

    public void log(params object[] values)
    {
        // Null arguments print as "null" so a log line always has one word per argument.
        logLine(String.Join(" ", Array.ConvertAll(values, x => x?.ToString() ?? "null")));
    }

    internal void Warn(string message)
    {
        logLine($"Warning: {message}");
    }

    /// <summary>Waits for a task, honouring cancellation.</summary>
    internal void Await(Task task)
    {
        // Cancellation is checked only before waiting. Once waiting, the task runs to completion,
        // and its exceptions are rethrown without being wrapped.
        cancellationToken.ThrowIfCancellationRequested();
        task.GetAwaiter().GetResult();
    }

    internal T Await<T>(Task<T> task)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return task.GetAwaiter().GetResult();
    }

    internal void Dispatch(TriggerActionBase action)
    {
        // Every trigger action from a script is tagged with the source "SCRIPT".
        Await(StorageManager.ProcessTriggerAction(action, "SCRIPT"));
    }

    internal Task<Schedule> GetScheduleByCode(string code)
    {
        return StorageManager.GetScheduleByCode(code);
    }

    internal Task<string> GetScriptStoreJson(int scriptId)
    {
        return StorageManager.GetScriptStoreJson(scriptId);
    }

    internal Task SaveScriptStoreJson(int scriptId, string json)
    {
        return StorageManager.SaveScriptStoreJson(scriptId, json);
    }

    internal Task<SaveData> SaveSchedule(Schedule schedule)
    {
        return StorageManager.SaveSchedule(schedule);
    }

    internal static double GetNumber(JsValue options, string name, double defaultValue)
    {
        if (options is ObjectInstance map)
        {
            JsValue value = map.Get(name);
            if (value.IsNumber())
            {
                return value.AsNumber();
            }
        }
        return defaultValue;
    }

    internal static int GetInt(JsValue options, string name, int defaultValue)
    {
        // The cast truncates toward zero, for example 2.9 becomes 2 and -1.5 becomes -1.
        return (int)GetNumber(options, name, defaultValue);
    }

    internal static int? GetIntOrNull(JsValue options, string name)
    {
        if (options is ObjectInstance map)
        {
            JsValue value = map.Get(name);
            if (value.IsNumber())
            {
                // Same truncation as GetInt.
                return (int)value.AsNumber();
            }
        }
        return null;
    }

    internal static bool GetBool(JsValue options, string name, bool defaultValue)
    {
        if (options is ObjectInstance map)
        {
            JsValue value = map.Get(name);
            // Only real booleans count, so 1 or "true" fall back to the default.
            if (value.IsBoolean())
            {
                return value.AsBoolean();
            }
        }
        return defaultValue;
    }
}
