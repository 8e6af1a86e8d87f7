/*
 * Serves the file-explorer, backup-restore, FSEQ-import, cue-fade-mask and channel-rule endpoints
 * of one partial web API controller. Most file endpoints turn the hyphenated folder type into a
 * UserFolders value, falling back to Transfer, and strip directories from file names before
 * calling storageManager. Rename, move and upload pass each name through CheckAllowed, which
 * blocks the logo files while the white label is locked. Full restores end in
 * TriggerRestoreReload, which either restarts the service or shuts the app down after a delay, so
 * preparation must finish first. Channel rules use id 0 to mean a new rule.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Controllers;

public partial class WebsiteController : ControllerBase
{
    [HttpPost("/api/[controller]/files/file/fseqimport")]
    [RequiresPermission(UserPermissions.FileExplorerAction)]
    [UserActivity("FSEQ Sequence", "Import as cue")]
    public async Task<EmptyResponse> ImportFseq(string type, string subFolder, string filename,
        [FromBody] JalneTec.RalriTia.Models.FseqImportOptions options)
    {
        // The returned folder is reused below to look for a networks file beside the sequence.
        var (fseqPath, folder) = await ResolveFseqFile(type, subFolder, filename);
        var networks = ResolveNetworksFile(folder, options);

        // The import service is resolved from the request's service provider rather than held in a
        // field.
        var importer = HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Services.FseqCueImportService>();
        // RequestAborted is passed on, so a client that disconnects cancels the import; the file
        // name without its folder is also handed to the importer.
        var cue = await importer.ImportAsync(fseqPath, networks, options, Path.GetFileName(fseqPath), true, HttpContext.RequestAborted);

        // The response reports the code of the newly created cue.
        return new EmptyResponse { Info = "Cue imported - " + cue.Code };
    }

    /// <summary>
    /// Builds fresh import options and sets NetworksFile only when "xlights_networks.xml" exists
    /// directly in the given folder; otherwise the options keep their own default.
    /// </summary>
    static JalneTec.RalriTia.Models.FseqImportOptions DefaultFseqOptions(string folder)
    {
        var options = new JalneTec.RalriTia.Models.FseqImportOptions();
        if (System.IO.File.Exists(System.IO.Path.Combine(folder, "xlights_networks.xml")))
            options.NetworksFile = "xlights_networks.xml";
        return options;
    }

    /// <summary>
    /// Adds a warning to the import info when the sequence needs more universes than the license
    /// allows, and returns the same object. For example, 12 universes against a limit of 8 adds
    /// "This sequence uses 12 universes. The license on this unit sends 8."; a null limit adds
    /// nothing.
    /// </summary>
    JalneTec.RalriTia.Models.FseqImportInfo AddLicenseWarning(JalneTec.RalriTia.Models.FseqImportInfo info)
    {
        var max = BusinessObject.LicenseTiers.MaxOutputUniverses(configManager);
        if (max != null && info.UniverseCount > max)
            info.Warnings.Add($"This sequence uses {info.UniverseCount:N0} universes. The license on this unit sends {max:N0}.");
        return info;
    }

    /// <summary>
    /// Maps the folder type to a UserFolders value, e.g. "cloud-backup" becomes "cloudbackup" and
    /// matches case-insensitively, with unknown types becoming Transfer. It then builds a full path
    /// to the file. Path.GetFileName drops any directory part, so "../x.fseq" becomes "x.fseq". If
    /// the combined full path does not begin with the folder's full path,
    /// UnauthorizedAccessException is thrown.
    /// </summary>
    async Task<(string FilePath, string Folder)> ResolveFseqFile(string type, string subFolder, string filename)
    {
        var returnFolder = Enum.TryParse(type.Replace("-", ""), true, out UserFolders userFolder) ? userFolder : UserFolders.Transfer;
        var name = Path.GetFileName(filename);
        var folder = Path.GetFullPath(await storageManager.GetUserFolder(returnFolder, subFolder));
        var filePath = Path.GetFullPath(Path.Combine(folder, name));
        if (!filePath.StartsWith(folder, StringComparison.Ordinal))
            throw new UnauthorizedAccessException();
        return (filePath, folder);
    }

    /// <summary>
    /// Delegates to the import service's static resolver so that controller and service pick the
    /// networks file the same way.
    /// </summary>
    static string? ResolveNetworksFile(string folder, JalneTec.RalriTia.Models.FseqImportOptions options)
        => JalneTec.RalriTia.Services.FseqCueImportService.ResolveNetworksPath(folder, options);

    [HttpGet("/api/[controller]/files/file/backupinfo")]
    [RequiresPermission(UserPermissions.RestoreLocalBackup)]
    public async Task<ItemResponse> GetBackupInfo(string type, string subFolder, string filename)
    {
        // The permission named in the attribute is checked a second time here against the user
        // that ValidateUser returns.
        var user = await ValidateUser(false);
        if (!user.HasPermission(UserPermissions.RestoreLocalBackup))
            throw new UnauthorizedAccessException();

        var returnFolder = Enum.TryParse(type.Replace("-", ""), true, out UserFolders userFolder) ? userFolder : UserFolders.Transfer;
        // Only the last path segment of the requested name is kept before the storage manager
        // builds the path.
        filename = Path.GetFileName(filename);

        var fullUserFilePath = await storageManager.GetUserFilePath(returnFolder, subFolder, filename);
        // The storage layer's restore info is converted to the web model before it is returned.
        var info = Transform.RestoreInfoToWeb(await storageManager.GetBackupRestoreInfo(fullUserFilePath));

        return new ItemResponse(info);
    }

    [HttpPost("/api/[controller]/restorefullbackup")]
    [RequiresPermission(UserPermissions.RestoreLocalBackup, UserPermissions.RestoreCloudBackup)]
    public async Task<EmptyResponse> RestoreFullBackup(string type, string subFolder, string filename, string? deviceSerial = null)
    {
        var user = await ValidateUser(false);

        var returnFolder = Enum.TryParse(type.Replace("-", ""), true, out UserFolders userFolder) ? userFolder : UserFolders.Transfer;

        // Cloud restores need only RestoreCloudBackup and return before the RestoreLocalBackup check below. Local restores need
        // RestoreLocalBackup.
        if (returnFolder == UserFolders.CloudBackup || returnFolder == UserFolders.CustomCloudBackup)
        {
            if (!user.HasPermission(UserPermissions.RestoreCloudBackup))
                throw new UnauthorizedAccessException();

            // The message is chosen now but returned by the background job only when it finishes.
            var cloudCompletedResult = PlatformEnvironment.Current.IsBalena
                ? "Cloud backup downloaded, device will restart to restore the data"
                : "Cloud backup downloaded. The app will now close. Please start it again to complete the restore.";

            // The download and restore run as a background job, so this request returns at once.
            storageManager.ExecuteBackgroundJob(JalneTec.RalriTia.Models.JobTypes.CloudRestore, null, async ct =>
            {
                // The download must complete before the reload is triggered; otherwise the app
                // would restart with nothing to restore.
                await backupManager.DownloadCloudBackup(filename, deviceSerial);
                TriggerRestoreReload("cloud backup restore requested via web API");
                return cloudCompletedResult;
            });
            return new EmptyResponse { Info = "Background download job started" };
        }

        if (!user.HasPermission(UserPermissions.RestoreLocalBackup))
            throw new UnauthorizedAccessException();

        // For local restores the name is cut to its last segment, so the file is looked up inside
        // the chosen user folder.
        filename = Path.GetFileName(filename);
        var fullUserFilePath = await storageManager.GetUserFilePath(returnFolder, subFolder, filename);

        // A null result means the file could not be read as a backup.
        var backupData = backupManager.GetBackupData(fullUserFilePath);
        if (backupData == null)
            throw new InvalidOperationException("Failed to get backup data");

        // Only full backups can go through this route; single cues and sounds are handled by
        // RestoreFileBackup.
        if (backupData.BackupType != BackupTypes.Full)
            throw new InvalidOperationException("Not a full backup");

        // The restore is staged here and completed on the next start, which TriggerRestoreReload
        // brings about.
        backupManager.PrepareRestoreFullBackup(backupData, fullUserFilePath);

        TriggerRestoreReload("backup restore requested via web API");

        var info = PlatformEnvironment.Current.IsBalena
            ? "Backup prepared, restarting"
            : "Backup prepared. The app will now close. Please start it again to complete the restore.";

        return new EmptyResponse { Info = info };
    }

    /// <summary>
    /// On Balena the service is restarted at once. Elsewhere a fire-and-forget task waits 5000 ms
    /// and then shuts the app down, which leaves time for the current response to be sent. The
    /// caller does not wait for the shutdown.
    /// </summary>
    void TriggerRestoreReload(string reason)
    {
        if (PlatformEnvironment.Current.IsBalena)
        {
            ioManager.RestartService(true);
            return;
        }

        Task.Run(async () =>
        {
            await Task.Delay(5000);
            // The reason is logged so the shutdown can be traced to the restore that caused it.
            log.LogWarning("Closing the app to complete {Reason} on next startup", reason);
            lifetimeControl.Shutdown(reason);
        });
    }

    [HttpPost("/api/[controller]/files/restorebackup")]
    [RequiresPermission(UserPermissions.RestoreLocalBackup)]
    public async Task<EmptyResponse> RestoreFileBackup(string type, string subFolder, string filename,
        string? backupType, string? zipFolder, string? name)
    {
        if (!(await ValidateUser(false)).HasPermission(UserPermissions.RestoreLocalBackup))
            throw new UnauthorizedAccessException();

        var returnFolder = Enum.TryParse(type.Replace("-", ""), true, out UserFolders userFolder) ? userFolder : UserFolders.Transfer;
        filename = Path.GetFileName(filename);
        var fullUserFilePath = await storageManager.GetUserFilePath(returnFolder, subFolder, filename);
        // The restore info lists each item in the backup as a (type, entry) pair, and the
        // selection below matches against that list.
        var info = await storageManager.GetBackupRestoreInfo(fullUserFilePath);

        // A missing or unknown backupType is rejected before any lookup.
        if (!Enum.TryParse(backupType, true, out BackupTypes fileBackupType))
            throw new ArgumentException("Unknown backup type");

        // An item matches only when its type, zip folder and name all agree, with a null zipFolder
        // treated as the root "" of the archive. If nothing matches, FirstOrDefault returns the
        // default tuple, and its Item1 selects a branch of the switch below.
        var item = info.Items.FirstOrDefault(x => x.Item1 == fileBackupType
                                                  && x.Item2.Folder == (zipFolder ?? String.Empty)
                                                  && x.Item2.Name == name);
        string calledFunction;
        // Each branch imports one item from the archive into live storage and reports its new
        // code.
        switch (item.Item1)
        {
            case BackupTypes.Cue:
                var cue = await storageManager.ImportBackupCue(fullUserFilePath, name, zipFolder ?? String.Empty);
                calledFunction = "Imported cue " + cue.Code;
                break;
            case BackupTypes.Sound:
                var sound = await storageManager.ImportBackupSound(fullUserFilePath, name, zipFolder ?? String.Empty);
                calledFunction = "Imported sound " + sound.Code;
                break;
            case BackupTypes.None:
                throw new ArgumentException("Unable to find the selected item in the backup file");
            default:
                throw new NotImplementedException($"Backup type {item.Item1} is not implemented");
        }

        return new EmptyResponse { Info = calledFunction };
    }

    [HttpPatch("/api/[controller]/files/file")]
    [RequiresPermission(UserPermissions.FileExplorerRename)]
    public async Task<EmptyResponse> RenameFile(string type, string subFolder, string filename, string newFilename)
    {
        if (!(await ValidateUser(false)).HasPermission(UserPermissions.FileExplorerRename))
            throw new UnauthorizedAccessException();

        var returnFolder = Enum.TryParse(type.Replace("-", ""), true, out UserFolders userFolder) ? userFolder : UserFolders.Transfer;
        filename = Path.GetFileName(filename);
        newFilename = Path.GetFileName(newFilename);
        // Both names are checked, so a file can neither be renamed into nor out of a protected
        // logo name while the white label is locked.
        CheckAllowed(returnFolder, subFolder, filename);
        CheckAllowed(returnFolder, subFolder, newFilename);

        await storageManager.RenameUserFile(returnFolder, subFolder, filename, newFilename);

        return new EmptyResponse();
    }

    [HttpPatch("/api/[controller]/files/file/move")]
    [RequiresPermission(UserPermissions.FileExplorerMove)]
    public async Task<EmptyResponse> MoveFile(string type, string subFolder, string filename, string newType)
    {
        if (!(await ValidateUser(false)).HasPermission(UserPermissions.FileExplorerMove))
            throw new UnauthorizedAccessException();

        var returnFolder = Enum.TryParse(type.Replace("-", ""), true, out UserFolders userFolder) ? userFolder : UserFolders.Transfer;
        // The destination type is parsed the same way, so an unknown destination also becomes
        // Transfer.
        var newUserFolder = Enum.TryParse(newType.Replace("-", ""), true, out UserFolders destinationFolder)
            ? destinationFolder
            : UserFolders.Transfer;
        filename = Path.GetFileName(filename);
        CheckAllowed(returnFolder, subFolder, filename);
        // The same file name and subfolder are checked against the destination, because the move
        // keeps both.
        CheckAllowed(newUserFolder, subFolder, filename);

        await storageManager.MoveUserFile(returnFolder, subFolder, filename, newUserFolder);

        return new EmptyResponse();
    }

    [HttpPost("/api/[controller]/files")]
    [DisableFormValueModelBinding]
    [RequiresPermission(UserPermissions.FileExplorerUpload, UserPermissions.FileExplorerUploadTransfer)]
    public async Task<EmptyResponse> UploadFiles(string type, string subFolder)
    {
        var user = await ValidateUser(false);
        var userFolder = Enum.TryParse(type.Replace("-", ""), true, out UserFolders uf) ? uf : UserFolders.Transfer;

        // FileExplorerUpload allows uploads to any folder. FileExplorerUploadTransfer alone allows uploads only to the Users folder.
        var allowed = false;
        // The two permission checks are independent, and either one is enough to set allowed.
        if (userFolder == UserFolders.Transfer && user.HasPermission(UserPermissions.FileExplorerUploadTransfer))
            allowed = true;
        if (user.HasPermission(UserPermissions.FileExplorerUpload))
            allowed = true;

        if (!allowed)
            throw new UnauthorizedAccessException();

        // A request with no content type, or with one that is not multipart, is rejected before
        // the body is read.
        if (string.IsNullOrEmpty(Request.ContentType) || !Request.ContentType.Contains("multipart/", StringComparison.OrdinalIgnoreCase))
            throw new InvalidOperationException("Expected a multipart/form-data upload");

        // Takes the boundary parameter from the content type and removes its quotes, e.g.
        // multipart/form-data; boundary="abc" gives abc.
        var boundary = Microsoft.Net.Http.Headers.HeaderUtilities.RemoveQuotes(
            Microsoft.Net.Http.Headers.MediaTypeHeaderValue.Parse(Request.ContentType).Boundary).Value;
        if (string.IsNullOrEmpty(boundary))
            throw new InvalidOperationException("Missing multipart boundary");

        // Stream each part straight to disk
        var reader = new Microsoft.AspNetCore.WebUtilities.MultipartReader(boundary, Request.Body);
        int fileCount = 0;

        // Sections are read one after another from the request body, and the loop ends when
        // ReadNextSectionAsync returns null.
        var section = await reader.ReadNextSectionAsync();
        while (section != null)
        {
            // Only sections that carry a file name are saved; plain form fields are read past and
            // skipped.
            if (Microsoft.Net.Http.Headers.ContentDispositionHeaderValue.TryParse(
                    section.ContentDisposition, out var contentDisposition)
                && (!Microsoft.Extensions.Primitives.StringSegment.IsNullOrEmpty(contentDisposition.FileName)
                    || !Microsoft.Extensions.Primitives.StringSegment.IsNullOrEmpty(contentDisposition.FileNameStar)))
            {
                // The encoded filename* value is used when present, because it can hold characters
                // the plain filename cannot.
                var rawFilename = contentDisposition.FileNameStar.HasValue
                    ? contentDisposition.FileNameStar
                    : contentDisposition.FileName;
                // Quotes are removed, then any client-supplied directory part is dropped.
                var fileName = Path.GetFileName(
                    Microsoft.Net.Http.Headers.HeaderUtilities.RemoveQuotes(rawFilename).Value);

                try
                {
                    log.LogDebug("Saving file {FileName}", fileName);
                    CheckAllowed(userFolder, subFolder, fileName);

                    // The section body is handed straight to storage, and the number of bytes
                    // written is returned for logging.
                    var fileBytes = await storageManager.SaveUserFile(userFolder, subFolder, fileName, section.Body);
                    fileCount++;
                    log.LogInformation("Saved file {FileName}, {FileBytes:N0} bytes", fileName, fileBytes);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to save file {CueFileName}", fileName);
                    // Rethrowing ends the request at the first failed file; this method does not
                    // remove files saved from earlier sections.
                    throw;
                }
            }

            section = await reader.ReadNextSectionAsync();
        }

        // The count includes only sections that were saved as files.
        log.LogInformation("{FileCount} files in upload request", fileCount);
        return new EmptyResponse();
    }

    /// <summary>
    /// Acts only when the white label is locked and the target is the Images root (subFolder null).
    /// In that case any file named web-logo or home-logo is refused, whatever its extension or
    /// letter case. For example, "Web-Logo.png" is refused, but the same name in a subfolder is
    /// allowed.
    /// </summary>
    void CheckAllowed(UserFolders userFolder, string? subFolder, string fileName)
    {
        if (configManager.CurrentHostConfig.WhiteLabelLocked)
        {
            if (userFolder == UserFolders.Images && subFolder == null)
            {
                if (Path.GetFileNameWithoutExtension(fileName).Equals("web-logo", StringComparison.OrdinalIgnoreCase)
                    || Path.GetFileNameWithoutExtension(fileName).Equals("home-logo", StringComparison.OrdinalIgnoreCase))
                    throw new UnauthorizedAccessException("Not allowed when white label is locked");
            }
        }
    }

    #region CueFadeMask

    [HttpGet("/api/[controller]/cuefademask/list")]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListCueFadeMasks()
    {
        var masks = await storageManager.ListCueFadeMasks();
        // Each stored mask is converted to its search model, and the total is the number of masks
        // returned.
        return new ListResponse(masks.Select(x => Transform.SearchCueFadeMaskToWeb(x)).ToList(), masks.Count);
    }

    #endregion

    #region Channel Rules

    [HttpGet("/api/[controller]/channelrule/list")]
    [RequiresLicense(LicensedFeature.ChannelRules)]
    [AnyAuthenticatedUser]
    public async Task<ListResponse> ListChannelRules()
    {
        var rules = await storageManager.ListChannelRules();
        return new ListResponse(rules.Select(x => Transform.SearchChannelRuleToWeb(x)).ToList(), rules.Count);
    }

    [HttpGet("/api/[controller]/channelrule/{id}")]
    [RequiresLicense(LicensedFeature.ChannelRules)]
    [AnyAuthenticatedUser]
    public async Task<ItemResponse> GetChannelRule([FromRoute] int id)
    {
        ChannelRule rule;
        // Id 0 returns a rule template that is not stored, filled with the defaults a new rule
        // form starts from: fan speed, channel 1, limit 255 and disabled.
        if (id == 0)
        {
            rule = new ChannelRule
            {
                RuleType = ChannelRuleTypes.FanSpeed,
                CosmosId = 1,
                ChannelStart = 1,
                ChannelEnd = 1,
                Limit = 255,
                Enabled = false
            };
        }
        else
        {
            rule = await storageManager.GetChannelRule(id);
        }
        return new ItemResponse(Transform.ChannelRuleToWeb(rule));
    }

    [HttpPost("/api/[controller]/channelrule/{id}")]
    [RequiresLicense(LicensedFeature.ChannelRules)]
    [RequiresPermission(UserPermissions.EditChannelRules)]
    public async Task<SaveResponse<int>> SaveChannelRule([FromRoute] int id, [FromBody] ChannelRuleModel model)
    {
        if (!(await ValidateUser(false)).HasPermission(UserPermissions.EditChannelRules))
            throw new UnauthorizedAccessException();

        ChannelRule rule;
        // Id 0 creates a new rule; any other id loads the stored rule so that the model's values
        // are written over it.
        if (id == 0)
        {
            rule = new ChannelRule();
        }
        else
        {
            rule = await storageManager.GetChannelRule(id);
        }

        // The model's values are copied onto the rule first, so validation checks the merged
        // result before anything is saved.
        Transform.ChannelRule(model, rule);
        ValidateChannelRule(rule);

        await storageManager.SaveChannelRule(rule);
        // The id is read after the save, so a new rule returns the id that storage gave it.
        return new SaveResponse<int>(rule.ChannelRuleId);
    }

    [HttpPost("/api/[controller]/channelrule/{id}/clone")]
    [RequiresLicense(LicensedFeature.ChannelRules)]
    [RequiresPermission(UserPermissions.EditChannelRules)]
    public async Task<SaveResponse<int>> CloneChannelRule([FromRoute] int id)
    {
        if (!(await ValidateUser(false)).HasPermission(UserPermissions.EditChannelRules))
            throw new UnauthorizedAccessException();

        // The clone is wrapped in a SaveResponse built with the display time zone of the host
        // config.
        return new SaveResponse(await storageManager.CloneChannelRule(id), configManager.CurrentHostConfig.DisplayTimeZoneInfo);
    }

    [HttpDelete("/api/[controller]/channelrule/{id}")]
    [RequiresLicense(LicensedFeature.ChannelRules)]
    [RequiresPermission(UserPermissions.EditChannelRules)]
    public async Task<EmptyResponse> DeleteChannelRule([FromRoute] int id)
    {
        if (!(await ValidateUser(false)).HasPermission(UserPermissions.EditChannelRules))
            throw new UnauthorizedAccessException();

        // The rule is removed by id with no further checks here.
        await storageManager.DeleteChannelRule(id);
        return new EmptyResponse();
    }

    #endregion
}
