/*
 * Builds and caches a catalog of plugin packages from one or more NuGet V3 feeds and downloads a
 * chosen version for installation. Each feed's service index is resolved once into a FeedResources
 * record holding the search, registration and package-content URLs. Later search, version and
 * download requests reuse that record, along with any Basic credentials taken from the feed URL. A
 * refresh walks each feed's search pages, loads every package's registration index for its
 * versions, and merges the feeds in priority order. The result is kept in memory and in a JSON
 * cache file, which GetCachedAsync and GetCatalogAsync consult first. DownloadAsync streams the
 * nupkg under a per-read stall timeout and a size cap, checks its hash against the catalog leaf
 * when one is known, and extracts the plugin entry to a temp file.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.IO.Compression;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalneTec.RalriTia.Services {
  /// <summary>
  /// Reads plugin packages from NuGet V3 feeds (<see cref="Feeds"/>, default nuget.org) and
  /// downloads them for installation. Every structure consumed - service index (v3/index.json),
  /// search results, registration leaves and flat-container nupkgs - is the standard NuGet V3
  /// protocol, so any private feed implementing it works the same as the public gallery.
  ///
  /// The plugin descriptor travels inside the nupkg as the package entry
  /// <see cref="PayloadEntryName"/>; it is extracted to a temp file for installation.
  /// </summary>
  public class PluginFeedClient {
    public const string DefaultFeed = "https://api.nuget.org/v3/index.json";

    /// <summary>NuGet package type a plugin package declares.</summary>
    public const string PluginPackageType = "JalneTecPlugin";

    /// <summary>The SDK package every plugin depends on.</summary>
    public const string SdkPackageId = "JalneTec.PluginSdk";

    /// <summary>Entry inside a plugin nupkg carrying the .dmxplugin envelope.</summary>
    public const string PayloadEntryName = "content/plugin.dmxplugin";

    /// <summary>
    /// Page size for each search request; together with MaxSearchPages it caps how many packages
    /// one feed can contribute.
    /// </summary>
    const int SearchPageSize = 100;
    const int MaxSearchPages = 20;            // 2,000 packages per feed
    /// <summary>
    /// Applies to each read of the download stream, not to the whole transfer, so a slow but steady
    /// download has no overall time limit.
    /// </summary>
    const int DownloadStallTimeoutSeconds = 60;
    /// <summary>
    /// 100 MB, or 104,857,600 bytes. It is checked against a declared Content-Length before reading
    /// and against the running byte count while copying, so a response without a length is still
    /// capped.
    /// </summary>
    const long MaxPackageBytes = 100L * 1024 * 1024;

    readonly ILogger log;
    readonly IConfigManager configManager;
    static string CacheFile => Path.Combine(ConfigManager.DataFolder, "_plugins", "catalog.json");
    readonly HttpClient httpClient;         // bounded metadata timeout
    readonly HttpClient downloadHttpClient; // infinite timeout; per-read stall cancellation below
    /// <summary>
    /// Holds the last catalog loaded from disk or produced by a refresh; once it is set,
    /// GetCachedAsync returns it without reading the file again.
    /// </summary>
    PluginCatalog memoryCatalog;
    /// <summary>
    /// Admits one RefreshAsync at a time; a second caller waits, then performs its own full refresh
    /// rather than sharing the first caller's result.
    /// </summary>
    readonly SemaphoreSlim refreshLock = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Resolved service indexes keyed by feed URL, compared case-insensitively; GetResourcesAsync
    /// fills it and entries are never evicted.
    /// </summary>
    readonly Dictionary<string, FeedResources> resourceCache = new Dictionary<string, FeedResources>(StringComparer.OrdinalIgnoreCase);

    public PluginFeedClient(ILogger<PluginFeedClient> log, IConfigManager configManager) {
      this.log = log;
      this.configManager = configManager;

      // Metadata calls buffer the whole response, so this 60-second limit bounds each JSON request
      // end to end; downloads go through the second client, which only the stall check limits.
      httpClient = new HttpClient(CreateHandler()) { Timeout = TimeSpan.FromSeconds(60) };
      httpClient.DefaultRequestHeaders.UserAgent.ParseAdd("RalriTia-PluginRegistry/1.0");
      downloadHttpClient = new HttpClient(CreateHandler()) { Timeout = Timeout.InfiniteTimeSpan };
      downloadHttpClient.DefaultRequestHeaders.UserAgent.ParseAdd("RalriTia-PluginRegistry/1.0");
    }

    // NuGet repository metadata may be served compressed.
    static SocketsHttpHandler CreateHandler() {
      var handler = RalriTia.Common.HttpClientHelper.CreateHandler();
      // All enables gzip, deflate and Brotli, and it applies to both clients because each one gets
      // its handler from here.
      handler.AutomaticDecompression = System.Net.DecompressionMethods.All;
      return handler;
    }

    /// <summary>Configured plugin feeds in priority order - the host's PluginFeeds list, default nuget.org when unconfigured. Blank/duplicate entries ignored.</summary>
    public IReadOnlyList<string> Feeds {
      get {
        var feeds = configManager.CurrentHostConfig.PluginFeeds?.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).Distinct(StringComparer.OrdinalIgnoreCase).ToList() ?? new List<string>();
        return feeds.Count > 0 ? feeds : new List<string> { DefaultFeed };
      }
    }

    // --- Catalog (cache-first) ---

    /// <summary>
    /// The cached catalog without touching the network. Null when
    /// no refresh has ever succeeded (first run, offline, or every feed rejected).
    /// </summary>
    public async Task<PluginCatalog> GetCachedAsync() {
      if (memoryCatalog != null) return memoryCatalog;
      try {
        if (!File.Exists(CacheFile)) return null;
        var json = await File.ReadAllTextAsync(CacheFile);
        var catalog = JsonConvert.DeserializeObject<PluginCatalog>(json);
        memoryCatalog = catalog;
        return catalog;
      } catch (Exception ex) {
        // A missing, unreadable or malformed cache yields null, so GetCatalogAsync goes to the
        // network instead.
        log.LogDebug(ex, "Plugin catalog cache unreadable: {Message}", ex.Message);
        return null;
      }
    }

    /// <summary>
    /// Cache-first catalog: the cache when it is younger than maxAge and was fetched from the
    /// current feed list, otherwise a fresh fetch. A failed fetch (offline) falls back to
    /// whatever cache exists, however old.
    /// </summary>
    public async Task<PluginCatalog> GetCatalogAsync(TimeSpan maxAge, CancellationToken cancellationToken = default) {
      var cached = await GetCachedAsync();
      // With maxAge of one hour, a cache fetched 30 minutes ago from the same feeds is returned; a
      // changed feed list forces a refresh regardless of age.
      if (cached != null && DateTimeOffset.UtcNow - cached.FetchedAt < maxAge && FeedsMatch(cached)) {
        return cached;
      }
      try {
        return await RefreshAsync(cancellationToken);
      } catch (Exception ex) when (cached != null && ex is not OperationCanceledException) {
        log.LogDebug(ex, "Plugin catalog refresh failed, using cached copy from {FetchedAt}: {Message}", cached.FetchedAt, ex.Message);
        return cached;
      }
    }

    /// <summary>
    /// Compares feeds as a set: ["a","b"] matches ["B","A"], but order changes that alter priority
    /// do not count as a mismatch.
    /// </summary>
    bool FeedsMatch(PluginCatalog catalog) =>
      catalog.Feeds.Count == Feeds.Count && catalog.Feeds.All(x => Feeds.Contains(x, StringComparer.OrdinalIgnoreCase));

    /// <summary>
    /// Pulls every feed's JalneTecPlugin search listing (all versions in the registration
    /// metadata, releases and prereleases alike) and persists the merged catalog. A feed that
    /// cannot be reached is skipped and its error recorded. The refresh fails only when no feed answered.
    /// </summary>
    public async Task<PluginCatalog> RefreshAsync(CancellationToken cancellationToken = default) {
      // Waiting for the lock honours the token, so a cancelled caller never enters the refresh.
      await refreshLock.WaitAsync(cancellationToken);
      try {
        var catalog = new PluginCatalog { FetchedAt = DateTimeOffset.UtcNow, Feeds = Feeds.ToList() };
        var reachable = 0;
        foreach (var feed in catalog.Feeds) {
          try {
            var packages = await FetchFeedAsync(feed, cancellationToken);
            reachable++;
            foreach (var package in packages) {
              // A package is added only when FindPackage returns null for its id, so an id already
              // contributed by an earlier, higher-priority feed keeps that feed's entry.
              if (catalog.FindPackage(package.PackageId) == null) {
                catalog.Packages.Add(package);
              }
            }
          } catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) {
            throw;
          } catch (Exception ex) {
            log.LogWarning(ex, "Plugin feed {Feed} failed: {Message}", RedactFeed(feed), ex.Message);
            // Failed feeds stay in catalog.Feeds, so FeedsMatch still treats the cache as
            // belonging to the current feed list.
            catalog.FeedErrors[feed] = ex.Message;
          }
        }

        if (reachable == 0) {
          throw new InvalidOperationException("No plugin feed could be reached: " + string.Join("; ", catalog.FeedErrors.Values));
        }

        // Sorts by title, falling back to the id when the title is null, ignoring case.
        catalog.Packages = catalog.Packages.OrderBy(x => x.Title ?? x.PackageId, StringComparer.OrdinalIgnoreCase).ToList();
        // The in-memory copy is updated before the file is written, so a failed write only loses
        // the cache for a later process start.
        memoryCatalog = catalog;
        try {
          Directory.CreateDirectory(Path.GetDirectoryName(CacheFile));
          await File.WriteAllTextAsync(CacheFile, JsonConvert.SerializeObject(catalog, Formatting.Indented), cancellationToken);
        } catch (Exception ex) {
          log.LogDebug(ex, "Failed to write plugin catalog cache: {Message}", ex.Message);
        }
        log.LogInformation("Plugin catalog refreshed: {Count} package(s) from {Feeds} feed(s){Errors}",
          catalog.Packages.Count, reachable, catalog.FeedErrors.Count > 0 ? $", {catalog.FeedErrors.Count} feed(s) failed" : string.Empty);
        return catalog;
      } finally {
        refreshLock.Release();
      }
    }

    // --- Feed IO ---

    async Task<List<PluginCatalogPackage>> FetchFeedAsync(string feed, CancellationToken cancellationToken) {
      var resources = await GetResourcesAsync(feed, cancellationToken);
      var result = new List<PluginCatalogPackage>();
      for (var page = 0; page < MaxSearchPages; page++) {
        // An empty query with the packageType filter lists every package of that type, and
        // prerelease=true includes prerelease-only packages.
        var url = $"{resources.SearchUrl}?q=&packageType={PluginPackageType}&prerelease=true&semVerLevel=2.0.0&skip={page * SearchPageSize}&take={SearchPageSize}";
        var json = await GetJsonAsync(httpClient, resources, url, cancellationToken);
        // A response without a data array counts as an empty page, which ends the walk below.
        var data = json["data"] as JArray ?? new JArray();
        foreach (var item in data) {
          var id = item.Value<string>("id");
          if (string.IsNullOrEmpty(id)) continue;
          var authors = item["authors"];
          result.Add(new PluginCatalogPackage {
            PackageId = id,
            FeedUrl = feed,
            Title = item.Value<string>("title"),
            Description = item.Value<string>("description"),
            Authors = authors is JArray authorArray ? string.Join(", ", authorArray.Values<string>()) : authors?.ToString(),
            ProjectUrl = item.Value<string>("projectUrl"),
            IconUrl = item.Value<string>("iconUrl"),
            LicenseUrl = item.Value<string>("licenseUrl"),
            Verified = item.Value<bool?>("verified") == true,
            TotalDownloads = item.Value<long?>("totalDownloads") ?? 0,
            Tags = (item["tags"] as JArray)?.Values<string>().Where(x => !string.IsNullOrEmpty(x)).Select(x => x).ToList() ?? new List<string>()
          });
        }
        // A short page or reaching the reported total ends the walk.
        var totalHits = json.Value<int?>("totalHits") ?? 0;
        // With totalHits 250: after page 0, 100 >= 250 is false; after page 1, 200 >= 250 is
        // false; page 2 returns 50 items, which is short, so the walk stops. A missing totalHits
        // counts as 0, which stops the walk after the first page.
        if (data.Count < SearchPageSize || (page + 1) * SearchPageSize >= totalHits) break;
      }

      // Versions (version/listed come from the registration metadata; search hits do not carry them).
      foreach (var package in result) {
        try {
          package.Versions = await FetchVersionsAsync(resources, package.PackageId, cancellationToken);
        } catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) {
          throw;
        } catch (Exception ex) {
          // Keep the package without versions rather than dropping it from the catalogue.
          log.LogWarning(ex, "Plugin package {PackageId}: registration lookup failed: {Message}", package.PackageId, ex.Message);
        }
      }
      return result;
    }

    async Task<List<PluginCatalogVersion>> FetchVersionsAsync(FeedResources resources, string packageId, CancellationToken cancellationToken) {
      var url = resources.RegistrationBaseUrl + packageId.ToLowerInvariant() + "/index.json";
      var index = await GetJsonAsync(httpClient, resources, url, cancellationToken);
      var versions = new List<PluginCatalogVersion>();
      // Each registration page either inlines its leaves or must be fetched separately; a page
      // that yields no items array either way is skipped.
      foreach (var page in index["items"] as JArray ?? new JArray()) {
        var pageItems = page["items"] as JArray;
        if (pageItems == null) {
          // Pages may be unloaded (no inline items) - the @id page URL then holds them.
          var pageUrl = page.Value<string>("@id");
          if (string.IsNullOrEmpty(pageUrl)) continue;
          var loaded = await GetJsonAsync(httpClient, resources, pageUrl, cancellationToken);
          pageItems = loaded["items"] as JArray;
          if (pageItems == null) continue;
        }
        foreach (var leaf in pageItems) {
          var catalogEntry = leaf["catalogEntry"];
          if (catalogEntry == null) continue;
          var version = catalogEntry.Value<string>("version");
          if (string.IsNullOrEmpty(version)) continue;
          string sdkRange = null;
          // Only the first dependency on the SDK package is kept, searching the groups in order;
          // both loops stop once it is found.
          foreach (var group in catalogEntry["dependencyGroups"] as JArray ?? new JArray()) {
            foreach (var dependency in group["dependencies"] as JArray ?? new JArray()) {
              if (string.Equals(dependency.Value<string>("id"), SdkPackageId, StringComparison.OrdinalIgnoreCase)) {
                sdkRange = dependency.Value<string>("range");
                break;
              }
            }
            if (sdkRange != null) break;
          }
          versions.Add(new PluginCatalogVersion {
            Version = version,
            Listed = catalogEntry.Value<bool?>("listed") ?? true,
            Published = ReadDate(catalogEntry["published"]),
            SdkRange = sdkRange,
            ContentUrl = leaf.Value<string>("packageContent") ?? catalogEntry.Value<string>("packageContent"),
            CatalogUrl = catalogEntry.Value<string>("@id")
          });
        }
      }
      // Feeds mark unlisted versions with a placeholder publish date long in the past.
      foreach (var version in versions.Where(x => x.Published.HasValue && x.Published.Value.Year < 1950)) {
        version.Listed = false;
      }
      // Returned newest first, ordered by ParsedVersion rather than by the raw version string.
      return versions.OrderByDescending(x => x.ParsedVersion).ToList();
    }

    // --- Download ---

    /// <summary>
    /// Downloads the version's nupkg (streamed to a temp file, stall = 60s of no data),
    /// verifies its SHA-512/SHA-256 hash against the feed's catalog leaf, and extracts the
    /// embedded descriptor to a temp .dmxplugin file. The caller owns
    /// cleanup of the returned path.
    /// </summary>
    public async Task<DownloadedPluginPackage> DownloadAsync(PluginCatalogPackage package, PluginCatalogVersion version, CancellationToken cancellationToken = default) {
      var resources = await GetResourcesAsync(package.FeedUrl, cancellationToken);
      // Without a ContentUrl, the flat-container path is built from lowercased id and version:
      // "Foo.Bar" at 1.2.0 becomes "{base}foo.bar/1.2.0/foo.bar.1.2.0.nupkg".
      var url = version.ContentUrl ?? $"{resources.PackageBaseUrl}{package.PackageId.ToLowerInvariant()}/{version.ParsedVersion.ToNormalizedString().ToLowerInvariant()}/{package.PackageId.ToLowerInvariant()}.{version.ParsedVersion.ToNormalizedString().ToLowerInvariant()}.nupkg";

      // Both temp files are created before the try block. The nupkg is always deleted in finally,
      // while the payload is deleted only when an exception escapes.
      var nupkgFile = Path.GetTempFileName();
      var payloadFile = Path.GetTempFileName();
      try {
        log.LogInformation("Downloading plugin package {PackageId} {Version} from {Url}", package.PackageId, version.Version, url);
        using (var request = new HttpRequestMessage(HttpMethod.Get, url)) {
          resources.Authorize(request);
          // ResponseHeadersRead returns once headers arrive, so the body is streamed to disk
          // rather than buffered in memory.
          using (var response = await downloadHttpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken)) {
            response.EnsureSuccessStatusCode();
            // A missing Content-Length compares as false, leaving the size limit to the copy loop.
            if (response.Content.Headers.ContentLength > MaxPackageBytes) {
              throw new InvalidOperationException($"Package is too large ({response.Content.Headers.ContentLength:N0} bytes)");
            }
            using (var source = await response.Content.ReadAsStreamAsync(cancellationToken))
            using (var destination = File.Create(nupkgFile)) {
              await CopyWithStallTimeout(source, destination, cancellationToken);
            }
          }
        }

        var hashVerified = false;
        if (!string.IsNullOrEmpty(version.CatalogUrl)) {
          try {
            var leaf = await GetJsonAsync(httpClient, resources, version.CatalogUrl, cancellationToken);
            var expectedHash = leaf.Value<string>("packageHash");
            // A leaf without an algorithm name is treated as SHA-512.
            var algorithm = leaf.Value<string>("packageHashAlgorithm") ?? "SHA512";
            if (!string.IsNullOrEmpty(expectedHash)) {
              string actualHash;
              using (var source = File.OpenRead(nupkgFile)) {
                // Matching ignores case, so "sha256" also works. An unsupported name throws
                // InvalidOperationException, which the catch filter lets through, so the download
                // fails just as it does on a mismatch.
                var hash = algorithm.ToUpperInvariant() switch {
                  "SHA512" => await SHA512.HashDataAsync(source, cancellationToken),
                  "SHA256" => await SHA256.HashDataAsync(source, cancellationToken),
                  _ => throw new InvalidOperationException("Unsupported package hash algorithm " + algorithm)
                };
                // The feed publishes the digest in Base64, so the computed hash is encoded the
                // same way and compared exactly.
                actualHash = Convert.ToBase64String(hash);
              }
              if (!string.Equals(actualHash, expectedHash, StringComparison.Ordinal)) {
                throw new InvalidOperationException($"Package hash mismatch for {package.PackageId} {version.Version}: the download does not match what the feed published");
              }
              // hashVerified stays false when the leaf carries no packageHash or cannot be
              // fetched; the result reports this to the caller.
              hashVerified = true;
            }
          } catch (Exception ex) when (ex is not OperationCanceledException && ex is not InvalidOperationException) {
            // An unreachable catalog leaf does not fail the install; a hash mismatch does.
            log.LogWarning("Could not verify package hash for {PackageId} {Version} (catalog leaf unavailable): {Message}", package.PackageId, version.Version, ex.Message);
          }
        } else {
          log.LogWarning("Feed {Feed} publishes no package hash for {PackageId} {Version}; installing unverified", RedactFeed(package.FeedUrl), package.PackageId, version.Version);
        }

        using (var archive = await ZipFile.OpenReadAsync(nupkgFile, cancellationToken)) {
          // GetEntry needs the exact entry path; a nupkg without it is rejected.
          var entry = archive.GetEntry(PayloadEntryName) ?? throw new InvalidOperationException($"{package.PackageId} {version.Version} is not a DMX Core plugin package (no {PayloadEntryName})");
          using var source = await entry.OpenAsync(cancellationToken);
          using var destination = File.Create(payloadFile);
          await source.CopyToAsync(destination, cancellationToken);
        }
        return new DownloadedPluginPackage {
          PackageId = package.PackageId,
          Version = version.Version,
          DmxPluginPath = payloadFile,
          HashVerified = hashVerified
        };
      } catch {
        File.Delete(payloadFile);
        throw;
      } finally {
        File.Delete(nupkgFile);
      }
    }

    // --- NuGet V3 plumbing ---

    async Task<FeedResources> GetResourcesAsync(string feed, CancellationToken cancellationToken) {
      // The lookup and the store below use separate locks, so two concurrent first calls for one
      // feed may both fetch the index; the later store wins.
      lock (resourceCache) {
        if (resourceCache.TryGetValue(feed, out var cached)) return cached;
      }
      // The constructor throws UriFormatException for a relative or malformed feed string before
      // any request is made.
      var indexUri = new Uri(feed, UriKind.Absolute);
      if (indexUri.Scheme != Uri.UriSchemeHttps && indexUri.Scheme != Uri.UriSchemeHttp) {
        throw new InvalidOperationException("Plugin feed " + RedactFeed(feed) + " must be an http(s) NuGet V3 service index URL");
      }
      // Builds the record from the URL so that embedded credentials become an Authorization header
      // before the index itself is requested.
      var resources = new FeedResources(indexUri);
      var index = await GetJsonAsync(httpClient, resources, resources.IndexUrl, cancellationToken);
      foreach (var resource in index["resources"] as JArray ?? new JArray()) {
        var type = resource.Value<string>("@type");
        var id = resource.Value<string>("@id");
        if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(id)) {
          resources.Offer(type, id);
        }
      }
      // A feed is usable only with search and registration endpoints; PackageBaseAddress may be
      // absent when every version supplies its own ContentUrl.
      if (resources.SearchUrl == null || resources.RegistrationBaseUrl == null) {
        throw new InvalidOperationException("Plugin feed " + RedactFeed(feed) + " is not a NuGet V3 service index (missing SearchQueryService/RegistrationsBaseUrl)");
      }
      lock (resourceCache) {
        resourceCache[feed] = resources;
      }
      return resources;
    }

    static string RedactFeed(string feed) =>
      Uri.TryCreate(feed, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.UserInfo)
        ? new UriBuilder(uri) { UserName = string.Empty, Password = string.Empty }.Uri.ToString()
        : feed;

    static DateTimeOffset? ReadDate(JToken token) {
      if (token == null) return null;
      if (token is JValue value) {
        if (value.Value is DateTimeOffset dateTimeOffset) return dateTimeOffset;
        // Because GetJsonAsync parses dates as DateTimeOffset, the DateTime branch covers other
        // readers; an Unspecified kind is taken as UTC rather than local time.
        if (value.Value is DateTime dateTime) return new DateTimeOffset(dateTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) : dateTime.ToUniversalTime());
      }
      // The text fallback assumes UTC when no offset is given and returns null when the text does
      // not parse.
      return DateTimeOffset.TryParse(token.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var parsed) ? parsed : null;
    }

    /// <summary>
    /// Authorize adds credentials only for URLs on the index's host, so registration and catalog
    /// URLs on other hosts are fetched without them.
    /// </summary>
    static async Task<JObject> GetJsonAsync(HttpClient client, FeedResources resources, string url, CancellationToken cancellationToken) {
      using var request = new HttpRequestMessage(HttpMethod.Get, url);
      request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
      resources.Authorize(request);
      using var response = await client.SendAsync(request, cancellationToken);
      if (!response.IsSuccessStatusCode) {
        // Carries the status code on the exception so that callers' logs show which URL failed and
        // how.
        throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase} from {url}", null, response.StatusCode);
      }
      var body = await response.Content.ReadAsStringAsync(cancellationToken);
      using var stringReader = new StringReader(body);
      // Loads the body as a JObject, so a JSON array or a non-JSON body throws instead of
      // returning partial data.
      using var jsonReader = new JsonTextReader(stringReader) { DateParseHandling = DateParseHandling.DateTimeOffset };
      return await JObject.LoadAsync(jsonReader, cancellationToken);
    }

    // Each read gets its own timeout: a read that delivers no data in time is a stalled download.
    static async Task CopyWithStallTimeout(Stream source, Stream destination, CancellationToken cancellationToken) {
      // Reads in 256 KB chunks.
      const int bufferSize = 256 * 1024;
      var buffer = new byte[bufferSize];
      long total = 0;
      while (true) {
        // A fresh linked source per read restarts the 60-second stall clock whenever data arrives,
        // while still observing the caller's token.
        using var readCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        readCts.CancelAfter(TimeSpan.FromSeconds(DownloadStallTimeoutSeconds));
        int read;
        try {
          read = await source.ReadAsync(buffer.AsMemory(0, buffer.Length), readCts.Token);
        } catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested) {
          throw new TimeoutException($"Download stalled - no data received within {DownloadStallTimeoutSeconds}s");
        }
        if (read <= 0) break;
        total += read;
        // The limit is checked before writing the chunk that crosses it, so at most 104,857,600
        // bytes ever reach the file.
        if (total > MaxPackageBytes) throw new InvalidOperationException($"Package exceeds the {MaxPackageBytes / (1024 * 1024)} MB limit");
        await destination.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
      }
    }

    /// <summary>
    /// Endpoint URLs discovered from one service index, plus the Basic credentials from the feed
    /// URL; the type fields remember which advertised version each URL came from.
    /// </summary>
    sealed class FeedResources {
      string searchType = string.Empty;
      string registrationType = string.Empty;
      string packageBaseType = string.Empty;
      readonly AuthenticationHeaderValue authorization;

      public FeedResources(Uri indexUri) {
        if (!string.IsNullOrEmpty(indexUri.UserInfo)) {
          // "user:p%40ss" in the URL is unescaped to "user:p@ss" before Base64 encoding. IndexUrl
          // omits the credentials so they never appear in request URLs or logs.
          authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(Uri.UnescapeDataString(indexUri.UserInfo))));
          IndexUrl = new UriBuilder(indexUri) { UserName = string.Empty, Password = string.Empty }.Uri.ToString();
        } else {
          IndexUrl = indexUri.ToString();
        }
      }
      public string IndexUrl { get; }
      public string SearchUrl { get; private set; }
      public string RegistrationBaseUrl { get; private set; }
      public string PackageBaseUrl { get; private set; }

      /// <summary>V3 services carry a version suffix in the @type ("/3.5.0"); keep the highest one advertised.</summary>
      public void Offer(string type, string id) {
        // Matching uses ordinal StartsWith, so type names must match in case.
        if (type.StartsWith("SearchQueryService", StringComparison.Ordinal) && Newer(type, searchType)) {
          searchType = type;
          // The search URL has no trailing slash because the query string is appended directly,
          // whereas the two base URLs get one because path segments follow.
          SearchUrl = id.TrimEnd('/');
        } else if (type.StartsWith("RegistrationsBaseUrl", StringComparison.Ordinal) && Newer(type, registrationType)) {
          registrationType = type;
          RegistrationBaseUrl = id.TrimEnd('/') + "/";
        } else if (type.StartsWith("PackageBaseAddress", StringComparison.Ordinal) && Newer(type, packageBaseType)) {
          packageBaseType = type;
          PackageBaseUrl = id.TrimEnd('/') + "/";
        }
      }

      /// <summary>
      /// The type fields start empty, so the first acceptable type always wins.
      /// "SearchQueryService/3.5.0" then replaces "SearchQueryService/3.0.0-beta" because '5' sorts
      /// after '0'. "SearchQueryService/Versioned" or a trailing "/" is rejected outright.
      /// </summary>
      static bool Newer(string candidate, string current) {
        // Only a suffix that starts with a version number is accepted.
        var candidateSuffix = candidate.IndexOf('/');
        if (candidateSuffix >= 0 && (candidateSuffix == candidate.Length - 1 || !char.IsAsciiDigit(candidate[candidateSuffix + 1]))) return false;
        return string.CompareOrdinal(candidate, current) > 0;
      }

      public void Authorize(HttpRequestMessage request) {
        // The header is sent only when scheme, host and port match the index URL, so endpoints on
        // other hosts never receive the feed's credentials.
        if (authorization != null && request.RequestUri?.IsAbsoluteUri == true
            && Uri.Compare(request.RequestUri, new Uri(IndexUrl), UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0) {
          request.Headers.Authorization = authorization;
        }
      }
    }
  }
}
