/*
 * Serves the website's maintenance endpoints: backup and support-package downloads, screenshots,
 * log files, demo content, the system clock, software releases, and the manifest and logo images.
 * Most handlers call ValidateUser and then check again the permission that their attribute names
 * before they do any work. Downloads take one of three routes. The backup is zipped straight into
 * Response.Body, the support package is handed over as a stream that deletes its file on close,
 * and logs are first copied or zipped to a temporary path. Demo import fetches a manifest and then
 * a file from webServiceClient, and imports it through storageManager unless an item with that
 * name already exists. Requests share fixed temporary names such as temp.log, demo-extract and
 * img_cache/favicon.ico.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Humanizer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// Zips the backup set directly into the response as it is read, so the archive is never
        /// built in memory or on disk. The audit entry and the set's Cleanup are deferred until the
        /// response has completed.
        /// </summary>
        [HttpGet("/api/[controller]/backup")]
        [RequiresPermission(UserPermissions.CreateLocalBackup)]
        [UserActivity("Backup File", "Download")]
        public async Task<IActionResult> BackupToFile()
        {
            var user = await ValidateUser();
            // A user without CreateLocalBackup gets UnauthorizedAccessException, on top of the
            // attribute's check.
            if (!user.HasPermission(UserPermissions.CreateLocalBackup))
            {
                throw new UnauthorizedAccessException();
            }

            // Disposing a ZipArchive in Create mode writes the central directory synchronously,
            // and Kestrel rejects synchronous body writes unless this flag is set. The feature can
            // be absent, hence the null check.
            var bodyControl = HttpContext.Features.Get<IHttpBodyControlFeature>();
            if (bodyControl != null)
            {
                bodyControl.AllowSynchronousIO = true;
            }

            // The state is saved first so that the backup set built next includes it.
            await storageManager.SaveSystemState();
            var backupData = await storageManager.CreateBackupStream(BackupDestinationTypes.Device);

            // The empty set is rejected before any header or byte is sent, so the client receives
            // an error instead of an empty zip.
            if (backupData.Files.Count == 0)
            {
                throw new Exception("No files in the backup set, system error");
            }

            // OnCompleted runs after the last byte has been sent. Cleanup therefore cannot pull
            // files away mid-stream, and the audit is recorded only once streaming has finished.
            Response.OnCompleted(async () =>
            {
                backupData.Cleanup();
                await storageManager.AddAudit(AuditTypes.Backup, new Backup { DestinationType = BackupDestinationTypes.Device });
            });

            var fullBackupFilename = backupManager.GetFullBackupFilename();

            // Content type and disposition must be set before the first write to Response.Body,
            // because headers are sent with it.
            Response.ContentType = "application/zip";
            var cd = new ContentDispositionHeaderValue("attachment")
            {
                FileName = fullBackupFilename
            };

            Response.Headers[Microsoft.Net.Http.Headers.HeaderNames.ContentDisposition] = cd.ToString();
            await using var zipStream = Response.Body;
            {
                // leaveOpen keeps Response.Body open while the archive's disposal writes the
                // central directory. The outer await using disposes the body afterwards.
                using (var zipArchive = new System.IO.Compression.ZipArchive(zipStream, System.IO.Compression.ZipArchiveMode.Create, leaveOpen: true))
                {
                    foreach (var file in backupData.Files)
                    {
                        // A file that has disappeared since the set was listed is skipped silently
                        // instead of failing the download.
                        if (System.IO.File.Exists(file.File))
                        {
                            var entryPath = Path.GetFileName(file.File);
                            // With Folder "config" and File ".../cfg.json", the entry becomes
                            // "config/cfg.json", using the platform's separator. With no folder,
                            // the entry is just the file name.
                            if (!string.IsNullOrEmpty(file.Folder))
                            {
                                entryPath = Path.Combine(file.Folder, entryPath);
                            }
                            var entry = zipArchive.CreateEntry(entryPath, System.IO.Compression.CompressionLevel.SmallestSize);
                            await using var entryStream = entry.Open();
                            
                            // FileShare.ReadWrite allows reading files that are still open for
                            // writing elsewhere.
                            await using var fileStream = new FileStream(
                                file.File,
                                FileMode.Open,
                                FileAccess.Read,
                                FileShare.ReadWrite,
                                bufferSize: 81920,
                                useAsync: true);

                            await fileStream.CopyToAsync(entryStream);
                        }
                    }
                }
                // The body has already been written by hand, so no framework result body is
                // produced.
                return new EmptyResult();
            }
        }

        /// <summary>
        /// Returns the support summary as UTF-8 plain text to any signed-in user, without recording
        /// user activity.
        /// </summary>
        [HttpGet("/api/[controller]/support/summary")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public async Task<IActionResult> GetSupportSummary(
            [FromServices] JalneTec.RalriTia.Interfaces.ISupportInfoService supportInfoService)
        {
            await ValidateUser();
            var text = await supportInfoService.GetSummary();
            return Content(text, "text/plain", System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// The service builds the package as a temporary zip. DeleteOnClose removes that file once
        /// the framework disposes the stream after sending it.
        /// </summary>
        [HttpGet("/api/[controller]/support/package")]
        [RequiresPermission(UserPermissions.CreateLocalBackup)]
        [UserActivity("Support Package", "Download")]
        public async Task<IActionResult> DownloadSupportPackage(
            [FromServices] JalneTec.RalriTia.Interfaces.ISupportInfoService supportInfoService)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.CreateLocalBackup))
            {
                throw new UnauthorizedAccessException();
            }

            // Peer configurations go into the package only when the user also holds
            // DownloadLogs. CreateLocalBackup alone does not include them.
            var includePeerConfigs = user.HasPermission(UserPermissions.DownloadLogs);

            var tempZipPath = await supportInfoService.CreateSupportPackage(includePeerConfigs);
            // A null path from the service becomes 404.
            if (tempZipPath is null)
            {
                return NotFound();
            }

            var fileStream = new System.IO.FileStream(
                tempZipPath,
                System.IO.FileMode.Open,
                System.IO.FileAccess.Read,
                System.IO.FileShare.Read,
                bufferSize: 81920,
                System.IO.FileOptions.DeleteOnClose | System.IO.FileOptions.Asynchronous);

            // The time comes from the host config rather than the machine clock. The format
            // produces "-Support-" followed by 8 date digits, a dash and 6 time digits.
            var now = configManager.CurrentHostConfig.CurrentTime;

            // Include machine name in the downloaded filename so the operator can see at a glance
            // which device the package came from.
            var downloadName = $"{configManager.GetProductFileName()}-{JalneTec.RalriTia.Common.ApplicationPaths.MachineName}-Support-{now:yyyyMMdd-HHmmss}.zip";

            return File(fileStream, "application/zip", downloadName);
        }

        /// <summary>
        /// Runs the capture on the shared scheduler and hands the result back through a
        /// TaskCompletionSource. It returns PNG bytes, 503 for an empty capture, or 404 when no
        /// provider is registered.
        /// </summary>
        [HttpGet("/api/[controller]/screenshot")]
        [RequiresPermission(UserPermissions.DownloadLogs)]
        [NoUserActivity]
        public async Task<IActionResult> TakeScreenshot()
        {
            if (screenshotProvider is null)
            {
                return NotFound();
            }

            // A null result means the capture produced nothing. Exceptions travel through the same
            // task.
            var tcs = new TaskCompletionSource<byte[]?>();

#pragma warning disable VSTHRD101 // Avoid unsupported async delegates
            // ScheduleAsync returns only a disposable, so tcs is the sole channel back. Every path
            // inside the delegate sets tcs exactly once, which is what lets the await below
            // finish.
            Scheduler.ScheduleAsync(scheduler, async (sch, cts) =>
            {
                try
                {
                    ioManager.UserActivity();
                    var bytes = await screenshotProvider.TakeScreenshot();

                    // Null and zero-length captures are treated alike.
                    if (bytes is null || bytes.Length == 0)
                    {
                        tcs.SetResult(null);
                        return;
                    }

                    tcs.SetResult(bytes);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            // An exception set inside the delegate is rethrown here.
            var imageBytes = await tcs.Task;

            if (imageBytes is null)
            {
                return StatusCode(503); // Not in state to process the request
            }

            return File(imageBytes, "image/png");
        }

        /// <summary>
        /// Returns today's log from the temp RalriTiaLogs folder. Because a copy is sent, a file
        /// that is still being written can be downloaded.
        /// </summary>
        [HttpGet("/api/[controller]/log/download")]
        [RequiresPermission(UserPermissions.DownloadLogs)]
        public async Task<IActionResult> DownloadLog()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.DownloadLogs))
            {
                throw new UnauthorizedAccessException();
            }

            var files = System.IO.Directory.GetFiles(Path.Combine(Path.GetTempPath(), "RalriTiaLogs"), "RalriTia-*.log");
            foreach (var file in files)
            {
                // Substring(9) skips the 9-character "RalriTia-" prefix. "RalriTia-yyyyMMdd"
                // becomes "yyyyMMdd". Only the file dated today is returned.
                if(DateTime.TryParseExact(Path.GetFileNameWithoutExtension(file).Substring(9), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out var fileDate))
                {
                    // fileDate has no time part, so this compares calendar days against the local
                    // date.
                    if(fileDate == DateTime.Today)
                    {
                        // Use copy so we don't need to worry about locking the file and can download live logs as well
                        var tempPath = Path.Combine(Path.GetTempPath(), "temp.log");
                        // Overwrite is true, so each call replaces the previous temp.log.
                        System.IO.File.Copy(file, tempPath, true);

                        var prodPath = Path.GetFileName(file);
                        // Drops everything up to the first dash, so "RalriTia-yyyyMMdd.log"
                        // becomes "yyyyMMdd.log". The machine name is then put in front of it.
                        var firstDash = prodPath.IndexOf('-');
                        if(firstDash > -1)
                        {
                            prodPath = prodPath.Substring(firstDash + 1);
                        }

                        return PhysicalFile(tempPath, "text/plain", Environment.MachineName + "-" + prodPath);
                    }
                }
            }

            // Reached when no file name parses to today's date.
            return NotFound();
        }

        /// <summary>
        /// Zips the seq log folder into a fixed path and sends it. This exists only on device
        /// deployments.
        /// </summary>
        [HttpGet("/api/[controller]/log/downloadseq")]
        [RequiresPermission(UserPermissions.DownloadLogs)]
        public async Task<IActionResult> DownloadLogSeq()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.DownloadLogs))
            {
                throw new UnauthorizedAccessException();
            }

            // All other deployments throw NotImplementedException.
            if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.Device)
            {
                throw new NotImplementedException("Not used in this platform");
            }

            // Define folder and zip path
            var seqFolder = @"/tmp/RalriTiaTemp/seq/";
            var zipPath = @"/tmp/RalriTiaTemp/seq_logs.zip";

            // Delete existing zip if any
            if (System.IO.File.Exists(zipPath))
            {
                // CreateFromDirectory throws IOException if the destination file exists, so the
                // previous zip is removed first.
                System.IO.File.Delete(zipPath);
            }

            // Create zip from folder
            await System.IO.Compression.ZipFile.CreateFromDirectoryAsync(
                seqFolder,
                zipPath,
                System.IO.Compression.CompressionLevel.Optimal,
                includeBaseDirectory: false);

            // The download name becomes "<machine>-seq_logs.zip".
            return PhysicalFile(zipPath, "application/octet-stream", Environment.MachineName + "-" + Path.GetFileName(zipPath));
        }

        #region -- API --
        /// <summary>
        /// Starts from the bundled list. The second argument passes whether the user holds
        /// ChangeCustomMenu. A bundled type returns only bundled items; any other type, or none,
        /// also appends cloud items.
        /// </summary>
        [HttpGet("/api/[controller]/demodata"), RequiresPermission(UserPermissions.CreateDemoData)]
        public async Task<ListResponse> GetDemoData(string? type = null)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.CreateDemoData))
            {
                throw new UnauthorizedAccessException();
            }

            var listData = ListBundledDemoData(type, user.HasPermission(UserPermissions.ChangeCustomMenu));
            if (IsBundledDemoType(type))
            {
                return new ListResponse(listData, listData.Count);
            }

            ICollection<JalneTec.CloudApi.DemoFileListItem> sharedData;
            try
            {
                sharedData = await webServiceClient.GetDemoFiles(type);
            }
            catch (Exception ex) when (type == null)
            {
                log.LogWarning(ex, "Failed to list the cloud demo files: {Message}", ex.Message);
                sharedData = new List<JalneTec.CloudApi.DemoFileListItem>();
            }

            // Cloud items of a bundled type are dropped so they do not duplicate the bundled
            // entries. Humanizer renders 1536 bytes as "1.5 KB", and Humanize(1) keeps one unit,
            // so 90000 ms becomes "1 minute".
            listData.AddRange(sharedData
                .Where(x => !IsBundledDemoType(x.Type))
                .Select(x => new DemoDataModel
                {
                    Type = x.Type,
                    Name = x.Name,
                    Code = x.Code,
                    Bytes = x.Bytes,
                    BytesText = x.Bytes?.Bytes().Humanize(),
                    DurationMS = x.DurationMS,
                    DurationText = x.DurationMS.HasValue
                        ? TimeSpan.FromMilliseconds(x.DurationMS.Value).Humanize(1)
                        : null
                }));

            return new ListResponse(listData, listData.Count);
        }

        /// <summary>
        /// Handles items in request order, one at a time. An unknown type throws
        /// NotImplementedException partway through, and items already created stay created.
        /// </summary>
        [HttpPost("/api/[controller]/demodata")]
        [RequiresPermission(UserPermissions.CreateDemoData)]
        public async Task<EmptyResponse> CreateDemoData([FromBody] IList<CreateDemoDataModel> request)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.CreateDemoData))
            {
                throw new UnauthorizedAccessException();
            }

            foreach (var item in request)
            {
                switch (item.Type)
                {
                    case "PRESET":
                        await CreateDemoDataPreset(item.Code);
                        break;
                    case "SOUND":
                        await CreateDemoDataSound(item.Code);
                        break;
                    case "CUE":
                        await CreateDemoDataCue(item.Code);
                        break;
                    case "EFFECT":
                        await CreateDemoDataEffect(item.Code);
                        break;
                    case "PALETTE":
                    // Both palette kinds share one importer, which receives the type to tell them
                    // apart.
                    case "PALETTEGROUP":
                        await CreateDemoDataPalette(item.Type, item.Code);
                        break;
                    case "PANEL":
                        // Panel import is the only branch that receives the authenticated user.
                        await ImportDemoPanel(authenticatedUser, item.Code);
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            return new();
        }

        /// <summary>
        /// Returns the new sound's code, or null when a sound with the manifest's exact name
        /// already exists. The name check is ordinal and case-sensitive.
        /// </summary>
        private async Task<string?> CreateDemoDataSound(string code)
        {
            var metadata = await webServiceClient.GetDemoFileManifest("SOUND", code);

            var sounds = await storageManager.ListSounds(false, null);
            if (sounds.Any(x => x.Name == metadata.Name))
            {
                // Skip creating it if the name already exists
                return null;
            }

            using var contentStream = await webServiceClient.GetDemoFile("SOUND", code);
            // GetTempFileName creates an empty file. File.Create then truncates it and receives
            // the download.
            var tempFile = Path.GetTempFileName();

            using (var fileStream = System.IO.File.Create(tempFile))
            {
                await contentStream.CopyToAsync(fileStream);
            }

            var newSound = await storageManager.ImportSound(tempFile, metadata.Name, false);
            return newSound.Code;
        }

        /// <summary>
        /// Downloads the cue as a zip and rejects empty content. It then extracts into a freshly
        /// emptied folder, finds the capture file named after the manifest code, and saves the cue
        /// and its content. It returns the saved code, or null on a duplicate name or missing
        /// content.
        /// </summary>
        private async Task<string?> CreateDemoDataCue(string code)
        {
            var metadata = await webServiceClient.GetDemoFileManifest("CUE", code);
            
            var cues = await storageManager.ListCues(false, null);
            if (cues.Any(x => x.Name == metadata.Name))
            {
                // Skip creating it if the name already exists
                return null;
            }
            
            using var contentStream = await webServiceClient.GetDemoFile("CUE", code);
            var tempFile = Path.GetTempFileName();

            using (var fileStream = System.IO.File.Create(tempFile))
            {
                await contentStream.CopyToAsync(fileStream);
            }
            
            var fileInfo = new FileInfo(tempFile);
            // A zero-length file is not a valid zip, so it is logged and skipped instead of being
            // handed to extraction.
            if (fileInfo.Length == 0)
            {
                log.LogWarning("Demo cue {CueCode} has empty content, skipping", code);
                return null;
            }
            
            var extractFolder = Path.Combine(Path.GetTempPath(), "demo-extract");
            // The folder is wiped and recreated for two reasons. Leftovers from an earlier import
            // cannot then match the capture lookup, and ExtractToDirectoryAsync, which does not
            // overwrite, will not hit existing files.
            if (Directory.Exists(extractFolder))
            {
                Directory.Delete(extractFolder, recursive: true);
            }
            Directory.CreateDirectory(extractFolder);
            
            // Missing Bytes, DurationMS or PeriodMS become 0 through GetValueOrDefault, and null
            // UsedCosmosIds becomes an empty list. Code temporarily holds the manifest code
            // because the capture lookup below builds file names from it.
            var newCue = new Cue
            {
                Name = metadata.Name,
                Description = "Imported demo cue",
                Code = metadata.Code,
                OnlyAdmin = false,
                Bounce = false,
                Bytes = metadata.Bytes.GetValueOrDefault(),
                FileDurationMS = new JalneTec.WelvaLio.Contract.Milliseconds(metadata.DurationMS.GetValueOrDefault()),
                UsedCosmosIds = metadata.UsedCosmosIds?.ToList() ?? [],
                PeriodMS = new JalneTec.WelvaLio.Contract.Milliseconds(metadata.PeriodMS.GetValueOrDefault()),
                ContentHash = metadata.ContentHash,
                CueType = JalneTec.WelvaLio.Contract.CueTypes.Capture
            };

            var captureFile = string.Empty;
            await System.IO.Compression.ZipFile.ExtractToDirectoryAsync(tempFile, extractFolder);
            
            // For code "ABC", the search looks for "ABC.cap" and then "ABC.cap.zst". The
            // uncompressed file wins when both exist.
            foreach (var captureFileName in new[] { newCue.Code + ".cap", newCue.Code + ".cap.zst" })
            {
                var candidate = Path.Combine(extractFolder, captureFileName);
                if (System.IO.File.Exists(candidate))
                {
                    captureFile = candidate;
                    break;
                }
            }
            
            // If no capture file found, fail fast. Otherwise, it causes breakage later in processing
            if (string.IsNullOrEmpty(captureFile))
            {
                return null;
            }
            
            if (!System.IO.File.Exists(captureFile))
            {
                return null;
            }

            // Ensure we have a unique code
            newCue.Code = string.Empty;

            // The cue record is saved before its content. The code returned below is read after
            // both saves.
            await storageManager.SaveCue(newCue);
            await storageManager.SaveCueContent(newCue, captureFile, false, false, false);

            return newCue.Code;
        }

        /// <summary>
        /// Accepts only ISO timestamps marked as UTC and refuses whenever NTP reports enabled.
        /// </summary>
        [HttpPost("/api/[controller]/settings/systemclock"), RequiresPermission(UserPermissions.ChangeSystemSettings)]
        public async Task<EmptyResponse> SetSystemClock([FromBody] SetSystemClockRequest request)
        {
            await ValidateUser();

            var ntpEnabled = await ioManager.GetNtpStatus();
            // Only a true status blocks the change. Any other value lets it proceed.
            if(ntpEnabled == true)
            {
                log.LogWarning("NTP is enabled, cannot set system clock manually");
                throw new InvalidOperationException("NTP is enabled, cannot set system clock manually");
            }

            log.LogInformation("Setting system clock to {DateTime}", request.DateTime);

            // With RoundtripKind, a trailing "Z" yields Kind Utc, an offset such as "+02:00"
            // yields Local, and no suffix yields Unspecified. Only the first passes. A malformed
            // string throws FormatException from Parse.
            var requestDateTime = DateTime.Parse(request.DateTime, null, System.Globalization.DateTimeStyles.RoundtripKind);
            if (requestDateTime.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("Invalid time zone");
            }
            
            ioManager.SetSystemDateTime(requestDateTime);

            return new();
        }

        /// <summary>
        /// Converts the release info using the host's culture, then adds whether upgrades are
        /// supported and the deployment name.
        /// </summary>
        [HttpGet("/api/[controller]/releases"), AnyAuthenticatedUser]
        public async Task<ItemResponse> ListReleases()
        {
            var releaseInfo = await ioManager.GetReleases();
            var culture = configManager.CurrentHostConfig.CultureInfo;

            var web = Transform.ReleaseInfoToWeb(releaseInfo, null, culture);
            web.SupportsUpgrade = ioManager.SupportsUpgrade;
            web.Deployment = PlatformEnvironment.Current.Deployment.ToString();
            return new ItemResponse(web);
        }

        [HttpPost("/api/[controller]/releases/{id}/upgrade"), RequiresPermission(UserPermissions.UpgradeSoftware)]
        public async Task<EmptyResponse> UpgradeRelease([FromRoute] long id)
        {
            // An unsupported platform gets Success false, before the user is validated.
            if (!ioManager.SupportsUpgrade)
            {
                return new() { Success = false, Info = "Upgrade not supported on this platform" };
            }

            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.UpgradeSoftware))
            {
                throw new UnauthorizedAccessException();
            }
            // The id is passed to ioManager unchanged.
            await ioManager.UpgradeToRelease(id);

            return new();
        }

        /// <summary>
        /// Runs the same state save that BackupToFile performs before it builds its set.
        /// </summary>
        [HttpPost("/api/[controller]/systemstate"), RequiresPermission(UserPermissions.DownloadLogs)]
        public async Task<EmptyResponse> SaveSystemState()
        {
            await storageManager.SaveSystemState();

            return new();
        }

        [HttpPut("/api/[controller]/blink"), AnyAuthenticatedUser]
        public EmptyResponse Blink(bool value = true)
        {
            // Defaults to true when the query omits value.
            ioManager.SetBlink(value);

            return new();
        }

        /// <summary>
        /// Anonymous web app manifest. Its icon sources point at the favicon routes that GetLogo
        /// serves.
        /// </summary>
        [HttpGet, Route("/manifest.json"), NoUserActivity, AllowAnonymous]
        public IActionResult GetWebManifest()
        {
            var w = new
            {
                name = configManager.ProductName,
                icons = new[]
                {
                    new { src =  "/favicon-192x192.png", sizes = "192x192", type = "image/png" },
                    new { src =  "/favicon-512x512.png", sizes = "512x512", type = "image/png" }
                },
                theme_color = "#ffffff",
                background_color = "#ffffff",
                display = "standalone"
            };

            return new JsonResult(w)
            {
                ContentType = "application/manifest+json"
            };
        }

        /// <summary>
        /// Resolves a logo image at the requested size and returns it as PNG, or as ICO through a
        /// cached conversion.
        /// </summary>
        [HttpGet]
        [Route("/api/[controller]/logo.{format}")]
        [Route("/favicon-{rw}x{rh}.{format}")]
        [Route("/favicon.{format}")]
        [Route("/apple-touch-icon.{format}")]
        [NoUserActivity]
        [AllowAnonymous]
        public IActionResult GetLogo(
            [FromQuery] int? w,
            [FromQuery] int? h,
            [FromRoute] int? rw,
            [FromRoute] int? rh,
            [FromRoute] string format)
        {
            // Query values take precedence over route values, so "/favicon-192x192.png?w=64" gives
            // w 64 and h 192.
            w ??= rw;
            h ??= rh;

            // Defaults apply only when both sizes are missing. If only one is given, the other
            // stays null and reaches the lookup as 0.
            if(w == null && h == null)
            {
                if (Request.Path.Value!.StartsWith("/apple-touch-icon.", StringComparison.OrdinalIgnoreCase))
                {
                    w = h = 180;
                }
                else if (format == "ico")
                {
                    w = h = 256;
                }
                else
                {
                    w = h = 32;
                }
            }

            string? imageUrl;
            if (configManager.IsWhiteLabelActive)
            {
                // White-label installs try "web-logo" first, then "home-logo" with the default
                // file as fallback.
                imageUrl = IconHelper.GetIconName(log, "web-logo", configManager.CurrentHostConfig.ImageFolder, w ?? 0, h ?? 0, null);
                if (imageUrl == null)
                {
                    imageUrl = IconHelper.GetIconName(log, "home-logo", configManager.CurrentHostConfig.ImageFolder, w ?? 0, h ?? 0, "jalnetec_logo_large.png");
                }
            }
            else
            {
                imageUrl = IconHelper.GetIconName(log, null, configManager.CurrentHostConfig.ImageFolder, w ?? 0, h ?? 0, "jalnetec_logo_large.png");
            }

            if (imageUrl == null)
            {
                return NotFound();
            }

            // A null format counts as PNG. The comparison is case-sensitive, so "PNG" reaches the
            // throw below.
            if (format?.Equals("png") ?? true)
            {
                var x = IconHelper.GetFileStreamFromUri(imageUrl);

                Response.Headers.Append("Content-Disposition", "inline");
                return File(x, "image/png");
            }
            else if (format == "ico")
            {
                var tempFolder = Path.GetTempPath();
                var imgCacheFolder = Path.Combine(tempFolder, "img_cache");
                // There is one cache file regardless of size or logo choice. The first conversion
                // is therefore served for every later .ico request.
                var icoCacheFile = Path.Combine(imgCacheFolder, "favicon.ico");
                if (System.IO.File.Exists(icoCacheFile))
                {
                    return File(System.IO.File.OpenRead(icoCacheFile), "image/x-icon");
                }
                else
                {
                    var imageStream = IconHelper.GetFileStreamFromUri(imageUrl);

                    IconGenerator.ConvertToIco(imageStream, icoCacheFile, null);

                    // If the conversion produced no file, the response is 404.
                    if (System.IO.File.Exists(icoCacheFile))
                    {
                        return File(System.IO.File.OpenRead(icoCacheFile), "image/x-icon");
                    }

                    return NotFound();
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Unsupported file format");
            }
        }

        [AllowAnonymous]
        [HttpGet("/api/[controller]/configissues")]
        public async Task<ListResponse> ListConfigIssues()
        {
            // Issues are recomputed on every call before the list is read, so the response
            // reflects the current configuration.
            await JalneTec.RalriTia.Services.SnapConfigIssueHelper.RefreshAsync(storageManager, configManager, log);

            var issues = configManager.ConfigIssues;
            return new ListResponse(issues.Select(x => Transform.ConfigIssueToWeb(x, null)).ToList(), issues.Count);
        }
        #endregion
    }
}
