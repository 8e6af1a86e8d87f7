using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// Resolves a demo panel's preset tokens to preset codes (creating any
        /// missing presets from their bundle template) and binds + imports the
        /// panel's configuration template. Returns the imported panel's code,
        /// or null when the demo panel is unknown or already imported.
        /// </summary>
        private async Task<string> ImportDemoPanel(User user, string code)
        {
            if (!user.HasPermission(UserPermissions.ChangeCustomMenu))
                throw new System.UnauthorizedAccessException();

            var demoPanel = JalneTec.RalriTia.Panels.DemoPanels.Find(code);
            if (demoPanel is null || !System.IO.File.Exists(DemoPanelSampleFile(demoPanel)))
                return null;

            // A panel whose document already carries this demo panel's code (Bind writes it) counts
            // as imported, so a second call returns null instead of creating a duplicate.
            if ((await storageManager.GetPanels()).Any(p => p.Document?.Code == demoPanel.Code))
                return null;

            // 1. Find or create presets referenced by preset tokens
            var demoPresetTemplates = LoadDemoPresets();
            // Distinct, ordinal preset names keep a preset shared by several tokens from being
            // created twice; names with no bundle template are skipped here.
            foreach (var presetName in demoPanel.Presets.Values.Distinct(StringComparer.Ordinal))
            {
                var template = demoPresetTemplates.FirstOrDefault(p => p.Name == presetName);
                if (template != null)
                    await CreateDemoDataPreset(template.Code);
            }

            // 2. Pair the panel's preset token names with the presets that now exist
            var allPresets = await storageManager.ListPresets(false, null, false);
            // Ordinal keys with TryAdd mean the first preset listed under a name is bound, and
            // later duplicates are ignored.
            var presetTokenValues = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var preset in allPresets)
                presetTokenValues.TryAdd(preset.Name, preset.Code);

            // 3. Host zone substitution, then bind + import
            string hostZoneCode = null;
            if (demoPanel.ZoneCode != null)
            {
                // Zones without a code cannot be substituted, so they are dropped; ordering by
                // ZoneId makes the choice repeatable.
                var allZones = (await storageManager.ListZones())
                    .Where(x => !string.IsNullOrEmpty(x.Code))
                    .OrderBy(x => x.ZoneId)
                    .ToList();

                var colorZoneIds = HttpContext.RequestServices.GetRequiredService<IFixtureControlSource>()
                    .GetAllFixtureControlDataWithInstances()
                    .Where(x => x.Instance.Enabled && x.Instance.ZoneId.HasValue && x.Data?.Personality?.HasColor == true)
                    .Select(x => x.Instance.ZoneId.Value)
                    .ToHashSet();

                // The lowest-id zone with an enabled colour fixture is preferred; otherwise the
                // lowest-id zone is used; with no zones the host code stays null.
                var candidate = allZones.FirstOrDefault(x => colorZoneIds.Contains(x.ZoneId))
                             ?? allZones.FirstOrDefault();

                hostZoneCode = candidate?.Code;
            }

            var demoPanelConfig = JalneTec.RalriTia.Panels.DemoPanels.Bind(demoPanel, await System.IO.File.ReadAllTextAsync(DemoPanelSampleFile(demoPanel), HttpContext.RequestAborted), presetTokenValues, hostZoneCode);
            // The bound configuration is UTF-8 encoded so the import reads it as a stream, the
            // same way it reads an uploaded file.
            using var ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(demoPanelConfig));
            return (await ImportPanelStream(ms, user.UserId)).Code;
        }

        /// <summary>
        /// Downloads (or refreshes) a companion file of the named control-surface
        /// template from the cloud service into the configured Transfer folder.
        ///
        /// Response carries the saved filename + byte length so the SPA
        /// can surface a friendly toast after the file lands.
        /// </summary>
        public async Task<TemplateCompanionDownloadResponse> DownloadTemplateCompanion(
            string model,
            string kind)
        {
            _ = await ValidateUser(false);

            if (string.IsNullOrWhiteSpace(model) || string.IsNullOrWhiteSpace(kind))
                throw new System.ArgumentException("Model and kind are required.");

            var transferFolder = configManager.CurrentHostConfig.TransferFolder;
            if (string.IsNullOrWhiteSpace(transferFolder))
                throw new System.InvalidOperationException("Transfer folder is not configured.");

            Directory.CreateDirectory(transferFolder);

            // Discover the on-disk filename via the existing
            // file-list endpoint so the local copy matches whatever
            // the cloud service has stored.
            //
            // Fall back to the legacy "ControlSurfaceTemplate-{Model}-{Kind}.bin"
            // if the lookup fails so the download still has a destination.
            string fileName = $"ControlSurfaceTemplate-{model}-{kind}.bin";
            try
            {
                var fileList = await webServiceClient.GetDemoFiles(
                    ControlSurfaceTemplateCloudType);
                // Model and kind match case-insensitively; when several entries match, the first
                // one listed wins.
                var match = fileList?.FirstOrDefault(f =>
                    string.Equals(f.Model, model, StringComparison.OrdinalIgnoreCase));
                var companion = match?.CompanionFiles?.FirstOrDefault(c =>
                    string.Equals(c.Kind, kind, StringComparison.OrdinalIgnoreCase));
                // A blank blob name keeps the fallback name instead of producing an empty
                // destination.
                if (!string.IsNullOrWhiteSpace(companion?.BlobName))
                    fileName = Path.GetFileName(companion.BlobName);
            }
            catch (System.Exception listEx)
            {
                log.LogWarning(listEx,
                    "Failed to resolve companion filename for template '{Model}' kind '{Kind}' - falling back to {Fallback}.",
                    model, kind, fileName);
            }

            // Strips any directory part a second time, so a blob name or the model and kind in the
            // fallback name cannot place the file outside the transfer folder.
            fileName = Path.GetFileName(fileName);
            if (string.IsNullOrWhiteSpace(fileName))
                throw new System.InvalidOperationException("Companion filename resolved to an empty string.");

            var destination = Path.Combine(transferFolder, fileName);

            try
            {
                using var source = await webServiceClient.GetDemoFileCompanion(
                    ControlSurfaceTemplateCloudType, model, kind);
                // File.Create truncates an existing file, so a repeat download replaces the
                // earlier copy rather than appending to it.
                await using var target = System.IO.File.Create(destination);
                await source.CopyToAsync(target);
            }
            catch (System.Exception ex)
            {
                log.LogWarning(ex,
                    "Failed to download companion '{Kind}' for template '{Model}': {Message}",
                    kind, model, ex.Message);
                // Every download failure is reported as KeyNotFoundException, with the original
                // exception kept only in the log; a partly written file may remain at the
                // destination.
                throw new KeyNotFoundException(
                    $"Companion '{kind}' for template '{model}' could not be downloaded.");
            }

            // The size is read back from disk after the streams are disposed, so it reflects the
            // bytes actually written.
            var size = new FileInfo(destination).Length;
            log.LogInformation(
                "Saved template companion '{Kind}' for template '{Model}' to Transfer/{FileName} ({Bytes} bytes).",
                kind, model, fileName, size);

            return new TemplateCompanionDownloadResponse
            {
                FileName = fileName,
                SizeBytes = size
            };
        }
    }
}
