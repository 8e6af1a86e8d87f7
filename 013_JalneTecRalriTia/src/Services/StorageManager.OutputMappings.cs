/*
 * Upgrades legacy plugin pages to Control Values and Custom Menus, rebuilds the output manager's
 * universe mappings from the server's output list, and runs the minute-by-minute schedule loop.
 * UpgradeExtCtrlPages reads each plugin's stored settings, keeps only pages that no ExtCtrlPage
 * menu points to yet, saves the upgraded control values and rewrites the menu list.
 * RefreshOutputMappings fetches outputs and rebuilds the mapping under outputMappingRebuildLock:
 * it clears it, skips outputs while muted, applies validation and the license universe limit, then
 * raises or clears the Basic-license config issue. ScheduleNextJob re-arms itself after every
 * CheckSchedules run, and CheckSchedules publishes schedule info only when it changes. RunSchedule
 * starts one schedule action and returns a closure that ends it.
 */
using System.Net;
using System.Net.Http;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using Newtonsoft.Json;
using JalneTec.WelvaLio;
using Haukcode.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Reactive.Concurrency;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using System.Net.NetworkInformation;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.Interfaces;
using System.Security.Claims;
using UnitsNet.Units;
using System.Net.Sockets;
using System;
using Velopack;
using Velopack.Sources;
using System.Reactive;
using System.Reactive.Linq;
using System.Collections.Concurrent;

namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        // Upgrades legacy ExtCtrl pages to Control Values and Custom Menus.
        public async Task UpgradeExtCtrlPages()
        {
            // On a satellite, controls and menus are sent from the primary rather than stored.
            if (configManager.RunsAsSatellite)
            {
                return;
            }

            foreach (var pluginName in new[] { "QSYS", "SYMETRIX" })
            {
                // Each plugin is handled inside its own try, so a failure in one is logged and the
                // next plugin is still upgraded.
                try
                {
                    var pluginSetting = await GetPluginSettingsValue(pluginName);
                    // A missing or blank setting means the plugin has nothing to upgrade.
                    if (string.IsNullOrWhiteSpace(pluginSetting?.Value))
                        continue;

                    // A null result or an empty page list also skips the plugin.
                    var settings = JsonConvert.DeserializeObject<Settings>(pluginSetting.Value, jsonSettings);
                    if (settings?.Pages == null || settings.Pages.Count == 0)
                        continue;

                    // The current menus are read once per plugin. They serve both to detect pages
                    // that were already upgraded and as the list that is saved back. The second
                    // plugin re-reads the menus the first one saved, so legacy menus removed on
                    // the first pass are not found again.
                    var menus = (await GetCustomMenus()).ToList();

                    // A page is pending only if it has a code and no ExtCtrlPage menu has that
                    // code as its destination, compared case-insensitively. This makes a repeated
                    // upgrade a no-op. For example, page "lobby" is skipped when a menu with
                    // DestinationCode "LOBBY" exists.
                    var pending = settings.Pages
                        .Where(page => !string.IsNullOrWhiteSpace(page.Code))
                        .Where(page => !menus.Any(menu => menu.Type == CustomMenuTypes.ExtCtrlPage &&
                                                          string.Equals(menu.DestinationCode, page.Code, StringComparison.OrdinalIgnoreCase)))
                        .ToList();
                    // With nothing pending, neither control values nor menus are written, so
                    // legacy wizard menus are also left in place.
                    if (pending.Count == 0)
                        continue;

                    var pendingSettings = new Settings { Pages = pending };
                    // Only the pending pages go to the upgrader, together with the control values
                    // already stored.
                    var result = ExtCtrlUpgrader.Upgrade(pendingSettings, pluginName, await ListControlValues());

                    foreach (var control in result.ControlValues)
                    {
                        // Control values are saved one at a time before the menu list is written.
                        await SaveControlValue(control);
                    }

                    // Legacy wizard menus are replaced by the upgraded ones.
                    var replaced = menus.Where(menu => menu.Type is CustomMenuTypes.TriCaster or CustomMenuTypes.MultiCamera or CustomMenuTypes.TwoWayVideoCall).ToList();
                    // Every TriCaster, MultiCamera and TwoWayVideoCall menu is removed from the
                    // in-memory list, whatever its destination.
                    foreach (var menu in replaced)
                    {
                        menus.Remove(menu);
                    }
                    foreach (var menu in result.Menus)
                    {
                        menus.Add(menu);
                    }

                    // The whole list is saved. Menus of other types are kept, the legacy wizard
                    // menus are dropped, and the upgraded menus are appended at the end.
                    await SaveCustomMenus(menus);

                    log.LogInformation("Upgraded {PageCount} legacy {Plugin} page(s) to {ControlValueCount} Control Value(s) and {MenuCount} Custom Menu(s), replacing {StubCount} legacy menu(s)", pending.Count, pluginName, result.ControlValues.Count, result.Menus.Count, replaced.Count);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to upgrade legacy {Plugin} pages", pluginName);
                }
            }
        }

        /// <summary>
        /// Fetches the full output list from the server and rebuilds all mappings from it.
        /// </summary>
        public async Task RefreshOutputMappings()
        {
            this.UpdateOutputManager(await this.serverOperations.ListOutputs());
        }

        private void UpdateOutputManager(IEnumerable<Output> outputs)
        {
            // The lock serializes rebuilds, so two refreshes cannot interleave one rebuild's
            // ClearMapping with another's AddMapping calls.
            lock (outputMappingRebuildLock)
            {
                UpdateOutputManagerCore(outputs);
            }

            // Computed outside the lock and from the raw list. Any enabled output that is not
            // DmxSerial counts, even while muted or when its settings are invalid.
            configManager.SetNetworkOutputsConfigured(outputs.Any(x => x.Enabled && x.OutputType != StreamPortTypes.DmxSerial));
        }

        private void UpdateOutputManagerCore(IEnumerable<Output> outputs)
        {
            // Clearing first means outputs that were disabled or deleted stop being mapped.
            outputManager.ClearMapping();

            // Remembered up front, including serial devices with invalid settings, so a physical serial
            // output is never treated as virtual even while its settings are being fixed.
            outputManager.SetConfiguredSerialDevices(outputs
                .Where(output => output.OutputType == StreamPortTypes.DmxSerial)
                .Select(output => output.DeviceId));

            // No playback output at all while muted: the whole mapping is left empty rather than
            // sending anything.
            if (currentServerState.OutputMute)
            {
                // The muted path also returns before the license issue is updated and before
                // SetupVirtualOutputs runs.
                log.LogInformation("Applied output mappings: none (output is muted)");
                return;
            }

            // These counters feed only the summary log line below. Outputs skipped as disabled,
            // unparsable or with no start cosmos are not counted.
            var mapped = 0;
            var unmatched = 0;
            var skippedInvalid = 0;

            // One guard serves the whole rebuild, so the license limit applies across all outputs
            // together, not per output.
            var levelCostGuard = new OutputUniverseLimit(LicenseTiers.MaxOutputUniverses(configManager));

            // Consume in the user's output order (lowest ID first), not DB return order.
            if (LicenseTiers.MaxOutputUniverses(configManager).HasValue)
                outputs = outputs.OrderBy(output => output.OutputId).ToList();

            // One batch for the whole rebuild.
            using (this.outputManager.BeginMappingBatch())
                foreach (var output in outputs)
                {
                    if (!output.Enabled)
                        continue;

                    // The output type is read back as a StreamPortTypes by name, ignoring case. A
                    // value that does not parse skips the output silently.
                    if (!Enum.TryParse<StreamPortTypes>(output.OutputType.ToString(), true, out var streamPortType))
                        continue;

                    // A start cosmos below 1 skips the output without a warning.
                    if (output.StartCosmosId < 1)
                        continue;

                    // Invalid outputs are logged with their reason and counted, unlike the silent
                    // skips above.
                    var validationError = output.GetValidationError();
                    if (validationError != null)
                    {
                        log.LogWarning("Output {OutputName} is not mapped: {ValidationError}", output.Name, validationError);
                        skippedInvalid++;
                        continue;
                    }

                    var destinations = output.GetDestinations();
                    // With no destinations, a single null bind scope is used, so the output is
                    // still mapped once.
                    IReadOnlyList<IPAddress?> bindScopes = destinations.Count > 0 ? destinations : [null];

                    // The network layout for one slot is identical on every destination and every repeat, so it
                    // is worked out once rather than per cosmos.
                    var universeCount = output.UniverseCount;
                    var subPort = output.SubPort;
                    int baseNetworkUniverse;
                    // Worked example: StartCosmosId 10, StartUniverseId 3, UniverseCount 4,
                    // SingleUniverse false and two destinations. Cosmos 10 to 13 map to network
                    // universes 3 to 6 with subPort 1 on each destination, giving eight AddMapping
                    // calls. With SingleUniverse true, only cosmos 10 is mapped, to network
                    // universe 1, keeping the output's own SubPort.
                    if (output.SingleUniverse)
                    {
                        universeCount = 1;
                        baseNetworkUniverse = 1;
                    }
                    else
                    {
                        subPort = 1;
                        baseNetworkUniverse = output.StartUniverseId;
                    }

                    foreach (var bindScope in bindScopes)
                    {
                        // Each repeat pairs the next cosmos with the next network universe.
                        for (var repeatIndex = 0; repeatIndex < universeCount; repeatIndex++)
                        {
                            var startCosmosId = output.StartCosmosId + repeatIndex;

                            // Universes beyond the license limit are not mapped.
                            if (!levelCostGuard.TryAdmit(startCosmosId))
                                continue;

                            // A false result is counted as unmatched, which the summary logs as a
                            // mapping without a matching output.
                            var added = this.outputManager.AddMapping(
                                startCosmosId,
                                streamPortType,
                                output.PortId,
                                output.DeviceId,
                                bindScope,
                                baseNetworkUniverse + repeatIndex,
                                subPort,
                                output.OutputProtocol,
                                output.ChannelOffset,
                                output.DestinationAddress,
                                output.OutputId,
                                configManager.CurrentHostConfig.PlaybackZoneId(output.ZoneId),
                                output.SendSync,
                                // Only network outputs carry a priority.
                                output.OutputType is StreamPortTypes.ArtNet or StreamPortTypes.sACN ? output.SendPriority : null,
                                output.PluginProtocol,
                                output.Options);

                            if (added)
                                mapped++;
                            else
                                unmatched++;
                        }
                    }
                }

            log.LogInformation("Applied output mappings: {MappedCount} mapped, {UnmatchedCount} without a matching output, {SkippedCount} output(s) skipped for invalid settings", mapped, unmatched, skippedInvalid);

            // The issue is added while any slot was refused and removed otherwise, so it clears
            // once the outputs fit the limit.
            if (levelCostGuard.RefusedSlotCount > 0)
            {
                log.LogInformation("Basic license: {RefusedCount} universe(s) not sent, only {Limit} are", levelCostGuard.RefusedSlotCount, 8);

                // Say why some universes are not sent.
                configManager.AddConfigIssue(new ConfigIssue(
                    BasicUniverseLimitIssueCode,
                    "Universe limit",
                    $"The Basic license sends {8} universes. {levelCostGuard.RefusedSlotCount} more are set up in the outputs and are not sent.",
                    IssueSeverities.Warning));
            }
            else
            {
                configManager.RemoveConfigIssue(BasicUniverseLimitIssueCode);
            }

            // Runs only after the mapping is complete and only when output is not muted.
            outputManager.SetupVirtualOutputs();
        }

        private async Task CheckSchedules()
        {
            // Stays null if the check throws; the finally block then turns it into an empty
            // string.
            string? scheduleInfo = null;
            try
            {
                // Schedules are evaluated in the display time zone when one is configured,
                // otherwise in UTC.
                var now = DateTime.UtcNow;
                if (configManager.CurrentHostConfig.DisplayTimeZoneInfo != null)
                    now = TimeZoneInfo.ConvertTimeFromUtc(now, configManager.CurrentHostConfig.DisplayTimeZoneInfo);

                // Clear any milliseconds
                now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);

                scheduleInfo = await scheduleManager.CheckSchedules(now);
                // The operation status is refreshed only after a successful check.
                portOperationManager.UpdateCurrentOperationStatusScheduleData(scheduleManager.GetScheduleData());
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failure in CheckSchedules");
            }
            finally
            {
                // After a failure the empty string is published, which clears any previous
                // schedule text.
                scheduleInfo ??= string.Empty;
                // Subscribers see a new value only when the text actually changes, not every
                // minute.
                if (scheduleInfo != scheduleInfoSubject.Value)
                {
                    scheduleInfoSubject.OnNext(scheduleInfo);
                }
            }
        }

        private void ScheduleNextJob()
        {
            // Schedule resolution is to the minute, so the evaluation runs at the start of the next minute.
            var n = DateTime.UtcNow;
            // Worked example: at 10:15:42.300 UTC the job fires at 10:16:00.050. At 10:15:58.500
            // the gap is only 1.55 s, under 2, so it moves to 10:17:00.050. The extra 50 ms lands
            // the run just past the minute boundary.
            var fireTime = new DateTimeOffset(n.Year, n.Month, n.Day, n.Hour, n.Minute, 0, TimeSpan.Zero)
                .AddMinutes(1).AddMilliseconds(50);
            if ((fireTime - DateTimeOffset.UtcNow).TotalSeconds < 2)
                fireTime = fireTime.AddMinutes(1);

            // The returned task is discarded. Each run schedules exactly one successor from its
            // finally block, so the loop continues even when a check throws.
            _ = scheduler.ScheduleAsync(fireTime, async (ctrl, ct) =>
            {
                try
                {
                    await this.CheckSchedules();
                }
                catch (Exception ex)
                {
                    this.log.LogError(ex, "Failure in schedule");
                }
                finally
                {
                    this.ScheduleNextJob();
                }
            });
        }

        private async Task<Func<Task>> RunSchedule(DateTime now, Schedule schedule)
        {
            // ScheduleStart fires before the mute and license checks. An ignored schedule still
            // raises it, but its no-op closure never raises ScheduleEnd.
            log.LogInformation("Run schedule {ScheduleId}", schedule.ScheduleId);
            serviceProvider.GetRequiredService<IScriptManager>().FireEvent(ScriptEventTypes.ScheduleStart, schedule.Code);

            var action = schedule.Action;
            var fadeIn = Milliseconds.FromMS(action.FadeInDurationMS);
            var fadeOut = Milliseconds.FromMS(action.FadeOutDurationMS);
            // Only a positive fade-out duration counts. Zero or less means an immediate stop at
            // the end.
            var hasFadeOut = action.FadeOutDurationMS > 0;
            var runToCompletion = action.RunToCompletion;
            var dimmerScale = action.DimmerScale;
            var volumeScale = action.Volume;
            // With no loop count on the action, sounds use DefaultSoundLoop and all other types
            // use DefaultCueLoop.
            var loopCount = action.Loop ?? (action.Type == TriggerActionTypes.Sound ? DefaultSoundLoop : DefaultCueLoop);

            // Tracked so the closure below can fade/stop the right instance on End.
            IPlayer? cuePlayer = null;
            ISoundPlayer? soundPlayer = null;
            WelvaLio.Timeline? timelinePlayer = null;

            // Mute blocks only these four types. Presets, scripts, music mode, blackout and mute
            // actions still run while output is off.
            if (OutputMute && action.Type is TriggerActionTypes.Cue or TriggerActionTypes.Sound or TriggerActionTypes.Timeline or TriggerActionTypes.OutputEvent)
            {
                log.LogDebug("Ignoring schedule {ScheduleId} ({ActionType} {PlayCode}): output is off", schedule.ScheduleId, action.Type, action.PlayCode);
                return () => Task.CompletedTask;
            }

            // Evaluated on the controller, at the moment the action fires, so the same schedule
            // can drive controllers with different licenses.
            if (!LicenseTiers.IsLicensed(configManager, action.Type))
            {
                log.LogDebug("Ignoring schedule {ScheduleId} ({ActionType} {PlayCode}): not included in the Basic license", schedule.ScheduleId, action.Type, action.PlayCode);
                return () => Task.CompletedTask;
            }

            // When a code is not found, a warning is logged and the matching player stays null, so
            // the end closure's null checks turn the end into a no-op.
            switch (action.Type)
            {
                case TriggerActionTypes.Cue:
                    var cue = await GetCueByCode(action.PlayCode);
                    if (cue != null)
                    {
                        cuePlayer = await InternalPlayCue(cue, loopCount, fadeIn, dimmerScale, volumeScale);
                    }
                    else
                        log.LogWarning("Unable to find cue code {PlayCode} for schedule {ScheduleId}", action.PlayCode, schedule.ScheduleId);
                    break;

                case TriggerActionTypes.Timeline:
                    var scheduledTimeline = await GetTimelineByCode(action.PlayCode);
                    if (scheduledTimeline != null)
                    {
                        // Timeline options come from the action itself. loopCount and fadeIn are
                        // not passed here.
                        timelinePlayer = await InternalPlayTimeline(scheduledTimeline, Models.TimelinePlayOptions.FromAction(action));
                    }
                    else
                        log.LogWarning("Unable to find timeline code {PlayCode} for schedule {ScheduleId}", action.PlayCode, schedule.ScheduleId);
                    break;

                case TriggerActionTypes.Preset:
                    var preset = await GetPresetByCode(action.PlayCode);
                    if (preset != null)
                    {
                        // Preset entries are resolved through the fixture manager before fading,
                        // using the fade-in time.
                        var state = await fixtureManager.ResolveEntriesAsync(preset.Entries);
                        await this.FadeToState(fadeIn, state);
                    }
                    else
                        log.LogWarning("Unable to find preset code {PlayCode} for schedule {ScheduleId}", action.PlayCode, schedule.ScheduleId);
                    break;

                case TriggerActionTypes.Sound:
                    var sound = await GetSoundByCode(action.PlayCode);
                    if (sound != null)
                    {
                        soundPlayer = await this.InternalPlaySound(sound, loopCount, fadeIn, volumeScale);
                    }
                    else
                        log.LogWarning("Unable to find sound code {PlayCode} for schedule {ScheduleId}", action.PlayCode, schedule.ScheduleId);
                    break;

                case TriggerActionTypes.AmbientPreset:
                    var ambientPreset = await GetPresetByCode(action.PlayCode);
                    // A preset that exists but is not ambient is treated the same as a missing
                    // one.
                    if (ambientPreset != null && ambientPreset.IsAmbient)
                    {
                        var ambientState = await fixtureManager.ResolveEntriesAsync(ambientPreset.Entries);
                        await fixtureManager.ApplyAmbientAsync(fadeIn, ambientState, ambientPreset);
                    }
                    else
                        log.LogWarning("Unable to find ambient preset code {PlayCode} for schedule {ScheduleId}", action.PlayCode, schedule.ScheduleId);
                    break;

                case TriggerActionTypes.MusicMode:
                    // Music mode is handed to the shared trigger handling with source "SCHEDULE";
                    // its end is handled in the closure.
                    await this.ProcessTriggerAction(action, "SCHEDULE");
                    break;

                case TriggerActionTypes.Blackout:
                case TriggerActionTypes.Mute:
                    // Blackout and mute have no end handling; the state they set stays after the
                    // schedule ends.
                    await this.ProcessTriggerAction(action, "SCHEDULE");
                    break;

                case TriggerActionTypes.Script:
                    var scheduleScriptManager = serviceProvider.GetRequiredService<IScriptManager>();
                    // The script is queued rather than run inline, with the schedule code as the
                    // trigger code.
                    await scheduleScriptManager.QueueRunByCode(action.PlayCode, new ScriptInvocation { Source = "SCHEDULE", TriggerCode = schedule.Code });
                    break;

                default:
                    log.LogWarning("Schedule {ScheduleId} uses action type {Type} which is not supported as a schedule target", schedule.ScheduleId, action.Type);
                    break;
            }

            // The closure captures the players started above. For each type, run-to-completion
            // takes precedence over fade-out, and fade-out over an immediate stop.
            return () =>
            {
                log.LogInformation("End schedule {ScheduleId}", schedule.ScheduleId);
                serviceProvider.GetRequiredService<IScriptManager>().FireEvent(ScriptEventTypes.ScheduleEnd, schedule.Code);

                switch (action.Type)
                {
                    case TriggerActionTypes.Cue:
                        if (runToCompletion)
                            cuePlayer?.StopAtCompletion();
                        else if (hasFadeOut && cuePlayer != null)
                            portOperationManager.FadeOutCue(fadeOut, cuePlayer);
                        else
                            cuePlayer?.StopPlayback();
                        break;

                    case TriggerActionTypes.Preset:
                        // Presets are stopped by code, so ending a schedule stops that preset even
                        // if it was started another way.
                        fixtureManager.StopPreset(action.PlayCode, hasFadeOut ? fadeOut : null);
                        break;

                    case TriggerActionTypes.Sound:
                        if (runToCompletion)
                            soundPlayer?.StopAtCompletion();
                        else if (hasFadeOut && soundPlayer != null)
                            soundPlayer.FadeOut(fadeOut);
                        else
                            soundPlayer?.StopPlayback();
                        break;

                    case TriggerActionTypes.Timeline:
                        if (runToCompletion)
                            timelinePlayer?.StopAtCompletion();
                        else if (hasFadeOut && timelinePlayer != null)
                            timelinePlayer.FadeOut(fadeOut);
                        else
                            timelinePlayer?.Stop();
                        break;

                    case TriggerActionTypes.AmbientPreset:
                        // Ambient state is always faded out, using DefaultFadeDurationMS when the
                        // action has no fade-out.
                        fixtureManager.ClearAmbientState(hasFadeOut ? fadeOut : Milliseconds.FromMS(DefaultFadeDurationMS), action.PlayCode);
                        break;

                    case TriggerActionTypes.MusicMode:
                        // Music mode is only turned off for an On target, and only when no show
                        // code is given or the code matches the current show. This stops one
                        // schedule ending a show started elsewhere.
                        if (action.TargetState == ToggleTargetState.On)
                        {
                            // The music mode service is optional; when it is not registered,
                            // nothing is turned off.
                            var musicMode = serviceProvider.GetService<IMusicModeManager>();
                            if (musicMode != null && musicMode.IsOn &&
                                (string.IsNullOrWhiteSpace(action.PlayCode) ||
                                 string.Equals(action.PlayCode.Trim(),
                                               musicMode.ShowCode, StringComparison.OrdinalIgnoreCase)))
                                return musicMode.TurnOffAsync();
                        }
                        break;
                }
                // Every other type ends without further work.
                return Task.CompletedTask;
            };
        }
    }
}
