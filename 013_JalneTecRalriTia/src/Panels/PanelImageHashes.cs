using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Panels;

/// <summary>Content fingerprints for the extra files a panel document references.</summary>
public static class PanelImageHashes
{
    // The cache is cleared whole once it holds this many entries.
    private const int MaxEntries = 512;

    // Cache: path → (file size, last-write ticks, hash).
    private static readonly ConcurrentDictionary<string, (long Length, long Ticks, string Hash)> Known =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The SHA-256 of the file's bytes, as uppercase hex.</summary>
    public static async Task<string> GetAsync(string path, CancellationToken cancellationToken = default)
    {
        var info = new FileInfo(path);
        // The cached hash is kept only while both size and last-write time match. An edit that
        // changes neither gets the stale hash back.
        if (Known.TryGetValue(path, out var cached) && cached.Length == info.Length
         && cached.Ticks == info.LastWriteTimeUtc.Ticks)
            return cached.Hash;
        // Share read/write/delete: the panel's own save can be replacing the
        // file while an import copies it.
        await using var stream = new FileStream(path, FileMode.Open, FileAccess.Read,
            FileShare.Read | FileShare.Write | FileShare.Delete, 81920, true);
        var hash = Convert.ToHexString(await SHA256.HashDataAsync(stream, cancellationToken));
        // Clearing the whole cache keeps it bounded without tracking use. Concurrent callers may
        // cross the limit by a few entries.
        if (Known.Count >= MaxEntries) Known.Clear();
        // The size and time stored are the ones read before hashing. A write during hashing
        // therefore leaves the next call with a mismatch, and it hashes the file again.
        Known[path] = (info.Length, info.LastWriteTimeUtc.Ticks, hash);
        return hash;
    }
}
