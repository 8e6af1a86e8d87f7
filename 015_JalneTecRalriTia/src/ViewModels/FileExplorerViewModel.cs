/*
 * Browses a folder tree under a chosen root folder, or the external storage mount point, and
 * offers import or view actions for files it recognises. PopulateListItems reads the directory
 * formed by the root plus CurrentSubFolder and fills ListItems with visible subfolders first, then
 * visible files, each file classified by its extension. SelectorPressedShort descends into a
 * folder or switches to a new root, and OnBack climbs one level or leaves the page; both then
 * rebuild the list. Pressing a file runs ExecuteFileAction: local helpers build an ActionHandler
 * for the file's extension, a choice dialog shows its options, and the chosen value is stored back
 * on the handler. The .bak flow leads the user through further choice dialogs and imports through
 * a reference-counted SPlayImporter, using the batch helpers at the end of the class.
 */
using System.Collections.ObjectModel;
using static JalneTec.RalriTia.BusinessObject.Storage.BackupData;
using static JalneTec.RalriTia.Models.SPlayBackup;
using static JalneTec.RalriTia.Services.MenuManager;
using System.IO;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using Microsoft.Extensions.Logging;
using Uno.Extensions;
using Uno.Extensions.Navigation;
using System.Reactive.Concurrency;

namespace JalneTec.RalriTia.ViewModels;

/// <summary>
/// Bound view model for the file browser page. It also implements IItemSelector, so short and long
/// presses on focused list entries arrive through SelectorPressedShort and SelectorPressedLong
/// rather than through commands.
/// </summary>
[Bindable]
public class FileExplorerViewModel : BaseViewModel, IItemSelector
{
    /// <summary>
    /// Root folder of the listing. When it is null or empty, PopulateListItems and GetFullFilePath
    /// both fall back to ConfigManager.GetExternalStorageMountPoint(). The two must keep choosing
    /// the root the same way, or an action will target a different file than the one listed.
    /// </summary>
    private string realRootPath;
    /// <summary>
    /// Type of the item that supplied the current root. It is set in the constructor and again when
    /// a root-type item is pressed.
    /// </summary>
    private FileExplorerItem.ItemTypes? rootItem;
    /// <summary>
    /// Label placed in front of the sub-folder path in SubTitle.
    /// </summary>
    private string rootDisplayName;
    /// <summary>
    /// Path below the root, using '/' separators and no leading or trailing slash; empty means the
    /// root itself. Assigning it does not refresh ListItems, so code that changes it also calls
    /// PopulateListItems, as OnBack and SelectorPressedShort do.
    /// </summary>
    public string CurrentSubFolder { get; set; } = string.Empty;
    /// <summary>
    /// Kept to create a typed logger for each SPlayImporter built when a .bak file is imported.
    /// </summary>
    private ILoggerFactory loggerFactory;
    /// <summary>
    /// Looked up by file extension twice: when listing, to mark plugin-importable files as cues,
    /// and when building actions, to offer the plugin's import.
    /// </summary>
    private readonly PluginImportRegistry pluginImportRegistry;
    /// <summary>
    /// Runs the import itself for files that a registered plugin importer claims.
    /// </summary>
    private readonly PluginCueImportService pluginCueImportService;

    /// <summary>
    /// Entries bound to the view: visible subfolders first, then visible files. PopulateListItems
    /// clears and refills this same collection instead of assigning a new one, so bindings to the
    /// instance keep working.
    /// </summary>
    public ObservableCollection<FileExplorerItem> ListItems { get; set; } = new();

    /// <summary>
    /// The FileExplorerItem argument names the starting root. Its Filename becomes realRootPath, so
    /// an item with an empty Filename starts at the external storage mount point.
    /// </summary>
    public FileExplorerViewModel(
        ILoggerFactory loggerFactory,
        ILogger<FileExplorerViewModel> logger,
        IScheduler scheduler,
        IIoManager ioManager,
        IMyNavigator navigator,
        IConfigManager configManager,
        PortOperationManager portOperationManager,
        IStorageManager storageManager,
        ISessionManager sessionManager,
        IMenuFocusManager menuFocusManager,
        IMenuManager menuManager,
        JalneTec.WelvaLio.Contract.IOutputManager outputManager,
        PluginImportRegistry pluginImportRegistry,
        PluginCueImportService pluginCueImportService,
        FileExplorerItem model) :
        base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
    {
        this.loggerFactory = loggerFactory;
        this.pluginImportRegistry = pluginImportRegistry;
        this.pluginCueImportService = pluginCueImportService;
        // BackCommand goes one folder up through OnBack and only leaves the page from the root.
        BackCommand = new AsyncRelayCommand(OnBack);
        realRootPath = model.Filename;
        rootItem = model.Type;
        rootDisplayName = model.DisplayName;
        // The file system is read while the view model is being constructed. If the root directory
        // cannot be read, the exception from Directory.GetDirectories leaves the constructor.
        PopulateListItems();
        // Title has only a getter, so the constructor is the one place it can be set.
        Title = "File Explorer";
    }

    public string Title { get; }
    /// <summary>
    /// Recomputed on every PopulateListItems call. The setter does not raise a change notification,
    /// which is why PopulateListItems raises PropertyChanged for it explicitly.
    /// </summary>
    public string SubTitle { get; set; }

    /// <summary>
    /// Walks up the '/'-separated CurrentSubFolder one segment at a time and leaves the page only
    /// once the root is reached.
    /// </summary>
    private async Task OnBack()
    {
        if (string.IsNullOrEmpty(CurrentSubFolder))
        {
            // At the root there is nothing left to climb, so the navigator goes back to the
            // previous page or home.
            await navigator.NavigateBackOrHomeAsync(this);
        }
        else
        {
            // Example: "music/live/sets" has its last slash at index 10 and becomes "music/live".
            // A single segment such as "music" has no slash, gives -1 and falls to the root branch
            // below.
            var lastIndex = CurrentSubFolder.LastIndexOf('/');

            if (lastIndex > -1)
            {
                CurrentSubFolder = CurrentSubFolder.Substring(0, lastIndex);
            }
            else
            {
                CurrentSubFolder = string.Empty;
            }

            // Rebuilds the listing for the parent folder; without this call the view would keep
            // showing the child folder's contents.
            PopulateListItems();
        }
    }

    /// <summary>
    /// Rebuilds ListItems and SubTitle from the directory formed by the root and CurrentSubFolder.
    /// Directories come first, sorted by display name, then files sorted by path, with hidden
    /// entries left out. Each file gets a KnownFileTypes value from its extension, using largely
    /// the same extension rules that ExecuteFileAction's helpers use to decide which actions exist.
    /// </summary>
    private void PopulateListItems()
    {
        // The list is cleared before any file-system access, so if a read below throws, the list
        // is left empty rather than showing the previous folder.
        ListItems.Clear();

        if (string.IsNullOrEmpty(CurrentSubFolder))
        {
            // Example: a root named "USB" shows "USB - /" at its top level and "USB - /music/live"
            // when CurrentSubFolder is "music/live".
            SubTitle = rootDisplayName + " - /";
        }
        else
        {
            SubTitle = rootDisplayName + " - /" + CurrentSubFolder;
        }

        // SubTitle is a plain auto-property, so the binding only sees the new text through this
        // explicit notification.
        OnPropertyChanged(nameof(SubTitle));

        // The configured external storage mount point is the default root; a non-empty
        // realRootPath overrides it.
        var mountPoint = ConfigManager.GetExternalStorageMountPoint();
        if (!string.IsNullOrEmpty(realRootPath))
        {
            mountPoint = realRootPath;
        }

        // CurrentSubFolder always uses '/', so it is converted to the platform separator before
        // combining. When it is empty, Path.Combine returns the root unchanged.
        var path = Path.Combine(mountPoint, CurrentSubFolder.Replace('/', Path.DirectorySeparatorChar));

        // Directories are gathered first so they can be sorted by display name before being
        // appended, which keeps all folders ahead of all files.
        var dirs = new List<FileExplorerItem>();
        // Directory.GetDirectories returns full paths. A missing or unreadable path throws here,
        // and nothing in this method catches it.
        foreach (var dirFullName in Directory.GetDirectories(path))
        {
            var info = new FileInfo(dirFullName);

            // Entries carrying the Hidden attribute are skipped; the same test is applied to files
            // below.
            if ((info.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
                var folder = Path.GetFileName(dirFullName);
                // This system folder is excluded by name even when it is not marked hidden.
                if (folder == "System Volume Information")
                {
                    continue;
                }

                // DisplayName and Filename both hold the bare folder name. SelectorPressedShort
                // appends Filename to CurrentSubFolder when the folder is opened.
                var displayName = folder;
                var itemType = FileExplorerItem.ItemTypes.Directory;
                dirs.Add(new FileExplorerItem(hostConfig.CultureInfo)
                {
                    Type = itemType,
                    Filename = folder,
                    DisplayName = displayName,
                    Created = info.CreationTime
                });
            }
        }

        // Folders are sorted by DisplayName with the default string comparer and added before any
        // file.
        ListItems.AddRange(dirs.OrderBy((x) => x.DisplayName));

        // Files are sorted by full path. Within one directory that prefix is shared, so the order
        // comes down to the file name.
        foreach (var filename in Directory.GetFiles(path).OrderBy((x) => x))
        {
            var info = new FileInfo(filename);

            if ((info.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
                var file = Path.GetFileName(filename);
                // Path.GetExtension keeps the leading dot and the switch lowercases it, so
                // "Show.WAV" matches ".wav". A name without an extension gives an empty string,
                // matches no case and goes on to the plugin lookup.
                var ext = Path.GetExtension(filename);
                // Stays null until a case matches; a null result is stored as KnownFileTypes.None.
                var fileType = (FileExplorerItem.KnownFileTypes?)null;

                switch (ext.ToLower())
                {
                    // All four profile formats map to FixtureProfile; ExecuteFileAction offers a
                    // separate importer for each.
                    case ".lightkeyfxt":
                    case ".ssl2":
                    case ".gdtf":
                    case ".d4":
                        fileType = FileExplorerItem.KnownFileTypes.FixtureProfile;
                        break;
                    // A .json file counts as a profile only if JsonProfileImporter.IsJsonProfile
                    // accepts it. Otherwise it stays untyped here and can still be claimed by a
                    // plugin below.
                    case ".json":
                        if (JsonProfileImporter.IsJsonProfile(filename))
                            fileType = FileExplorerItem.KnownFileTypes.FixtureProfile;
                        break;
                    // Every .zip is marked LocalBackup whatever it contains. Whether restore
                    // actions are offered depends on the user's AccessSettings permission when the
                    // file is pressed.
                    case ".zip":
                        fileType = FileExplorerItem.KnownFileTypes.LocalBackup;
                        break;
                    // Marked for the .bak importer. The import action itself also requires the
                    // RestartDevice permission.
                    case ".bak":
                        fileType = FileExplorerItem.KnownFileTypes.SPlayBackup;
                        break;
                    // Capture and recording extensions are all treated as cues.
                    case ".pcap":
                    case ".cap":
                    case ".pcapng":
                    case ".pdrec":
                        fileType = FileExplorerItem.KnownFileTypes.Cue;
                        break;
                    // A .zst file is judged by the name that Cue.GetPlainCueFileName produces.
                    // Only the inner extensions .cap, .pcap and .pcapng qualify; .pdrec is not
                    // among them in this case.
                    case ".zst":
                        var innerExt = Path.GetExtension(Cue.GetPlainCueFileName(filename)).ToLower();
                        if (innerExt is ".cap" or ".pcap" or ".pcapng")
                            fileType = FileExplorerItem.KnownFileTypes.Cue;
                        break;
                    // Audio formats map to Sound, matching the list in AddSoundImportActions.
                    case ".flac":
                    case ".aiff":
                    case ".wav":
                    case ".mp3":
                    case ".ogg":
                        fileType = FileExplorerItem.KnownFileTypes.Sound;
                        break;
                    // Image formats map to Image, matching the list in AddImageViewActions.
                    case ".jpeg":
                    case ".png":
                    case ".jpg":
                        fileType = FileExplorerItem.KnownFileTypes.Image;
                        break;
                }

                // If no known type matched, check for a registered plugin importer
                if (!fileType.HasValue && pluginImportRegistry.GetForExtension(ext) is not null)
                {
                    // Plugin-claimed files are shown as cues because AddPluginImportActions
                    // imports them through pluginCueImportService and reports a cue code. The
                    // lookup passes the extension with its original casing.
                    fileType = FileExplorerItem.KnownFileTypes.Cue;
                }

                // Size is the file length in bytes from FileInfo.Length. Both name fields hold the
                // bare file name, which GetFullFilePath later joins back onto the root and
                // sub-folder.
                ListItems.Add(new FileExplorerItem(hostConfig.CultureInfo)
                {
                    Type = FileExplorerItem.ItemTypes.File,
                    FileType = fileType ?? FileExplorerItem.KnownFileTypes.None,
                    Filename = file,
                    DisplayName = file,
                    Size = info.Length,
                    Created = info.CreationTime
                });
            }
        }

        menuFocusManager.SetCurrentPage(null);
    }

    /// <summary>
    /// Builds the menu of actions for a pressed file and lets the user pick one. Each local helper
    /// checks the extension and, when it applies, replaces actions with a new ActionHandler holding
    /// its options. The helpers run in a fixed order, and AddPluginImportActions only fills in when
    /// no earlier helper did. Long imports go through menuFocusManager.ExecuteLongRunningTask, and
    /// failures are logged and shown in a dialog.
    /// </summary>
    private async Task ExecuteFileAction(FileExplorerItem fileItem)
    {
        // Resolved the same way as the listing, so the action targets the file the user saw.
        var file = GetFullFilePath(fileItem);
        // ext keeps its original casing for the plugin registry lookup; lowerExt is used for every
        // built-in comparison.
        var ext = Path.GetExtension(fileItem.Filename);
        var lowerExt = ext.ToLower();
        // Only the .zip helper sets this, from the backup's title; it becomes the SubTitle of the
        // choice dialog.
        var heading = string.Empty;

        // Stays null when no helper matches. In that case no dialog is shown and pressing the file
        // has no effect.
        ActionHandler actions = null;

        // At most one branch matches, since each tests a different extension. Each import awaits
        // the storage manager, logs the returned profile id and confirms in a dialog. Any
        // exception is logged as a warning and its message shown instead.
        void AddFixtureProfileImportActions()
        {
            if (lowerExt == ".lightkeyfxt")
            {
                actions = new ActionHandler();
                // The lambda is registered with the handler here; nothing in this method calls it
                // directly.
                actions.Add("Import Lightkey profile", async () =>
                {
                    try
                    {
                        // The returned id is used only in the log entry below; the user sees a
                        // generic completion message.
                        var fixtureProfileId = await storageManager.ImportLightkeyProfile(file);

                        log.LogInformation(
                            "Saved fixture profile id {FixtureProfileId}, imported from Lightkey",
                            fixtureProfileId);

                        await navigator.ShowMessageDialogAsync(this, title: "Import Lightkey profile",
                            buttons: new[] { new DialogAction("Ok") },
                            content: "Import complete");
                    }
                    catch (Exception ex)
                    {
                        // The exception message is appended to the dialog text so the user sees
                        // the importer's stated reason.
                        log.LogWarning(ex, "Failed to import lightkey profile: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: "Import Lightkey profile",
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                });
            }
            else if (lowerExt == ".ssl2")
            {
                // Same shape as the branch above, using the storage manager's .ssl2 import.
                actions = new ActionHandler();
                actions.Add("Import Daslight(SSL2) profile", async () =>
                {
                    try
                    {
                        var fixtureProfileId = await storageManager.ImportDaslightProfile(file);

                        log.LogInformation(
                            "Saved fixture profile id {FixtureProfileId}, imported from Daslight",
                            fixtureProfileId);

                        await navigator.ShowMessageDialogAsync(this, title: "Import Daslight profile",
                            buttons: new[] { new DialogAction("Ok") },
                            content: "Import complete");
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to import Daslight profile: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: "Import Daslight profile",
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                });
            }
            else if (lowerExt == ".gdtf")
            {
                // Same shape again, for .gdtf files.
                actions = new ActionHandler();
                actions.Add("Import GDTF profile", async () =>
                {
                    try
                    {
                        var fixtureProfileId = await storageManager.ImportGdtfProfile(file);

                        log.LogInformation(
                            "Saved fixture profile id {FixtureProfileId}, imported from GDTF",
                            fixtureProfileId);

                        await navigator.ShowMessageDialogAsync(this, title: "Import GDTF profile",
                            buttons: new[] { new DialogAction("Ok") },
                            content: "Import complete");
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to import GDTF profile: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: "Import GDTF profile",
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                });
            }
            else if (lowerExt == ".d4")
            {
                // .d4 files use ImportD4Profile; only the labels and log text differ from the
                // other branches.
                actions = new ActionHandler();
                actions.Add("Import Avolites profile", async () =>
                {
                    try
                    {
                        var fixtureProfileId = await storageManager.ImportD4Profile(file);

                        log.LogInformation(
                            "Saved fixture profile id {FixtureProfileId}, imported from Avolites personality",
                            fixtureProfileId);

                        await navigator.ShowMessageDialogAsync(this, title: "Import Avolites profile",
                            buttons: new[] { new DialogAction("Ok") },
                            content: "Import complete");
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to import Avolites profile: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: "Import Avolites profile",
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                });
            }
            else if (lowerExt == ".json" && JsonProfileImporter.IsJsonProfile(file))
            {
                // IsJsonProfile is checked again, this time on the full path. A .json file it
                // rejects leaves actions null and can fall through to a plugin importer.
                actions = new ActionHandler();
                actions.Add("Import JSON profile", async () =>
                {
                    try
                    {
                        var fixtureProfileId = await storageManager.ImportJsonProfile(file);

                        log.LogInformation(
                            "Saved fixture profile id {FixtureProfileId}, imported from JSON profile",
                            fixtureProfileId);

                        await navigator.ShowMessageDialogAsync(this, title: "Import JSON profile",
                            buttons: new[] { new DialogAction("Ok") },
                            content: "Import complete");
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to import JSON profile: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: "Import JSON profile",
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                });
            }
        }

        // Async because the backup's contents must be read before its options can be built.
        // ExecuteFileAction awaits it before running the later helpers.
        async Task AddLocalBackupImportActions()
        {
            if (lowerExt is ".zip")
            {
                // Restoring or importing from a local backup requires the AccessSettings
                // permission. Without it no handler is created, which leaves actions null for the
                // plugin lookup at the end.
                if (sessionManager
                    .HasPermission(UserPermissions.AccessSettings))
                {
                    actions = new ActionHandler();

                    // The backup's description is read as soon as the file is pressed, before any
                    // choice is made. An exception here is not caught inside ExecuteFileAction and
                    // surfaces through the task that SelectorPressedShort returns.
                    var info = await storageManager.GetBackupRestoreInfo(file);
                    heading = info.Title;

                    // One option is added per entry in the backup, so an archive with a full
                    // backup, two cues and one sound yields four options. Each lambda captures its
                    // own backupItem, because a C# foreach variable is fresh on every iteration.
                    foreach (var backupItem in info.Items)
                    {
                        if (backupItem.type == BackupTypes.Full)
                        {
                            // As its label warns, this path replaces everything on the device.
                            // When RestoreBackup reports true, it confirms and asks ioManager to
                            // restart the service; a false result ends without a message.
                            actions.Add("Restore as full backup (replace everything on this device)", async () =>
                            {
                                try
                                {
                                    // The restore runs as a long-running task with a status
                                    // message, and the completion lambda takes the restore's bool
                                    // result.
                                    await menuFocusManager.ExecuteLongRunningTask(navigator, "Restoring backup...",
                                        async (status) => { return await storageManager.RestoreBackup(file); },
                                        async (restoreResult) =>
                                        {
                                            if (restoreResult)
                                            {
                                                await navigator.ShowMessageDialogAsync(this,
                                                    title: "Restore backup",
                                                    buttons: new[] { new DialogAction("Ok") },
                                                    content: "Restore complete, device will restart");
                                                // The restart is requested only after the dialog
                                                // call has completed.
                                                await ioManager.RestartService();
                                            }
                                        });
                                }
                                catch (Exception ex)
                                {
                                    log.LogWarning(ex, "Failed to restore backup: {Message}", ex.Message);

                                    await navigator.ShowMessageDialogAsync(this, title: "Restore backup",
                                        content: "Failed to restore: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                                }
                            });
                        }
                        else if (backupItem.type == BackupTypes.Cue)
                        {
                            // The label shows the entry's Description, but the import locates the
                            // entry inside the archive by Name and Folder.
                            actions.Add("Import cue " + backupItem.subItem.Description, async () =>
                            {
                                try
                                {
                                    await menuFocusManager.ExecuteLongRunningTask(navigator, "Importing cue...",
                                        async (status) =>
                                        {
                                            return await storageManager.ImportBackupCue(file,
                                                backupItem.subItem.Name, backupItem.subItem.Folder);
                                        }, async (cue) =>
                                        {
                                            // The imported cue's Code is shown so the user knows
                                            // which cue was created.
                                            await navigator.ShowMessageDialogAsync(this,
                                                title: "Import Cue", buttons: new[] { new DialogAction("Ok") },
                                                content: "Import complete - " + cue.Code);
                                        });
                                }
                                catch (Exception ex)
                                {
                                    log.LogWarning(ex, "Failed to import cue: {Message}", ex.Message);

                                    await navigator.ShowMessageDialogAsync(this, title: "Import Cue",
                                        content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                                }
                            });
                        }
                        else if (backupItem.type == BackupTypes.Sound)
                        {
                            // Mirrors the cue branch for sound entries, using ImportBackupSound.
                            actions.Add("Import sound " + backupItem.subItem.Description, async () =>
                            {
                                try
                                {
                                    await menuFocusManager.ExecuteLongRunningTask(navigator, "Importing sound...",
                                        async (status) =>
                                        {
                                            return await storageManager.ImportBackupSound(file,
                                                backupItem.subItem.Name, backupItem.subItem.Folder);
                                        }, async (sound) =>
                                        {
                                            await navigator.ShowMessageDialogAsync(this,
                                                title: "Import Sound", buttons: new[] { new DialogAction("Ok") },
                                                content: "Import complete - " + sound.Code);
                                        });
                                }
                                catch (Exception ex)
                                {
                                    log.LogWarning(ex, "Failed to import sound: {Message}", ex.Message);

                                    await navigator.ShowMessageDialogAsync(this, title: "Import Sound",
                                        content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                                }
                            });
                        }
                    }
                }
            }
        }

        // Importing a .bak file requires the RestartDevice permission; without it actions stays
        // null.
        void AddSPlayBackupImportActions()
        {
            if (lowerExt == ".bak"
                && sessionManager.HasPermission(UserPermissions.RestartDevice))
            {
                actions = new ActionHandler();
                actions.Add("Import from S-Play backup", async () =>
                {
                    // A new importer is created each time this action runs. It is wrapped in a
                    // RefCountedDisposable so this flow and the separate cue-import tasks started
                    // from it can share it. Every AddRef is matched by a Release: this one in the
                    // finally block, and those in ImportSingleCue and ImportAllCues in the last
                    // callback they pass to ExecuteLongRunningTask.
                    var importerRef = new RefCountedDisposable<SPlayImporter>(
                        new SPlayImporter(loggerFactory.CreateLogger<SPlayImporter>(), storageManager));
                    try
                    {
                        importerRef.AddRef();
                        // Opening the backup runs as a long-running task. The completion lambda
                        // that follows then drives the rest of the flow through a chain of choice
                        // dialogs.
                        await menuFocusManager.ExecuteLongRunningTask(
                            navigator,
                            "Opening S-Play backup...",
                            (status) => importerRef.Resource.OpenBackup(file),
                            async (siteId) =>
                            {
                                // Everything is listed up front from the opened backup so the
                                // first dialog can show counts.
                                var cues = importerRef.Resource.ListCues();
                                var schedules = importerRef.Resource.ListSchedules();
                                var playlists = importerRef.Resource.ListPlaylists();
                                var controls = importerRef.Resource.ListControls();
                                // Controls form one list of mixed types. These counts split it
                                // into input triggers and output events, and the batch importers
                                // below filter the same list by type again.
                                var events = controls.Count(x => x.Type == SPlayControlTypes.InputTrigger);
                                var outputEvents = controls.Count(x => x.Type == SPlayControlTypes.OutputEvent);

                                // Only categories with at least one entry become options. Example:
                                // 4 cues, no schedules, 2 input triggers, no output events and 1
                                // playlist give three options, plus the final import-everything
                                // option.
                                var options = new List<InputOption>();

                                if (cues.Count > 0)
                                {
                                    // This count covers every cue type; the cue dialog below
                                    // narrows the choices to LvtPlayback and Lighting cues.
                                    options.Add(new InputOption("CUE", "Cues (" + cues.Count + " found)"));
                                }

                                if (schedules.Count > 0)
                                {
                                    options.Add(new InputOption("SCHEDULE",
                                        "Schedules (" + schedules.Count + " found)"));
                                }

                                if (events > 0)
                                {
                                    options.Add(new InputOption("INPUTTRIGGER", "Input Triggers (" + events + " found)"));
                                }

                                if (outputEvents > 0)
                                {
                                    options.Add(new InputOption("OUTPUTEVENT", "Output Events (" + outputEvents + " found)"));
                                }

                                if (playlists.Count > 0)
                                {
                                    options.Add(new InputOption("PLAYLIST",
                                        "Playlists (" + playlists.Count + " found)"));
                                }

                                // When nothing is importable, the user is told so and the flow
                                // ends without a choice dialog.
                                if (options.Count == 0)
                                {
                                    await navigator.ShowMessageDialogAsync(this, title: "Import S-Play backup",
                                        content: "Nothing found in backup to import", buttons: new[] { new DialogAction("Ok") });
                                    return;
                                }

                                // Added last, and only when at least one category exists, so it
                                // appears at the bottom of the list.
                                options.Add(new InputOption("ALL", "*Import everything*"));
                                var input = new InputChoiceModel()
                                {
                                    Title = "Select item to import",
                                    Options = options
                                };
                                // The first-level options carry string codes as their Value, and
                                // the branches below compare these after a cast.
                                var inputResult = await navigator.NavigateRouteForResultAsync<InputOption>(this,
                                    "InputChoice", qualifier: Qualifiers.Dialog, data: input).AsResult();
                                // A dismissed dialog or an option with a null Value ends the flow;
                                // nothing has been imported at this point.
                                if (!inputResult.IsSome(out var value) || value.Value is null)
                                    return;

                                // Each category branch follows one pattern. It builds a second
                                // dialog whose options carry the record objects themselves and
                                // prepends an option whose Value is the string "ALL". It then
                                // either batch-imports or imports the one chosen record.
                                if ((string)value.Value == "CUE")
                                {
                                    // Only LvtPlayback and Lighting cues are offered, and the
                                    // import-all path applies the same filter again.
                                    input = new InputChoiceModel()
                                    {
                                        Title = "Select cue to import", Options = cues
                                            .Where(x => x.Type == SPlayCueTypes.LvtPlayback ||
                                                        x.Type == SPlayCueTypes.Lighting).Select(x =>
                                                new InputOption(x, $"{x.Id} - {x.Name} ({x.Type})")).ToList()
                                    };

                                    // Inserted at index 0 so the import-all entry sits above the
                                    // individual records.
                                    input.Options.Insert(0, new InputOption("ALL", "*Import all cues*"));
                                    inputResult = await navigator.NavigateRouteForResultAsync<InputOption>(this,
                                        "InputChoice", qualifier: Qualifiers.Dialog, data: input).AsResult();
                                    if (!inputResult.IsSome(out value) || value.Value is null)
                                        return;

                                    // The as-cast gives null for record values, so only the "ALL"
                                    // entry matches here. A record goes to the else branch, where
                                    // it is cast to its record type.
                                    if (value.Value as string == "ALL")
                                    {
                                        // Cue imports run in their own long-running task through
                                        // ImportAllCues. The completion message is shown from that
                                        // task's callback rather than from here.
                                        await ImportAllCues(importerRef, cues
                                            .Where(x => x.Type == SPlayCueTypes.LvtPlayback ||
                                                        x.Type == SPlayCueTypes.Lighting).ToList(),
                                            async (importedCueCount) =>
                                            {
                                                await navigator.ShowMessageDialogAsync(this,
                                                    title: "Import from S-Play backup",
                                                    buttons: new[] { new DialogAction("Ok") },
                                                    content: $"Import complete - imported {importedCueCount} cues");
                                            });
                                    }
                                    else
                                    {
                                        // The selected record is passed as an SPlayCueRecord, and
                                        // the confirmation shows the created cue's Code.
                                        await ImportSingleCue(importerRef,
                                            value.Value as SPlayCueRecord,
                                            async (cue) =>
                                            {
                                                await navigator.ShowMessageDialogAsync(this,
                                                    title: "Import from S-Play backup", buttons: new[] { new DialogAction("Ok") },
                                                    content: "Import complete - cue " + cue.Code);
                                            });
                                    }
                                }
                                else if ((string)value.Value == "SCHEDULE")
                                {
                                    // Schedules, playlists and events are imported directly inside
                                    // this completion lambda, without a progress task of their
                                    // own.
                                    input = new InputChoiceModel()
                                    {
                                        Title = "Select schedule to import", Options = schedules
                                            .Select(x => new InputOption(x, $"{x.Id} - {x.Name}")).ToList()
                                    };

                                    input.Options.Insert(0, new InputOption("ALL", "*Import all schedules*"));
                                    inputResult = await navigator.NavigateRouteForResultAsync<InputOption>(this,
                                        "InputChoice", qualifier: Qualifiers.Dialog, data: input).AsResult();
                                    if (!inputResult.IsSome(out value) || value.Value is null)
                                        return;

                                    if (value.Value as string == "ALL")
                                    {
                                        // The count comes from ImportAllSchedules, which
                                        // increments after each awaited import. An exception from
                                        // one import stops the loop before the dialog.
                                        var importedSchedules = await ImportAllSchedules(importerRef.Resource, schedules);
                                        await navigator.ShowMessageDialogAsync(this,
                                            title: "Import from S-Play backup",
                                            buttons: new[] { new DialogAction("Ok") },
                                            content: $"Import complete - imported {importedSchedules} schedules");
                                    }
                                    else
                                    {
                                        // The confirmation shows the imported schedule's Name,
                                        // where the other categories show a Code.
                                        var schedule =
                                            await importerRef.Resource.ImportSchedule(value.Value as SPlayScheduleRecord);
                                        await navigator.ShowMessageDialogAsync(this,
                                            title: "Import from S-Play backup",
                                            buttons: new[] { new DialogAction("Ok") },
                                            content: "Import complete - schedule: " + schedule.Name);
                                    }
                                }
                                else if ((string)value.Value == "PLAYLIST")
                                {
                                    // Playlists are imported as timelines. The messages say
                                    // playlists in the count and timeline in the single-item
                                    // confirmation.
                                    input = new InputChoiceModel()
                                    {
                                        Title = "Select playlist to import", Options = playlists
                                            .Select(x => new InputOption(x, $"{x.Id} - {x.Name}")).ToList()
                                    };

                                    input.Options.Insert(0, new InputOption("ALL", "*Import all playlists*"));
                                    inputResult = await navigator.NavigateRouteForResultAsync<InputOption>(this,
                                        "InputChoice", qualifier: Qualifiers.Dialog, data: input).AsResult();
                                    if (!inputResult.IsSome(out value) || value.Value is null)
                                        return;

                                    if (value.Value as string == "ALL")
                                    {
                                        var importedTimelines =
                                            await ImportAllPlaylists(importerRef.Resource, playlists);
                                        await navigator.ShowMessageDialogAsync(this,
                                            title: "Import from S-Play backup",
                                            buttons: new[] { new DialogAction("Ok") },
                                            content: $"Import complete - imported {importedTimelines} playlists");
                                    }
                                    else
                                    {
                                        var timeline =
                                            await importerRef.Resource.ImportTimeline(value.Value as
                                                SPlayPlaylistRecord);
                                        await navigator.ShowMessageDialogAsync(this,
                                            title: "Import from S-Play backup",
                                            buttons: new[] { new DialogAction("Ok") },
                                            content: "Import complete - timeline: " + timeline.Code);
                                    }
                                }
                                else if ((string)value.Value == "INPUTTRIGGER")
                                {
                                    // Only input-trigger controls are offered. The import-all path
                                    // passes the unfiltered controls list because
                                    // ImportAllInputTriggers filters by type itself.
                                    input = new InputChoiceModel()
                                    {
                                        Title = "Select event to import", Options = controls
                                            .Where(x => x.Type == SPlayControlTypes.InputTrigger)
                                            .Select(x => new InputOption(x, $"{x.Id} - {x.Name}")).ToList()
                                    };

                                    input.Options.Insert(0, new InputOption("ALL", "*Import all events*"));
                                    inputResult = await navigator.NavigateRouteForResultAsync<InputOption>(this,
                                        "InputChoice", qualifier: Qualifiers.Dialog, data: input).AsResult();
                                    if (!inputResult.IsSome(out value) || value.Value is null)
                                        return;

                                    if (value.Value as string == "ALL")
                                    {
                                        var importedTriggers =
                                            await ImportAllInputTriggers(importerRef.Resource, controls);
                                        await navigator.ShowMessageDialogAsync(this,
                                            title: "Import from S-Play backup",
                                            buttons: new[] { new DialogAction("Ok") },
                                            content: $"Import complete - imported {importedTriggers} events");
                                    }
                                    else
                                    {
                                        var trigger =
                                            await importerRef.Resource.ImportInputTrigger(value.Value as
                                                SPlayControl);
                                        await navigator.ShowMessageDialogAsync(this,
                                            title: "Import from S-Play backup",
                                            buttons: new[] { new DialogAction("Ok") },
                                            content: "Import complete - event: " + trigger.Code);
                                    }
                                }
                                else if ((string)value.Value == "OUTPUTEVENT")
                                {
                                    // Same as the input-trigger branch, but for OutputEvent
                                    // controls.
                                    input = new InputChoiceModel()
                                    {
                                        Title = "Select event to import", Options = controls
                                            .Where(x => x.Type == SPlayControlTypes.OutputEvent)
                                            .Select(x => new InputOption(x, $"{x.Id} - {x.Name}")).ToList()
                                    };

                                    input.Options.Insert(0, new InputOption("ALL", "*Import all events*"));
                                    inputResult = await navigator.NavigateRouteForResultAsync<InputOption>(this,
                                        "InputChoice", qualifier: Qualifiers.Dialog, data: input).AsResult();
                                    if (!inputResult.IsSome(out value) || value.Value is null)
                                        return;

                                    if (value.Value as string == "ALL")
                                    {
                                        var importedOutputEvents =
                                            await ImportAllOutputEvents(importerRef.Resource, controls);
                                        await navigator.ShowMessageDialogAsync(this,
                                            title: "Import from S-Play backup",
                                            buttons: new[] { new DialogAction("Ok") },
                                            content: $"Import complete - imported {importedOutputEvents} events");
                                    }
                                    else
                                    {
                                        var outputEvent =
                                            await importerRef.Resource.ImportOutputEvent(value.Value as
                                                SPlayControl);
                                        await navigator.ShowMessageDialogAsync(this,
                                            title: "Import from S-Play backup",
                                            buttons: new[] { new DialogAction("Ok") },
                                            content: "Import complete - event: " + outputEvent.Code);
                                    }
                                }
                                else if ((string)value.Value == "ALL")
                                {
                                    // Import everything: the four non-cue categories are imported
                                    // in turn and their counts summed, then the cues are imported
                                    // in their own task. Example: 3 schedules, 2 playlists, 1
                                    // input trigger and 0 output events give 6, and 4 eligible
                                    // cues bring the message to 10 objects.
                                    var importedObjects = 0;
                                    importedObjects += await ImportAllSchedules(importerRef.Resource, schedules);
                                    importedObjects += await ImportAllPlaylists(importerRef.Resource, playlists);
                                    importedObjects += await ImportAllInputTriggers(importerRef.Resource, controls);
                                    importedObjects += await ImportAllOutputEvents(importerRef.Resource, controls);
                                    await ImportAllCues(importerRef, cues
                                        .Where(x => x.Type == SPlayCueTypes.LvtPlayback ||
                                                    x.Type == SPlayCueTypes.Lighting).ToList(),
                                        async (importedCueCount) =>
                                        {
                                            // The cue count is added inside the callback because
                                            // the cue total is known only once ImportAllCues' task
                                            // completes. importedObjects is captured by the
                                            // lambda, so the earlier sum is visible here.
                                            importedObjects += importedCueCount;
                                            await navigator.ShowMessageDialogAsync(this,
                                                title: "Import from S-Play backup",
                                                buttons: new[] { new DialogAction("Ok") },
                                                content:
                                                $"Import of everything complete, {importedObjects} objects imported");
                                        });
                                }
                            }
                        );
                    }
                    catch (Exception ex)
                    {
                        // Any exception that reaches here is logged and its message shown in a
                        // dialog.
                        log.LogWarning(ex, "Failed to import S-Play backup: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: "Import S-Play backup",
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                    finally
                    {
                        // Releases the reference added at the start of this action, whether the
                        // flow finished, was cancelled or threw.
                        importerRef.Release();
                    }
                });
            }
        }

        // Offers a single cue import for capture and recording files. This includes .zst files
        // whose plain name from Cue.GetPlainCueFileName ends in .cap, .pcap or .pcapng. The
        // conditions match PopulateListItems' Cue classification except for the plugin case.
        void AddCueImportActions()
        {
            if (lowerExt is ".cap" or ".pcap" or ".pcapng" or ".pdrec"
                || (lowerExt == ".zst" && Path.GetExtension(Cue.GetPlainCueFileName(file)).ToLower() is ".cap" or ".pcap" or ".pcapng"))
            {
                actions = new ActionHandler();
                // The import runs with a progress message, and the confirmation shows the new
                // cue's Code.
                actions.Add("Import as cue", async () =>
                {
                    try
                    {
                        await menuFocusManager.ExecuteLongRunningTask(navigator, "Importing cue...",
                            async (status) => { return await storageManager.ImportCue(file); },
                            async (cue) =>
                            {
                                await navigator.ShowMessageDialogAsync(this, title: "Import Cue",
                                    buttons: new[] { new DialogAction("Ok") }, content: "Import complete - " + cue.Code);
                            });
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to import cue: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: "Import Cue",
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                });
            }
        }

        // Sound import returns save data rather than the sound itself, so the completion looks the
        // sound up by Id to get its Code.
        void AddSoundImportActions()
        {
            if (lowerExt is ".flac" or ".aiff" or ".wav" or ".mp3" or ".ogg")
            {
                actions = new ActionHandler();
                actions.Add("Import as sound", async () =>
                {
                    try
                    {
                        await menuFocusManager.ExecuteLongRunningTask(navigator, "Importing sound...",
                            async (status) => { return await storageManager.ImportSound(file); },
                            async (saveData) =>
                            {
                                // A second storage call fetches the saved sound so its Code can be
                                // shown.
                                var sound = await storageManager.GetSound(saveData.Id);
                                await navigator.ShowMessageDialogAsync(this, title: "Import Sound",
                                    buttons: new[] { new DialogAction("Ok") }, content: "Import complete - " + sound.Code);
                            });
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to import sound: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: "Import Sound",
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                });
            }
        }

        // Images are not imported. The one action opens ImageViewModel with the file's full path,
        // using its bare name as the title.
        void AddImageViewActions()
        {
            if (lowerExt is ".jpeg" or ".png" or ".jpg")
            {
                actions = new ActionHandler();
                actions.Add("View Image", async () =>
                {
                    await navigator.NavigateViewModelAsync<ImageViewModel>(this,
                        data: new ImageModel()
                        {
                            Title = Path.GetFileName(file),
                            ImagePath = file
                        });
                });
            }
        }

        // Runs last and returns early when a built-in helper already set actions, so built-in
        // handling always wins over a plugin for the same file. It still runs for files a built-in
        // helper skipped: a .zip without AccessSettings permission, a .bak without RestartDevice,
        // or a .json that IsJsonProfile rejects.
        void AddPluginImportActions()
        {
            if (actions is not null)
                return;

            // Uses ext with its original casing. The plugin's Descriptor.ActionLabel serves as
            // both the option label and the dialog title.
            var pluginImporter = pluginImportRegistry.GetForExtension(ext);
            if (pluginImporter is not null)
            {
                actions = new ActionHandler();
                actions.Add(pluginImporter.Descriptor.ActionLabel, async () =>
                {
                    try
                    {
                        // pluginCueImportService imports from the full path; the result is treated
                        // as a cue and its Code shown.
                        await menuFocusManager.ExecuteLongRunningTask(navigator, "Importing cue...",
                            async (status) => await pluginCueImportService.ImportAsync(file),
                            async (cue) =>
                            {
                                await navigator.ShowMessageDialogAsync(this, title: pluginImporter.Descriptor.ActionLabel,
                                    buttons: new[] { new DialogAction("Ok") }, content: "Import complete - " + cue.Code);
                            });
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to import cue via plugin: {Message}", ex.Message);

                        await navigator.ShowMessageDialogAsync(this, title: pluginImporter.Descriptor.ActionLabel,
                            content: "Failed to import: " + ex.Message + " ", buttons: new[] { new DialogAction("Ok") });
                    }
                });
            }
        }

        // Order matters only for AddPluginImportActions. It must run last because it checks
        // whether an earlier helper set actions. The other helpers test disjoint extensions, so at
        // most one of them creates a handler.
        AddFixtureProfileImportActions();
        // Awaited because the .zip helper reads the backup before its options exist.
        await AddLocalBackupImportActions();
        AddSPlayBackupImportActions();
        AddCueImportActions();
        AddSoundImportActions();
        AddImageViewActions();
        AddPluginImportActions();


        // The null-conditional comparison skips the dialog for both a null handler and an empty
        // one. An empty handler occurs, for example, for a .zip whose backup info lists no Full,
        // Cue or Sound items.
        if (actions?.Options.Count > 0)
        {
            // The title uses the bare file name. The subtitle carries the heading from the backup
            // and is empty for other file types.
            var model = new InputChoiceModel()
            {
                Title = $"Select action for {Path.GetFileName(fileItem.Filename)}",
                SubTitle = heading,
                Options = actions.Options
            };

            var sel = await navigator.NavigateRouteForResultAsync<InputOption>(this,
                "InputChoice", qualifier: Qualifiers.Dialog, data: model).AsResult();
            // Cancelling, or choosing an option with a null Value, leaves the handler untouched.
            if (sel.IsSome(out var value) && value.Value is not null)
            {
                // The option's Value is cast to string and stored on the handler; none of the
                // registered lambdas is invoked directly in this method.
                actions.Value = (string)value.Value;
            }
        }
    }

    /// <summary>
    /// Imports one cue record in its own long-running task. It takes a reference on the shared
    /// importer before starting, and the third callback given to ExecuteLongRunningTask releases
    /// it. This task therefore holds a reference of its own, separate from the one released in the
    /// caller's finally block.
    /// </summary>
    private async Task ImportSingleCue(RefCountedDisposable<SPlayImporter> importerRef, SPlayCueRecord cueRecord,
        Func<Cue, Task> onComplete)
    {
        importerRef.AddRef();
        await menuFocusManager.ExecuteLongRunningTask(navigator, "Importing cue...",
            (status) => importerRef.Resource.ImportCue(cueRecord),
            (cue) => onComplete(cue),
            () => importerRef.Release());
    }

    /// <summary>
    /// Imports the given cue records one after another in one long-running task. Before each import
    /// it publishes the cue's name through status.Status, then hands the number of completed
    /// imports to onComplete. Like ImportSingleCue, it holds its own importer reference, which the
    /// final callback releases.
    /// </summary>
    private async Task ImportAllCues(RefCountedDisposable<SPlayImporter> importerRef, IList<SPlayCueRecord> cues,
        Func<int, Task> onComplete)
    {
        importerRef.AddRef();
        await menuFocusManager.ExecuteLongRunningTask(navigator, "Importing all cues...",
            async (status) =>
            {
                // Incremented only after an import's await completes, so if one cue throws, the
                // remaining cues are not attempted.
                var importedCount = 0;
                foreach (var cue in cues)
                {
                    log.LogInformation("Importing S-Play cue {SPlayCueName}", cue.Name);
                    // Pushed with OnNext, so the progress text changes to the current cue before
                    // its import starts.
                    status.Status.OnNext($"Importing '{cue.Name}'");
                    await importerRef.Resource.ImportCue(cue);
                    importedCount++;
                }

                // Example: three cues give 3, and an empty list returns 0.
                return importedCount;
            },
            (importedCueCount) => onComplete(importedCueCount),
            () => importerRef.Release());
    }

    /// <summary>
    /// Imports schedules in list order and returns how many were imported; an empty list returns 0.
    /// </summary>
    private async Task<int> ImportAllSchedules(SPlayImporter importer, IList<SPlayScheduleRecord> schedules)
    {
        var importedCount = 0;
        foreach (var schedule in schedules)
        {
            await importer.ImportSchedule(schedule);
            importedCount++;
        }

        return importedCount;
    }

    /// <summary>
    /// Imports each playlist as a timeline in order, logging its name first. Returns the count,
    /// which is 0 for an empty list.
    /// </summary>
    private async Task<int> ImportAllPlaylists(SPlayImporter importer, IList<SPlayPlaylistRecord> playlists)
    {
        var importedCount = 0;
        foreach (var playlist in playlists)
        {
            log.LogInformation("Importing S-Play playlist {SPlayPlaylistName}", playlist.Name);
            await importer.ImportTimeline(playlist);
            importedCount++;
        }

        return importedCount;
    }

    /// <summary>
    /// Accepts the mixed controls list and imports only InputTrigger entries, so the return value
    /// counts triggers only. Example: controls with 2 triggers and 3 output events return 2.
    /// </summary>
    private async Task<int> ImportAllInputTriggers(SPlayImporter importer, IList<SPlayControl> splayEvents)
    {
        var importedCount = 0;
        foreach (var splayEvent in splayEvents.Where(x => x.Type == SPlayControlTypes.InputTrigger))
        {
            log.LogInformation("Importing S-Play event {SPlayEventName}", splayEvent.Name);
            await importer.ImportInputTrigger(splayEvent);
            importedCount++;
        }

        return importedCount;
    }

    /// <summary>
    /// Counterpart of ImportAllInputTriggers for OutputEvent controls; with the same example it
    /// returns 3.
    /// </summary>
    private async Task<int> ImportAllOutputEvents(SPlayImporter importer, IList<SPlayControl> splayEvents)
    {
        var importedCount = 0;
        foreach (var splayEvent in splayEvents.Where(x => x.Type == SPlayControlTypes.OutputEvent))
        {
            log.LogInformation("Importing S-Play event {SPlayEventName}", splayEvent.Name);
            await importer.ImportOutputEvent(splayEvent);
            importedCount++;
        }

        return importedCount;
    }

    /// <summary>
    /// Builds the file's absolute path the same way PopulateListItems chooses its directory. It
    /// takes realRootPath when set, otherwise the external storage mount point, then adds the
    /// sub-folder with '/' converted and the file name. Example: root "R", sub-folder "music/live"
    /// and file "a.wav" give "R/music/live/a.wav" where the separator is '/'.
    /// </summary>
    private string GetFullFilePath(FileExplorerItem fileItem)
    {
        // The null check covers the public, settable property; a null value is treated as the
        // root.
        var subFolder = CurrentSubFolder?.Replace('/', Path.DirectorySeparatorChar) ?? string.Empty;
        if (!string.IsNullOrEmpty(realRootPath))
        {
            return Path.Combine(realRootPath, subFolder, fileItem.Filename);
        }
        else
        {
            return Path.Combine(ConfigManager.GetExternalStorageMountPoint(),
                subFolder, fileItem.Filename);
        }
    }

    /// <summary>
    /// Handles a short press on a focused element whose Tag carries a FileExplorerItem. Files open
    /// the action flow; folders and root-type items change the location and then rebuild the list.
    /// </summary>
    public Task SelectorPressedShort(DependencyObject focusItem)
    {
        var element = focusItem as FrameworkElement;
        // A non-FrameworkElement, or an element without a FileExplorerItem in Tag, gives null, and
        // the press is ignored.
        var fileItem = element?.Tag as FileExplorerItem;
        if (fileItem is not null)
        {
            if (fileItem.Type == FileExplorerItem.ItemTypes.File)
            {
                log.LogDebug("Tapped file {Filename} of type {FileType}", fileItem.Filename, fileItem.FileType);
                // Returns the action task without awaiting it; the list is not repopulated for
                // file presses.
                return ExecuteFileAction(fileItem);
            }

            if (fileItem.Type == FileExplorerItem.ItemTypes.Directory)
            {
                // A separator is added only when already inside a sub-folder, which keeps the path
                // free of a leading slash. Example: "" plus "music" gives "music", then "music"
                // plus "live" gives "music/live".
                if (!string.IsNullOrEmpty(CurrentSubFolder))
                {
                    CurrentSubFolder += "/";
                }

                CurrentSubFolder += fileItem.Filename;
            }

            // These item types stand for storage roots. Their Filename is used as the new root
            // path, and their display name feeds SubTitle.
            if (fileItem.Type == FileExplorerItem.ItemTypes.ImageFolder ||
                fileItem.Type == FileExplorerItem.ItemTypes.BackupFolder ||
                fileItem.Type == FileExplorerItem.ItemTypes.UsbDevice ||
                fileItem.Type == FileExplorerItem.ItemTypes.SdCard ||
                fileItem.Type == FileExplorerItem.ItemTypes.TransferFolder)
            {
                realRootPath = fileItem.Filename;
                rootItem = fileItem.Type;
                rootDisplayName = fileItem.DisplayName;
            }

            // Runs for every non-file item. For a type that matches neither check above, the same
            // folder is simply read again.
            PopulateListItems();
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Long presses do nothing on this page; returning a completed task satisfies IItemSelector.
    /// </summary>
    public Task SelectorPressedLong(DependencyObject focusItem)
    {
        return Task.CompletedTask;
    }
}
