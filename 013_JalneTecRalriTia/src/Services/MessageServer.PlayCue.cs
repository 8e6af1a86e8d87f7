/*
 * Plays, toggles off or resumes a cue on request, and saves settings with a background cloud
 * backup. PlayCue does nothing while output is muted. Otherwise it loads the cue and resolves its
 * host zone. A toggle request on a cue that is already playing fades it out. If the cue is not
 * playing, or reentrant playback is enabled, it starts a new instance, with an optional sound
 * track. If it is paused, it resumes it. The two save methods store their values first, then start
 * the cloud backup without waiting for it.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.Interfaces;
using System;
using System.Linq;

namespace JalneTec.RalriTia.Services
{

    public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
    {
        public async Task<int?> PlayCue(int cueId, int loop, Milliseconds? fadeIn, Milliseconds? fadeOut, int channelOffset, Milliseconds? startPos, bool isToggle, double? faderLevel)
        {
            // When muted, default for int? is null, so callers get the same null as for a cue that
            // did not start.
            if (configManager.CurrentOutputConfig.OutputMute)
            {
                log.LogDebug("Ignoring {What} {Id}: output is off", "cue", cueId);
                return default;
            }

            Cue? cue = await dataManager.GetCue(cueId);
            int? hostZoneId = configManager.CurrentHostConfig.PlaybackZoneId(cue!.ZoneId);

            // The toggle path stops the cue rather than starting another instance, and records a
            // stop audit.
            if (isToggle && portOperationManager.IsCuePlaying(cueId, channelOffset, hostZoneId, cue.PlaybackLayer))
            {
                portOperationManager.FadeOutCue(fadeOut, null);
                await dataManager.AddAudit(AuditTypes.CueStopped);
                return null;
            }
            bool isAlreadyPlaying, isPausedForCue;

            portOperationManager.GetCuePlayData(cueId, channelOffset, hostZoneId, cue.PlaybackLayer, out isAlreadyPlaying, out isPausedForCue);

            // With ReentrantPlayback set, a new instance starts even when the cue is already
            // playing. Without it, control falls through to the resume-or-log branch.
            if (configManager.CurrentHostConfig.ReentrantPlayback || !isAlreadyPlaying)
            {
                string soundFileName = GetCueFullFileName(cue.CueId, cue.CueType);

                /// Load sound track into the playback apparatus
                ISoundPlayer soundPlayer = null;

                // The sound player stays null when audio is unavailable, the cue has no sound, or
                // the sound lookup returns null. The cue still plays, and the cue.SoundId != null
                // flag is passed on regardless.
                if (audioManager.Available && cue.SoundId != null)
                {
                    Sound? loadSound = await dataManager.GetSound((int)cue.SoundId);

                    if (loadSound != null)
                    {
                        string soundTrackFileName = GetSoundFullFileName(loadSound.SoundId, loadSound.FileFormat);

                        AudioRouting routing = AudioRoutingResolver.Resolve(log, loadSound, null, configManager.IsLicensed(LicensedFeature.AudioOutput));

                        // Effective volume is the product of the sound's and the cue's volume: for
                        // example, 0.8 × 0.5 gives 0.4.
                        soundPlayer = audioManager.LoadSound(soundTrackFileName, loadSound.SoundId, loadSound.Code, loadSound.Name, 0,
                            Milliseconds.FromMS(cue.SoundOffsetMS), loadSound.Volume * cue.SoundVolume, 0, cue.SoundLoop,
                            Milliseconds.FromMS(loadSound.InPointMS), Milliseconds.FromMS(loadSound.OutPointMS), restartAtNewInstance: cue.RestartSoundAtLoop, routing: routing);
                    }
                }

                // The used-ids set is passed only when the cue has at least one such id and
                // neither ChannelStart nor ChannelEnd is set; otherwise null is passed.
                ICuePlayer? cuePlayer = await portOperationManager.
                    PlayCue(soundFileName, cue.PeriodMS, cue.FileDurationMS, loop, cue.CueId, cue.Code, cue.Name, cue.CueType,
                        cue.SoundId != null, cue.Dimmer, fadeIn, fadeOut, cue.Bounce, channelOffset, cue.PlaybackLayer, soundPlayer, Milliseconds.FromMS(cue.InPointMS),
                        Milliseconds.FromMS(cue.OutPointMS), startPos, hostZoneId, cue.Priority,
                        cue.UsedCosmosIds?.Count > 0 && cue.ChannelStart == null && cue.ChannelEnd == null ? cue.UsedCosmosIds.ToHashSet() : null,
                        faderLevel: faderLevel);

                // A null player means nothing started, so no audit is written.
                if (cuePlayer == null)
                    return null;

                await dataManager.AddAudit(AuditTypes.CuePlayed, JsonConvert.SerializeObject(new PlayCue { InternalId = cue.CueId, Code = cue.Code, Name = cue.Name }));
                return cuePlayer.SeekId;
            }

            // Reached only when the cue is already playing and reentrant playback is off. Both
            // outcomes return null.
            if (isPausedForCue)
                portOperationManager.Resume(PlayingDataTypes.Cue, cueId);
            else
                log.LogDebug("Already playing cue {CueId}", cueId);

            return null;
        }

        public async Task<IList<SaveData>> SaveCustomMenuSettings(IList<CustomMenuSettingData> values)
        {
            var saveDataList = await dataManager.SaveCustomMenuSettings(values);

            // The backup runs fire-and-forget, so the saved data is returned before the backup
            // finishes.
            _ = Task.Run(BackupSettingsToCloud);
            return saveDataList;
        }

        public async Task<SaveData> SavePluginSetting(string pluginName, string value)
        {
            var sd = await dataManager.SavePluginSetting(pluginName, value);
            _ = Task.Run(BackupSettingsToCloud);
            return sd;
        }
    }
}
