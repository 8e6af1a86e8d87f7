using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Mime;
using System.Text.Json;
using System.Text.Json.Nodes;
using JalneTec.RalriTia.Authorization;
using System.ComponentModel.DataAnnotations;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using System.Text.Json.Serialization;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.Extensions.DependencyInjection;
using Mvc = Microsoft.AspNetCore.Mvc;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        private JalneTec.RalriTia.Services.PluginFeedClient PluginFeedClient
            => HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Services.PluginFeedClient>();

        private JalneTec.RalriTia.Services.PluginUpdateService PluginUpdateService
            => HttpContext.RequestServices.GetRequiredService<JalneTec.RalriTia.Services.PluginUpdateService>();

        /// <summary>
        /// The catalog of installable plug-ins, marked stale when only an old copy could be had.
        /// </summary>
        [Mvc.HttpGet("/api/[controller]/plugins/catalog")]
        [RequiresLicense(LicensedFeature.PluginUpdates)]
        [RequiresPermission(UserPermissions.ChangePluginSettings)]
        public async Task<ItemResponse> GetPluginCatalog([FromQuery] bool refresh = false)
        {
            User user = await ValidateUser();
            // The attribute already names ChangePluginSettings. This check repeats it against the user
            // ValidateUser returns.
            if (!user.HasPermission(UserPermissions.ChangePluginSettings))
                throw new UnauthorizedAccessException();

            PluginCatalog? catalog = null;
            string? error = null;
            bool stale = false;
            try
            {
                // With refresh the feed is fetched again. Otherwise GetCatalogAsync is given
                // CatalogMaxAge as the age limit for a stored copy.
                catalog = refresh
                    ? await PluginFeedClient.RefreshAsync(HttpContext.RequestAborted)
                    : await PluginFeedClient.GetCatalogAsync(CatalogMaxAge, HttpContext.RequestAborted);
            }
            catch (OperationCanceledException) when (HttpContext.RequestAborted.IsCancellationRequested)
            {
                // A cancel caused by the caller leaving is rethrown rather than treated as a feed
                // failure, so a dropped request never falls back to the stored catalog.
                throw;
            }
            catch (Exception ex)
            {
                // Falls back to the stored catalog and passes the error along.
                catalog = await PluginFeedClient.GetCachedAsync();
                error = ex.Message;
                // After a failure the answer is marked stale only when a stored copy exists. With
                // no copy, the catalog is null, stale stays false and only the error is returned.
                stale = catalog is not null;
            }
            // A catalog that loaded without error can still be older than CatalogMaxAge, and it is
            // then marked stale too. If FetchedAt was 10 minutes ago and CatalogMaxAge is 5
            // minutes, stale becomes true.
            if (catalog is not null && !stale && DateTimeOffset.UtcNow - catalog.FetchedAt > CatalogMaxAge)
                stale = true;

            return new ItemResponse(await BuildCatalogModel(catalog, stale, error));
        }

        /// <summary>
        /// The web app manifest that lets a panel be installed on a device.
        /// </summary>
        [Mvc.HttpGet("/api/[controller]/panel/manifest")]
        [RequiresLicense(LicensedFeature.Panels)]
        [AllowAnonymous]
        [NoUserActivity]
        public async Task<IActionResult> GetPanelManifest([FromQuery] string code)
        {
            // The manifest is anonymous, so the user may be null. Only a user who may see the
            // panel gets its real name, and everyone else gets the product name.
            User? user = await ValidateUser(true);

            // The code is checked for form before any lookup, and an empty or malformed code gives
            // the same NotFound as an unknown one.
            Panel? panel = !string.IsNullOrEmpty(code) && PanelDocumentValidator.IsValidCode(code)
                ? await storageManager.GetPanelByCode(code)
                : null;
            if (panel is null) return NotFound();

            // The entry point carries the code, so the installed copy lands on the panel it belongs to.
            return new JsonResult(new
            {
                name = panel.IsVisibleTo(user) ? panel.Name : configManager.ProductName,
                startUrl = "/guest/panel?code=" + Uri.EscapeDataString(panel.Code) + "&kiosk=1",
                icons = new[]
                {
                    new { src = "/favicon-192x192.png", sizes = "192x192", type = "image/png" },
                    new { src = "/favicon-512x512.png", sizes = "512x512", type = "image/png" },
                },
                backgroundColor = "#0b111c",
                themeColor = "#0b111c",
                display = "fullscreen",
            })
            {
                // JsonResult would otherwise send application/json, and browsers expect the
                // manifest type for an installable app.
                ContentType = "application/manifest+json",
            };
        }

        /// <summary>
        /// The panels the user may see, without their documents. The canvas size and theme are
        /// there so the list avatar can draw the panel instead of the heavy document arriving first.
        /// </summary>
        [Mvc.HttpGet("/api/[controller]/panels")]
        [RequiresLicense(LicensedFeature.Panels)]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public async Task<ListResponse> ListPanels()
        {
            User? user = await ValidateUser();
            // An editor sees every panel, including ones IsVisibleTo would hide.
            bool canEdit = user?.HasPermission(UserPermissions.ChangeCustomMenu) ?? false;

            // An install that routes to a main unit does not hand out the Satellite Unit lists.
            bool satellite = configManager.RoutesToMainUnit;

            // The list is ordered by name, ignoring case, so panels whose names differ only in
            // case appear next to each other.
            var panels = (await storageManager.GetPanels())
                // A panel the user cannot see is simply not there.
                .Where(x => canEdit || x.IsVisibleTo(user))
                .OrderBy(x => x.Name, StringComparer.OrdinalIgnoreCase)
                .Select(x => new
                {
                    id = x.PanelId,
                    code = x.Code,
                    name = x.Name,
                    enabled = x.Enabled,
                    onlyAdmin = x.OnlyAdmin,
                    availableToGuests = x.AvailableToGuests,
                    allowedSatelliteUnitApiIds = satellite ? null : x.SatelliteUnitApiIds,
                    themeId = x.Document.Theme.Id,
                    canvasWidth = x.Document.Canvas.Width,
                    canvasHeight = x.Document.Canvas.Height,
                    pageCount = x.Document.Pages.Count(),
                    lastModified = x.LastModified,
                })
                .ToList();
            return new ListResponse(panels, panels.Count);
        }

        /// <summary>
        /// Imports a panel from an uploaded bundle.
        /// </summary>
        [Mvc.HttpPost("/api/[controller]/panel/import")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [UserActivity("Panel", "Import")]
        public async Task<ItemResponse> ImportPanel([FromForm] IFormFile file)
        {
            User user = await ValidateUser();
            if (file is null || file.Length == 0) throw new ArgumentException("No file supplied");
            // The size is checked before anything is copied, so an oversized upload is never
            // buffered.
            if (file.Length > MaxPanelBundleBytes) throw new ArgumentException("The panel file is too large");

            await using var stream = file.OpenReadStream();
            // The upload is copied into memory so the importer gets a seekable stream that starts
            // at position 0.
            using var buffer = new MemoryStream();
            await stream.CopyToAsync(buffer, HttpContext.RequestAborted);
            buffer.Position = 0;

            var panel = await ImportPanelStream(buffer, user?.UserId);
            return new ItemResponse(new { id = panel.PanelId, code = panel.Code, name = panel.Name });
        }

        /// <summary>
        /// A panel shipped with the program. A sample is just a panel, so installing it is
        /// importing one.
        /// </summary>
        [Mvc.HttpPost("/api/[controller]/panel/sample/install")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [UserActivity("Panel", "Install sample")]
        public async Task<ItemResponse> InstallPanelSample([FromQuery] string name)
        {
            User user = await ValidateUser();

            // SafeFileName returning null rejects names that could leave the sample folder. Any
            // rejected name gives the same not-found error as a missing file.
            if (string.IsNullOrEmpty(name) || PanelBundle.SafeFileName(name) == null)
                throw new KeyNotFoundException("Sample not found");

            string path = Path.Combine(PanelSampleFolder, name + ".panel.json");
            if (!System.IO.File.Exists(path))
                throw new KeyNotFoundException("Sample not found");

            // A sample goes through the same importer as an upload.
            byte[] json = await System.IO.File.ReadAllBytesAsync(path, HttpContext.RequestAborted);
            using var buffer = new MemoryStream(json);
            var panel = await ImportPanelStream(buffer, user?.UserId);
            return new ItemResponse(new { id = panel.PanelId, code = panel.Code, name = panel.Name });
        }

        /// <summary>
        /// Imports a panel, turning a panel document error into an argument error so the user
        /// sees the import refused.
        /// </summary>
        private async Task<Panel> ImportPanelStream(System.IO.Stream stream, int? userId)
        {
            try
            {
                return await storageManager.ImportPanel(stream, userId, HttpContext.RequestAborted);
            }
            catch (PanelDocumentException ex)
            {
                // A document error turns into an ArgumentException, with the original kept as the
                // inner exception, so it is reported as a refused import.
                throw new ArgumentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Downloads a panel as a bundle, so it can be moved to another system.
        /// </summary>
        [Mvc.HttpGet("/api/[controller]/panel/export")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [UserActivity("Panel", "Export")]
        public async Task<IActionResult> ExportPanel([FromQuery] int id)
        {
            var panel = (await storageManager.GetPanels()).FirstOrDefault(x => x.PanelId == id);
            if (panel is null) return NotFound();

            // The buffer is not disposed here because File takes ownership of the stream and
            // disposes it after the response is written.
            var buffer = new MemoryStream();
            await storageManager.ExportPanel(panel, buffer, HttpContext.RequestAborted);
            buffer.Position = 0;

            // The download name is the panel code plus .dmxpanel, and it is sent as a zip.
            return File(buffer, "application/zip", panel.Code + ".dmxpanel");
        }

        /// <summary>
        /// Replaces a panel's document from an uploaded bundle.
        /// </summary>
        [Mvc.HttpPost("/api/[controller]/panel/replace")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [UserActivity("Panel", "Replace")]
        public async Task<EmptyResponse> ReplacePanel([FromQuery] int id, [FromForm] IFormFile file)
        {
            if (file is null || file.Length == 0) throw new ArgumentException("No file supplied");
            if (file.Length > MaxPanelBundleBytes) throw new ArgumentException("The panel file is too large");

            await using var stream = file.OpenReadStream();
            using var buffer = new MemoryStream();
            await stream.CopyToAsync(buffer, HttpContext.RequestAborted);
            buffer.Position = 0;

            try
            {
                // A false return means no panel has this id, and it is reported the same way as
                // the other endpoints report a missing panel.
                if (!await storageManager.ReplacePanelDocument(id, buffer, HttpContext.RequestAborted))
                    throw new KeyNotFoundException("Panel not found");
            }
            catch (PanelDocumentException ex)
            {
                throw new ArgumentException(ex.Message, ex);
            }
            return new EmptyResponse();
        }

        /// <summary>
        /// Saves a panel's settings without touching the design.
        /// </summary>
        [Mvc.HttpPut("/api/[controller]/panel/settings")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [UserActivity("Panel", "Save settings")]
        public async Task<EmptyResponse> SavePanelSettings([FromBody] PanelSettingsRequest request)
        {
            var panel = (await storageManager.GetPanels()).FirstOrDefault(x => x.PanelId == request.Id)
                        ?? throw new KeyNotFoundException("Panel not found");
            // An empty or blank name keeps the current name. The flags are always overwritten, so
            // the request must send them all.
            if (!String.IsNullOrWhiteSpace(request.Name))
                panel.Name = request.Name.Trim();
            panel.Enabled = request.Enabled;
            panel.OnlyAdmin = request.OnlyAdmin;
            panel.AvailableToGuests = request.AvailableToGuests;
            if (request.SatelliteUnitApiIds is null)
            {
                // null lifts the restriction.
                panel.SatelliteUnitApiIds = null;
            }
            else
            {
                // Only ids that name a Satellite Unit are kept.
                var satelliteApis = (await storageManager.ListSatelliteUnitApis()).Select(x => x.ApiId).ToHashSet();
                // Unknown ids are dropped without an error, and duplicates are removed and the
                // rest sorted, so saving [5, 3, 5, 99] with no unit 99 stores [3, 5]. An empty
                // list stays empty, which is different from null.
                panel.SatelliteUnitApiIds = request.SatelliteUnitApiIds
                    .Where(satelliteApis.Contains).Distinct().Order().ToList();
            }
            await storageManager.SavePanel(panel);
            return new EmptyResponse();
        }

        /// <summary>
        /// Removes a panel.
        /// </summary>
        /// <param name="id">Id of the panel to remove.</param>
        [Mvc.HttpDelete("/api/[controller]/panel")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        public async Task<EmptyResponse> DeletePanel([FromQuery] int id)
        {
            // DeletePanel returns false when no panel has this id, and that becomes a not-found
            // error.
            if (!await storageManager.DeletePanel(id))
                throw new KeyNotFoundException("Panel not found");

            return new EmptyResponse();
        }

        /// <summary>
        /// A panel and its whole document, for the designer to draw and edit.
        /// </summary>
        [Mvc.HttpGet("/api/[controller]/panel/document")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [UserActivity("Panel", "Open in designer")]
        public async Task<IActionResult> GetPanelDocument([FromQuery] int id)
        {
            var panel = (await storageManager.GetPanels()).FirstOrDefault(x => x.PanelId == id)
                        ?? throw new KeyNotFoundException("Panel not found");
            var result = new JsonObject
            {
                ["id"] = panel.PanelId,
                ["code"] = panel.Code,
                ["name"] = panel.Name,
                ["enabled"] = panel.Enabled,
                ["contentHash"] = panel.ContentHash ?? "",
                ["document"] = JsonNode.Parse(PanelDocumentSerializer.Serialize(panel.Document, false)),
            };
            return Content(result.ToJsonString(), "application/json");
        }
 
        /// <summary>
        /// Saves a panel's design. When the panel changed since the designer opened it, nothing
        /// is written and the conflict is reported.
        /// </summary>
        [Mvc.HttpPut("/api/[controller]/panel/document")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [UserActivity("Panel", "Save design")]
        public async Task<ItemResponse> SavePanelDocument()
        {
            using var reader = new StreamReader(Request.Body);
            string body = await reader.ReadToEndAsync(HttpContext.RequestAborted);
            var request = PanelDesignSave.Parse(body);

            // The one lock spans the read, the hash check and the write, so two saves cannot both
            // pass the check against the same hash and both be written. It is taken only after the
            // body is read and parsed, so a slow upload holds no other save back.
            await PanelDesignSaveLock.WaitAsync(HttpContext.RequestAborted);
            try
            {
                var panel = (await storageManager.GetPanels()).FirstOrDefault(x => x.PanelId == request.Id)
                            ?? throw new KeyNotFoundException("Panel not found");

                // The designer says which document it opened. Without this, a tab that was left
                // open would write over what another tab just saved.
                if (request.Conflicts(panel.ContentHash))
                    return new ItemResponse(new { saved = false, conflict = true, contentHash = panel.ContentHash ?? "" });

                panel.Document = request.Document;
                await storageManager.SavePanel(panel);

                // Looked up again so the answer carries the new content hash, which the designer
                // uses as the base for its next save.
                var saved = (await storageManager.GetPanels()).FirstOrDefault(x => x.PanelId == request.Id);
                // Both the hash and the date come from the record read after the save. If that
                // record is gone, the hash is empty and the date is null.
                return new ItemResponse(new { saved = true, conflict = false, contentHash = saved?.ContentHash ?? "", lastModified = saved?.LastModified });
            }
            finally
            {
                PanelDesignSaveLock.Release();
            }
        }
        /// <summary>
        /// The Satellite Units a panel may be shown on: approved ones the panel is not
        /// restricted away from.
        /// </summary>
        [Mvc.HttpGet("/api/[controller]/panel/targets")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [NoUserActivity]
        public async Task<ListResponse> ListPanelTargets([FromQuery] int id)
        {
            // Nothing to target when running as a Satellite Unit.
            if (configManager.RunsAsSatellite) return new ListResponse(Array.Empty<SatelliteUnitModel>(), 0);

            var panel = (await storageManager.GetPanels()).FirstOrDefault(x => x.PanelId == id)
                        ?? throw new KeyNotFoundException("Panel not found");
            var satelliteUnits = (await storageManager.ListSatelliteUnitApis())
                .Where(x => x.Approved && panel.IsAllowedForSatelliteUnit(x.ApiId))
                .Select(ToSatelliteUnitModel)
                .OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
            return new ListResponse(satelliteUnits, satelliteUnits.Count);
        }

        /// <summary>
        /// Puts a panel on the chosen Satellite Units' device panels right now, and reports for
        /// each unit whether it was sent, offline or not allowed.
        /// </summary>
        [Mvc.HttpPost("/api/[controller]/panel/show")]
        [RequiresLicense(LicensedFeature.Panels)]
        [RequiresPermission(UserPermissions.ChangeCustomMenu)]
        [UserActivity("Panel", "Show on Satellite Units")]
        public async Task<ListResponse> ShowPanelOnSatelliteUnits([FromBody] PanelShowRequest request)
        {
            if (request == null) throw new ArgumentException("The request names no panel.");
            var panel = (await storageManager.GetPanels()).FirstOrDefault(x => x.PanelId == request.Id)
                        ?? throw new KeyNotFoundException("Panel not found");

            var host = HttpContext.RequestServices.GetRequiredService<ILinkedUnitServerHost>();
            var apis = (await storageManager.ListSatelliteUnitApis())
                .ToDictionary(x => x.ApiId);

            var results = new List<PanelShowResult>();
            // Each unit is handled once even if it is listed twice. A missing list means no units
            // and an empty result.
            foreach (int apiId in (request.ApiIds ?? new List<int>()).Distinct())
            {
                // When the id is unknown, TryGetValue leaves api null, which is why the result
                // falls back to an empty name.
                if (!apis.TryGetValue(apiId, out Api api) || !api.Approved
                    || !panel.IsAllowedForSatelliteUnit(apiId) || !panel.Enabled)
                {
                    // The unit is unknown, not approved or restricted, or the panel is disabled.
                    results.Add(new PanelShowResult { ApiId = apiId, Name = api?.Name ?? "", Status = "NOTALLOWED" });
                    continue;
                }

                // Nothing is sent to a unit that is not connected. A failed send is reported as
                // OFFLINE just like a unit that is not connected.
                bool sent = linkedUnitRegistry.IsConnected(apiId)
                    && await host.SendShowPanel(apiId, panel.Code, request.PageId);
                results.Add(new PanelShowResult { ApiId = apiId, Name = api.Name, Status = sent ? "SENT" : "OFFLINE" });
            }
            return new ListResponse(results, results.Count);
        }
    }
}
