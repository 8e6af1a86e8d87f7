/*
 * Handles Velopack self-updates: picks a feed URL by OS and process architecture, lists the full
 * releases on a channel, and downloads and applies one the caller picks. GetReleasesAsync fetches
 * the feed, keeps full assets newest first, and refills a shared cache keyed by an id hashed from
 * each version. ApplyReleaseAsync looks the id up in that cache, refetching the feed on a miss,
 * then downloads and restarts on a background task. The properties and methods build their own
 * UpdateManager each time rather than sharing one. The channel falls back from the configured
 * value, to the installed app's channel, to "stable".
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Velopack;
using Velopack.Locators;
using Velopack.Logging;
using Velopack.Sources;

namespace JalneTec.RalriTia;

public class VelopackUpdateService : IVelopackUpdateService
{
    private readonly ILogger log;
    private const string WindowsFeedUrl = "https://downloads.example/velopack/win";
    private const string MacX64FeedUrl = "https://downloads.example/velopack/osx-x64";
    private const string MacArm64FeedUrl = "https://downloads.example/velopack/osx-arm64";

    /// <summary>
    /// Passed to GetReleaseFeed, so Velopack's own logging of the feed fetch is discarded; this
    /// service logs the outcome itself.
    /// </summary>
    private sealed class NoopVelopackLogger : IVelopackLogger
    {
        public static readonly NoopVelopackLogger Instance = new NoopVelopackLogger();
        public void Log(VelopackLogLevel logLevel, string message, Exception exception) { }
    }

    /// <summary>
    /// A throwaway <see cref="UpdateManager"/> whose only job is to read <see cref="UpdateManager.Channel"/>
    /// of the installed app.
    /// </summary>
    private sealed class ChannelProbe : UpdateManager
    {
        /// <summary>
        /// No UpdateOptions are given, so no ExplicitChannel is set and the channel read reflects
        /// the install itself.
        /// </summary>
        public ChannelProbe(string urlOrPath) : base(urlOrPath) { }

        public string InstalledChannel => Channel;
    }

    /// <summary>
    /// Maps VersionToId ids to feed assets. It is rebuilt on every successful feed fetch and read
    /// by ResolveAssetAsync, and every access holds cacheLock.
    /// </summary>
    private readonly Dictionary<long, VelopackAsset> assetCache = new();
    private readonly object cacheLock = new();

    public VelopackUpdateService(ILoggerFactory loggerFactory)
    {
        log = loggerFactory.CreateLogger("VelopackUpdateService");
    }

    /// <summary>
    /// True only on Windows and macOS; every other OS gets a null FeedUrl.
    /// </summary>
    public bool IsSupportedPlatform => FeedUrl != null;

    private static string? FeedUrl
    {
        get
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return WindowsFeedUrl;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                // Any macOS process architecture other than Arm64, x64 included, gets the x64
                // feed.
                return RuntimeInformation.ProcessArchitecture == Architecture.Arm64
                    ? MacArm64FeedUrl
                    : MacX64FeedUrl;
            }
            return null;
        }
    }

    public bool IsInstalled
    {
        get
        {
            try
            {
                if (FeedUrl == null) return false;
                // A failure while building the manager or checking the install surfaces as false
                // rather than an exception.
                return new UpdateManager(FeedUrl).IsInstalled;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Velopack IsInstalled check failed: {Message}", ex.Message);
                return false;
            }
        }
    }

    public string CurrentVersion
    {
        get
        {
            try
            {
                if (FeedUrl == null) return null;
                // Null both when no version is known and when the lookup throws.
                return new UpdateManager(FeedUrl).CurrentVersion?.ToString();
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Velopack CurrentVersion lookup failed: {Message}", ex.Message);
                return null;
            }
        }
    }

    /// <summary>
    /// The id for a version: the first 8 bytes of SHA256(utf8 version), interpreted little-endian
    /// and masked to 53 bits.
    /// </summary>
    private static long VersionToId(string version)
    {
        // The mask keeps the low 53 bits, so the id is never negative and at most
        // 9,007,199,254,740,991, which a double holds exactly. The same version string always
        // yields the same id, so ids stay valid across service instances.
        return BitConverter.ToInt64(SHA256.HashData(Encoding.UTF8.GetBytes(version)), 0) & 0x1FFFFFFFFFFFFFL;
    }

    /// <summary>
    /// Queries the hosted Velopack feed for the given channel and returns its full releases, newest first.
    /// A missing feed for the channel is treated as no releases.
    /// </summary>
    public async Task<IList<Release>> GetReleasesAsync(string channel)
    {
        var releases = new List<Release>();
        // Unsupported platform: an empty list, with no network request.
        if (FeedUrl == null) return releases;

        // Resolved first, so a blank configured channel still queries the install's channel or
        // "stable".
        channel = GetEffectiveChannel(channel);
        var source = new SimpleWebSource(FeedUrl);
        var manager = new UpdateManager(source, BuildOptions(channel));

        log.LogInformation("Velopack feed query: url={Feed} channel={Channel} appId={AppId} installed={Installed}",
            FeedUrl, channel, manager.AppId, manager.IsInstalled);

        List<VelopackAsset> assets;
        try
        {
            var feed = await source.GetReleaseFeed(NoopVelopackLogger.Instance, manager.AppId, channel);
            // Ordered by the parsed version rather than by feed order, so the newest version is
            // first.
            assets = feed.Assets
                .Where(x => x.Type == VelopackAssetType.Full) // full releases only, not deltas
                .OrderByDescending(x => x.Version)
                .ToList();

            lock (cacheLock)
            {
                // Cleared and refilled under the lock, so the cache holds only the latest feed's
                // assets. A feed error is thrown before this point, so it leaves the previous
                // contents in place.
                assetCache.Clear();
                foreach (var a in assets)
                {
                    var id = VersionToId(a.Version.ToString());
                    assetCache[id] = a;

                    var version = a.Version.ToString();
                    releases.Add(new Release
                    {
                        Id = id,
                        Channel = channel,
                        Version = version,
                        ReleaseDate = VersionToReleaseDate(version),
                        ReleaseNotes = a.NotesMarkdown ?? string.Empty,
                    });
                }
            }

            log.LogInformation("Velopack feed returned {Count} release(s) on channel {Channel}.", releases.Count, channel);
        }
        catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
        {
            // Only NotFound is caught. Other HTTP failures propagate to the caller.
            log.LogInformation("No Velopack feed for channel '{Channel}' at {Url}; treating as no releases.", channel, FeedUrl);
        }

        return releases;
    }

    /// <summary>
    /// Downloads and schedules install of the release identified by <paramref name="releaseId"/>, which is
    /// the id <see cref="GetReleasesAsync"/> assigns to the version.
    /// </summary>
    public async Task ApplyReleaseAsync(string channel, long releaseId)
    {
        if (FeedUrl == null)
            throw new InvalidOperationException("Velopack updates are not supported on this platform.");

        channel = GetEffectiveChannel(channel);
        var source = new SimpleWebSource(FeedUrl);
        var options = BuildOptions(channel);
        var manager = new UpdateManager(source, options);
        // Checked before any network work, so a non-Velopack run fails without fetching the feed.
        if (!manager.IsInstalled)
            throw new InvalidOperationException("Application is not a Velopack install; cannot self-update.");

        // The id must come from GetReleasesAsync for the same channel; otherwise it is still
        // missing after the refetch, and the call throws.
        var asset = await ResolveAssetAsync(channel, releaseId);
        if (asset == null)
            throw new InvalidOperationException($"Release {releaseId} not found on channel '{channel}'.");

        // "<= 0" also marks re-applying the running version as a downgrade. BuildOptions'
        // AllowVersionDowngrade permits that case.
        var isDowngrade = manager.CurrentVersion != null && asset.Version.CompareTo(manager.CurrentVersion) <= 0;
        log.LogInformation("Applying Velopack update to {Version} (downgrade={IsDowngrade}) on channel {Channel}",
            asset.Version, isDowngrade, channel);

        var updateInfo = new UpdateInfo(asset, isDowngrade);
        // Fire-and-forget: the call returns once the task is queued. Download or apply failures
        // are only logged, never reported to the caller.
        _ = Task.Run(async () =>
        {
            try
            {
                await manager.DownloadUpdatesAsync(updateInfo);
                manager.ApplyUpdatesAndRestart(updateInfo.TargetFullRelease);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Velopack download/apply failed for {Version}.", asset.Version);
            }
        });
    }

    public bool TryStartAfterExit(string[] startArgs)
    {
        // UpdateExe.Start needs VelopackLocator.Current, so an unset locator means the app cannot
        // be restarted.
        if (FeedUrl == null || !VelopackLocator.IsCurrentSet)
            return false;

        try
        {
            var manager = new UpdateManager(FeedUrl);
            if (!manager.IsInstalled)
                return false;

            // Passes this process's id so the updater waits for this process to exit before
            // launching the app with startArgs.
            UpdateExe.Start(VelopackLocator.Current, (uint)Environment.ProcessId, startArgs);
            return true;
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Velopack start-after-exit failed: {Message}", ex.Message);
            return false;
        }
    }

    private async Task<VelopackAsset> ResolveAssetAsync(string channel, long releaseId)
    {
        VelopackAsset asset;
        lock (cacheLock) assetCache.TryGetValue(releaseId, out asset);
        if (asset != null) return asset;

        // Cache miss (e.g. a fresh service instance): repopulate from the feed.
        await GetReleasesAsync(channel);
        lock (cacheLock) assetCache.TryGetValue(releaseId, out asset);
        return asset;
    }

    private static UpdateOptions BuildOptions(string channel)
    {
        // ExplicitChannel pins the query to the resolved channel; AllowVersionDowngrade lets an
        // older listed release be installed.
        return new UpdateOptions
        {
            ExplicitChannel = channel,
            AllowVersionDowngrade = true,
        };
    }

    /// <summary>
    /// Resolves the channel an operation should use: an explicitly-configured channel wins; otherwise the
    /// channel of the installed Velopack app; otherwise <c>stable</c>.
    /// </summary>
    public string GetEffectiveChannel(string configuredChannel)
    {
        // A whitespace-only configured channel counts as unset.
        if (!string.IsNullOrWhiteSpace(configuredChannel))
            return configuredChannel;

        if (FeedUrl != null)
        {
            try
            {
                // Any failure reading the install falls through to "stable".
                var installed = new ChannelProbe(FeedUrl).InstalledChannel;
                if (!string.IsNullOrWhiteSpace(installed))
                    return installed;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Could not read the installed Velopack channel; using the default.");
            }
        }

        return "stable";
    }

    private static DateTime? VersionToReleaseDate(string version)
    {
        // Reads "year.MMDD" from the first two parts. "2024.315.2" gives year 2024 and mmdd 315,
        // so month 3 and day 15. "1.2.3" fails the year check and returns null.
        var parts = version.Split('.');
        if (parts.Length < 2) return null;
        if (!int.TryParse(parts[0], out var year) || !int.TryParse(parts[1], out var mmdd)) return null;
        var month = mmdd / 100;
        var day = mmdd % 100;
        if (year < 2000 || month is < 1 or > 12 || day is < 1 or > 31) return null;
        try
        {
            // The range check allows day 31 in every month, so "2024.231" reaches here as February
            // 31; the catch turns that into null.
            return new DateTime(year, month, day);
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }
}
