using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;
using Microsoft.Net.Http.Headers;
using System.IO.Compression;
using System.Text;

namespace JalneTec.RalriTia.StaticFiles;

/// <summary>
/// Serves pre-built <c>.gz</c> variants of static files so a file is compressed
/// once, not on every request. For an asset at <c>file.ext</c> with a
/// <c>file.ext.gz</c> beside it, a client that accepts gzip gets the variant, and
/// one that does not gets the original - or the variant decompressed when there
/// is no original.
/// </summary>
public static class GzipVariants
{
	public const string Extension = ".gz";

	/// <summary>
	/// Set on the context when the request for the original is rewritten to its
	/// <c>.gz</c> variant, which is what tells the response to say so.
	/// </summary>
	private const string RewrittenKey = "JalneTec.GzipVariant";

	/// <summary>
	/// Whether the client will take a gzip body: an absent or empty list is taken
	/// as no, <c>gzip</c> is refused when named with a <c>q</c> of zero, and the
	/// wildcard covers it when it is not named.
	/// </summary>
	public static bool AcceptsGzip(string acceptEncoding)
	{
		if (string.IsNullOrWhiteSpace(acceptEncoding))
		{
			return false;
		}

		// Null means "not named", which is kept apart from a q of zero.
		double? gzip = null;
		double? wildcard = null;
		foreach (string coding in acceptEncoding.Split(','))
		{
			string[] parts = coding.Split(';');
			string name = parts[0].Trim();
			// With no q parameter, or one that does not parse, the quality stays 1. When q appears
			// twice, the last one wins.
			double quality = 1.0;
			foreach (string parameter in parts.Skip(1))
			{
				string trimmed = parameter.Trim();
				if (trimmed.StartsWith("q=", StringComparison.OrdinalIgnoreCase)
					&& double.TryParse(trimmed[2..], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value))
				{
					quality = value;
				}
			}

			if (name.Equals("gzip", StringComparison.OrdinalIgnoreCase))
			{
				// When gzip is listed twice, its last entry wins.
				gzip = quality;
			}
			else if (name == "*")
			{
				wildcard = quality;
			}
		}

		// A named gzip beats the wildcard. "gzip;q=0, *" refuses gzip, "*;q=0.5" accepts it, and
		// "br" alone refuses it.
		return (gzip ?? wildcard ?? 0) > 0;
	}

	/// <summary>
	/// Which body a request gets, given the client's preference and which files
	/// exist. The middleware's mapping in one place, so it can be tested without
	/// a host.
	/// </summary>
	public static GzipVariantChoice Choose(bool acceptsGzip, bool originalExists, bool gzipExists)
	{
		// With no variant the original is chosen even when it does not exist, leaving the 404 to
		// the static file handling.
		if (!gzipExists)
		{
			return GzipVariantChoice.Original;
		}

		if (acceptsGzip)
		{
			return GzipVariantChoice.Gzip;
		}

		//A variant with no original to back it up for a client that refuses gzip
		//is still better than nothing - decompress
		return originalExists ? GzipVariantChoice.Original : GzipVariantChoice.Decompress;
	}

	/// <summary>
	/// Adds middleware that, for GET and HEAD requests under
	/// <paramref name="requestPath"/>, rewrites a request to its <c>.gz</c>
	/// variant for clients accepting gzip, or decompresses the variant for
	/// clients that do not when there is no original.
	/// </summary>
	public static IApplicationBuilder UseGzipVariants(this IApplicationBuilder app, PathString requestPath,
		Func<IFileProvider?> fileProvider, IContentTypeProvider contentTypes)
	{
		return app.Use(async (context, next) =>
		{
			HttpRequest request = context.Request;
			if (!HttpMethods.IsGet(request.Method) && !HttpMethods.IsHead(request.Method))
			{
				await next();
				return;
			}

			//Never rewrite the variant itself into the variant of the variant
			if (!request.Path.StartsWithSegments(requestPath, out PathString subPath) || !subPath.HasValue
				|| subPath.Value!.EndsWith(Extension, StringComparison.OrdinalIgnoreCase)
				|| fileProvider() is not { } provider)
			{
				await next();
				return;
			}

			// Requests with no variant pass through untouched.
			IFileInfo variant = provider.GetFileInfo(subPath.Value + Extension);
			if (!variant.Exists || variant.IsDirectory)
			{
				await next();
				return;
			}

			IFileInfo original = provider.GetFileInfo(subPath.Value!);
			// A missing header converts to null, which AcceptsGzip takes as no. gzipExists is true
			// because the variant was found just above.
			switch (Choose(AcceptsGzip(request.Headers.AcceptEncoding!), original.Exists && !original.IsDirectory, true))
			{
				case GzipVariantChoice.Gzip:
					// Must be set before next() runs, because OnPrepareResponse in Configure reads
					// it to add Content-Encoding: gzip.
					context.Items[RewrittenKey] = true;
					// The static file handler later serves the .gz file. OriginalTypeProvider
					// gives it the type of the original.
					request.Path = request.Path.Value + Extension;
					await next();
					break;

				case GzipVariantChoice.Decompress:
					string? contentType = contentTypes.TryGetContentType(subPath.Value!, out string? type)
						? type
						: "application/octet-stream";
					context.Response.ContentType = contentType;
					// Keeps caches from handing this inflated body to clients that accept gzip.
					context.Response.Headers[HeaderNames.Vary] = HeaderNames.AcceptEncoding;
					//The decompressed body is streamed without an ETag, so the client revalidates
					context.Response.Headers[HeaderNames.CacheControl] = "no-cache";
					// HEAD gets the headers only. No Content-Length is set, since the inflated
					// size is not known here.
					if (HttpMethods.IsHead(request.Method))
					{
						return;
					}

					// The response ends here without calling next(). Disposing the GZipStream also
					// closes the variant stream.
					using (Stream inflate = new GZipStream(variant.CreateReadStream(), CompressionMode.Decompress))
					{
						await inflate.CopyToAsync(context.Response.Body, context.RequestAborted);
					}

					break;

				default:
					await next();
					break;
			}
		});
	}

	/// <summary>
	/// Makes static file options serve a <c>.gz</c> variant with the content type
	/// of the file it compresses, mark a rewritten response as gzip-encoded, and
	/// vary every response on Accept-Encoding.
	/// </summary>
	public static StaticFileOptions Configure(StaticFileOptions options)
	{
		// Wraps whatever provider was configured, or the default extension map when there is none.
		IContentTypeProvider inner = options.ContentTypeProvider ?? new FileExtensionContentTypeProvider();
		options.ContentTypeProvider = new OriginalTypeProvider(inner);

		// An existing callback is kept and runs after these headers, so it can still change them.
		Action<StaticFileResponseContext>? prepare = options.OnPrepareResponse;
		options.OnPrepareResponse = context =>
		{
			// Set on every static file response, not only rewritten ones, because any path may
			// have a variant.
			context.Context.Response.Headers[HeaderNames.Vary] = HeaderNames.AcceptEncoding;
			if (context.Context.Items.ContainsKey(RewrittenKey))
			{
				context.Context.Response.Headers[HeaderNames.ContentEncoding] = "gzip";
			}

			prepare?.Invoke(context);
		};
		return options;
	}

	private sealed class OriginalTypeProvider : IContentTypeProvider
	{
		private readonly IContentTypeProvider inner;

		public OriginalTypeProvider(IContentTypeProvider inner)
		{
			this.inner = inner;
		}

		public bool TryGetContentType(string subpath, out string contentType)
		{
			//A .gz variant has the content type of the file it compresses
			string path = subpath.EndsWith(Extension, StringComparison.OrdinalIgnoreCase)
				? subpath[..^Extension.Length]
				: subpath;
			return inner.TryGetContentType(path, out contentType);
		}
	}
}

public enum GzipVariantChoice
{
	/// <summary>The file exactly as built.</summary>
	Original,
	/// <summary>The <c>.gz</c> variant, gzip-encoded on the wire.</summary>
	Gzip,
	/// <summary>The <c>.gz</c> variant, decompressed for a client that refused gzip.</summary>
	Decompress,
}
