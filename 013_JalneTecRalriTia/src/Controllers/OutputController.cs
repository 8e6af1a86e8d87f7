/*
 * Exposes authenticated HTTP actions that read and change live output: whether output is active,
 * stopping everything with optional blackout, the blackout and mute switches, global and per-zone
 * effects, and direct cue playback. Most actions either flip flags on the storage manager's
 * CurrentServerState object or hand stop and effect work to the storage manager. Output status and
 * cue playback go through the port operation manager. Effect names arrive as strings and pass
 * through one shared parser before reaching storage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.WebModel;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using static JalneTec.RalriTia.BusinessObject.EffectGenerator;

namespace JalneTec.RalriTia.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class OutputController : ControllerBase
    {
        private readonly ILogger log;
        private readonly ILoggerFactory loggerFactory;
        private readonly IIoManager ioManager;
        private readonly IConfigManager configManager;
        private readonly PortOperationManager portOperationManager;
        private readonly IStorageManager storageManager;
        private readonly IFixtureManager fixtureManager;

        public OutputController(ILogger<OutputController> logger, ILoggerFactory loggerFactory,
            IIoManager ioManager, IConfigManager configManager, PortOperationManager portOperationManager,
            IStorageManager storageManager, IFixtureManager fixtureManager)
        {
            this.log = logger;
            this.loggerFactory = loggerFactory;
            this.ioManager = ioManager;
            this.configManager = configManager;
            this.portOperationManager = portOperationManager;
            this.storageManager = storageManager;
            this.fixtureManager = fixtureManager;
        }

        [AnyAuthenticatedUser]
        [AllowApiKey]
        [NoUserActivity]
        [HttpGet]
        public OutputStatus Status()
        {
            // Active is true whenever the numeric value of OutputType is non-zero, so any output
            // type other than its zero member counts as running.
            return new OutputStatus { Active = (uint)portOperationManager.OutputType.Value != 0 };
        }

        [RequiresPermission(UserPermissions.StartStopOutput)]
        [AllowApiKey]
        [HttpPut]
        public async Task<IActionResult> Stop(bool blackout)
        {
            // Everything is stopped, and the stop awaited, before blackout is set; with blackout
            // false the existing blackout setting is left as it was.
            await storageManager.StopAll();
            if (blackout)
            {
                storageManager.CurrentServerState.Blackout = true;
            }
            return Ok();
        }

        [RequiresPermission(UserPermissions.StartStopOutput)]
        [AllowApiKey]
        [HttpPut]
        public IActionResult Blackout(bool? on)
        {
            var state = storageManager.CurrentServerState;
            // A missing value toggles: with Blackout currently true and no query value it becomes
            // false, while an explicit true or false is stored as given.
            state.Blackout = on ?? !state.Blackout;
            return Ok();
        }

        [AllowApiKey]
        [RequiresPermission(UserPermissions.StartStopOutput)]
        [HttpPut]
        [UserActivity("Output", "Toggle")]
        public IActionResult Output(bool? on)
        {
            var state = storageManager.CurrentServerState;
            // The stored flag is a mute, so the request is inverted: on=true clears OutputMute,
            // on=false sets it, and no value flips the current mute.
            state.OutputMute = on.HasValue ? !on.Value : !state.OutputMute;
            return Ok();
        }

        [AllowApiKey]
        [AnyAuthenticatedUser]
        [HttpPut]
        [UserActivity("Effect", "Play")]
        public async Task<IActionResult> Effect(string name)
        {
            log.LogInformation("Apply effect {EffectName}", name);

            var effectType = ParseEffectName(name);

            await storageManager.SetGlobalEffect(effectType);
            return Ok();
        }

        [AllowApiKey]
        [AnyAuthenticatedUser]
        [HttpPut]
        [UserActivity("Zone Effect", "Play")]
        public async Task<IActionResult> ZoneEffect(int zoneId, string name)
        {
            log.LogInformation("Apply effect {EffectName} to zone {ZoneId}", name, zoneId);

            var effectType = ParseEffectName(name);

            // An unrecognised name reaches storage as null rather than producing an error
            // response.
            await storageManager.SetZoneEffect(zoneId, effectType);
            return Ok();
        }

        /// <summary>
        /// Parse an effect name to GeneratorType enum (case-insensitive).
        /// Returns null if name is null or not recognized (cancels any effect).
        /// </summary>
        private static GeneratorType? ParseEffectName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            // Enum.TryParse also accepts numeric strings, so a name such as "2" succeeds and
            // yields that number even when no member carries it.
            if (Enum.TryParse<GeneratorType>(name, ignoreCase: true, out var result))
                return result;

            return null;
        }

        [AnyAuthenticatedUser]
        [AllowApiKey]
        [HttpPut]
        public async Task<IActionResult> PlayCue(int cueId)
        {
            var cue = await storageManager.GetCue(cueId);
            var fullFileName = storageManager.GetCueFullFileName(cueId, cue.CueType);
            // The reader is opened only to learn the format name for the reply, and is disposed,
            // when disposable, before playback starts; an unrecognised file throws before anything
            // plays.
            IFileReader audioFileReader = FileFormatProber.ProbeAndOpenFile(fullFileName);
            if (audioFileReader == null)
            {
                throw new ArgumentException("Unknown file format");
            }
            var fileFormatName = audioFileReader.FileFormatName;
            (audioFileReader as IDisposable)?.Dispose();

            // The cue's used ids go in as a set only when it has at least one and neither
            // ChannelStart nor ChannelEnd is set. For example, ids {1, 4} with no channel range
            // give {1, 4}, while the same ids with ChannelStart 10 give null.
            await portOperationManager.PlayCue(fullFileName, cue.PeriodMS, cue.FileDurationMS, 5, cue.CueId, cue.Code, cue.Name,
                cue.CueType, cue.SoundId != null, cue.Dimmer, null, null, false, 0, cue.PlaybackLayer, null, null, null, null, null, cue.Priority,
                cue.UsedCosmosIds?.Count > 0 && cue.ChannelStart == null && cue.ChannelEnd == null ? cue.UsedCosmosIds.ToHashSet() : null,
                false, null);

            return Ok("Playing " + fileFormatName + " file, duration = " + cue.DurationText);
        }
    }
}
