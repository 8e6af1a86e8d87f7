using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Panels;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Page = JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl.Page;
using PortOperationManager = JalneTec.WelvaLio.PortOperationManager;

// ReSharper disable RedundantAssertion

namespace JalneTec.RalriTia.Services;

public partial class StorageManager : IStorageManager, IAsyncDisposable
{
    private static readonly TimeSpan UserCacheTtl = TimeSpan.FromSeconds(30);

    public async Task<SaveData> SavePanel(Panel panel)
    {
        // A panel without a code is a new one: take the first free D-code.
        if (string.IsNullOrWhiteSpace(panel.Code))
        {
            panel.Code = Panel.GetNextCode(await GetPanels());
        }

        // The code appears in the URL path and in saved panel references, so it has to be a path-safe token.
        if (!PanelDocumentValidator.IsValidCode(panel.Code))
        {
            throw new ArgumentException($"Panel code '{panel.Code}' may only use letters, digits, dash and underscore.", nameof(panel));
        }

        // The document's code and name are overwritten from the panel, so they always match the
        // stored row.
        panel.Document.Code = panel.Code;
        panel.Document.Name = panel.Name;
        // Everything assembling is written as format 2: the reorganised asset names are what makes exported bundles portable.
        panel.Document.Version = 2;

        // Refuse structurally broken documents, so one bad panel can't be saved under an empty code or as "<binary>"
        // and then fail at load for every client. Reference checks stay out: they depend on other parts of the system.
        List<PanelIssue> blockers = PanelDocumentValidator.Validate(panel.Document).Where(x => x.Severity == PanelIssueSeverity.Error).ToList();
        // Only errors block the save; issues of lower severity are saved as they are.
        if (blockers.Count > 0)
        {
            throw new ArgumentException($"The panel document is not valid: {string.Join("; ", blockers.Select(x => x.RecordId == null ? x.Message : $"{x.RecordId}: {x.Message}"))}", nameof(panel));
        }

        SaveData result = await serverOperations.SavePanel(new PanelData
        {
            Id = panel.PanelId,
            Code = panel.Code,
            Name = panel.Name,
            Value = PanelDocumentSerializer.Serialize(panel.Document),
            Enabled = panel.Enabled,
            OnlyAdmin = panel.OnlyAdmin,
            AvailableToGuests = panel.AvailableToGuests,
            SatelliteUnitApiIds = panel.SatelliteUnitApiIds?.ToList(),
            CreatedUserId = panel.CreatedUserId,
        });

        // Identity and timestamps come back from the server, so a new panel gets its id here.
        // Notification follows only after a successful save; any earlier throw leaves the panel
        // unchanged and nobody is notified.
        panel.PanelId = result.Id;
        panel.Created = result.Created;
        panel.LastModified = result.LastModified;
        panel.IsSaved = true;
        RaisePanelUpdated(panel.Code);
        return result;
    }

    public async Task<bool> DeletePanel(int panelId)
    {
        // The code is read before deleting, because the row is gone afterwards. An unknown id
        // gives a null code, and no notification is sent.
        IList<PanelData> panels = await serverOperations.ListPanels();
        string code = panels.FirstOrDefault(x => x.Id == panelId)?.Code;

        bool result = await serverOperations.DeletePanel(panelId);
        // Listeners hear of a delete only when it succeeded and the code was known.
        if (result && code != null)
        {
            RaisePanelUpdated(code);
        }

        return result;
    }

    public IObservable<string> PanelUpdated => panelUpdatedSubject.AsObservable();

    private void NotifyPanelImagesChanged(UserFolders userFolder, params string[] fileNames)
    {
        // A root-host instance holds the panels and re-broadcasts them to its satellites over SignalR,
        // so raising the refresh here as well would deliver it to each satellite twice.
        if (userFolder != UserFolders.Images || configManager.RoutesToMainUnit)
        {
            return;
        }

        // This is fire and forget, so callers are not delayed by listing panels. Failures are only
        // logged at debug level and never reach the caller.
        _ = Task.Run(async () =>
        {
            try
            {
                foreach (string code in PanelCodesUsingImages(await GetPanels(), fileNames))
                {
                    contentChangedSubject.OnNext(PanelsContentKindPrefix + code);
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "The panels that use image {FileNames} could not be listed: {Message}", string.Join(", ", fileNames), ex.Message);
            }
        });
    }

    /// <summary>
    /// The panels that place one of the given file names as one of their images, named by their panel codes.
    /// </summary>
    /// <remarks>
    /// Matching compares file names only: an image on disk does not always keep its original name, it comes back as
    /// "name-2.ext" whenever the panel document in a bundle names a file that a different image already claimed.
    /// </remarks>
    public static IEnumerable<string> PanelCodesUsingImages(IEnumerable<Panel> panels, IEnumerable<string> fileNames)
    {
        // Only the file-name part of each path is compared, ignoring case, so "C:\img\Logo.PNG"
        // matches an asset named "logo.png".
        HashSet<string> names = new(fileNames.Select(x => Path.GetFileName(x) ?? string.Empty), StringComparer.OrdinalIgnoreCase);

        return panels
            .Where(panel => panel.Document.Assets.Any(asset => names.Contains(asset.FileName)))
            .Select(panel => panel.Code);
    }

    private void RaisePanelUpdated(string code)
    {
        panelUpdatedSubject.OnNext(code);
        contentChangedSubject.OnNext(PanelsContentKindPrefix + code);
    }

    /// <summary>
    /// The panel codes named by a set of content kinds that start with <see cref="PanelsContentKindPrefix" />.
    /// </summary>
    public static IReadOnlyList<string> PanelCodesOf(IEnumerable<string> kinds)
    {
        // The prefix must match exactly, an empty code after the prefix is dropped, and codes
        // differing only in case collapse into one. For example, prefix+"D1", prefix+"d1" and the
        // bare prefix give ["D1"].
        return kinds.Where(x => x.StartsWith(PanelsContentKindPrefix, StringComparison.Ordinal))
            .Select(x => x[PanelsContentKindPrefix.Length..])
            .Where(x => x.Length > 0)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    public Task<PanelExportResult> ExportPanel(Panel panel, Stream output, CancellationToken cancellationToken = default)
    {
        string imageFolder = configManager.CurrentHostConfig.ImageFolder;

        Func<string, CancellationToken, Task<Stream?>> reader = (fileName, _) =>
        {
            string? target = ResolveImagePath(imageFolder, fileName);
            // A missing or out-of-folder image yields a null stream instead of an exception.
            return Task.FromResult<Stream?>(target != null && File.Exists(target) ? new FileStream(target, FileMode.Open, FileAccess.Read, FileShare.Read, 81920, true) : null);
        };

        return PanelBundle.ExportAsync(panel.Document, reader, output, cancellationToken);
    }

    public async Task<Panel> ImportPanel(Stream input, int? createdUserId, CancellationToken cancellationToken = default)
    {
        PanelDocument document = await ReadBundleAsync(input, cancellationToken);

        IList<Panel> panels = await GetPanels();

        // A bundle keeps the panel code it was exported with; unknown or taken, it gets the next free D-code.
        string code = document.Code;
        // Codes are compared ignoring case, so "d1" counts as taken when "D1" exists.
        if (!PanelDocumentValidator.IsValidCode(code) || panels.Any(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase)))
        {
            code = Panel.GetNextCode(panels);
        }

        Panel panel = new()
        {
            Code = code,
            Name = string.IsNullOrWhiteSpace(document.Name) ? code : document.Name,
            Enabled = true,
            Document = document,
            CreatedUserId = createdUserId,
            IsSaved = false,
        };

        await SavePanel(panel);
        return panel;
    }

    public async Task<bool> ReplacePanelDocument(int panelId, Stream input, CancellationToken cancellationToken = default)
    {
        IList<Panel> panels = await GetPanels();
        // An unknown id returns false before the stream is read or any image is written.
        Panel? panel = panels.FirstOrDefault(x => x.PanelId == panelId);
        if (panel == null)
        {
            return false;
        }

        // Only the document is replaced. The code, name and flags stay those of the existing
        // panel, and SavePanel copies them back into the new document.
        panel.Document = await ReadBundleAsync(input, cancellationToken);
        await SavePanel(panel);
        return true;
    }

    private async Task<PanelDocument> ReadBundleAsync(Stream input, CancellationToken cancellationToken)
    {
        PanelBundleContent content = await PanelBundle.ImportAsync(input, cancellationToken);
        PanelDocument document = content.Document;

        string imageFolder = configManager.CurrentHostConfig.ImageFolder;
        // Creating the folder first lets a fresh host import without setup. This does nothing if
        // the folder already exists.
        Directory.CreateDirectory(imageFolder);

        foreach (PanelBundleAsset asset in content.Assets)
        {
            // A bundle naming a file outside the image folder aborts the whole import. Images
            // written before that point stay on disk.
            string target = ResolveImagePath(imageFolder, asset.FileName)
                ?? throw new InvalidDataException($"The bundle image name '{asset.FileName}' does not lie inside the image folder.");
            string fileName = asset.FileName;

            // Only rename when there really is a clash: the same image coming back identical keeps its name,
            // so importing a panel twice does not pile up number-suffixed copies on the server.
            bool clash = File.Exists(target) && !(await File.ReadAllBytesAsync(target, cancellationToken)).AsSpan().SequenceEqual(asset.Content);
            if (clash)
            {
                string baseName = Path.GetFileNameWithoutExtension(asset.FileName);
                string ext = Path.GetExtension(asset.FileName);
                int index = 2;
                // The loop is entered only while the original target exists, so the first
                // candidate tried is suffix 2. For example, "logo.png" is taken, so "logo-2.png"
                // is tried, then "logo-3.png", and so on until a free name is found.
                while (File.Exists(target))
                {
                    fileName = $"{baseName}-{index}{ext}";
                    // Each candidate is checked against the image folder again, so a suffixed name
                    // cannot escape it either.
                    target = ResolveImagePath(imageFolder, fileName)
                        ?? throw new InvalidDataException($"The bundle image name '{fileName}' does not lie inside the image folder.");
                    index++;
                }

                // The documents reference the image by file name, point them at the name actually saved.
                foreach (PanelAsset documentAsset in document.Assets.Where(a => string.Equals(a.FileName, asset.FileName, StringComparison.OrdinalIgnoreCase)))
                {
                    documentAsset.FileName = fileName;
                }
            }

            // A file is written only to a free path, so an existing image is never overwritten.
            // Either it was identical, or the name was moved to a free suffix.
            if (!File.Exists(target))
            {
                await File.WriteAllBytesAsync(target, asset.Content, cancellationToken);
                // The cache is cleared under the name actually written, which may be the suffixed
                // one.
                IconHelper.ClearImageCache(fileName);
            }
        }

        return document;
    }

    /// <summary>
    /// The full path of an image file inside the image folder, or null when the name points outside of it.
    /// </summary>
    private static string? ResolveImagePath(string imageFolder, string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }

        // An unset image folder falls back to the working directory.
        string root = Path.GetFullPath(string.IsNullOrEmpty(imageFolder) ? "." : imageFolder);
        string target = Path.GetFullPath(Path.Combine(root, fileName));
        string relative = Path.GetRelativePath(root, target);

        // "." means the name resolves to the folder itself, a leading ".." means it climbs out,
        // and a rooted result means another drive. For example, "../x.png" gives "..\x.png" and is
        // rejected, while "sub/x.png" is accepted.
        if (relative == "." || relative == ".." || Path.IsPathRooted(relative)
            || relative.StartsWith(".." + Path.DirectorySeparatorChar, StringComparison.Ordinal)
            || relative.StartsWith(".." + Path.AltDirectorySeparatorChar, StringComparison.Ordinal))
        {
            return null;
        }

        return target;
    }

    private Panel? ToPanel(PanelData row)
    {
        PanelDocument? document;

        try
        {
            // A row that fails to deserialize is logged and skipped as null, so one broken panel
            // does not stop the others from loading.
            document = PanelDocumentSerializer.Deserialize(row.Value);
        }
        catch (PanelDocumentException ex)
        {
            log.LogWarning(ex, "Failed to load panel {PanelId} ({PanelCode}): {Message}", row.Id, row.Code, ex.Message);
            return null;
        }

        return new Panel
        {
            PanelId = row.Id,
            Code = row.Code,
            Name = row.Name,
            Enabled = row.Enabled,
            OnlyAdmin = row.OnlyAdmin,
            AvailableToGuests = row.AvailableToGuests,
            SatelliteUnitApiIds = row.SatelliteUnitApiIds?.ToList(),
            Document = document,
            ContentHash = row.ContentHash,
            Created = row.Created,
            LastModified = row.LastModified,
            CreatedUserId = row.CreatedUserId,
            IsSaved = true,
        };
    }

    /// <summary>
    /// Hides the actual database implementation from the rest of the code, so it will be easier to switch databases in the future.
    /// This version uses a lazy implementation, so it will only load data when it is actually needed. 
    /// </summary>
    internal class DatabaseCache
    {
        private bool? hasAnyPresets;

        private bool? hasAnyCues;

        private bool? hasAnySounds;

        private bool? hasAnyTimelines;

        private bool? hasAnyMusicShows;

        private IList<CustomMenu>? customMenu;

        public Action<string>? Changed { get; set; }

        public void Reset()
        {
            hasAnyPresets = null;
            hasAnyCues = null;
            hasAnySounds = null;
            hasAnyTimelines = null;
            hasAnyMusicShows = null;
            customMenu = null;
        }

        public bool? HasAnyPresets
        {
            get => hasAnyPresets;
            set
            {
                hasAnyPresets = value;
                Changed?.Invoke(nameof(HasAnyPresets));

                UpdateEmptyDatabase();
            }
        }

        public bool? HasAnyCues
        {
            get => hasAnyCues;
            set
            {
                hasAnyCues = value;
                Changed?.Invoke(nameof(HasAnyCues));

                UpdateEmptyDatabase();
            }
        }

        public bool? HasAnySounds
        {
            get => hasAnySounds;
            set
            {
                hasAnySounds = value;
                Changed?.Invoke(nameof(HasAnySounds));

                UpdateEmptyDatabase();
            }
        }

        public bool? HasAnyTimelines
        {
            get => hasAnyTimelines;
            set
            {
                hasAnyTimelines = value;
                Changed?.Invoke(nameof(HasAnyTimelines));

                UpdateEmptyDatabase();
            }
        }

        public bool? HasAnyMusicShows
        {
            get => hasAnyMusicShows;
            set
            {
                hasAnyMusicShows = value;
                Changed?.Invoke(nameof(HasAnyMusicShows));

                UpdateEmptyDatabase();
            }
        }

        public IList<CustomMenu>? CustomMenu
        {
            get => customMenu;
            set
            {
                customMenu = value;
                Changed?.Invoke(nameof(CustomMenu));

                UpdateEmptyDatabase();
            }
        }

        /// <summary>
        /// A null menu list gives false, not null.
        /// </summary>
        public bool? HasCustomMenus => CustomMenu?.Count > 0;

        public Action<bool>? EmptyDatabaseChanged { get; set; }

        /// <summary>
        /// The database counts as empty unless some flag is known to be true, so unknown flags keep
        /// it empty. EmptyDatabaseChanged fires only when the value actually flips.
        /// </summary>
        private void UpdateEmptyDatabase()
        {
            bool newEmpty = true;

            if (HasAnyCues == true || HasAnyPresets == true || HasAnySounds == true || HasAnyTimelines == true || HasAnyMusicShows == true)
            {
                newEmpty = false;
            }

            if (HasCustomMenus == true)
            {
                newEmpty = false;
            }

            if (EmptyDatabase != newEmpty)
            {
                EmptyDatabase = newEmpty;
                EmptyDatabaseChanged?.Invoke(newEmpty);
            }
        }

        public bool EmptyDatabase { get; private set; } = true;
    }

    /// <summary>
    /// Wraps the engine's port operation manager so the docker-side profile authoring tools only depend on
    /// the small, engine-agnostic <see cref="IChannelOverrideTarget" /> interface.
    /// </summary>
    private sealed class ChannelOverrideTarget(PortOperationManager portOperationManager) : IChannelOverrideTarget
    {
        /// <summary>
        /// This passes straight through to the engine. The key identifies the override, so Clear
        /// removes it again.
        /// </summary>
        public void Set(string key, int cosmosId, int startChannel, IReadOnlyList<byte> values)
            => portOperationManager.SetChannelOverride(key, cosmosId, startChannel, values);

        public bool Clear(string key) => portOperationManager.ClearChannelOverride(key);
    }
}
