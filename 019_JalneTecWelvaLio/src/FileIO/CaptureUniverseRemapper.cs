/*
 * Rewrites universe numbers in a classic pcap capture of Ethernet frames, read plain or
 * zstd-compressed and written plain or as seekable zstd. Remap copies the global header and every
 * record unchanged, except that RemapFrame edits in place each complete frame holding an IPv4,
 * first-fragment UDP datagram with an sACN data packet or an Art-Net ArtDmx packet. One RemapState
 * maps universes for both protocols and throws when two sources would land on one target. For
 * sACN, the multicast IP and Ethernet addresses and the IP checksum follow the new universe; the
 * UDP checksum is recomputed unless it was zero.
 */
using System.Buffers.Binary;
using System.Security.Cryptography;

namespace JalneTec.WelvaLio.FileIO;

// Renumbers the universes in a capture of network traffic.
public static class CaptureUniverseRemapper
{
    /// <summary>
    /// The pcap global header is 24 bytes and each record header is 16, with the captured length at
    /// offset 8 of the record header.
    /// </summary>
    private const int GlobalHeaderSize = 24;
    private const int RecordHeaderSize = 16;
    /// <summary>
    /// A captured length above this is treated as corrupt input and ends the remap, instead of
    /// growing the buffer to that size.
    /// </summary>
    private const int MaxRecordLength = 256 * 1024;
    private const int FileBufferSize = 256 * 1024;
    /// <summary>
    /// Cancellation and progress are checked only after the output has grown by this much.
    /// </summary>
    private const long ProgressIntervalBytes = 4 * 1024 * 1024;
    private const int MaxAcnUniverse = 63999;
    /// <summary>
    /// Art-Net carries a 15-bit zero-based universe, 0 to 32767, which becomes 1 to 32768 in the
    /// one-based numbers the mapping uses.
    /// </summary>
    private const int MaxArtNetUniverse = 32768;

    private static ReadOnlySpan<byte> AcnPacketIdentifier =>
        "ASC-E1.17\0\0\0"u8;

    private static ReadOnlySpan<byte> ArtNetIdentifier =>
        "Art-Net\0"u8;

    /// <summary>
    /// True when the file is a classic pcap capture of Ethernet frames, the only form Remap reads.
    /// </summary>
    public static bool IsSupported(string filename)
    {
        using Stream source = CaptureCompression.OpenPlainContentStream(filename);
        byte[] header = new byte[GlobalHeaderSize];
        // Reading through the plain-content stream lets a compressed capture qualify too. A file
        // shorter than the header is reported as unsupported rather than raising an error.
        return source.ReadAtLeast(header, GlobalHeaderSize, throwOnEndOfStream: false) == GlobalHeaderSize
            && TryReadGlobalHeader(header, out _);
    }

    /// <summary>
    /// universeMapping maps source universes to targets, one-based for both protocols, and unmapped
    /// universes keep their number. Any exception after the destination is opened, such as a
    /// mapping conflict found midway, leaves a partial destination file behind, since the file has
    /// already been created or truncated.
    /// </summary>
    public static CaptureRemapResult Remap(
        string sourceFilename,
        string destinationFilename,
        IReadOnlyDictionary<int, int> universeMapping,
        bool compress,
        Action<long>? progress = null,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(universeMapping);

        // The source may itself be a compressed capture, and the destination
        // may ask for one, so both sides go through the container-aware
        // helpers instead of assuming anything about the file extension.
        using Stream source = CaptureCompression.OpenPlainContentStream(sourceFilename);

        byte[] header = new byte[GlobalHeaderSize];
        if (source.ReadAtLeast(header, GlobalHeaderSize, throwOnEndOfStream: false) < GlobalHeaderSize
            || !TryReadGlobalHeader(header, out bool littleEndian))
        {
            throw new NotSupportedException("Only classic pcap captures with Ethernet frames can be remapped");
        }

        // sourceFile is the destination file, and FileShare.None keeps others from opening it
        // during the remap. When compressing, the writer gets the default leaveOpen of false,
        // which ties the file's lifetime to destination.
        FileStream sourceFile = new(
            destinationFilename, FileMode.Create, FileAccess.Write, FileShare.None, FileBufferSize);
        Stream destination = compress
            ? CaptureCompression.CreateSeekableCompressionStream(sourceFile)
            : sourceFile;
        try
        {
            using IncrementalHash hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
            RemapState state = new(universeMapping);

            // Sized for a record header plus 2048 bytes of frame. It grows for larger records and
            // never shrinks.
            byte[] buffer = new byte[RecordHeaderSize + 2048];
            long plainLength = 0;
            long nextProgress = ProgressIntervalBytes;

            // Every written byte passes through here, so the hash and plainLength describe the
            // uncompressed output even when destination compresses it.
            void Copy(ReadOnlySpan<byte> data)
            {
                hash.AppendData(data);
                destination.Write(data);
                plainLength += data.Length;
            }

            Copy(header);

            while (true)
            {
                int recordHeaderRead = source.ReadAtLeast(
                    buffer.AsSpan(0, RecordHeaderSize), RecordHeaderSize, throwOnEndOfStream: false);
                // A clean end of file reads zero bytes here and copies nothing. A partial record
                // header is copied as trailing bytes, and then the loop stops.
                if (recordHeaderRead < RecordHeaderSize)
                {
                    Copy(buffer.AsSpan(0, recordHeaderRead));
                    break;
                }

                // The byte order found in the global header also governs the record fields.
                uint capturedLength = littleEndian
                    ? BinaryPrimitives.ReadUInt32LittleEndian(buffer.AsSpan(8))
                    : BinaryPrimitives.ReadUInt32BigEndian(buffer.AsSpan(8));
                if (capturedLength > MaxRecordLength)
                {
                    throw new InvalidDataException(
                        $"Capture record of {capturedLength:N0} bytes at offset {plainLength:N0} is not valid");
                }
                int recordLength = (int)capturedLength;

                // For example, a 9000-byte frame grows the buffer to 9016 bytes.
                if (buffer.Length < RecordHeaderSize + recordLength)
                {
                    Array.Resize(ref buffer, RecordHeaderSize + recordLength);
                }

                int dataRead = source.ReadAtLeast(
                    buffer.AsSpan(RecordHeaderSize, recordLength), recordLength, throwOnEndOfStream: false);
                // A truncated record is copied exactly as it arrived.
                if (dataRead == recordLength)
                {
                    // RemapFrame edits the buffer in place, so the Copy below writes the changed
                    // frame.
                    RemapFrame(buffer.AsSpan(RecordHeaderSize, recordLength), state);
                }
                Copy(buffer.AsSpan(0, RecordHeaderSize + dataRead));

                // A short read means the input has ended, so no further record can follow.
                if (dataRead < recordLength)
                {
                    break;
                }

                // plainLength counts header bytes too. The next threshold is set from the current
                // length, so a check at 4.1 MiB moves the next one to 8.1 MiB.
                if (plainLength >= nextProgress)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    progress?.Invoke(plainLength);
                    nextProgress = plainLength + ProgressIntervalBytes;
                }
            }

            destination.Flush();
            // The final call always reports the total, even when no interval was crossed.
            progress?.Invoke(plainLength);

            // SourceByTarget holds every universe that reached Resolve, including those that kept
            // their number, so the result lists them all, sorted ascending.
            var targets = new List<int>(state.SourceByTarget.Keys);
            targets.Sort();

            return new CaptureRemapResult(hash.GetHashAndReset(), plainLength, state.RemappedPackets, targets);
        }
        finally
        {
            destination.Dispose();
        }
    }

    /// <summary>
    /// The magic is read little-endian, so the bytes D4 C3 B2 A1 on disk read as 0xA1B2C3D4 and
    /// mean a little-endian file, while the byte-swapped values mean a big-endian one. The 3C4D
    /// variants are the nanosecond-timestamp form with the same layout.
    /// </summary>
    private static bool TryReadGlobalHeader(ReadOnlySpan<byte> header, out bool littleEndian)
    {
        uint magic = BinaryPrimitives.ReadUInt32LittleEndian(header);
        switch (magic)
        {
            case 0xA1B2C3D4:
            case 0xA1B23C4D:
                littleEndian = true;
                break;
            case 0xD4C3B2A1:
            case 0x4D3CB2A1:
                littleEndian = false;
                break;
            default:
                // Any other magic is rejected.
                littleEndian = false;
                return false;
        }

        // Link type 1 is Ethernet.
        uint network = littleEndian
            ? BinaryPrimitives.ReadUInt32LittleEndian(header.Slice(20))
            : BinaryPrimitives.ReadUInt32BigEndian(header.Slice(20));
        return network == 1;
    }

    /// <summary>
    /// Every check returns without changes on anything it cannot parse, so short or unrelated
    /// frames pass through byte for byte.
    /// </summary>
    private static void RemapFrame(Span<byte> frame, RemapState state)
    {
        if (frame.Length < 14)
        {
            return;
        }
        // The Ethernet header is a 6-byte destination, a 6-byte source and a 2-byte ethertype.
        int ipOffset = 14;
        ushort etherType = BinaryPrimitives.ReadUInt16BigEndian(frame.Slice(12));
        if (etherType == 0x8100)
        {
            // The ethertype of a VLAN-tagged frame is the inner one.
            if (frame.Length < 18)
            {
                return;
            }
            etherType = BinaryPrimitives.ReadUInt16BigEndian(frame.Slice(16));
            ipOffset = 18;
        }
        // IPv4
        if (etherType != 0x0800 || frame.Length < ipOffset + 20)
        {
            return;
        }

        // The low nibble counts 32-bit words, so 0x45 gives 20 bytes; a value under 5 is malformed
        // and the frame is skipped.
        int ipHeaderLength = (frame[ipOffset] & 0x0F) * 4;
        if ((frame[ipOffset] >> 4) != 4 || ipHeaderLength < 20)
        {
            return;
        }
        // UDP
        if (frame[ipOffset + 9] != 17)
        {
            return;
        }

        // Only the first fragment of a datagram starts with a UDP header; a
        // continuation fragment is pure payload, so renumbering inside it
        // would corrupt the reassembled datagram.
        ushort fragment = BinaryPrimitives.ReadUInt16BigEndian(frame.Slice(ipOffset + 6));
        const ushort fragmentOffsetMask = 0x1FFF;
        if ((fragment & fragmentOffsetMask) != 0)
        {
            return;
        }

        // IP options move the UDP header past 20 bytes. The check below also catches a header
        // length that runs past the frame.
        int udpOffset = ipOffset + ipHeaderLength;
        if (frame.Length < udpOffset + 8)
        {
            return;
        }
        // The payload runs to the end of the captured frame, which may include Ethernet padding
        // beyond the UDP length.
        Span<byte> payload = frame.Slice(udpOffset + 8);

        if (IsAcnDataPacket(payload))
        {
            // The universe sits big-endian at payload offset 113; IsAcnDataPacket guarantees at
            // least 115 bytes.
            int universeId = BinaryPrimitives.ReadUInt16BigEndian(payload.Slice(113));
            int target = state.Resolve(universeId, MaxAcnUniverse, "sACN");
            // An unchanged universe needs no rewrite and is not counted in RemappedPackets.
            if (target == universeId)
            {
                return;
            }
            BinaryPrimitives.WriteUInt16BigEndian(payload.Slice(113), (ushort)target);

            // The multicast destination of sACN is derived from the universe.
            // Unicast destinations are left alone.
            Span<byte> destination = frame.Slice(ipOffset + 16, 4);
            if (destination[0] == 239
                && destination[1] == 255
                && (destination[2] << 8 | destination[3]) == universeId)
            {
                destination[2] = (byte)(target >> 8);
                destination[3] = (byte)target;

                // Only a destination Ethernet address already in the 01:00:5E range is updated.
                if (frame[0] == 1 && frame[1] == 0 && frame[2] == 94)
                {
                    // The IEEE 802.3 multicast address for this group, 01:00:5E
                    // followed by the low 23 bits of the IP address.
                    frame[3] = (byte)(destination[1] & 0x7F);
                    frame[4] = destination[2];
                    frame[5] = destination[3];
                }

                // The IP header checksum covers the addresses, so it is recomputed only when the
                // address changed.
                UpdateIpChecksum(frame.Slice(ipOffset, ipHeaderLength));
            }

            // The UDP checksum covers the payload and, through the pseudo header, the addresses,
            // so it follows every change above.
            UpdateUdpChecksum(frame, ipOffset, udpOffset);
            state.RemappedPackets++;
            return;
        }

        if (IsArtNetDmxPacket(payload))
        {
            // Art-Net numbers universes from zero.
            int universeId = ((payload[15] & 0x7F) << 8 | payload[14]) + 1;
            int target = state.Resolve(universeId, MaxArtNetUniverse, "Art-Net");
            if (target == universeId)
            {
                return;
            }
            // Resolve keeps a changed target within 1 to 32768, so zeroBased fits the 15 bits
            // written back.
            int zeroBased = target - 1;
            payload[14] = (byte)zeroBased;
            payload[15] = (byte)(zeroBased >> 8);

            UpdateUdpChecksum(frame, ipOffset, udpOffset);
            state.RemappedPackets++;
        }
    }

    private static bool IsAcnDataPacket(ReadOnlySpan<byte> payload)
    {
        if (payload.Length < 115)
        {
            return false;
        }
        // The identifier starts at offset 4, after the 2-byte preamble size and the 2-byte
        // postamble size.
        if (!payload.Slice(4, AcnPacketIdentifier.Length).SequenceEqual(AcnPacketIdentifier))
        {
            return false;
        }
        // The root layer carries the PDU vector at the same offset in every
        // sACN data packet; the framing layer's vector discriminates within it.
        if (BinaryPrimitives.ReadUInt32BigEndian(payload.Slice(18)) != 4
            || BinaryPrimitives.ReadUInt32BigEndian(payload.Slice(40)) != 2)
        {
            return false;
        }
        return true;
    }

    private static bool IsArtNetDmxPacket(ReadOnlySpan<byte> payload)
    {
        // At least 18 bytes, so the universe bytes at offsets 14 and 15 exist.
        if (payload.Length < 18)
        {
            return false;
        }
        if (!payload.Slice(0, ArtNetIdentifier.Length).SequenceEqual(ArtNetIdentifier))
        {
            return false;
        }
        // OpCode 0x5000 (ArtDmx), little-endian.
        return payload[8] == 0x00 && payload[9] == 0x50;
    }

    private static void UpdateIpChecksum(Span<byte> ipHeader)
    {
        // The field is zeroed so the old value stays out of the new sum, and the sum spans the
        // whole header, options included.
        ipHeader[10] = 0;
        ipHeader[11] = 0;
        BinaryPrimitives.WriteUInt16BigEndian(ipHeader.Slice(10), Fold(Sum(ipHeader)));
    }

    private static void UpdateUdpChecksum(Span<byte> frame, int ipOffset, int udpOffset)
    {
        Span<byte> checksumField = frame.Slice(udpOffset + 6, 2);

        // Left as zero rather than recalculated, which a receiver reads as
        // the sender not offering a checksum.
        if (checksumField[0] == 0 && checksumField[1] == 0)
        {
            return;
        }
        // Clearing first makes the field count as zero in the sum, so if the length check below
        // fails, the packet goes out with a zero checksum.
        checksumField.Clear();

        int udpLength = BinaryPrimitives.ReadUInt16BigEndian(frame.Slice(udpOffset + 4));
        // The UDP length must cover its own 8-byte header and fit within the captured frame.
        if (udpLength < 8 || udpOffset + udpLength > frame.Length)
        {
            return;
        }

        // The checksum covers a pseudo header of the addresses, protocol and
        // UDP length, then the UDP header and payload themselves.
        uint sum = Sum(frame.Slice(ipOffset + 12, 8), 17u + (uint)udpLength);
        sum = Sum(frame.Slice(udpOffset, udpLength), sum);

        ushort checksum = Fold(sum);

        // Zero means no checksum, so that is substituted in its place.
        if (checksum == 0)
        {
            checksum = 0xFFFF;
        }
        BinaryPrimitives.WriteUInt16BigEndian(checksumField, checksum);
    }

    /// <summary>
    /// Adds the data as big-endian 16-bit words, so the bytes 45 00 1C give 0x4500 + 0x1C00. A UDP
    /// length of at most 65535 keeps the total near 2.15 billion, inside uint.
    /// </summary>
    private static uint Sum(ReadOnlySpan<byte> data, uint sum = 0)
    {
        int i = 0;
        for (; i + 1 < data.Length; i += 2)
        {
            sum += ((uint)data[i] << 8) | data[i + 1];
        }
        if (i < data.Length)
        {
            // A trailing odd byte is padded with a zero.
            sum += (uint)data[i] << 8;
        }
        return sum;
    }

    /// <summary>
    /// Folds carries back into the low 16 bits and then complements, so 0x23456 becomes 0x3458 and
    /// then 0xCBA7.
    /// </summary>
    private static ushort Fold(uint sum)
    {
        while ((sum >> 16) != 0)
        {
            sum = (sum & 0xFFFF) + (sum >> 16);
        }
        return (ushort)~sum;
    }

    /// <summary>
    /// One instance serves a whole Remap call for both protocols, so sources from sACN and Art-Net
    /// conflict whenever they land on the same number.
    /// </summary>
    private sealed class RemapState(IReadOnlyDictionary<int, int> universeMapping)
    {
        public IReadOnlyDictionary<int, int> UniverseMapping { get; } = universeMapping;

        // Which source universe has already claimed each destination.
        public Dictionary<int, int> SourceByTarget { get; } = new();

        public long RemappedPackets { get; set; }

        /// <summary>
        /// An unmapped universe keeps its number but still claims it, so mapping 1 to 3 while
        /// universe 3 also appears throws, whichever arrives first. The range check runs only on a
        /// target's first claim and only when it differs from the source, so an out-of-range
        /// universe left unmapped passes.
        /// </summary>
        public int Resolve(int universeId, int maxUniverseId, string protocol)
        {
            if (!UniverseMapping.TryGetValue(universeId, out int target))
            {
                target = universeId;
            }

            if (SourceByTarget.TryGetValue(target, out int existing))
            {
                if (existing != universeId)
                {
                    throw new InvalidOperationException(
                        $"Universes {existing} and {universeId} would both end up on universe {target}");
                }
            }
            else
            {
                if (target != universeId && (target < 1 || target > maxUniverseId))
                {
                    throw new ArgumentOutOfRangeException(
                        null, $"Universe {target} is outside the {protocol} range 1-{maxUniverseId}");
                }
                SourceByTarget.Add(target, universeId);
            }

            return target;
        }
    }
}

/// <summary>
/// Returned by Remap: the hash and length of the uncompressed output, the number of rewritten
/// packets and the sorted universes seen.
/// </summary>
public sealed record CaptureRemapResult(
    byte[] ContentHash,
    long PlainLength,
    long RemappedPackets,
    IReadOnlyList<int> UniverseIds);
