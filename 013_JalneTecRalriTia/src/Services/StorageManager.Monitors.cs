/*
 * Runs test playback of the most recently saved dynamic cue, toggles schedule blocking, and keeps
 * token-keyed browser sessions for one output monitor and one channel tester. It also offers music
 * show CRUD, adds starter effects and shows, reports Music Mode state for trigger feedback, and
 * lists panels. Each session method takes the token returned when the session was activated and
 * acts only if that token still matches the current session, so a newer activation takes control
 * from an older tab. Every music show change goes through OnMusicShowsChanged, which refreshes the
 * cached HasAnyMusicShows flag and signals both the music show and entity catalog subjects. Test
 * playback is begun before the player is started and is ended again if any later step fails.
 */
using JalneTec.WelvaLio;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using TriggerActionBase = JalneTec.RalriTia.BusinessObject.TriggerActionBase;
using TriggerActionTypes = JalneTec.RalriTia.BusinessObject.TriggerActionTypes;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;
using Output = JalneTec.RalriTia.BusinessObject.Output;
using Humanizer;

namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        /// <summary>
        /// Play the most recently saved dynamic scene through the standard cue
        /// player.
        /// </summary>
        private async Task PlayLastSavedDynamicCue(bool restartIfPlaying)
        {
            // This runs before any guard, so it happens even when one of the checks below throws.
            webRecorder?.Touch();

            // The guards run in a fixed order: recorder in EnterReady, then a saved cue id, then
            // output not muted. The first one that fails throws a UserFacingException carrying the
            // message shown to the user.
            if (recordManager.CurrentState.Value != RecordStates.EnterReady)
            {
                throw new UserFacingException("Stop Preview or recording before playing the saved cue.");
            }

            if (lastSavedDynamicCueId is not { } cueId)
            {
                throw new UserFacingException("No saved dynamic cue to play.");
            }

            if (configManager.CurrentOutputConfig.OutputMute)
            {
                throw new UserFacingException("Output is off. Turn output on to play the saved cue.");
            }

            // If test playback is already running and no restart is asked for, the current
            // playback is resumed and the cue is never loaded. With a restart, playback is ended
            // and the method goes on to start it fresh.
            if (recordManager.TestPlaybackActive.Value)
            {
                if (!restartIfPlaying)
                {
                    recordManager.ResumeTestPlayback();

                    return;
                }

                recordManager.EndTestPlayback();
            }

            var cue = await GetCue(cueId);
            // The cue type is only known after loading, so a saved id that now points to a
            // non-Capture cue is rejected here, before test playback begins.
            if (cue.CueType != CueTypes.Capture)
            {
                throw new UserFacingException("Test play is only available for dynamic cues.");
            }

            // This throws before the try block, so a refused BeginTestPlayback never reaches the
            // EndTestPlayback call in the catch.
            if (!recordManager.BeginTestPlayback())
            {
                throw new UserFacingException("The recorder is not ready to play.");
            }

            // Any failure after BeginTestPlayback ends test playback and rethrows, so the recorder
            // is not left in test-playback state. That covers a failed PlayCue, a null player and
            // a failed audit write.
            try
            {
                var filename = GetCueFullFileName(cue.CueId, cue.CueType);
                // The zone goes through the host config's PlaybackZoneId. The set of used Cosmos
                // ids is passed only when the cue lists some and has neither ChannelStart nor
                // ChannelEnd; otherwise null is passed.
                var player = await portOperationManager.PlayCue(
                    filename,
                    cue.PeriodMS,
                    cue.FileDurationMS,
                    1,
                    cue.CueId,
                    cue.Code,
                    cue.Name,
                    cue.CueType,
                    false,
                    cue.Dimmer,
                    null,
                    null,
                    cue.Bounce,
                    0,
                    cue.PlaybackLayer,
                    null,
                    Milliseconds.FromMS(cue.InPointMS),
                    Milliseconds.FromMS(cue.OutPointMS),
                    null,
                    configManager.CurrentHostConfig.PlaybackZoneId(cue.ZoneId),
                    cue.Priority,
                    cue.UsedCosmosIds?.Count > 0 && cue.ChannelStart == null && cue.ChannelEnd == null
                        ? cue.UsedCosmosIds.ToHashSet()
                        : null,
                    true);

                if (player == null)
                {
                    throw new UserFacingException("Unable to play the saved cue.");
                }

                // The player is handed to the record manager before the audit is written. An audit
                // failure therefore still ends test playback through the catch.
                recordManager.WatchTestPlayer(player);

                await AddAudit(
                    AuditTypes.PlayCue,
                    new PlayCue
                    {
                        InternalId = cue.CueId,
                        Code = cue.Code,
                        Name = cue.Name
                    });
            }
            catch
            {
                recordManager.EndTestPlayback();

                throw;
            }
        }

        public string CurrentRecorderToken => webRecorder?.Token;

        /// <summary>
        /// Blocking is held by the schedule manager; this property only reads and writes it.
        /// </summary>
        public bool SchedulerBlocked
        {
            get
            {
                return scheduleManager.Blocked;
            }
            set
            {
                scheduleManager.Blocked = value;

                // Only unblocking queues a schedule check, and it is not awaited. Setting the
                // value to true just blocks and checks nothing.
                if (!value)
                {
                    _ = scheduler.ScheduleAsync((ctrl, ct) => CheckSchedules());
                }
            }
        }

        public int? MonitorUniverseId => webRecorder?.MonitorUniverseId;

        public string RecorderMonitorTitle
        {
            get
            {
                if (webRecorder == null)
                {
                    return "Monitor Universe";
                }

                // A MonitorUniverseId of -1 selects trigger monitoring. For example, an input
                // trigger on universe 3, channel 12 gives "Monitor Trigger <type> Universe Id 3
                // (Channel 12)", and with no trigger the fixed TRIGGER title is shown.
                if (webRecorder.MonitorUniverseId == -1)
                {
                    return webRecorder.InputTrigger == null
                        ? "Monitor Universe Id - TRIGGER"
                        : $"Monitor Trigger {webRecorder.InputTrigger.Type.Humanize()} Universe Id {webRecorder.InputTrigger.UniverseId} (Channel {webRecorder.InputTrigger.Channel})";
                }

                // Any other id is shown as a number, and a null id falls back to the generic
                // title.
                return webRecorder.MonitorUniverseId is { } universeId
                    ? $"Monitor Universe Id {universeId}"
                    : "Monitor Universe";
            }
        }

        /// <summary>
        /// Only one output monitor exists. A new activation replaces the earlier one without
        /// checking it, and the "n" format gives 32 hex digits with no hyphens.
        /// </summary>
        public string ActivateOutputMonitor(string connectionId)
        {
            var token = Guid.NewGuid().ToString("n");

            webOutputMonitor = new()
            {
                Token = token,
                ConnectionId = connectionId
            };

            return token;
        }

        public void ReleaseOutputMonitor(string token)
        {
            // A null token releases the monitor unconditionally, while a token that doesn't match
            // leaves the current monitor in place.
            if (token == null || webOutputMonitor?.Token == token)
            {
                webOutputMonitor = null;
            }
        }

        public void SelectOutputMonitorCosmos(string token, int? cosmosId)
        {
            // Calls with a stale token are ignored. A matching call stores the selection and
            // touches the session.
            if (IsOutputMonitorActive(token))
            {
                webOutputMonitor.SelectedCosmosId = cosmosId;
                webOutputMonitor.Touch();
            }
        }

        public void UpdateOutputMonitorConnectionId(string token, string connectionId)
        {
            // This keeps the session's connection id current, for example after a reconnect, but
            // only for the owning token.
            if (IsOutputMonitorActive(token))
            {
                webOutputMonitor.ConnectionId = connectionId;
                webOutputMonitor.Touch();
            }
        }

        public bool IsOutputMonitorActive(string token) => webOutputMonitor != null && webOutputMonitor.Token == token;

        /// <summary>
        /// All enabled Cosmos slots across configured outputs ordered by Id,
        /// with every output that writes each slot and its universe.
        /// </summary>
        private async Task<(
            List<OutputMonitorCosmosSlot> Slots,
            Dictionary<int, List<OutputMonitorOutputInfo>> OutputsByCosmosId)> BuildCosmosOutputMap()
        {
            // Only enabled outputs with StartCosmosId of at least 1 are mapped, and universe i of
            // an output writes Cosmos StartCosmosId+i. For example, StartCosmosId 5,
            // StartUniverseId 10 and UniverseCount 3 give slots 5, 6 and 7, labelled "5 => 10", "6
            // => 11" and "7 => 12".
            var outputs = await ListOutputs();
            var slotIds = new SortedSet<int>();
            var outputsByCosmosId = new Dictionary<int, List<OutputMonitorOutputInfo>>();

            foreach (var output in outputs.Where(o => o.Enabled && o.StartCosmosId >= 1))
            {
                for (var i = 0; i < output.UniverseCount; i++)
                {
                    var cosmosId = output.StartCosmosId + i;
                    var universeId = output.StartUniverseId + i;

                    // The SortedSet keeps one slot per Cosmos id in ascending order even when
                    // several outputs write it. The dictionary list, by contrast, gets one entry
                    // per output.
                    slotIds.Add(cosmosId);

                    if (!outputsByCosmosId.TryGetValue(cosmosId, out var list))
                    {
                        list = [];
                        outputsByCosmosId[cosmosId] = list;
                    }

                    // The plugin port type is preferred, and the OutputType enum name is used when
                    // it is null.
                    list.Add(new OutputMonitorOutputInfo
                    {
                        Code = output.Code,
                        OutputType = output.PluginPortType ?? output.OutputType.ToString(),
                        SlotToUniverse = $"{cosmosId} => {universeId}"
                    });
                }
            }

            return (slotIds.Select(id => new OutputMonitorCosmosSlot { CosmosId = id }).ToList(), outputsByCosmosId);
        }

        public string? ActivateChannelTester(string connectionId)
        {
            // Each activation gets a new token and replaces any earlier tester session, so only
            // the newest tab owns the tester; the replaced session releases its override.
            var session = new ChannelTesterSession(new ChannelOverrideTarget(portOperationManager), outputManager.GetOutputData,
                Guid.NewGuid().ToString("n"), connectionId);
            Interlocked.Exchange(ref channelTester, session)?.Release();
            log.LogInformation("Channel tester started");

            return session.Token;
        }

        public void ReleaseChannelTester(string token)
        {
            // A null token releases whatever session is current, and a token that doesn't match
            // returns with no effect.
            var session = channelTester;
            if (session == null || (token != null && session.Token != token))
            {
                return;
            }

            // The original instance decides ownership even if it was already replaced.
            if (Interlocked.CompareExchange(ref channelTester, null, session) == session)
            {
                session.Release();
                log.LogInformation("Channel tester stopped");
            }
        }

        /// <summary>
        /// Select the Cosmos for the owning tab's tester session.
        /// </summary>
        public void SelectChannelTesterCosmos(string token, int? cosmosId)
        {
            // Reading the field once means the token check and the call act on the same session,
            // even if another activation swaps the field in between.
            var session = channelTester;
            if (session != null && session.Token == token)
            {
                session.SelectCosmos(cosmosId);
            }
        }

        /// <summary>
        /// Set Cosmos Ids to levels for the owning tab (NULL = released).
        /// False if the token isn't active.
        /// </summary>
        public bool SetChannelTesterLevels(string token, IReadOnlyList<(int channel, byte? level)> levels)
        {
            var session = channelTester;
            // False tells the caller its token no longer owns the tester, and the levels are then
            // not applied.
            if (session == null || session.Token != token)
            {
                return false;
            }

            session.SetLevels(levels);

            return true;
        }

        /// <summary>
        /// Reset the levels to the captured ones.
        /// False if the token isn't active.
        /// </summary>
        public bool ResetChannelTesterLevels(string token)
        {
            // Only the owning session is reset to its captured levels.
            var session = channelTester;
            if (session == null || session.Token != token)
            {
                return false;
            }

            session.ResetToCaptured();

            return true;
        }

        public void UpdateChannelTesterConnectionId(string token, string connectionId)
        {
            // The connection id is updated and the session touched only for the owning token, as
            // with the output monitor.
            var session = channelTester;
            if (session != null && session.Token == token)
            {
                session.ConnectionId = connectionId;
                session.Touch();
            }
        }

        public bool IsChannelTesterActive(string token) => channelTester != null && channelTester.Token == token;

public MusicModeSavedState SavedMusicModeState => savedMusicModeState;

        public IObservable<bool> MusicShowsUpdated => musicShowsUpdatedSubject.AsObservable();

        public Task<IList<MusicShow>> ListMusicShows() => serverOperations.ListMusicShows();

        public Task<MusicShow> GetMusicShow(int musicShowId) => serverOperations.GetMusicShow(musicShowId);

        public Task<MusicShow> GetMusicShowByCode(string code) => serverOperations.GetMusicShowByCode(code);

        public Task<string> GetNextMusicShowCode() => serverOperations.GetNextMusicShowCode();

        /// <summary>
        /// The server-assigned id and code are copied back onto the passed show before change
        /// notification, so the caller's object matches what was saved.
        /// </summary>
        public async Task<SaveData> SaveMusicShow(MusicShow value)
        {
            var result = await serverOperations.SaveMusicShow(value);
            value.MusicShowId = result.Id;
            value.Code = result.Code;
            await OnMusicShowsChanged();

            return result;
        }

        public async Task DeleteMusicShow(int musicShowId)
        {
            // The notification runs only after the server delete completes. If the delete throws,
            // no change is signalled.
            await serverOperations.DeleteMusicShow(musicShowId);
            await OnMusicShowsChanged();
        }

        public async Task<SaveData> CloneMusicShow(int sourceId)
        {
            var result = await serverOperations.CloneMusicShow(sourceId);
            await OnMusicShowsChanged();

            return result;
        }

        /// <summary>
        /// Current blinder/strobe effect state for trigger feedback: the fixture
        /// manager's on the main host, the Music Mode status otherwise.
        /// </summary>
        private bool BlinderActive => configManager.RunsAsSatellite
            ? serviceProvider.GetService<IMusicModeManager>()?.GetStatus().BlinderActive ?? false
            : fixtureManager.IsBlinderActive;

        /// <summary>
        /// This uses the same source choice as BlinderActive. On a satellite with no registered
        /// Music Mode manager it reports false.
        /// </summary>
        private bool StrobeActive => configManager.RunsAsSatellite
            ? serviceProvider.GetService<IMusicModeManager>()?.GetStatus().StrobeActive ?? false
            : fixtureManager.IsStrobeActive;

        /// <summary>Music-mode MIDI feedback state for a MusicMode* action (null otherwise).</summary>
        public bool? GetMusicActionState(TriggerActionBase action)
        {
            // MusicMode is active when Music Mode is on and the action's play code is blank
            // or equals the live show code, ignoring case and surrounding spaces; other action
            // types give null.
            return action.Type switch
            {
                TriggerActionTypes.MusicMode =>
                    serviceProvider.GetService<IMusicModeManager>() is { IsOn: true } musicMode
                        ? string.IsNullOrWhiteSpace(action.PlayCode)
                            || string.Equals(action.PlayCode.Trim(), musicMode.ShowCode, StringComparison.OrdinalIgnoreCase)
                        : false,
                TriggerActionTypes.Blinder => BlinderActive,
                TriggerActionTypes.Strobe => StrobeActive,
                _ => null
            };
        }

        /// <summary>
        /// Defer looks up the Music Mode manager at each subscription, not once. Every status
        /// change is mapped to true, and without a manager the sequence completes at once with no
        /// values.
        /// </summary>
        public IObservable<bool> MusicActionStateChanged => Observable.Defer(() =>
            serviceProvider.GetService<IMusicModeManager>()?.StatusChanged.Select(_ => true)
                ?? Observable.Empty<bool>());

        /// <summary>
        /// Add the starter effects and music shows that don't already exist
        /// (matched by code). Nothing existing is modified.
        /// </summary>
        public async Task<(IList<string> created, IList<string> skipped)> CreateStarterMusicShows()
        {
            // Effects come first and are created only when no effect with the same code exists.
            // Effects that already exist are left out of both lists, so skipped holds show names
            // only.
            var created = new List<string>();
            var skipped = new List<string>();

            foreach (var effect in MusicStarterShows.StarterEffects())
            {
                if (await GetEffectByCode(effect.Code) == null)
                {
                    effect.IsSaved = false;
                    await SaveEffect(effect);
                    created.Add($"effect {effect.Name}");
                }
            }

            var profiles = (await ListFixtureProfiles()).ToDictionary(p => p.FixtureProfileId);
            var fixtures = await ListFixtureInstances();
            // Each zone is paired with the fixture types of its enabled fixtures. A profile's own
            // FixtureType is preferred over the type inferred from its personality, and a fixture
            // whose profile id is unknown adds a null entry. Zones with no enabled fixtures are
            // dropped.
            var zones = (await ListZones()).Select(z => new MusicStarterZone(
                z.Code,
                z.Name,
                [.. fixtures.Where(f => f.Enabled && f.ZoneId == z.ZoneId)
                    .Select(f => profiles.TryGetValue(f.FixtureProfileId, out var profile)
                        ? profile.FixtureType ?? InferFixtureType(profile, f)
                        : null)])).Where(z => z.FixtureTypes.Count > 0).ToList();

            // Palette groups are keyed by trimmed name, ignoring case, and the first group's code
            // wins. For example, "Warm " and "warm" become one key with the code of whichever was
            // listed first.
            var palettesByName = (await ListColorPaletteGroups())
                .GroupBy(g => g.Name.Trim(), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First().Code, StringComparer.OrdinalIgnoreCase);

            foreach (var show in MusicStarterShows.Build(zones, palettesByName))
            {
                if (await GetMusicShowByCode(show.Code) != null)
                {
                    skipped.Add(show.Name);

                    continue;
                }

                show.IsSaved = false;
                // Shows are saved straight through serverOperations rather than SaveMusicShow, so
                // the change notification fires once at the end instead of once per show.
                await serverOperations.SaveMusicShow(show);
                created.Add($"show {show.Name}");
            }

            log.LogInformation(
                "Music Mode starter styles: created {Created}; skipped {Skipped}",
                created.Count > 0 ? string.Join(", ", created) : "nothing",
                skipped.Count > 0 ? string.Join(", ", skipped) : "nothing");

            // This notification fires even when nothing was created.
            await OnMusicShowsChanged();

            return (created, skipped);
        }

        private static FixtureType? InferFixtureType(FixtureProfile profile, FixtureInstance fixture)
        {
            // A personality that isn't found gives null. Otherwise the type is inferred from the
            // ids of the personality's single functions.
            var personality = profile.GetPersonality(fixture.Personality);

            return personality == null
                ? null
                : MusicStarterShows.InferType(personality.GetSingleFunctions().Select(f => f.Id));
        }

        /// <summary>
        /// The live Music Mode show code when Music Mode is on. Null otherwise.
        /// </summary>
        private string MusicModeStatusShowCode()
        {
            var manager = serviceProvider.GetService<IMusicModeManager>();

            // The show code is returned only while Music Mode is on, and null is returned when no
            // manager is registered.
            return manager is { IsOn: true } ? manager.ShowCode : null;
        }

        private async Task OnMusicShowsChanged()
        {
            // The flag is recomputed from the full server list on every change, then both subjects
            // signal so listeners of either can refresh.
            databaseCache.HasAnyMusicShows = (await serverOperations.ListMusicShows()).Count > 0;

            musicShowsUpdatedSubject.OnNext(true);
            entityCatalogUpdatedSubject.OnNext(true);
        }

        public async Task<IList<Panel>> GetPanels()
        {
            // The result list is sized to the payload, and entries that ToPanel turns into null
            // are left out, so the count can be smaller.
            var payload = await serverOperations.ListPanels();
            var results = new List<Panel>(payload.Count);

            foreach (var data in payload)
            {
                var panel = ToPanel(data);
                if (panel is not null)
                {
                    results.Add(panel);
                }
            }

            return results;
        }

        public async Task<Panel> GetPanelByCode(string code)
        {
            var data = await serverOperations.GetPanelByCode(code);

            // A missing panel gives null, and ToPanel can also give null for data it can't
            // convert.
            return data is null ? null : ToPanel(data);
        }
    }
}
