/*
 * Serves the fixture visualizer API. It lists, reads, saves and deletes views, replaces a view's
 * fixture placements and scene objects, and uploads, serves and removes a view's background photo.
 * A bootstrap action returns the views together with the live fixture control data and the dimmer
 * levels. Views, placements, photos and dimmers are persisted through the storage manager, while
 * fixture state comes from the fixture manager. Every editing action calls ValidateEditPermission
 * before it touches storage, and the photo actions share one extension-to-MIME table.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;

namespace JalneTec.RalriTia.Controllers
{
	/// <summary>
	/// Manages the fixture visualizer views
	/// </summary>
	[Authorize]
	[ApiController]
	[Route("api/[controller]/[action]")]
	public class VisualizerController : ControllerBase
	{
		/// <summary>
		/// Logger used only by UploadPhoto to record the saved photo name.
		/// </summary>
		private readonly ILogger log;
		private readonly IStorageManager storageManager;
		/// <summary>
		/// Source of the live fixture and control pairs that Bootstrap reports.
		/// </summary>
		private readonly IFixtureManager fixtureManager;

		/// <summary>
		/// Create an instance of the controller
		/// </summary>
		public VisualizerController(ILogger<VisualizerController> logger, IStorageManager storageManager, IFixtureManager fixtureManager)
		{
			this.log = logger;
			this.storageManager = storageManager;
			this.fixtureManager = fixtureManager;
		}

		/// <summary>
		/// Keys are bare extensions without the dot, so callers trim the leading '.' first. Upload
		/// uses the table as a whitelist, and GetPhoto uses it to map an extension to a MIME type.
		/// The case-insensitive comparer matters in GetPhoto because that path does not lowercase
		/// the extension, so "PNG" still maps to image/png.
		/// </summary>
		private static readonly Dictionary<string, string> PhotoContentTypes = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
		{
			["jpg"] = "image/jpeg",
			["jpeg"] = "image/jpeg",
			["png"] = "image/png",
			["webp"] = "image/webp"
		};

		/// <summary>
		/// Wraps the synchronous user lookup in a completed task so it can be awaited like the
		/// storage calls.
		/// </summary>
		private Task<User> ValidateUser() => Task.FromResult(this.HttpContext.GetAuthenticatedUser());

		/// <summary>
		/// Throws UnauthorizedAccessException unless the user holds EditVisualizer. This
		/// check runs in addition to the RequiresPermission attribute on each action.
		/// </summary>
		private async Task ValidateEditPermission()
		{
			var user = await this.ValidateUser();

			// Throws before any storage call, so a refused request changes nothing.
			if (!user.HasPermission(UserPermissions.EditVisualizer))
				throw new System.UnauthorizedAccessException();
		}

		/// <summary>
		/// Get the list of visualizer views
		/// </summary>
		[HttpGet("/api/[controller]/views")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.ListResponse> ListViews()
		{
			var list = await this.storageManager.ListVisualizerViews();

			// The total count is simply the size of the full list, because there is no paging.
			return new WebModel.ListResponse(list.Select(v => WebModel.Transform.VisualizerViewToWeb(v)).ToList(), list.Count);
		}

		/// <summary>
		/// Get a single visualizer view
		/// </summary>
		[HttpGet("/api/[controller]/view/{visualizerViewId}")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.ItemResponse> GetView(int visualizerViewId)
		{
			var view = await this.storageManager.GetVisualizerView(visualizerViewId);

			return new WebModel.ItemResponse(WebModel.Transform.VisualizerViewToWeb(view));
		}

		/// <summary>
		/// Create or update a visualizer view
		/// </summary>
		[HttpPut("/api/[controller]/view")]
		[RequiresPermission(UserPermissions.EditVisualizer)]
		public async Task<WebModel.ItemResponse> SaveView([FromBody] WebModel.VisualizerViewModel model)
		{
			await this.ValidateEditPermission();

			var view = WebModel.Transform.VisualizerView(model);

			await this.storageManager.SaveVisualizerView(view);

			// After saving, the view is read back by view.VisualizerViewId. The response therefore
			// reflects what storage holds rather than echoing the incoming model.
			return new WebModel.ItemResponse(WebModel.Transform.VisualizerViewToWeb(await this.storageManager.GetVisualizerView(view.VisualizerViewId)));
		}

		/// <summary>
		/// Delete a visualizer view
		/// </summary>
		[HttpDelete("/api/[controller]/view/{visualizerViewId}")]
		[RequiresPermission(UserPermissions.EditVisualizer)]
		public async Task<WebModel.EmptyResponse> DeleteView(int visualizerViewId)
		{
			await this.ValidateEditPermission();

			await this.storageManager.DeleteVisualizerView(visualizerViewId);

			return new WebModel.EmptyResponse();
		}

		/// <summary>
		/// Replace all the fixture placements for a visualizer view
		/// </summary>
		[HttpPut("/api/[controller]/view/{visualizerViewId}/placements")]
		[RequiresPermission(UserPermissions.EditVisualizer)]
		public async Task<WebModel.ItemResponse> SavePlacements(int visualizerViewId, [FromBody] List<WebModel.VisualizerPlacementModel> models)
		{
			await this.ValidateEditPermission();

			var placements = models.Select(m => WebModel.Transform.VisualizerPlacement(m)).ToList();

			await this.storageManager.SaveVisualizerPlacements(visualizerViewId, placements);

			// The response is built from the transformed list already in memory, not re-read from
			// storage.
			return new WebModel.ItemResponse(placements.Select(p => WebModel.Transform.VisualizerPlacementToWeb(p)).ToList());
		}

		/// <summary>
		/// Replace all the scene objects for a visualizer view
		/// </summary>
		[HttpPut("/api/[controller]/view/{visualizerViewId}/objects")]
		[RequiresPermission(UserPermissions.EditVisualizer)]
		public async Task<WebModel.ItemResponse> SaveObjects(int visualizerViewId, [FromBody] List<WebModel.VisualizerObjectModel> models)
		{
			await this.ValidateEditPermission();

			var objects = models.Select(m => WebModel.Transform.VisualizerObject(m)).ToList();

			await this.storageManager.SaveVisualizerObjects(visualizerViewId, objects);

			// Same pattern as placements: the response round-trips the objects through both
			// transforms without reloading them.
			return new WebModel.ItemResponse(objects.Select(o => WebModel.Transform.VisualizerObjectToWeb(o)).ToList());
		}

		/// <summary>
		/// Upload the background photo for a visualizer view
		/// </summary>
		[HttpPost("/api/[controller]/view/{visualizerViewId}/photo")]
		[DisableFormValueModelBinding]
		[RequiresPermission(UserPermissions.EditVisualizer)]
		public async Task<WebModel.ItemResponse> UploadPhoto(int visualizerViewId)
		{
			await this.ValidateEditPermission();

			// Non-multipart bodies are rejected before any header parsing, for example a request
			// sent as application/json. The check uses Contains, so any content type with
			// "multipart/" anywhere in it passes.
			if (string.IsNullOrEmpty(this.Request.ContentType) || !this.Request.ContentType.Contains("multipart/", System.StringComparison.OrdinalIgnoreCase))
				throw new System.InvalidOperationException("Expected a multipart/form-data upload");

			var mediaTypeHeader = MediaTypeHeaderValue.Parse(this.Request.ContentType);
			// Strips surrounding quotes, so boundary="----abc" becomes ----abc.
			var boundary = HeaderUtilities.RemoveQuotes(mediaTypeHeader.Boundary).Value;

			if (string.IsNullOrEmpty(boundary))
				throw new System.InvalidOperationException("Missing multipart boundary");

			// Form model binding is disabled on this action, which leaves the body unread so
			// MultipartReader can stream it section by section.
			var reader = new MultipartReader(boundary, this.Request.Body);
			var section = await reader.ReadNextSectionAsync();

			// Sections without a file name, such as plain form fields, are skipped. The first file
			// section ends the request, and any later sections are never read.
			while (section != null)
			{
				if (ContentDispositionHeaderValue.TryParse(section.ContentDisposition, out var contentDisposition)
					&& (!StringSegment.IsNullOrEmpty(contentDisposition.FileName) || !StringSegment.IsNullOrEmpty(contentDisposition.FileNameStar)))
				{
					// The encoded filename* parameter is preferred over the plain filename when
					// both are present.
					var originalFileName = HeaderUtilities.RemoveQuotes(contentDisposition.FileNameStar.HasValue ? contentDisposition.FileNameStar : contentDisposition.FileName).Value;
					// Directory parts are stripped before the extension is taken. For example,
					// "stage.photo.JPG" gives ".JPG" and then "jpg", while a name with no
					// extension gives "" and is rejected below.
					var extension = Path.GetExtension(Path.GetFileName(originalFileName)).TrimStart('.').ToLowerInvariant();

					if (!PhotoContentTypes.ContainsKey(extension))
						throw new System.InvalidOperationException("Unsupported photo type '" + extension + "' (expected jpg, png or webp)");

					// Streams the section body straight to storage and receives the stored file
					// name, which the response then returns.
					var fileName = await this.storageManager.SaveVisualizerViewPhoto(visualizerViewId, extension, section.Body);

					this.log.LogInformation("Saved visualizer photo {FileName} for view {VisualizerViewId}", fileName, visualizerViewId);

					return new WebModel.ItemResponse(new { FileName = fileName });
				}

				section = await reader.ReadNextSectionAsync();
			}

			// Reached when no section carried a file name, including an empty multipart body.
			throw new System.InvalidOperationException("No file in upload request");
		}

		/// <summary>
		/// Remove the background photo from a visualizer view
		/// </summary>
		[HttpDelete("/api/[controller]/view/{visualizerViewId}/photo")]
		[RequiresPermission(UserPermissions.EditVisualizer)]
		public async Task<WebModel.EmptyResponse> DeletePhoto(int visualizerViewId)
		{
			await this.ValidateEditPermission();

			await this.storageManager.DeleteVisualizerViewPhoto(visualizerViewId);

			return new WebModel.EmptyResponse();
		}

		/// <summary>
		/// Get the background photo for a visualizer view
		/// </summary>
		[HttpGet("/api/[controller]/view/{visualizerViewId}/photo")]
		[AnyAuthenticatedUser]
		[NoUserActivity]
		public async Task<IActionResult> GetPhoto(int visualizerViewId)
		{
			var view = await this.storageManager.GetVisualizerView(visualizerViewId);

			// A view with no photo recorded returns 404 rather than an error.
			if (string.IsNullOrEmpty(view.PhotoFileName))
				return this.NotFound();

			var fullFileName = this.storageManager.GetVisualizerPhotoFullFileName(view.PhotoFileName);

			// A photo name whose file is gone from disk also returns 404.
			if (!System.IO.File.Exists(fullFileName))
				return this.NotFound();

			var extension = Path.GetExtension(view.PhotoFileName).TrimStart('.');
			// Extensions missing from the table fall back to a generic binary type.
			var contentType = PhotoContentTypes.GetValueOrDefault(extension, "application/octet-stream");
			var stream = System.IO.File.OpenRead(fullFileName);

			// The File result takes the open stream and disposes it after the response is written.
			return this.File(stream, contentType);
		}

		/// <summary>
		/// Get a bootstrap model with all the views along with the live fixture state
		/// </summary>
		[HttpGet]
		[AnyAuthenticatedUser]
		public async Task<WebModel.ItemResponse> Bootstrap()
		{
			var model = new WebModel.VisualizerBootstrapModel();

			var views = await this.storageManager.ListVisualizerViews();
			model.Views = views.Select(v => WebModel.Transform.VisualizerViewToWeb(v)).ToList();

			foreach (var (fixture, control) in this.fixtureManager.GetAllFixtureControlDataWithInstances())
			{
				// Make sure the function list is built
				control.Personality.PopulateFunctions();

				// The transform reads the personality's functions, so it has to run after
				// PopulateFunctions.
				model.Fixtures.Add(WebModel.Transform.FixtureControlToWeb(fixture, control));
			}

			// The dimmers give the master brightness and the per-zone brightness
			model.MasterDimmer = this.storageManager.MasterDimmer;

			var zones = await this.storageManager.ListZones();
			// Builds one entry per zone, keyed by ZoneId, with the dimmer level read from storage.
			// ToDictionary throws if two zones share an id.
			model.ZoneDimmers = zones.ToDictionary(z => z.ZoneId, z => this.storageManager.GetZoneDimmer(z.ZoneId));

			return new WebModel.ItemResponse(model);
		}
	}
}
