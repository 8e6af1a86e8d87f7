/*
 * Serves three groups of endpoints on the website controller: an effect preview that samples a
 * generator into frame arrays, fader actions on a custom-menu faders page, and file-explorer list,
 * delete, download and import actions. The preview builds a generator from the request and picks a
 * capture length. It then samples the generator through one of several paths and returns the
 * frames with optional colour, beat and per-fixture rows. Every fader endpoint first goes through
 * ResolveFadersPage, and per-fixture actions also go through RequireFixtureStrip before any
 * fixture is touched. The file endpoints repeat their permission check inside the method, map the
 * hyphen-stripped type onto UserFolders (falling back to Unknown), and reduce the filename to its
 * last path segment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Security.Claims;
using System.Threading.Tasks;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Velopack;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        [HttpPost("/api/[controller]/effect/preview-intensity")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public IActionResult PreviewEffectIntensity([FromBody] EffectPreviewRequest model, [FromQuery] double? durationSeconds = null, [FromQuery] int? sampleRate = null)
        {
            // The generator name is parsed case-insensitively. A null body or an unparsable name
            // returns 400 before anything is built.
            if (model == null || !Enum.TryParse<EffectGenerator.GeneratorType>(model.Generator, true, out var genType))
                return BadRequest(new { error = "Unknown generator type" });

            // A missing parameter set becomes an empty dictionary, so the TryGetValue lookups here
            // and in GetPreviewDuration need no null checks.
            var parms = model.Parameters ?? new Dictionary<string, double>();
            var generator = fixtureManager.CreateEffectGenerator(genType, parms, model.Colors, model.PaletteCode);
            // The rate falls back to 40 Hz. Together with duration it fixes the frame count, which
            // sizes every output array.
            var rate = sampleRate ?? 40; // Hz
            // This is 1 for every generator except a chaser stepping on beats, so the bar-based
            // duration rule below only ever changes chaser previews.
            var chaserBars = GetChaserPreviewBars(generator);

            // An explicit durationSeconds always wins. Otherwise the base duration is replaced in
            // turn by the chaser-bars rule and then the audio rule, so for audio-driven generators
            // 20 s is the value that sticks.
            double duration;
            if (durationSeconds.HasValue)
                duration = durationSeconds.Value;
            else
                duration = GetPreviewDuration(genType, parms, rate);
            // Each bar gets 2 s, capped at 8 s. For example, 3 colours stepping on the downbeat
            // give 3 bars and 6 s, and 5 colours on all beats give 5 bars, i.e. 10 s capped to 8.
            if (!durationSeconds.HasValue && chaserBars > 1)
                duration = Math.Min(chaserBars * 2.0, 8.0);

            // Effects that drive off audio analysis get a longer capture.
            if (!durationSeconds.HasValue && generator.WantsAudioAnalysis)
                duration = 20;

            // The cast truncates, so fractional frames are dropped. At 40 Hz, 2.5 s gives exactly
            // 100 frames.
            var frameCount = (int)(duration * rate);

            // Effects that affect more than intensity emit an R,G,B triple per frame instead of
            // a single intensity.
            var producesColor = EffectGenerator.GetAffects(genType) != EffectGenerator.EffectAffects.IntensityOnly;

            // Multi-fixture effects also capture a row of output per fixture.
            var fixtureRowCount = IsMultiFixturePreview(genType) ? 8 : 0;
            // Eight rows are allocated. Each row gets one slot per frame, and every slot starts
            // null.
            var fixtureRows = fixtureRowCount > 0 ? new double[fixtureRowCount][][] : null;

            if (fixtureRows != null)
                for (var i = 0; i < fixtureRowCount; i++)
                    fixtureRows[i] = new double[frameCount][];
            // This stays null except on the audio path. Its nullness alone decides whether
            // beatLevels and musicSections appear in the response.
            double[] chaserBeatEvents = null;

            // Source starts at full intensity. Source and output are shared across all frames and
            // passed by ref, so the sampling helpers can reuse or replace them from frame to
            // frame.
            var source = new BusinessObject.FixtureModifier { Intensity = 1 };
            var output = new BusinessObject.FixtureModifier();

            var colorFrames = producesColor ? new double[frameCount][] : null;

            double[] intensityFrames;

            // Audio analysis is tested first, so an audio-driven Pulse or Chaser takes this path
            // whatever its mode or syncMode.
            if (generator.WantsAudioAnalysis)
            {
                chaserBeatEvents = new double[frameCount];
                intensityFrames = GenerateAudioFrames(generator, colorFrames, frameCount, chaserBeatEvents, fixtureRows, ref source, ref output);
            }
            else if (genType == EffectGenerator.GeneratorType.Pulse)
            {
                // The mode defaults to 1, and the double is truncated by the cast, so 2.7 counts
                // as mode 2.
                var mode = parms.TryGetValue("mode", out var m) ? (int)m : 1;
                if (mode == 2 || mode == 3)
                {
                    // Modes 2 and 3 use the rate-based overload directly and skip the
                    // simulated-tempo warm-up below.
                    intensityFrames = GenerateAudioFrames(generator, rate, colorFrames, frameCount, 3, 1, fixtureRows, ref source, ref output);
                }
                else
                {
                    // No real tempo in a preview, so simulate one from the speed setting and
                    // advance the generator until a few beats have played.
                    var speed = parms.TryGetValue("bpm", out var sp) ? sp : 0.3;
                    // With the default speed of 0.3, beatPeriod is 0.0125. That gives about 76
                    // warm-up advances and a beat period of round(1 / 0.0125) = 80 frames.
                    var beatPeriod = 0.005 + speed * 0.025;
                    var simulatedBeats = (int)(0.95 / beatPeriod);
                    for (var i = 0; i < simulatedBeats; i++)
                        generator.AdvanceToNextFrame();
                    var beatPeriodFrames = (int)Math.Round(1.0 / beatPeriod);
                    intensityFrames = GenerateAudioFrames(generator, beatPeriodFrames, colorFrames, frameCount, fixtureRows, ref source, ref output);
                }
            }
            else if (genType == EffectGenerator.GeneratorType.Chaser
                     && parms.TryGetValue("syncMode", out var syncModeRaw)
                     && (int)syncModeRaw > 0)
            {
                // This branch only runs when syncMode is present and truncates to a value above
                // zero. chaserBars is passed along so the capture covers every colour.
                intensityFrames = GenerateAudioFrames(generator, rate, colorFrames, frameCount, 2, chaserBars, fixtureRows, ref source, ref output);
            }
            else
            {
                // Each generator advance happens before its sample, so frame 0 already reflects
                // one step of the effect.
                intensityFrames = new double[frameCount];
                for (var i = 0; i < frameCount; i++)
                {
                    generator.AdvanceToNextFrame();
                    SampleFrame(generator, intensityFrames, colorFrames, fixtureRows, i, ref source, ref output);
                }
            }

            // colorFrames is null for intensity-only effects and fixtureRows is null for
            // single-fixture effects. Beat levels are rounded to 3 decimals. Music sections skip
            // the scenario's first entry, taking Item1 as the start and Item5 upper-cased, or null
            // when Item5 is null.
            return Ok(new
            {
                sampleRate = rate,
                intensityFrames = intensityFrames,
                colorFrames = producesColor ? colorFrames : null,
                beatLevels = chaserBeatEvents != null
                    ? chaserBeatEvents.Select(a => Math.Round(a, 3)).ToArray()
                    : null,
                musicSections = chaserBeatEvents != null
                    ? EffectPreviewMusicScenario.Sections.Skip(1).Select(s => new
                    {
                        startSeconds = s.Item1,
                        eventKind = s.Item5?.ToString().ToUpperInvariant()
                    })
                    : null,
                fixtureRows = fixtureRows
            });
        }

        // Effects spread across several fixtures, previewed one row per fixture.
        private static bool IsMultiFixturePreview(EffectGenerator.GeneratorType generator) =>
            generator == EffectGenerator.GeneratorType.Chaser
            || generator == EffectGenerator.GeneratorType.Rainbow
            || generator == EffectGenerator.GeneratorType.Sinus
            || generator == EffectGenerator.GeneratorType.Wash;

        // How many bars the selected colours need before a chaser has played everything it has.
        private static int GetChaserPreviewBars(EffectGenerator generator)
        {
            // For StepOnAllBeats the bar count is ColorCount / Gcd(ColorCount, 4). For example, 6
            // colours give 3 bars, 4 give 1 and 8 give 2. With zero colours the result is 0, which
            // the caller treats like 1 because it only acts on values above 1.
            if (generator is BusinessObject.Effects.ChaserEffect c)
                return c.SyncMode switch
                {
                    BusinessObject.Effects.ChaserEffect.ChaserSyncMode.StepOnDownbeat => c.ColorCount,
                    BusinessObject.Effects.ChaserEffect.ChaserSyncMode.StepOnAllBeats => c.ColorCount / Gcd(c.ColorCount, 4),
                    _ => 1
                };
            return 1;
        }

        private static int Gcd(int a, int b)
        {
            // This is Euclid's remainder loop: Gcd(6, 4) steps through (4, 2) and (2, 0) and
            // returns 2. Gcd(a, 0) returns a unchanged.
            while (b != 0) { var t = b; b = a % b; a = t; }
            return a;
        }

        // Preview capture length in seconds, computed from the generator's step rate.
        private static double GetPreviewDuration(EffectGenerator.GeneratorType generator, Dictionary<string, double> parameters, int sampleRate)
        {
            // The speed is taken as an absolute value, defaulting to 0.02 and floored at 0.001. At
            // 40 Hz the default gives 1 / (0.02 × 40) = 1.25 s per cycle, while the floor gives 25
            // s, which the 10 s caps below cut down.
            var speed = parameters.TryGetValue("patternSpeed", out var ps) ? Math.Abs(ps) : 0.02;
            if (speed < 0.001) speed = 0.001;
            // Seconds per cycle = 1 / (speed * sample rate)
            var cycleTicks = 1.0 / (speed * sampleRate);

            switch (generator)
            {
                case EffectGenerator.GeneratorType.Spectrum:
                    // Spectrum captures 4 s in mode 2 and 2 s in any other mode, ignoring pattern
                    // speed.
                    return parameters.TryGetValue("mode", out var m) && (int)m == 2 ? 4 : 2;

                case EffectGenerator.GeneratorType.Breathing:
                case EffectGenerator.GeneratorType.OnsetFlash:
                case EffectGenerator.GeneratorType.Pulse:
                case EffectGenerator.GeneratorType.Twinkle:
                case EffectGenerator.GeneratorType.Strobe:
                case EffectGenerator.GeneratorType.SoundReactive:
                    return 4;

                case EffectGenerator.GeneratorType.Chaser:
                    // A synced chaser starts at 4 s, but the caller replaces this with 2 s per bar
                    // whenever the chaser needs more than one bar.
                    if (parameters.TryGetValue("syncMode", out var sm) && (int)sm > 0)
                        return 4;
                    return Math.Min(cycleTicks, 10);

                case EffectGenerator.GeneratorType.RampUpDown:
                    return Math.Min(cycleTicks, 10);

                case EffectGenerator.GeneratorType.Wash:
                    // With the defaults, 30 + 2 + 4 = 36 s. The clamp keeps the result between 10
                    // and 40, so a 50 s hold still previews 40 s.
                    var hold = parameters.TryGetValue("holdTime", out var h) ? h : 30;
                    var trans = parameters.TryGetValue("transition", out var t) ? t : 2;
                    return Math.Clamp(hold + trans + 4, 10, 40);

                default:
                    // Other generators capture two cycles, capped at 10 s. The default speed at 40
                    // Hz gives 2.5 s.
                    return Math.Min(cycleTicks * 2, 10);
            }
        }

        /// <summary>
        /// Returns null instead of throwing, both for a null or empty name and for a name that
        /// matches no generator type case-insensitively.
        /// </summary>
        private static EffectGenerator.GeneratorType? ParseEffectName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (Enum.TryParse<EffectGenerator.GeneratorType>(name, true, out var t)) return t;
            return null;
        }

        // Drives one strip's modifier. The strip is resolved from the published page first, so
        // a fader never touches a fixture the page does not show.
        [AllowAnonymous]
        [HttpPost("/api/[controller]/custommenu/faders/modifier")]
		[NoUserActivity]
		public async Task<ItemResponse> SetCustomMenuFaderModifier([FromBody] CustomMenuFaderModifierRequest request)
		{
            // Only the resolved strips are used here. Both checks throw before the modifier is
            // applied, so a missing page or a foreign fixture changes nothing.
            var (_, resolution) = await ResolveFadersPage(request);
            RequireFixtureStrip(resolution, request.FixtureInstanceId);

            return new ItemResponse(await fixtureControlWebService.ApplyFixtureModifierAsync(new FixtureControlRequest
            {
                FixtureInstanceId = request.FixtureInstanceId,
                Modifiers = request.Modifiers
            }));
        }

		/// <summary>
		/// The page is resolved the same way as for the modifier endpoint. Only then is it decided
		/// whether one fixture or every fixture strip on the page is released.
		/// </summary>
		[AllowAnonymous]
		[HttpPost("/api/[controller]/custommenu/faders/release")]
        [UserActivity("Custom Menu", "Release Faders Page")]
        public async Task<EmptyResponse> ReleaseCustomMenuFaders([FromBody] CustomMenuFaderReleaseRequest request)
		{
			var (_, resolution) = await ResolveFadersPage(request);

			// Releasing a whole page only frees the fixtures its own strips own
			IEnumerable<int> fixtureIds;
			// With an id given, that fixture must belong to a fixture strip on the page. Without
			// one, every fixture strip's id is released, and Distinct stops a fixture shared by
			// several strips from being released twice.
			if (request.FixtureInstanceId is int single)
			{
				RequireFixtureStrip(resolution, single);
				fixtureIds = new[] { single };
			}
			else
				fixtureIds = resolution.Strips
					.Where(x => x.Kind == FaderStripKinds.Fixture && x.FixtureInstanceId.HasValue)
					.Select(x => x.FixtureInstanceId!.Value)
					.Distinct();

			// A page whose strips hold no fixtures releases nothing and still returns an empty
			// response.
			foreach (var fixtureId in fixtureIds)
				fixtureManager.ReleaseFixtureControl(fixtureId);

            return new EmptyResponse();
        }

        // Looks the page up and resolves its strips, so the fader endpoints all act on the
        // published page and nothing else
        private async Task<(CustomMenuItem Page, FaderPageResolution Resolution)> ResolveFadersPage(CustomMenuFadersRequest request)
        {
            // The user is validated and authorized for the menu before the page is looked up. A
            // missing item or one of another type becomes KeyNotFoundException.
            var user = await ValidateUser(true);
            await AuthorizeCustomMenuInteraction(user, request.MenuId);

            var page = await ResolveMenuItem(request.MenuId, request.ItemPath);
            if (page == null || page.Type != CustomMenuItemTypes.FadersPage)
                throw new KeyNotFoundException("Faders page not found");

            // Strips are resolved fresh on every request from current fixtures, control values,
            // zones and playback targets. Each fixture is projected to id, code, name, enabled
            // flag, dimmability and colour capability.
            var resolution = FaderPageResolver.Resolve(
                page,
                fixtureManager.GetAllFixtureControlDataWithInstances().Select(x => new FaderPageFixture(
                    x.Instance.FixtureInstanceId,
                    x.Instance.Code,
                    x.Instance.Name,
                    x.Instance.Enabled,
                    x.Data.Personality.CanBeDimmed,
                    x.Data.Personality.HasColor)),
                await storageManager.ListControlValues(),
                await storageManager.ListZones(),
                await playbackFaderController.GetTargetsAsync());

            // Items that produced no strip are only logged at debug level. They do not fail the
            // request.
            foreach (var (index, reason) in resolution.Skipped)
                log.LogDebug("Faders page {Name}: item {Index} has no strip: {Reason}", page.Name, index, reason);

            return (page, resolution);
        }

        // Throws unless the page resolved to a strip that owns the fixture
        private static void RequireFixtureStrip(FaderPageResolution resolution, int fixtureInstanceId)
        {
            // A strip must be of fixture kind and carry this id. A strip of another kind with a
            // matching id does not count.
            if (!resolution.Strips.Any(x => x.Kind == FaderStripKinds.Fixture
                                            && x.FixtureInstanceId == fixtureInstanceId))
                throw new UnauthorizedAccessException();
        }
        
#region file handling
		[HttpGet("/api/[controller]/files/list")]
        [RequiresPermission(UserPermissions.FileExplorer)]
        public async Task<ListResponse> ListFiles(string type, string subFolder, string? deviceSerial = null)
        {
            var user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.FileExplorer))
                throw new UnauthorizedAccessException();

            // Hyphens are removed before the case-insensitive parse, so "cloud-backup" would match
            // CloudBackup. An unrecognised type falls back to Unknown rather than failing.
            if (!Enum.TryParse<UserFolders>(type.Replace("-", ""), true, out var folderType))
                folderType = UserFolders.Unknown;

            IList<UserFile> lst;
            // Both cloud backup kinds are listed through the backup manager by device serial and
            // ignore subFolder. Other kinds read storage, with a null subFolder treated as empty.
            if (folderType == UserFolders.CloudBackup || folderType == UserFolders.CustomCloudBackup)
                lst = await backupManager.ListCloudBackups(deviceSerial);
            else
                lst = await storageManager.ListUserFiles(folderType, subFolder ?? string.Empty);

            // Folders are dropped and names are sorted descending. The count sent back is taken
            // after this filtering.
            lst = lst.Where(x => x.IsFolder == false).OrderByDescending(x => x.Filename).ToList();

            return new ListResponse(lst.Select(x => Transform.UserFileToWeb(x, null)).ToList(), lst.Count);
        }

        [HttpDelete("/api/[controller]/files/file")]
        [RequiresPermission(UserPermissions.FileExplorerDelete)]
        public async Task<EmptyResponse> DeleteFile(string type, string subFolder, string filename)
        {
            var user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.FileExplorerDelete))
                throw new UnauthorizedAccessException();

            if (!Enum.TryParse<UserFolders>(type.Replace("-", ""), true, out var folderType))
                folderType = UserFolders.Unknown;

            // Only the last path segment of filename survives. subFolder is passed on as given to
            // CheckAllowed and to the storage call.
            filename = Path.GetFileName(filename);
            // CheckAllowed runs before the delete, so the delete is never reached if it throws.
            CheckAllowed(folderType, subFolder, filename);
            await storageManager.DeleteUserFile(folderType, subFolder, filename);

            return new EmptyResponse();
        }

        [HttpGet("/api/[controller]/files/file")]
        [RequiresPermission(UserPermissions.FileExplorerDownload)]
        public async Task<IActionResult> DownloadFile(string type, string subFolder, string filename)
        {
            var user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.FileExplorerDownload))
                throw new UnauthorizedAccessException();

            if (!Enum.TryParse<UserFolders>(type.Replace("-", ""), true, out var folderType))
                folderType = UserFolders.Unknown;
            filename = Path.GetFileName(filename);

            var fileName = await storageManager.GetUserFilePath(folderType, subFolder, filename);
            // The download name is the last segment of the resolved path and is served as a
            // generic binary stream.
            return PhysicalFile(fileName, "application/octet-stream", Path.GetFileName(fileName));
        }

        [HttpPost("/api/[controller]/files/file")]
        [RequiresPermission(UserPermissions.FileExplorerAction)]
        public async Task<EmptyResponse> ExecuteFileAction(string type, string subFolder, string filename, [FromQuery(Name = "action")] string actionName)
        {
            var user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.FileExplorerAction))
                throw new UnauthorizedAccessException();

            if (!Enum.TryParse<UserFolders>(type.Replace("-", ""), true, out var folderType))
                folderType = UserFolders.Unknown;
            filename = Path.GetFileName(filename);

            var fileName = await storageManager.GetUserFilePath(folderType, subFolder, filename);

            // Enum.Parse throws on an unknown action name. A parsed action that no case handles
            // ends in NotSupportedException.
            var action = Enum.Parse<FileActions>(actionName, true);
            string? info = null;
            switch (action)
            {
                case FileActions.ImportSound:
                    var sd = await storageManager.ImportSound(fileName);
                    info = $"Sound imported - {sd.Code}";
                    break;
                case FileActions.ImportMagusCue:
                    var cue = await storageManager.ImportCue(fileName);
                    info = $"Cue imported - {cue.Code}";
                    break;
                case FileActions.ImportPluginCue:
                    var pluginImported = await HttpContext.RequestServices.GetRequiredService<PluginCueImportService>()
                        .ImportAsync(fileName, filename);
                    info = $"Cue imported - {pluginImported.Code}";
                    break;
                case FileActions.ImportFseqCue:
                    var fseqImporter = HttpContext.RequestServices.GetRequiredService<FseqCueImportService>();
                    // The file's own directory is searched for a networks file using the suggested
                    // options. The source file is deleted after import, and an aborted request
                    // cancels the import.
                    var fseqDir = Path.GetDirectoryName(fileName)!;
                    var fseqOptions = fseqImporter.SuggestOptions(fileName);
                    var fseqCue = await fseqImporter.ImportAsync(
                        fileName,
                        ResolveNetworksFile(fseqDir, fseqOptions),
                        fseqOptions,
                        filename,
                        deleteSourceFile: true,
                        cancellationToken: HttpContext.RequestAborted);
                    info = $"Cue imported - {fseqCue.Code}";
                    break;
                case FileActions.ImportFixtureProfile:
                    var importResult = await storageManager.ImportFixtureProfileFromFile(fileName);
                    var verb = importResult.Updated ? "Updated" : "Imported";
                    info = $"{verb} {importResult.Profile.Manufacturer} - {importResult.Profile.Name}";
                    log.LogInformation("Saved fixture profile id {FixtureProfileId}, {Verb} {Manufacturer} - {Name}",
                        importResult.Profile.FixtureProfileId, verb.ToLowerInvariant(), importResult.Profile.Manufacturer, importResult.Profile.Name);
                    break;
                case FileActions.ImportBundle:
                    // A bundle is a panel as the panel export packs it; the panel import's licence and permission apply.
                    if (!configManager.IsLicensed(LicensedFeature.Panels)) throw new LicenseNotIncludedException();
                    if (!user.HasPermission(UserPermissions.ChangeCustomMenu)) throw new UnauthorizedAccessException();
                    await using (var bundle = System.IO.File.OpenRead(fileName))
                        info = $"Panel imported - {(await ImportPanelStream(bundle, user.UserId)).Code}";
                    break;

                default:
                    throw new NotSupportedException(); 
            }
            
            // If no case set info, the reply carries "Done".
            return new EmptyResponse { Info = info ?? "Done" };
        }

        // Reports what an FSEQ import would produce; the POST variant takes the import options from the body
        [HttpGet("/api/[controller]/files/file/fseqinfo")]
        [RequiresPermission(UserPermissions.FileExplorerAction)]
        [UserActivity("FSEQ Sequence Info")]
        public async Task<ItemResponse> GetFseqInfo(string type, string subFolder, string filename)
        {
            // The GET uses default options for the file's directory, while the POST takes them
            // from the body. Both share ResolveFseqFile, networks-file lookup and the licence
            // warning.
            var (path, fileDir) = await ResolveFseqFile(type, subFolder, filename);

            var options = DefaultFseqOptions(fileDir);
            var importer = HttpContext.RequestServices.GetRequiredService<FseqCueImportService>();

            return new ItemResponse(AddLicenseWarning(importer.GetInfo(path, ResolveNetworksFile(fileDir, options), options)));
        }

        [HttpPost("/api/[controller]/files/file/fseqinfo")]
        [RequiresPermission(UserPermissions.FileExplorerAction)]
        [NoUserActivity]
        public async Task<ItemResponse> PreviewFseqImport(string type, string subFolder, string filename, [FromBody] FseqImportOptions options)
        {
            var (path, fileDir) = await ResolveFseqFile(type, subFolder, filename);

            var importer = HttpContext.RequestServices.GetRequiredService<FseqCueImportService>();

            return new ItemResponse(AddLicenseWarning(importer.GetInfo(path, ResolveNetworksFile(fileDir, options), options)));
        }
#endregion       
    }
}
