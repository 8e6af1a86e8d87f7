/*
 * Imports a cue through a plugin. ImportAsync picks the importer by file extension and hands it a
 * CueFrameSink that writes each DMX frame as sACN packets into a temporary capture file. Once the
 * sink is closed, the storage manager imports that capture as a recorded cue. The plugin's name
 * and description are then applied to the cue. The temporary file is removed whatever the outcome.
 */
using System.Buffers.Binary;
using System.Net;
using System.Text;
using JalneTec.PluginSdk;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Imports a file as a cue through the plugin importer registered for its extension. The importer
/// streams DMX frames into a capture file, which is then imported like a recording.
/// </summary>
public class PluginCueImportService
{
    private readonly ILogger<PluginCueImportService> log;
    private readonly IStorageManager storageManager;
    private readonly PluginImportRegistry registry;

    public PluginCueImportService(ILogger<PluginCueImportService> log, IStorageManager storageManager, PluginImportRegistry registry)
    {
        this.log = log;
        this.storageManager = storageManager;
        this.registry = registry;
    }

    public async Task<Cue> ImportAsync(string filePath, string fileName, CancellationToken cancellationToken = default)
    {
        // Only the extension of filePath is used for the lookup; fileName supplies the cue name
        // and the messages.
        var entry = registry.GetForExtension(Path.GetExtension(filePath))
            ?? throw new UserFacingException($"No running plugin imports {Path.GetExtension(filePath)} files");

        var request = new PluginCueImportRequest
        {
            SourceFilePath = filePath,
            SourceFileName = Path.GetFileNameWithoutExtension(fileName),
            // Every declared option is passed, at its default, since there is no option form here.
            Options = entry.Descriptor.Options.ToDictionary(x => x.Key, x => x.DefaultValue ?? string.Empty, StringComparer.OrdinalIgnoreCase),
        };

        // A new GUID in the name keeps concurrent imports from sharing a capture file.
        string tempCapFilename = Path.Combine(Path.GetTempPath(), $"plugin-import-{Guid.NewGuid():N}.cap");
        try
        {
            PluginCueImportResult result;
            // The using block disposes the sink, and with it the capture writer, before ImportCue
            // reads the file.
            using (var sink = new CueFrameSink(tempCapFilename, $"{entry.PluginCode}: {request.SourceFileName}"))
            {
                try
                {
                    result = await entry.Importer.ImportAsync(request, sink, cancellationToken);
                }
                catch (Exception ex) when (ex is not OperationCanceledException and not UserFacingException)
                {
                    // Importer failures reach the user with the file name, while cancellations and
                    // messages already meant for the user pass unchanged.
                    throw new UserFacingException($"Cannot import {fileName}: {ex.Message}", ex);
                }
                // FrameCount counts WriteFrameAsync calls, so zero means the importer never wrote
                // a frame.
                if (sink.FrameCount == 0)
                    throw new UserFacingException($"{fileName} holds no frames");
            }

            // A blank plugin name falls back to the source file name without its extension; for
            // example "Show.xyz" with no name gives the cue "Show".
            Cue cue = await storageManager.ImportCue(tempCapFilename, string.IsNullOrWhiteSpace(result.Name) ? request.SourceFileName : result.Name.Trim(), null, null, null, null, true)
                ?? throw new UserFacingException($"Cannot import {fileName}");
            if (!string.IsNullOrWhiteSpace(result.Description))
            {
                cue.Description = result.Description;
                // The description is applied after the import, so a second save is needed.
                await storageManager.SaveCue(cue);
            }
            log.LogInformation("Imported {File} as cue {CueCode} through plugin {PluginCode}", fileName, cue.Code, entry.PluginCode);
            return cue;
        }
        finally
        {
            // Runs on success and on every failure, including cancellation.
            if (File.Exists(tempCapFilename))
                File.Delete(tempCapFilename);
        }
    }

    /// <summary>
    /// Writes DMX frames as an sACN (E1.31) capture: one multicast data packet per universe and
    /// frame, stamped with the frame time, the sequence counting per universe.
    /// </summary>
    public sealed class CueFrameSink : IPluginCueFrameSink, IDisposable
    {
        private const int AcnPort = 5568;
        /// <summary>
        /// Offset of the first DMX slot: root, framing and DMP layers plus the start code at offset
        /// 125.
        /// </summary>
        private const int HeaderLength = 126;

        private readonly PCapFileWriter writer;
        /// <summary>
        /// Fixed 64-byte name field; at most 63 bytes are copied, so at least one trailing zero
        /// remains.
        /// </summary>
        private readonly byte[] sourceName = new byte[64];
        private readonly byte[] cid = Guid.NewGuid().ToByteArray();
        /// <summary>
        /// Per-universe sequence numbers, so universes interleaved in one frame each count on their
        /// own.
        /// </summary>
        private readonly Dictionary<int, byte> sequences = new();
        private readonly object lockObject = new();

        public CueFrameSink(string capFilename, string sourceName)
        {
            writer = new PCapFileWriter(capFilename);
            var name = Encoding.UTF8.GetBytes(sourceName);
            name.AsSpan(0, Math.Min(name.Length, 63)).CopyTo(this.sourceName);
        }

        public int FrameCount { get; private set; }

        public Task WriteFrameAsync(double timestampMS, IReadOnlyList<PluginDmxFrame> universes, CancellationToken cancellationToken = default)
        {
            // Both the packet building and the write happen under the lock, so calls from several
            // threads cannot interleave sequence numbers or packets.
            lock (lockObject)
            {
                foreach (var universe in universes)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var packet = BuildPacket(universe);
                    var hi = (byte)(universe.UniverseId >> 8);
                    var lo = (byte)universe.UniverseId;
                    writer.WritePacket([0x01, 0x00, 0x5e, 0x7f, hi, lo], new IPEndPoint(new IPAddress([239, 255, hi, lo]), AcnPort), packet, new Milliseconds(timestampMS));
                }
                FrameCount++;
            }
            return Task.CompletedTask;
        }

        private byte[] BuildPacket(PluginDmxFrame universe)
        {
            // Data beyond 512 slots is dropped, and shorter data makes a shorter packet.
            int slots = Math.Min(universe.Data.Length, 512);
            var p = new byte[HeaderLength + slots];
            // Root layer
            BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(0), 0x0010);
            Encoding.ASCII.GetBytes("ASC-E1.17").CopyTo(p, 4);
            // Each flags-and-length field ORs 0x7000 with the byte count from that layer's start
            // to the packet end. A full universe of 638 bytes gives 0x7000 | 622 here.
            BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(16), (ushort)(0x7000 | (p.Length - 16)));
            BinaryPrimitives.WriteUInt32BigEndian(p.AsSpan(18), 0x00000004);
            cid.CopyTo(p, 22);
            // Framing layer
            BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(38), (ushort)(0x7000 | (p.Length - 38)));
            BinaryPrimitives.WriteUInt32BigEndian(p.AsSpan(40), 0x00000002);
            sourceName.CopyTo(p, 44);
            p[108] = 100;
            byte sequence = sequences.GetValueOrDefault(universe.UniverseId);
            // Counting in a byte wraps 255 back to 0; the first packet of a universe carries 0.
            sequences[universe.UniverseId] = (byte)(sequence + 1);
            p[111] = sequence;
            BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(113), (ushort)universe.UniverseId);
            // DMP layer
            BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(115), (ushort)(0x7000 | (p.Length - 115)));
            p[117] = 0x02;
            p[118] = 0xa1;
            BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(121), 0x0001);
            // The count is one more than the slots because it includes the start code, which stays
            // zero.
            BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(123), (ushort)(slots + 1));
            universe.Data.AsSpan(0, slots).CopyTo(p.AsSpan(HeaderLength));
            return p;
        }

        public void Dispose() => writer.Dispose();
    }
}
