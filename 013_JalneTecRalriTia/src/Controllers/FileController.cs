/*
 * Lists, downloads, uploads and deletes cue files, pairing the storage manager's cue records with
 * their files on disk. A download finds the cue by id first, then by code, and streams the file
 * either as stored or, on request, decompressed. An upload copies each form file to a temp file,
 * creates a Capture cue record with the next cue code, then hands the temp file to the storage
 * manager as that cue's content. Uploaded files are handled one by one, so one failure does not
 * stop the rest but turns the whole response into a 500.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class FileController : ControllerBase
    {
        private readonly ILogger log;
        private readonly IStorageManager storageManager;
        private readonly IConfigManager configManager;

        public FileController(ILogger<FileController> logger, IConfigManager configManager, IStorageManager storageManager)
        {
            this.log = logger;
            this.configManager = configManager;
            this.storageManager = storageManager;
        }

        [HttpGet]
        [AnyAuthenticatedUser]
        public async Task<IList<SearchCueModel>> ListCues(string searchPattern)
        {
            // The search pattern is passed through unchanged, and the storage manager does the
            // matching.
            var ret = (await storageManager.ListCues(true, searchPattern))
                .Select(x => Transform.SearchCueToWeb(x))
                .ToList();
            return ret;
        }

        // Both plain and compressed cues are downloadable; by default the file is served exactly as stored.
        [HttpGet]
        [RequiresPermission(UserPermissions.CreateLocalBackup)]
        public async Task<IActionResult> DownloadCue(int? cueId, string cueCode, bool plain = false)
        {
            // When both are given, cueId wins and cueCode is ignored; when neither is given, the
            // cue stays null.
            Cue cue = null;
            if (cueId.HasValue)
            {
                cue = await storageManager.GetCue(cueId.Value);
            }
            else if (!string.IsNullOrEmpty(cueCode))
            {
                cue = await storageManager.GetCueByCode(cueCode);
            }

            // A missing cue, an unmatched id or code, or no identifier at all ends in an exception
            // rather than a 404 result.
            if (cue == null)
                throw new ArgumentNullException();

            // The path is derived from the cue's id and type, not from its stored name.
            var filePath = storageManager.GetCueFullFileName(cue.CueId, cue.CueType);
            // plain=true asks for the decompressed content even when it is stored compressed, rather than the exact bytes at rest.
            if (plain && Cue.IsCompressedCueFileName(filePath))
            {
                Stream plainStream = CaptureCompression.OpenPlainContentStream(filePath);
                // The download name is built from the plain form of the path, so the name matches
                // the decompressed content being sent.
                return File(plainStream, "application/octet-stream", "CUE_" + Path.GetFileName(Cue.GetPlainCueFileName(filePath)));
            }
            var fs = System.IO.File.OpenRead(filePath);
            // File() takes ownership of the stream and disposes it once the response is written.
            return File(fs, "application/octet-stream", "CUE_" + Path.GetFileName(filePath));
        }

        [HttpPost]
        [RequiresPermission(UserPermissions.EditCue)]
        public async Task<IActionResult> UploadCue()
        {
            var files = Request.Form.Files;
            log.LogInformation("{FileCount} files in upload request", files.Count);
            // This flag records any failure while the loop still goes on to the remaining files.
            bool anyFailed = false;
            foreach (var file in files)
            {
                try
                {
                    // We do a copy of the file so that if it fails part way through, this will not interfere with the
                    // active file.
                    var tempName = Path.GetTempFileName();
                    using (var fs = System.IO.File.Create(tempName))
                    {
                        await file.CopyToAsync(fs);
                        await fs.FlushAsync();
                    }

                    // Create a DB entry for it, and save it to disk

                    var newCue = new Cue
                    {
                        Bytes = 0,
                        Name = file.FileName,
                        Code = await storageManager.GetNextCueCode(),
                        CueType = CueTypes.Capture,
                    };

                    // The record is saved with Bytes 0 before its content, so the content is
                    // stored against a cue that already exists.
                    await storageManager.SaveCue(newCue);
                    await storageManager.SaveCueContent(newCue, tempName, false);

                    // The temp copy is removed once the storage manager has taken the content.
                    System.IO.File.Delete(tempName);

                    log.LogInformation("Saved file {FileName}, {FileBytes} bytes",
                        file.FileName, file.Length);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to save cue {CueFileName} at {Length} bytes",
                        file.FileName, file.Length);
                    // Files saved before or after this one remain saved; only the final status
                    // reflects the failure.
                    anyFailed = true;
                }
            }

            // If any single file failed, the whole response is a 500, even when the other files
            // were stored.
            if (anyFailed)
                return StatusCode(StatusCodes.Status500InternalServerError);

            return Ok();
        }

        [HttpDelete]
        [RequiresPermission(UserPermissions.DeleteCue)]
        public async Task<IActionResult> DeleteCue(int cueId)
        {
            // Deletion is left entirely to the storage manager, and 200 is returned once the call
            // completes without throwing.
            await storageManager.DeleteCue(cueId);
            return Ok();
        }
    }
}
