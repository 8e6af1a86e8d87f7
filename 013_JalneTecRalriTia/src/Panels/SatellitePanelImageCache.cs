using System.Collections.Concurrent;
using System.Security.Cryptography;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// A Satellite's memory of the Main Unit's own panel folder — the images a panel is made
/// of, kept on this machine so that serving one of them doesn't need a network round trip.
///
/// <para><b>Held by content, not by where it came from.</b> Every image is stored under its
/// own SHA-256, so the same bytes under two names with the same extension are still one
/// file on disk. The name is an index of that store, not the store itself.</para>
/// </summary>
public sealed class SatellitePanelImageCache
{
	/// <summary>How much disk the cache may use before the least-recently-used hash is let go.</summary>
	public const long DefaultMaxBytes = 256 * 1024 * 1024;

	/// <summary>How many images the index may hold, whatever their sizes — a panel may use a lot.</summary>
	public const int DefaultMaxFiles = 400;

	const string IndexFileName = "index.json";

	/// <summary>
	/// How long an image is trusted without being asked of the Main Unit again. A panel's
	/// head can reference hundreds of them, and "in the cache" already answers the question
	/// for every one of those references — so this only bounds how long a replaced image
	/// goes unnoticed, which is the point of revalidating at all.
	/// </summary>
	public static readonly TimeSpan RevalidateAfter = TimeSpan.FromSeconds(30);

	readonly ILogger log;
	readonly SemaphoreSlim gate = new(1, 1);
	readonly IMainUnitPanelImages mainUnit;
	readonly string folder;
	readonly long maxBytes;
	readonly int maxFiles;
	readonly TimeProvider time;

	/// <summary>
	/// When each name was last confirmed with the Main Unit, in memory only; after a restart every
	/// name is asked about again once.
	/// </summary>
	readonly ConcurrentDictionary<string, DateTimeOffset> validated =
		new(StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Loaded from disk once, on first use, and kept in memory; every change is made here first,
	/// then saved.
	/// </summary>
	Dictionary<string, Entry>? entries;

	public SatellitePanelImageCache(ILogger<SatellitePanelImageCache> logger, IMainUnitPanelImages mainUnit,
		IConfigManager configManager)
		: this(logger, mainUnit, configManager.CurrentHostConfig.PanelImageCacheFolder)
	{
	}

	public SatellitePanelImageCache(ILogger logger, IMainUnitPanelImages mainUnit, string folder,
		long maxBytes = DefaultMaxBytes, int maxFiles = DefaultMaxFiles, TimeProvider? time = null)
	{
		this.log = logger;
		this.mainUnit = mainUnit;
		this.folder = folder;
		this.maxBytes = maxBytes;
		// At least one file is always allowed, so a zero or negative limit can't make Trim evict
		// everything.
		this.maxFiles = Math.Max(1, maxFiles);
		this.time = time ?? TimeProvider.System;
	}

	/// <summary>
	/// The file in the cache a panel image is read from — and the file the Main Unit's own
	/// is checked against first, so a panel that is already on screen doesn't cost a fetch
	/// per image every time its host attaches.
	///
	/// Returns null when the name is not a safe file name, when the Main Unit has no such
	/// image, or when there is no cached copy and the Main Unit can't be given one.
	/// </summary>
	public async Task<string?> GetPathAsync(string panelCode, string fileName,
		CancellationToken cancellationToken = default)
	{
		var name = PanelBundle.SafeFileName(fileName);
		if (name == null) return null;

		// One resolve at a time: the index and its files are shared, and two fetches of the same
		// name could otherwise race on both.
		await gate.WaitAsync(cancellationToken);
		try
		{
			return (await ResolveAsync(panelCode, name, cancellationToken)).Path;
		}
		finally
		{
			gate.Release();
		}
	}

	/// <summary>
	/// Asks the Main Unit about each of the named images, replacing any copy that is no
	/// longer the file the Main Unit serves — or dropping it, when the Main Unit no longer
	/// has one at all. This is what an explicit reload is for: <see cref="GetPathAsync"/>
	/// will keep an answer it already has for as long as <see cref="RevalidateAfter"/>, but
	/// an operator saving a panel shouldn't have to wait that out to see the change.
	///
	/// Returns whether anything changed.
	/// </summary>
	public async Task<bool> RefreshAsync(string panelCode, IEnumerable<string> fileNames,
		CancellationToken cancellationToken = default)
	{
		var changed = false;

		await gate.WaitAsync(cancellationToken);
		try
		{
			// Names are compared without case, as the index is, so the same image listed twice is
			// only asked about once.
			foreach (var fileName in fileNames.Distinct(StringComparer.OrdinalIgnoreCase))
			{
				var name = PanelBundle.SafeFileName(fileName);
				if (name == null) continue;

				// Dropping the validation time forces a question to the Main Unit even inside the
				// 30-second window.
				validated.TryRemove(name, out _);
				changed |= (await ResolveAsync(panelCode, name, cancellationToken)).Changed;
			}
		}
		finally
		{
			gate.Release();
		}

		return changed;
	}

	/// <summary>Forgets everything this host has checked, without touching what is on disk.</summary>
	public void Invalidate() => validated.Clear();

	/// <summary>
	/// One cached file: the hash is the name of its bytes on disk.
	/// </summary>
	sealed class Entry
	{
		public string Hash { get; set; } = string.Empty;
		public long Size { get; set; }
		public DateTimeOffset LastUsedUtc { get; set; }
	}

	/// <summary>The file a content hash is stored under — the extension is kept, so the type is evident on disk.</summary>
	static string ContentFileName(string hash, string fileName) =>
		hash + Path.GetExtension(fileName).ToLowerInvariant();

	async Task<(string? Path, bool Changed)> ResolveAsync(string panelCode, string name,
		CancellationToken cancellationToken)
	{
		var index = Load();
		index.TryGetValue(name, out var entry);

		// The on-disk name is hash plus the lower-cased extension of the requested name, e.g.
		// "AB12…EF" and "Logo.PNG" give "AB12…EF.png".
		var cachedPath = entry == null ? null : Path.Combine(folder, ContentFileName(entry.Hash, name));
		// The index is only updated in memory here; it is saved if a later branch saves.
		if (cachedPath != null && !File.Exists(cachedPath))
		{
			// The file went, but not by us — forget it, and ask from scratch.
			index.Remove(name);
			entry = null;
			cachedPath = null;
		}

		var now = time.GetUtcNow();

		// Trusted for a short while without asking — one file can be referenced from many
		// places in a head, and "we have it" already answers the question for each of them.
		if (entry != null && validated.TryGetValue(name, out var checkedAt) &&
			now - checkedAt < RevalidateAfter)
		{
			entry.LastUsedUtc = now;
			return (cachedPath, false);
		}

		MainUnitImage image;
		try
		{
			// The known hash is passed so the Main Unit can answer NotModified instead of sending
			// the bytes again.
			image = await mainUnit.GetPanelImageAsync(panelCode, name, entry?.Hash, cancellationToken);
		}
		catch (Exception e) when (e is not OperationCanceledException)
		{
			log.LogDebug(e, "Panel image {FileName} could not be read from the Main Unit: {Message}", name,
				e.Message);
			// If there's something on disk, it is better to serve the file we already have
			// than to fail the page over a file we could have used — the next request will
			// ask again, and pick up the change then.
			image = new MainUnitImage(MainUnitImageResult.Unreachable);
		}

		switch (image.Result)
		{
			// NotModified with no entry has nothing to confirm and falls through to the end.
			case MainUnitImageResult.NotModified when entry != null:
				// Confirmed against the real file — remember that, so the panel's other
				// references to it don't each pay for a round trip of their own.
				entry.LastUsedUtc = now;
				validated[name] = now;
				return (cachedPath, false);
			case MainUnitImageResult.Found when image.Content is { } bytes:
			{
				// The Main Unit's own figure says which bytes these are; when it doesn't
				// give one, the bytes are hashed here.
				var hash = string.IsNullOrEmpty(image.Hash)
					? Convert.ToHexString(SHA256.HashData(bytes))
					: image.Hash;
				// A hash that differs only in letter case is not a change.
				var changed = entry == null || !string.Equals(entry.Hash, hash, StringComparison.OrdinalIgnoreCase);
				var path = Path.Combine(folder, ContentFileName(hash, name));

				try
				{
					Directory.CreateDirectory(folder);
					// Same hash, same bytes: a file already stored under this name is reused,
					// including when another name shares it.
					if (!File.Exists(path))
					{
						// Ours alone while it is written, and then in one step — something
						// reading this cache can never be handed half of an image.
						var temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
						await File.WriteAllBytesAsync(temp, bytes, cancellationToken);
						// Another writer may have finished the same hash meanwhile; overwrite
						// makes that harmless, since the bytes are identical.
						File.Move(temp, path, overwrite: true);
					}
				}
				catch (Exception e) when (e is IOException or UnauthorizedAccessException)
				{
					log.LogWarning(e, "Panel image {FileName} from the Main Unit could not be kept: {Message}",
						name, e.Message);
					// Nothing is recorded, so the old copy, if any, keeps being served and the
					// next request asks again.
					return (cachedPath, false);
				}

				index[name] = new Entry { Hash = hash, Size = bytes.LongLength, LastUsedUtc = now };
				validated[name] = now;
				// The new name is kept even when it alone exceeds the size limit.
				Trim(index, name);
				Save(index);

				log.LogDebug("Panel image {FileName} fetched from the Main Unit for panel {PanelCode} ({Bytes} bytes)",
					name, panelCode, bytes.LongLength);
				return (path, changed);
			}
			case MainUnitImageResult.NotFound:
				// The Main Unit says this name is none of its panels' — even if this host
				// has a copy from before, there is no longer anything for it to be a copy of.
				if (entry != null)
				{
					index.Remove(name);
					// Trim also deletes the removed entry's file, unless another name still uses
					// that hash.
					Trim(index, keep: null);
					Save(index);
				}
				validated.TryRemove(name, out _);
				return (null, entry != null);
		}

		// Reached when the Main Unit is unreachable or answers without content: the old copy is
		// served, unvalidated, so the next request asks again.
		if (entry != null) entry.LastUsedUtc = now;
		return (cachedPath, false);
	}

	Dictionary<string, Entry> Load()
	{
		if (entries != null) return entries;

		var loaded = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
		try
		{
			var indexPath = Path.Combine(folder, IndexFileName);
			if (File.Exists(indexPath))
			{
				var stored = JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(indexPath))
					?? new Dictionary<string, Entry>();
				foreach (var pair in stored)
				{
					// Entries without a hash are dropped, since no content file could be named for
					// them.
					if (pair.Value is { Hash: { Length: > 0 } }) loaded[pair.Key] = pair.Value;
				}
			}
		}
		catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
		{
			// An unreadable index starts the cache empty; Trim later deletes the orphaned files.
			log.LogDebug(e, "The panel image cache's index could not be read: {Message}", e.Message);
		}

		entries = loaded;
		return loaded;
	}

	/// <summary>
	/// Writes the index through a temporary file and moves it into place in one step.
	/// </summary>
	void Save(Dictionary<string, Entry> index)
	{
		try
		{
			Directory.CreateDirectory(folder);

			var path = Path.Combine(folder, IndexFileName);
			var temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
			File.WriteAllText(temp, JsonConvert.SerializeObject(index, Formatting.Indented));
			File.Move(temp, path, overwrite: true);
		}
		catch (Exception e) when (e is IOException or UnauthorizedAccessException)
		{
			log.LogDebug(e, "The panel image cache's index could not be written: {Message}", e.Message);
		}
	}

	/// <summary>
	/// Lets the least-recently-used hashes go until the cache is within its size and count
	/// limits — and takes away, too, anything on disk that is not how the index names it,
	/// which is what cleans up the partial files a crashed download leaves behind.
	/// </summary>
	void Trim(Dictionary<string, Entry> index, string? keep)
	{
		// The sum is recomputed each pass, so this is quadratic in the count; bounded by the file
		// limit.
		while (index.Count > maxFiles || index.Values.Sum(e => e.Size) > maxBytes)
		{
			var victim = index
				.Where(x => !string.Equals(x.Key, keep, StringComparison.OrdinalIgnoreCase))
				.OrderBy(x => x.Value.LastUsedUtc).Select(x => x.Key).FirstOrDefault();
			// Oldest is chosen by last use, with the kept name never a candidate.
			if (victim == null) break; // Only the file just received is left, and it stays.

			index.Remove(victim);
			validated.TryRemove(victim, out _);
		}

		try
		{
			if (!Directory.Exists(folder)) return;

			// Files on disk are named by their hash: those the index still names are kept,
			// and so is the index itself.
			var wanted = new HashSet<string>(index.Select(x => ContentFileName(x.Value.Hash, x.Key)),
				StringComparer.OrdinalIgnoreCase) { IndexFileName };

			foreach (var path in Directory.EnumerateFiles(folder))
			{
				var fileName = Path.GetFileName(path);
				if (wanted.Contains(fileName)) continue;

				// A temporary file that has been there a while is a download that was
				// interrupted, not one that is about to be used.
				if (fileName.EndsWith(".tmp", StringComparison.OrdinalIgnoreCase) &&
					time.GetUtcNow() - File.GetLastWriteTimeUtc(path) < TimeSpan.FromMinutes(10)) continue;

				File.Delete(path);
			}
		}
		catch (Exception e) when (e is IOException or UnauthorizedAccessException)
		{
			log.LogDebug(e, "The panel image cache could not be tidied: {Message}", e.Message);
		}
	}
}
