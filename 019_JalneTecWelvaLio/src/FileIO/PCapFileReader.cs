/*
 * Reads packets from a capture file opened through CaptureCompression, and provides the shared
 * machinery that subclasses use to turn them into DMX frames. The constructor reads the first
 * packet once to learn its timestamp, then seeks back, so ReadPacket reports later times relative
 * to that first packet. Subclasses call ReadPacket in a loop and turn per-universe sequence bytes
 * into growing counts with GetSequence or GetSequenceSync. They build output packets with
 * CreatePooledFullFrame, which draws from three per-reader pools. Rewind, or setting Position to
 * zero, resets the wraparound state together with the reader.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Runtime.InteropServices;
using JalneTec.WelvaLio.Contract;
using Haukcode.PcapngUtils;
using Haukcode.PcapngUtils.Common;

namespace JalneTec.WelvaLio.FileIO
{
    public abstract class PCapFileReader : IDisposable
    {
        private readonly IReader reader;

        public long Position
        {
            get => reader.Position;

            // Zero goes through Rewind rather than a plain seek, so the wraparound dictionaries
            // are cleared too; any other value only moves the reader and keeps the sequence state
            // as it is.
            protected set
            {
                if (value == 0)
                    Rewind();
                else
                    reader.Position = value;
            }
        }

        public string Filename
        {
            get => filename;
        }

        /// <summary>
        /// These hold the last raw sequence byte and the count of wraparounds seen per universe id,
        /// and in the Sync variants per sync address; GetSequence and GetSequenceSync read and
        /// update them, and Rewind empties them.
        /// </summary>
        private readonly Dictionary<int, byte> lastSequences = new();
        private readonly Dictionary<int, byte> lastSequencesSync = new();
        private readonly Dictionary<int, int> sequenceWraparounds = new();
        private readonly Dictionary<int, int> sequenceWraparoundsSync = new();
        private readonly string filename;
        /// <summary>
        /// Holds the timestamp of the first packet, which ReadPacket subtracts; it stays zero when
        /// the file has no readable first packet.
        /// </summary>
        private Milliseconds timestampOffsetMs;

        public PCapFileReader(string fileName)
        {
            this.filename = fileName;
            try
            {
                // If the reader cannot be created, the opened stream is disposed here before the
                // exception travels on, since no field owns it yet.
                Stream capStream = CaptureCompression.OpenCaptureStream(fileName);
                try { reader = IReaderFactory.GetReader(capStream); }
                catch { capStream.Dispose(); throw; }

                // The first packet is read while timestampOffsetMs is still zero, so
                // firstTimestampMs is its absolute time; the position is then restored so callers
                // read that packet again.
                long posBeforeFirstPacket = reader.Position;
                var (packet, payload, firstTimestampMs) = ReadPacket();
                if (packet != null)
                    timestampOffsetMs = firstTimestampMs;

                reader.Position = posBeforeFirstPacket;
            }
            catch (ArgumentException ex)
            {
                // An ArgumentException from opening or parsing is reported as
                // InvalidDataException, with the original kept as the inner exception.
                throw new InvalidDataException("Not a PCap file", ex);
            }
        }

        public void Dispose() => reader.Dispose();

        public bool DataAvailable => reader.MoreAvailable;

        /// <summary>
        /// Clears the wraparound state together with the reader, so sequence numbering restarts as
        /// it would for a freshly opened file.
        /// </summary>
        public virtual void Rewind()
        {
            reader.Rewind();
            lastSequences.Clear();
            lastSequencesSync.Clear();
            sequenceWraparounds.Clear();
            sequenceWraparoundsSync.Clear();
        }

        /// <summary>
        /// Throws EndOfStreamException when nothing is left, and returns default (null packet, null
        /// data, zero time) when the reader yields no packet. When the frame does not parse, it
        /// returns a null packet with an empty payload. Otherwise it returns the payload after the
        /// parsed headers and the time since the first packet. The returned packet is the shared
        /// reusableUdpPacket, so the next call overwrites its fields.
        /// </summary>
        protected (Ipv4Packet? Ipv4Packet, ReadOnlyMemory<byte>? Data, Milliseconds TimeSinceStart) ReadPacket()
        {
            if (!DataAvailable)
                throw new EndOfStreamException();

            PacketMemory packetRead = default;

            if (!reader.ReadNextPacket(ref packetRead))
                return default;

            int dataOff = 0;

            // Zero-alloc: reuse a single UdpPacket instance
            if (!reusableUdpPacket.ReadPacket(packetRead.Data.Span, ref dataOff))
                return (null, Array.Empty<byte>(), default);

            ReadOnlyMemory<byte> data = packetRead.Data.Slice(dataOff); // Slicing here does not allocate

            // Example: Seconds 10 and Microseconds 500000 give 10000 + 500 = 10500 ms before the
            // offset is subtracted.
            var timestamp = Milliseconds.FromMS(packetRead.Seconds * 1000d + packetRead.Microseconds / 1000d);
            return (reusableUdpPacket, data, timestamp - timestampOffsetMs);
        }

        private readonly UdpPacket reusableUdpPacket = new UdpPacket(-1);

        // --- Per-reader object pools ---------------------------------------

        private readonly ConcurrentQueue<byte[]> dmxBufferPool = new();

        // Capped so RentDmxBuffer's TryDequeue + Interlocked.Increment sequence cannot drift pooledBufferCount above MaxPooledBuffers under racing returners. Bounds retained memory at MaxPooledBuffers * UNIVERSE_SIZE.
        private int pooledBufferCount;
        private const int MaxPooledBuffers = 2048;

        /// <summary>
        /// A pooled buffer whose length differs from the request is not put back; it is dropped and
        /// a fresh array of the requested length is allocated, so the caller always gets exactly
        /// length bytes.
        /// </summary>
        protected byte[] RentDmxBuffer(int length)
        {
            if (dmxBufferPool.TryDequeue(out byte[]? buffer))
            {
                // The count is lowered as soon as an item leaves the queue, even if that buffer is
                // then discarded for its length.
                Interlocked.Decrement(ref pooledBufferCount);
                if (buffer.Length == length)
                    return buffer;
            }
            return new byte[length];
        }

        protected void ReturnDmxBuffer(byte[] buffer)
        {
            // The count is raised before enqueueing and lowered again if that passes the cap, so
            // concurrent returners cannot grow the pool beyond MaxPooledBuffers; a rejected buffer
            // is simply not kept.
            if (Interlocked.Increment(ref pooledBufferCount) <= MaxPooledBuffers)
                dmxBufferPool.Enqueue(buffer);
            else
                Interlocked.Decrement(ref pooledBufferCount);
        }

        private Action<byte[]>? dmxBufferReturner;
        /// <summary>
        /// The delegate is created once on first use and cached, so handing the returner to every
        /// frame does not build a new delegate each time.
        /// </summary>
        protected Action<byte[]> DmxBufferReturner => dmxBufferReturner ??= ReturnDmxBuffer;

        private readonly ConcurrentQueue<DmxDataFrame> dmxFramePool = new();

        // See MaxPooledBuffers comment above. Same race, same cap rationale.
        private int pooledFrameCount;

        protected DmxDataFrame RentDmxFrame()
        {
            if (dmxFramePool.TryDequeue(out DmxDataFrame? frame))
            {
                Interlocked.Decrement(ref pooledFrameCount);
                return frame;
            }

            return new DmxDataFrame();
        }

        private void ReturnDmxFrame(DmxDataFrame frame)
        {
            // Capped by MaxPooledObjects with the same increment-then-undo step as
            // ReturnDmxBuffer.
            if (Interlocked.Increment(ref pooledFrameCount) <= MaxPooledObjects)
            {
                // References are cleared before the frame goes back to the pool, so pooled frames
                // do not keep data arrays, addresses or names alive.
                frame.Data = Array.Empty<byte>();
                frame.DataPoolReturn = null;
                frame.FramePoolReturn = null;
                frame.Destination = null!;
                frame.SourceAddress = null;
                frame.AcnSourceId = null;
                frame.AcnSourceName = null;
                dmxFramePool.Enqueue(frame);
            }
            else
            {
                Interlocked.Decrement(ref pooledFrameCount);
            }
        }

        private Action<DmxDataFrame>? dmxFrameReturner;
        protected Action<DmxDataFrame> DmxFrameReturner => dmxFrameReturner ??= ReturnDmxFrame;

        private readonly ConcurrentQueue<DmxDataOutputPacket> outputPacketPool = new();

        // See MaxPooledBuffers comment above. Same race, same cap rationale.
        private int pooledPacketCount;
        private const int MaxPooledObjects = 2048;

        protected DmxDataOutputPacket RentOutputPacket()
        {
            if (outputPacketPool.TryDequeue(out DmxDataOutputPacket? packet))
            {
                Interlocked.Decrement(ref pooledPacketCount);
                return packet;
            }
            return new DmxDataOutputPacket();
        }

        private void ReturnOutputPacket(DmxDataOutputPacket packet)
        {
            if (Interlocked.Increment(ref pooledPacketCount) <= MaxPooledObjects)
            {
                // Content and the return callback are cleared, so a pooled packet no longer
                // references its frame.
                packet.Content = null!;
                packet.PacketPoolReturn = null;
                outputPacketPool.Enqueue(packet);
            }
            else
            {
                Interlocked.Decrement(ref pooledPacketCount);
            }
        }

        private Action<DmxDataOutputPacket>? outputPacketReturner;
        protected Action<DmxDataOutputPacket> OutputPacketReturner => outputPacketReturner ??= ReturnOutputPacket;

        // --- Convenience factory using pooled objects ----------------------

        protected DmxDataOutputPacket CreatePooledFullFrame(
            long filePosition,
            Milliseconds timestamp,
            long sequence,
            int universeId,
            IPAddress? destination,
            byte[] data,
            int syncAddress,
            byte priority = 100,
            IPAddress? sourceAddress = null,
            Guid? acnSourceId = null,
            string? acnSourceName = null)
        {
            // The frame and the packet carry this reader's returner delegates, so whoever releases
            // them can hand the frame, its data array and the packet back to these pools.
            DmxDataFrame frame = RentDmxFrame();
            frame.UniverseId = universeId;
            frame.SyncAddress = syncAddress;
            frame.Data = data;
            frame.Destination = destination!;
            frame.Sequence = sequence;
            frame.Priority = priority;
            frame.SourceAddress = sourceAddress;
            frame.AcnSourceId = acnSourceId;
            frame.AcnSourceName = acnSourceName;
            frame.DataPoolReturn = DmxBufferReturner;
            frame.FramePoolReturn = DmxFrameReturner;

            DmxDataOutputPacket packet = RentOutputPacket();
            packet.FilePosition = filePosition;
            packet.TimestampMS = timestamp;
            packet.Content = frame;
            packet.PacketPoolReturn = OutputPacketReturner;

            return packet;
        }

        /// <summary>
        /// Turns a one-byte sequence number into a count that keeps growing across wraparounds.
        /// Whenever the byte is lower than the last one seen for this universe, the wrap count
        /// rises, and numbersInFormat is added once per wrap. Example with numbersInFormat 256:
        /// last 255 and new 2 give wraps 1 and 2 + 256 = 258. A repeated byte is not a wrap, and an
        /// unseen universe starts from last 0 with 0 wraps.
        /// </summary>
        protected long GetSequence(int universeId, byte seqNo, int numbersInFormat)
        {
            lastSequences.TryGetValue(universeId, out byte lastSequence);
            sequenceWraparounds.TryGetValue(universeId, out int wraps);

            ulong sequence = seqNo;

            if (seqNo < lastSequence)
                wraps++;

            long seq = (long)sequence + (wraps * numbersInFormat);

            lastSequences[universeId] = seqNo;
            sequenceWraparounds[universeId] = wraps;

            return seq;
        }

        /// <summary>
        /// Uses the same scheme keyed by sync address with a fixed 256 per wrap, in separate
        /// dictionaries so universe and sync counters never mix.
        /// </summary>
        protected long GetSequenceSync(int syncAddress, byte seqNo)
        {
            lastSequencesSync.TryGetValue(syncAddress, out byte lastSequence);
            sequenceWraparoundsSync.TryGetValue(syncAddress, out int wraps);

            ulong sequence = seqNo;

            if (seqNo < lastSequence)
                wraps++;

            long seq = (long)sequence + (wraps * 256);

            lastSequencesSync[syncAddress] = seqNo;
            sequenceWraparoundsSync[syncAddress] = wraps;

            return seq;
        }
    }
}
