using System.Text.RegularExpressions;
using JalneTec.RalriTia.StaticFiles;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;
using Serilog;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// Serves the Custom Panels browser head under <see cref="RequestPath"/>, and takes the
/// report it sends once it has started.
/// </summary>
public static partial class PanelWebFiles
{
	/// <summary>
	/// Where the panel's built files are served from. The head is a folder with an
	/// <c>index.html</c>, or its gzipped form, in it.
	/// </summary>
	public const string RequestPath = "/api/panelweb";

	/// <summary>
	/// Where the browser head reports that it has started, and how.
	/// </summary>
	public const string StartReportPath = RequestPath + "/started";

	/// <summary>How much of a start report is read, in bytes.</summary>
	const int StartReportMaxBytes = 600;

	public static IApplicationBuilder UsePanelWebFiles(this IApplicationBuilder app)
	{
		// A panel's own images, fonts and stylesheets are found by name, whatever the host
		// serves them as by default — so the extensions a panel is likely to use are added.
		var contentTypes = new FileExtensionContentTypeProvider();
		contentTypes.Mappings[".wasm"] = "application/wasm";
		contentTypes.Mappings[".dat"] = "application/octet-stream";
		contentTypes.Mappings[".dll"] = "application/octet-stream";
		contentTypes.Mappings[".webcil"] = "application/octet-stream";
		contentTypes.Mappings[".pdb"] = "application/octet-stream";
		contentTypes.Mappings[".blat"] = "application/octet-stream";
		contentTypes.Mappings[".clr"] = "application/octet-stream";
		contentTypes.Mappings[".ttf"] = "font/ttf";
		contentTypes.Mappings[".webmanifest"] = "application/manifest+json";

		// Read from disk on each request, as the MVC ones are, so "what the panel is made of"
		// never depends on when this ran. Searched for rather than resolved per build
		// configuration, so a head that was built can be replaced without restarting.
		var files = new LazyRootFileProvider();

		// Only decides what is logged at startup; the provider searches again on its own when
		// first used.
		var root = FindRoot();
		if (root != null) Log.Logger.Information("Custom Panels browser head: {PanelWebRoot}", root);
		else Log.Logger.Information(
			"Custom Panels browser head is not part of this build: panels open on the touchscreen, not in a browser");

		// A browser head reports that it has started, so that a panel that has blanked
		// itself can be seen to have started at all.
		app.Use(async (context, next) =>
		{
			// Handled ahead of the static files, so a POST to the report path never reaches them;
			// the match ignores case.
			if (HttpMethods.IsPost(context.Request.Method) &&
				context.Request.Path.Equals(StartReportPath, StringComparison.OrdinalIgnoreCase))
			{
				await LogStartReportAsync(context);
				return;
			}

			await next();
		});

		// Runs before UseStaticFiles so a gzipped variant can be chosen first; the provider is
		// passed lazily, as the same instance.
		app.UseGzipVariants(RequestPath, () => files, contentTypes);

		return app.UseStaticFiles(GzipVariants.Configure(new StaticFileOptions
		{
			RequestPath = RequestPath,
			FileProvider = files,
			ContentTypeProvider = contentTypes,
			// Whatever *isn't* in the lists above isn't served for this request path at all.
			ServeUnknownFileTypes = false,
			OnPrepareResponse = ctx =>
				ctx.Context.Response.Headers.CacheControl = CacheControlFor(ctx.Context.Request.Path.Value)
		}));
	}

	/// <summary>
	/// Logs what a head says about how it has started.
	///
	/// Read with a fixed limit rather than <c>ReadToEndAsync</c>, which is unbounded: any
	/// client may post this, so "what does a Wasm panel report that it has started?" can't
	/// be allowed to also mean "how much memory can anyone fill?".
	/// </summary>
	static async Task LogStartReportAsync(HttpContext context)
	{
		// The request body is read into this fixed buffer only, so at most 600 bytes are looked at
		// whatever the client sends; anything past that is left unread.
		var buffer = new byte[StartReportMaxBytes];
		// ReadAtLeastAsync with throwOnEndOfStream false returns fewer bytes on a short body, and
		// zero on an empty one, rather than throwing.
		var length = await context.Request.Body.ReadAtLeastAsync(buffer, buffer.Length, throwOnEndOfStream: false,
			cancellationToken: context.RequestAborted);

		// Control characters become spaces so a report can't break a log line; a multi-byte
		// character cut at the 600-byte limit decodes to a replacement character, not an error.
		var text = new string(System.Text.Encoding.UTF8.GetString(buffer, 0, length)
			.Select(c => char.IsControl(c) ? ' ' : c).ToArray()).Trim();

		// An empty or all-whitespace report is not logged, but still answered with 204.
		if (text.Length > 0)
			Log.Logger.Debug("Panel browser head started on {PanelWebClient} ({PanelWebUserAgent}): {PanelWebStart}",
				context.Connection.RemoteIpAddress?.ToString(), context.Request.Headers.UserAgent.ToString(), text);

		context.Response.StatusCode = StatusCodes.Status204NoContent;
	}

	/// <summary>The cache policy for a file served by the panel's own files — shared with the generic route.</summary>
	public static string CacheControlFor(string? requestPath)
	{
		// A null path is treated as empty, which falls through to "no-cache".
		var name = requestPath ?? string.Empty;

		// The fingerprint is part of the *name* after decompression — `dotnet.abc123.js.gz`
		// is still that file, just compressed — so the suffix has to come off before it's read.
		if (name.EndsWith(".gz", StringComparison.OrdinalIgnoreCase))
			name = name[..^".gz".Length];

		// A fingerprinted framework file gets a new name whenever its contents change, so
		// whatever is held under its name can be cached for good.
		if (name.Contains("/_framework/", StringComparison.Ordinal) && FingerprintedFile().IsMatch(Path.GetFileName(name)))
			return "public, max-age=31536000, immutable";

		// Anything else may change in place, so it is checked again each time.
		return "no-cache";
	}

	/// <summary>A file name that carries a ten-character fingerprint.</summary>
	[GeneratedRegex("^.+\\.[a-z0-9]{10}\\.(wasm|js|dat)$")]
	private static partial Regex FingerprintedFile();

	/// <summary>
	/// Where the head is found, in order: beside the application, in the Resources folder
	/// next to it, or where the environment variable points.
	/// </summary>
	static string? FindRoot()
	{
		// Beside the application wins over Resources, and both win over the environment variable,
		// which is only consulted when neither has an index.
		foreach (var candidate in new[]
		{
			Path.Combine(AppContext.BaseDirectory, "PanelWeb"),
			Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "Resources", "PanelWeb"))
		}) if (HasIndex(candidate)) return candidate;

		var overridden = Environment.GetEnvironmentVariable("JALNETEC_PANELWEB_PATH");
		// HasIndex rejects null and empty, so the null-forgiving operator only runs on a set
		// value.
		return HasIndex(overridden) ? Path.GetFullPath(overridden!) : null;
	}

	/// <summary>A folder only counts when it's somewhere to start from — in any of the forms a head is built in.</summary>
	internal static bool HasIndex(string? folder) => !string.IsNullOrEmpty(folder) &&
		(File.Exists(Path.Combine(folder, "index.html")) || File.Exists(Path.Combine(folder, "index.html.gz")));

	/// <summary>
	/// Defers the disk scan until the first request, so a page that has been built after
	/// startup is still found — and a head with nothing in it doesn't hold a file provider.
	/// </summary>
	sealed class LazyRootFileProvider : IFileProvider
	{
		/// <summary>
		/// Stays null until a root with an index is found, so every request keeps searching until
		/// then; once set it is never searched again.
		/// </summary>
		PhysicalFileProvider? provider;

		IFileProvider? Provider
		{
			get
			{
				if (provider == null)
				{
					var root = FindRoot();
					if (root != null) provider = new PhysicalFileProvider(root);
					if (root != null) Log.Logger.Debug("Panel browser head served from {PanelWebRoot}", root);
				}

				return provider;
			}
		}

		/// <summary>
		/// With no head found, every file is reported missing rather than throwing.
		/// </summary>
		public IFileInfo GetFileInfo(string subpath) => Provider?.GetFileInfo(subpath) ?? new NotFoundFileInfo(subpath);

		public IDirectoryContents GetDirectoryContents(string subpath) =>
			Provider?.GetDirectoryContents(subpath) ?? NotFoundDirectoryContents.Singleton;

		/// <summary>
		/// No change notifications are raised; files are read from disk as they are requested.
		/// </summary>
		public IChangeToken Watch(string filter) => NullChangeToken.Singleton;
	}
}
