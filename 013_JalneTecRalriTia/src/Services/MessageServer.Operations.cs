/*
 * Exposes the server's persistence, music mode, control value and fixture control operations,
 * mostly by forwarding each call to dataManager and returning its task unchanged. Music mode calls
 * reach a MusicModeManager resolved from serviceProvider only when the server is not configured as
 * a satellite; otherwise they finish at once. Control value commands are dispatched by kind to an
 * IControlValueManager resolved on each call. Synchronous fixtureManager calls are wrapped in
 * completed tasks. FadeToPreset combines stored preset data, the resolved fixture state, the scene
 * dimmer already on the covered fixtures and the preset's entry effects into a single sequence of
 * fades.
 */
using Microsoft.Extensions.DependencyInjection;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services;

public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
{
    #region InputTrigger Operations

    /// <summary>
    /// Returns the data manager's task as is, with no await or added handling, so its result and
    /// any fault reach the caller unchanged; the other one-line members in this file follow the
    /// same pattern.
    /// </summary>
    public Task<SaveData> SaveInputTrigger(InputTrigger value) => dataManager.SaveInputTrigger(value);

    public Task DeleteInputTrigger(int inputTriggerId) => dataManager.DeleteInputTrigger(inputTriggerId);

    public Task<int> GetInputTriggerCount() => dataManager.GetInputTriggerCount();

    public Task<bool> HasAnyInputTriggers() => dataManager.HasAnyInputTriggers();

    #endregion

    #region OutputEvent Operations

    public Task<OutputEvent> GetOutputEvent(int outputEventId) => dataManager.GetOutputEvent(outputEventId);
    /// <summary>
    /// Code generation is left entirely to the data manager; nothing here reserves the returned
    /// code, so the caller gets it only as a suggestion until a save uses it.
    /// </summary>
    public Task<string> GetNextOutputEventCode() => dataManager.GetNextOutputEventCode();
    public Task<SaveData> SaveOutputEvent(OutputEvent value) => dataManager.SaveOutputEvent(value);
    public Task DeleteOutputEvent(int outputEventId) => dataManager.DeleteOutputEvent(outputEventId);
    public Task<int> GetOutputEventCount() => dataManager.GetOutputEventCount();
    public Task<bool> HasAnyOutputEvents() => dataManager.HasAnyOutputEvents();

    #endregion

    #region ControlValue Operations

    public Task<ControlValue> GetControlValue(int controlValueId) => dataManager.GetControlValue(controlValueId);
    public Task<ControlValue> GetControlValueByCode(string code) => dataManager.GetControlValueByCode(code);
    public Task<IList<ControlValue>> ListControlValues() => dataManager.ListControlValues();
    public Task<string> GetNextControlValueCode() => dataManager.GetNextControlValueCode();
    public Task<SaveData> SaveControlValue(ControlValue value) => dataManager.SaveControlValue(value);
    public Task DeleteControlValue(int controlValueId) => dataManager.DeleteControlValue(controlValueId);

    #endregion

    #region Script / ScriptStore Operations

    public Task<Script> GetScript(int scriptId) => dataManager.GetScript(scriptId);
    public Task<Script> GetScriptByCode(string code) => dataManager.GetScriptByCode(code);
    public Task<IList<Script>> ListScripts() => dataManager.ListScripts();
    public Task<string> GetNextScriptCode() => dataManager.GetNextScriptCode();
    public Task<SaveData> SaveScript(Script value) => dataManager.SaveScript(value);
    public Task DeleteScript(int scriptId) => dataManager.DeleteScript(scriptId);
    /// <summary>
    /// The script store is moved as a raw JSON string keyed by script id; this layer neither parses
    /// nor validates it.
    /// </summary>
    public Task<string> GetScriptStoreJson(int scriptId) => dataManager.GetScriptStoreJson(scriptId);
    public Task SaveScriptStoreJson(int scriptId, string json) => dataManager.SaveScriptStoreJson(scriptId, json);

    #endregion

    #region InstalledPlugin Operations

    public Task<InstalledPlugin> RegisterInstalledPlugin(InstalledPlugin value) => dataManager.RegisterInstalledPlugin(value);
    public Task<IList<InstalledPlugin>> ListInstalledPlugins() => dataManager.ListInstalledPlugins();
    /// <summary>
    /// Installed plugins are addressed by their string code rather than by a numeric id, so every
    /// plugin member below takes that code.
    /// </summary>
    public Task<string> GetInstalledPluginSettingsJson(string code) => dataManager.GetInstalledPluginSettingsJson(code);
    public Task SaveInstalledPluginSettingsJson(string code, string json) => dataManager.SaveInstalledPluginSettingsJson(code, json);
    public Task<string> GetInstalledPluginStateJson(string code) => dataManager.GetInstalledPluginStateJson(code);
    public Task SaveInstalledPluginStateJson(string code, string json) => dataManager.SaveInstalledPluginStateJson(code, json);
    public Task SetInstalledPluginAvailableVersion(string code, string availableVersion) => dataManager.SetInstalledPluginAvailableVersion(code, availableVersion);
    /// <summary>
    /// A null autoUpdate is passed through unchanged; whatever null means is decided by the data
    /// manager.
    /// </summary>
    public Task SetInstalledPluginAutoUpdate(string code, bool? autoUpdate) => dataManager.SetInstalledPluginAutoUpdate(code, autoUpdate);
    public Task SetInstalledPluginEnabled(string code, bool enabled) => dataManager.SetInstalledPluginEnabled(code, enabled);
    public Task DeleteInstalledPlugin(string code) => dataManager.DeleteInstalledPlugin(code);

    #endregion

    #region Schedule Operations

    public Task<Schedule> GetSchedule(int scheduleId) => dataManager.GetSchedule(scheduleId);
    public Task<Schedule> GetScheduleByCode(string code) => dataManager.GetScheduleByCode(code);
    public Task<string> GetNextScheduleCode() => dataManager.GetNextScheduleCode();
    public Task<SaveData> SaveSchedule(Schedule value) => dataManager.SaveSchedule(value);
    public Task DeleteSchedule(int scheduleId) => dataManager.DeleteSchedule(scheduleId);

    #endregion

    #region Timeline Operations

    public Task<Timeline> GetTimeline(int timelineId) => dataManager.GetTimeline(timelineId);
    public Task<string> GetNextTimelineCode() => dataManager.GetNextTimelineCode();
    public Task<int> GetTimelineCount() => dataManager.GetTimelineCount();
    public Task<bool> HasAnyTimelines() => dataManager.HasAnyTimelines();
    public Task<SaveData> SaveTimeline(Timeline value) => dataManager.SaveTimeline(value);

    #endregion

    #region Fixture Operations

    public Task<FixtureInstance> GetFixtureInstance(int fixtureInstanceId) => dataManager.GetFixtureInstance(fixtureInstanceId);
    public Task<FixtureProfile> GetFixtureProfile(int fixtureProfileId) => dataManager.GetFixtureProfile(fixtureProfileId);
    public Task<string> GetNextFixtureInstanceCode() => dataManager.GetNextFixtureInstanceCode();
    public Task<IList<FixtureInstance>> ListFixtureInstances() => dataManager.ListFixtureInstances();
    /// <summary>
    /// The nullable zoneId is forwarded as given, so any special handling of a null zone happens in
    /// the data manager.
    /// </summary>
    public Task<IList<FixtureInstance>> ListFixtureInstancesInZone(int? zoneId) => dataManager.ListFixtureInstancesInZone(zoneId);
    public Task<IList<FixtureProfile>> ListFixtureProfiles() => dataManager.ListFixtureProfiles();
    public Task<int> GetFixtureCount() => dataManager.GetFixtureCount();
    public Task<SaveData> SaveFixtureProfile(FixtureProfile value) => dataManager.SaveFixtureProfile(value);
    /// <summary>
    /// The mode renames travel with the edited profile in one call, so the data manager receives
    /// both the new profile and the old-to-new mode mapping together.
    /// </summary>
    public Task<SaveData> SaveEditedFixtureProfile(FixtureProfile value, IList<FixtureProfileModeRename> modeRenames) => dataManager.SaveEditedFixtureProfile(value, modeRenames);
    public Task<SaveData> SaveFixtureInstance(FixtureInstance value) => dataManager.SaveFixtureInstance(value);
    /// <summary>
    /// Saves, deletions and newly created zones are handed over in a single call and come back as
    /// one batch result, not as a separate SaveData for each fixture.
    /// </summary>
    public Task<FixtureBatchSaveResult> SaveFixtureInstances(IList<FixtureInstance> values, IList<int> deleteFixtureInstanceIds, IList<Zone> newZones) => dataManager.SaveFixtureInstances(values, deleteFixtureInstanceIds, newZones);
    public Task DeleteFixtureInstance(int fixtureInstanceId) => dataManager.DeleteFixtureInstance(fixtureInstanceId);
    public Task DeleteFixtureProfile(int fixtureProfileId) => dataManager.DeleteFixtureProfile(fixtureProfileId);

    #endregion

    #region CueFadeMask Operations

    public Task<CueFadeMask> GetCueFadeMask(int cueFadeMaskId) => dataManager.GetCueFadeMask(cueFadeMaskId);
    public Task<ChannelRule> GetChannelRule(int channelRuleId) => dataManager.GetChannelRule(channelRuleId);
    public Task<SaveData> SaveChannelRule(ChannelRule value) => dataManager.SaveChannelRule(value);
    public Task DeleteChannelRule(int channelRuleId) => dataManager.DeleteChannelRule(channelRuleId);
    public Task<SaveData> SaveCueFadeMask(CueFadeMask value) => dataManager.SaveCueFadeMask(value);
    public Task DeleteCueFadeMask(int cueFadeMaskId) => dataManager.DeleteCueFadeMask(cueFadeMaskId);

    #endregion

    #region VisualizerView Operations

    public Task<IList<VisualizerView>> ListVisualizerViews() => dataManager.ListVisualizerViews();
    public Task<VisualizerView> GetVisualizerView(int visualizerViewId) => dataManager.GetVisualizerView(visualizerViewId);
    public Task<SaveData> SaveVisualizerView(VisualizerView value) => dataManager.SaveVisualizerView(value);
    public Task DeleteVisualizerView(int visualizerViewId) => dataManager.DeleteVisualizerView(visualizerViewId);
    public Task SaveVisualizerPlacements(int visualizerViewId, IList<VisualizerPlacement> placements) => dataManager.SaveVisualizerPlacements(visualizerViewId, placements);
    public Task SaveVisualizerObjects(int visualizerViewId, IList<VisualizerObject> objects) => dataManager.SaveVisualizerObjects(visualizerViewId, objects);
    public Task UpdateVisualizerViewPhoto(int visualizerViewId, string photoFileName) => dataManager.UpdateVisualizerViewPhoto(visualizerViewId, photoFileName);

    #endregion

    #region Sound Operations

    /// <summary>
    /// Returns every link that refers to the sound, which a caller can inspect before deleting or
    /// changing it.
    /// </summary>
    public Task<IList<SoundLink>> GetSoundUsage(int soundId) => dataManager.GetSoundUsage(soundId);

    public Task<string> GetNextSoundCode() => dataManager.GetNextSoundCode();

    public Task<int> GetSoundCount() => dataManager.GetSoundCount();

    #endregion

    #region Preset Operations

    public Task<Preset> GetPreset(int presetId) => dataManager.GetPreset(presetId);

    public Task<string> GetNextPresetCode() => dataManager.GetNextPresetCode();

    /// <summary>
    /// The copy code is derived from the source preset's code by the data manager; this member adds
    /// nothing to it.
    /// </summary>
    public Task<string> GetCopyPresetCode(string sourceCode) => dataManager.GetCopyPresetCode(sourceCode);

    public Task<int> GetPresetCount() => dataManager.GetPresetCount();

    public Task<bool> HasAnyPresets() => dataManager.HasAnyPresets();

    public Task<bool> HasAnyEnabledFixtures() => dataManager.HasAnyEnabledFixtures();

    // Music Mode runs on the main controller, so against a satellite every
    // action is a no-op.
    private MusicModeManager LocalMusicMode => configManager.RunsAsSatellite ? null : serviceProvider.GetRequiredService<MusicModeManager>();

    /// <summary>
    /// LocalMusicMode is evaluated again on every call. When it is null, the null-conditional call
    /// yields null and the coalescing operator substitutes a completed task, so callers always
    /// receive an awaitable task and never null.
    /// </summary>
    public Task MusicModeTurnOn(string showCode) => LocalMusicMode?.TurnOnAsync(showCode) ?? Task.CompletedTask;
    public Task MusicModeTurnOff() => LocalMusicMode?.TurnOffAsync() ?? Task.CompletedTask;
    public Task MusicModeToggle(string showCode) => LocalMusicMode?.ToggleAsync(showCode) ?? Task.CompletedTask;
    public Task MusicModeSelect(string showCode) => LocalMusicMode?.SelectAsync(showCode) ?? Task.CompletedTask;
    /// <summary>
    /// On a satellite this returns a task whose result is null, so callers of this member must
    /// accept a null MusicShow.
    /// </summary>
    public Task<MusicShow> MusicModeSetStyle(string showCode, double? brightness, double? excitement, double? background, bool save)
        => LocalMusicMode?.SetStyleAsync(showCode, brightness, excitement, background, save) ?? Task.FromResult<MusicShow>(null);
    public Task MusicStartBlinder(string colorHex, double brightness, int fadeInMs) => LocalMusicMode?.StartBlinderAsync(colorHex, brightness, fadeInMs) ?? Task.CompletedTask;
    public Task MusicStopBlinder(int fadeOutMs) => LocalMusicMode?.StopBlinderAsync(fadeOutMs) ?? Task.CompletedTask;
    public Task MusicStartStrobe(string zoneCode, double rateHz, StrobeShapes shape) => LocalMusicMode?.StartStrobeAsync(zoneCode, rateHz, shape) ?? Task.CompletedTask;
    /// <summary>
    /// StopStrobe is synchronous, so a completed task is returned whether or not a local manager
    /// exists.
    /// </summary>
    public Task MusicStopStrobe() { LocalMusicMode?.StopStrobe(); return Task.CompletedTask; }

    public Task ApplyPlaybackFader(ContinuousActionTarget target, string code, double level, string origin, int loop)
    {
        // The fader controller is looked up for each call; GetRequiredService throws if no
        // IPlaybackFaderController is registered. Apply runs synchronously before the completed
        // task is returned.
        serviceProvider.GetRequiredService<IPlaybackFaderController>().Apply(target, code, level, origin, loop);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Turns one generic command into the matching IControlValueManager call. Arms that need a
    /// value are guarded: a kind whose required argument is missing, such as SetValue with a null
    /// number or SetChoice with null text, falls to the default arm and does nothing, without
    /// raising an error.
    /// </summary>
    public Task ApplyControlValue(ControlValueCommandKind kind, string code, ControlValueOperation? operation, string text, double? number, double? extra, bool flag, string origin)
    {
        var svc = serviceProvider.GetRequiredService<JalneTec.RalriTia.Interfaces.IControlValueManager>();
        // SetNumber rounds with Math.Round's default banker's rounding, so 2.6 gives 3, 2.5 gives
        // 2 and 3.5 gives 4. RampLevel passes a null extra as 0. Nudge, SetOn and Toggle have no
        // guard and always call through.
        Task task = kind switch
        {
            ControlValueCommandKind.Operation when operation.HasValue => svc.ProcessOperation(code, operation.Value, text, origin, number, extra),
            ControlValueCommandKind.SetValue when number.HasValue => svc.SetValue(code, number.Value, origin),
            ControlValueCommandKind.SetLevel when number.HasValue => svc.SetLevel(code, number.Value, origin),
            ControlValueCommandKind.RampLevel when number.HasValue => svc.RampLevel(code, number.Value, extra ?? 0, origin),
            ControlValueCommandKind.SetNumber when number.HasValue => svc.SetNumber(code, (int)System.Math.Round(number.Value), origin),
            ControlValueCommandKind.Nudge => svc.Nudge(code, flag, origin, extra),
            ControlValueCommandKind.SetChoice when text != null => svc.SetChoice(code, text, origin),
            ControlValueCommandKind.SetOn => svc.SetOn(code, flag, origin),
            ControlValueCommandKind.Toggle => svc.Toggle(code, origin),
            _ => Task.CompletedTask
        };
        return task;
    }

    public Task<SaveData> SavePreset(Preset value) => dataManager.SavePreset(value);

    public Task DeletePreset(int presetId) => dataManager.DeletePreset(presetId);

    #endregion

    #region Generic Plugin Setting Operations

    public Task<GenericValueSetting> GetPluginSetting(string pluginName) => dataManager.GetPluginSetting(pluginName);

    #endregion

    #region Custom Control Settings

    public Task<IList<CustomMenuSettingData>> ListCustomMenuSettings() => dataManager.ListCustomMenuSettings();

    #endregion

    #region Panels

    public Task<IList<PanelData>> ListPanels() => dataManager.ListPanels();

    public Task<PanelData> GetPanelByCode(string code) => dataManager.GetPanelByCode(code);

    public Task<SaveData> SavePanel(PanelData value) => dataManager.SavePanel(value);

    public Task<bool> DeletePanel(int panelId) => dataManager.DeletePanel(panelId);

    #endregion

    #region Favorites

    public Task<bool> HasAnyFavorites() => dataManager.HasAnyFavorites();

    #endregion

    #region Fixture Control Operations

    /// <summary>
    /// The fixture manager call is synchronous, so the returned task is already complete once it
    /// returns and does not track the fade itself; the zone dimmer and effect setters below behave
    /// the same way.
    /// </summary>
    public Task FadeMasterDimmer(Milliseconds? duration, double destination)
    {
        fixtureManager.FadeMasterDimmer(duration, destination);
        return Task.CompletedTask;
    }

    public Task FadeZoneDimmer(int zoneId, Milliseconds? duration, double destination)
    {
        fixtureManager.FadeZoneDimmer(zoneId, duration, destination);
        return Task.CompletedTask;
    }

    /// <summary>
    /// A null effect is passed straight through, leaving the fixture manager to decide what
    /// clearing the global effect means.
    /// </summary>
    public Task SetGlobalEffect(EffectGenerator.GeneratorType? effect)
    {
        fixtureManager.SetGlobalEffect(effect);
        return Task.CompletedTask;
    }

    public Task SetZoneEffect(int zoneId, EffectGenerator.GeneratorType? effect)
    {
        fixtureManager.SetZoneEffect(zoneId, effect);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Loads the stored effect by id and does nothing if none is found. Otherwise it builds a
    /// generator from the effect and installs it together with the effect's id, so the fixture
    /// manager receives both the running generator and the id it came from.
    /// </summary>
    public async Task SetGlobalEffectById(int effectId)
    {
        var effect = await dataManager.GetEffect(effectId);
        if (effect != null)
        {
            var generator = fixtureManager.CreateEffectGenerator(effect);
            fixtureManager.SetGlobalEffect(generator, effect.EffectId);
        }
    }

    /// <summary>
    /// Same as SetGlobalEffectById, except that the generator is applied to a single zone.
    /// </summary>
    public async Task SetZoneEffectById(int zoneId, int effectId)
    {
        var effect = await dataManager.GetEffect(effectId);
        if (effect != null)
        {
            var generator = fixtureManager.CreateEffectGenerator(effect);
            fixtureManager.SetZoneEffect(zoneId, generator, effect.EffectId);
        }
    }

    /// <summary>
    /// Unlike the dimmer and effect setters, this returns the fixture manager's own asynchronous
    /// task, so a caller can await FadeToStateAsync itself.
    /// </summary>
    public Task FadeToState(Milliseconds? duration, FixtureState destination)
    {
        return fixtureManager.FadeToStateAsync(duration, destination);
    }

    /// <summary>
    /// When isToggle is set and the preset is already active, the preset is stopped over the given
    /// duration and nothing else runs. Otherwise its entries are resolved into a fixture state,
    /// which is optionally scaled, and then faded in. The preset dimmer first takes over the level
    /// already on the covered fixtures and then fades to the preset's own dimmer. Finally, any
    /// entry effects are brought in.
    /// </summary>
    public async Task FadeToPreset(int presetId, Milliseconds? duration, bool isToggle, double? dimmerScale, double? sceneDimmer)
    {
        var preset = await dataManager.GetPreset(presetId);

        // Toggle: stop an active preset
        if (isToggle && fixtureManager.IsPresetActive(preset.Code))
        {
            fixtureManager.StopPreset(preset.Code, duration);
            return;
        }

        // Entries are resolved before any dimmer decision, because the covered fixture keys come
        // from the modifiers that this call produces.
        var state = await fixtureManager.ResolveEntriesAsync(preset.Entries);

        // A null dimmerScale means 1.0, and the loop is skipped at 1.0. For example, an intensity
        // of 0.8 with a scale of 0.5 becomes 0.4, changed in place on the modifier objects held in
        // the dictionary.
        var presetDimmerScale = dimmerScale ?? 1.0;
        if (presetDimmerScale != 1.0 && state.IntensityModifiers != null)
        {
            foreach (var key in state.IntensityModifiers.Keys.ToList())
            {
                state.IntensityModifiers[key].Intensity *= presetDimmerScale;
            }
        }

        // The covered keys are compared case-insensitively and drawn from the intensity and colour
        // modifiers only, so fixtures touched only by custom modifiers do not count toward the
        // takeover.
        var coveredKeys = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        if (state.IntensityModifiers != null) coveredKeys.UnionWith(state.IntensityModifiers.Keys);
        if (state.ColorModifiers != null) coveredKeys.UnionWith(state.ColorModifiers.Keys);

        // With no covered keys, bankDimmer equals preset.Dimmer, which forces dimmerMoves to false
        // below.
        var bankDimmer = coveredKeys.Count > 0
            ? fixtureManager.GetSceneDimmerForTakeover(coveredKeys)
            : preset.Dimmer;

        // The 0.001 tolerance keeps tiny differences from starting a fade. For example, a bank
        // dimmer of 0.5 against a preset dimmer of 0.8 differs by 0.3, so the preset starts at 0.5
        // and fades to 0.8.
        var dimmerMoves = Math.Abs(bankDimmer - preset.Dimmer) > 0.001;

        // An explicit scene dimmer wins over the takeover logic. The fader named "PRESET:" plus
        // the preset code is cancelled so it cannot keep driving this dimmer, and the dimmer fade
        // is suppressed.
        if (sceneDimmer.HasValue)
        {
            portOperationManager.FixturePlayer.CancelFader("PRESET:" + preset.Code);
            dimmerMoves = false;
        }

        // The starting dimmer is sceneDimmer when given, otherwise bankDimmer when it differs,
        // otherwise preset.Dimmer. It is set before the state fade so that the fade runs at the
        // starting level.
        fixtureManager.SetPresetDimmer(preset.Code, sceneDimmer ?? (dimmerMoves ? bankDimmer : preset.Dimmer));

        // The state fade is skipped when the resolved state has no modifiers of any kind. The
        // preset is passed along so the fade is tied to that preset.
        if (state.IntensityModifiers != null || state.ColorModifiers != null || state.CustomModifiers != null)
        {
            await fixtureManager.FadeToStateAsync(duration, state, preset);
        }

        // The dimmer fade starts only after FadeToStateAsync's task has completed. It moves from
        // the taken-over level to the preset's stored dimmer over the same duration.
        if (dimmerMoves) fixtureManager.FadePresetDimmer(preset.Code, duration, preset.Dimmer);

        // The effect dimmer is faded in under the preset's code only when applying the preset's
        // entry effects reports true.
        if (await ApplyPresetEntryEffects(preset, fixtureManager, dataManager))
        {
            fixtureManager.FadeEffectDimmerIn(duration, preset.Code);
        }
    }

    #endregion
}
