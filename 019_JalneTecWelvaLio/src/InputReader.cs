/*
 * Replays a recorded stream of DMX packets as timed InputFrames: a background task pulls packets
 * from the IFileReader, groups them into frames and pushes them into a bounded channel, and
 * GetFrame hands them out one at a time. Once a sync packet has been seen, frames are grouped by
 * sync address; before that, by universe and timing. An optional index file of 16-byte entries
 * (file position, timestamp) supplies the play duration, the in and out points, seeking and
 * backward bounce playback. Rewind or JumpToPosition must run before GetFrame returns anything;
 * each stops the worker, resets the shared grouping state and restarts it with a new instance id,
 * so stale frames are skipped. GetFrame, Rewind and JumpToPosition are serialised by one
 * semaphore.
 */
using System.Threading.Channels;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio;

public class InputReader : IInputReader, IDisposable
{
    private readonly ILogger log;
    private readonly IFileReader fileReader;
    /// <summary>
    /// Acts as an async-capable mutex, so GetFrame, Rewind and JumpToPosition never touch the
    /// channel and reader state at the same time.
    /// </summary>
    private readonly SemaphoreSlim semaphoreGetFrame = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Cancelled by StopAndEmptyReader. The worker checks it between writes, and GetFrame passes
    /// its token to reads.
    /// </summary>
    private CancellationTokenSource? readerCTS;

    // We only keep one frame per sync address.
    // Some sources supports multiple sync addresses, so we need to keep track of them all until we have a full set of sync frames
    // We also don't know when we will receive the next non sync-frame data, so we need to keep track of that as well
    private readonly Dictionary<int, InputFrame> framePerSyncAddress = new Dictionary<int, InputFrame>();

    // Accumulated data for current position
    private readonly Dictionary<UniverseKey, DmxDataFrame> nonSyncUniverses = new Dictionary<UniverseKey, DmxDataFrame>();

    /// <summary>
    /// Last sequence number seen per universe id, used only to log gaps. It is cleared at every
    /// pass restart, rewind and jump, so a new pass starts without gap reports.
    /// </summary>
    private readonly Dictionary<int, long> sequenceTracker = new Dictionary<int, long>();

    /// <summary>
    /// Frame period from SetFileDetails. It is the gap that splits non-sync frames, the step added
    /// to a pending frame flushed at end of file, and the spacing added when a forward loop
    /// restarts.
    /// </summary>
    private Milliseconds periodMS = new Milliseconds(25);
    /// <summary>
    /// Timestamp of the first sync packet after in-point shifting. It is subtracted from every
    /// later packet, so that sync packet lands at zero.
    /// </summary>
    private Milliseconds? initialSyncTimestampOffset;

    // Position, increasing for each item inserted into the buffer
    private long position;

    /// <summary>
    /// Highest timestamp returned by ReadFrameFromFile in the current run; a forward loop restarts
    /// one period after it.
    /// </summary>
    private Milliseconds lastReadTimestamp;
    private Milliseconds lastProcessTimestamp;
    /// <summary>
    /// Added to packet times on repeated passes so timestamps keep rising across loops and bounces.
    /// </summary>
    private Milliseconds loopAroundOffset;
    private readonly Milliseconds? inPoint;
    private readonly Milliseconds? outPoint;
    /// <summary>
    /// Timestamp of the index entry chosen for the in point (zero without one); it is subtracted
    /// from every forward packet.
    /// </summary>
    private Milliseconds inPointTimestampMS;
    /// <summary>
    /// Timestamp of the index entry a bounce starts from.
    /// </summary>
    private Milliseconds fileDurationMS;
    private Milliseconds playDurationMS;
    /// <summary>
    /// Timestamp of the first packet in the non-sync frame being gathered; null when nothing is
    /// pending.
    /// </summary>
    private Milliseconds? nonSyncTimestamp;

    /// <summary>
    /// File and index offsets of the last index entry at or before the in point; zero when no in
    /// point is set.
    /// </summary>
    private long inPointFilePosition;
    private long inPointIndexPosition;
    /// <summary>
    /// File and index offsets of the last index entry at or before the out point; null means read
    /// to end of file.
    /// </summary>
    private long? outPointFilePosition;
    private long? outPointIndexPosition;
    private readonly object lockChannel = new object();
    private readonly object lockJump = new object();

    private Task? readerTask;
    /// <summary>
    /// Set once GetFrame has seen the Stop frame or the channel has closed. GetFrame then returns
    /// null until a rewind or jump.
    /// </summary>
    private bool reachedEOF;
    /// <summary>
    /// File position of the first data packet of the frame being gathered; it becomes that frame's
    /// FilePosition.
    /// </summary>
    private long? startDataFilePosition;
    private int maxChannelCapacity;
    private BinaryReader? indexReader;
    /// <summary>
    /// Byte offset of the next index entry to read while bouncing backward; null until the bounce
    /// starts.
    /// </summary>
    private long? indexPosition;
    /// <summary>
    /// Null while reading forward, true while reading backward through the index, and false once
    /// the backward read has reached the in point.
    /// </summary>
    private bool? inBounce;
    private bool bounce;
    /// <summary>
    /// Pass count: 0 plays endlessly, n greater than 1 plays n passes, and any other value plays
    /// one. loopCount counts passes from 1.
    /// </summary>
    private int loop;
    private int loopCount;
    /// <summary>
    /// Stamped into each frame the worker builds. GetFrame skips frames whose id differs from
    /// readInstanceId, so frames built before a rewind or jump are dropped.
    /// </summary>
    private int writeInstanceId = 0;
    private int readInstanceId = 0;
    /// <summary>
    /// Operation attached to the next emitted frame, after which it resets to Normal. It is set to
    /// ResetDmxBuffer when a pass restarts and to JumpToEvent after a jump.
    /// </summary>
    private FrameDataOperations dataOperation = FrameDataOperations.Normal;
    private Channel<InputFrame>? channel;
    /// <summary>
    /// Timestamp of the latest sync packet; a pending frame flushed at end of file gets this plus
    /// one period.
    /// </summary>
    private Milliseconds? lastSyncTimestampMS;
    /// <summary>
    /// Item count the preload waits for. It starts at maxChannelCapacity and drops to the written
    /// count if the worker finishes with fewer.
    /// </summary>
    private int channelCapacity;
    private int writtenItems;
    /// <summary>
    /// Set by the worker just before it completes the channel, so preload loops stop waiting for a
    /// buffer that will not fill.
    /// </summary>
    private bool channelWriterCompleted;
    /// <summary>
    /// Restored into loopCount by JumpToPosition.
    /// </summary>
    private int lastUsedLoopCount;
    private bool logSequenceGaps;

    public InputReader(ILogger logger, IFileReader fileReader, Milliseconds? inPoint = null,
        Milliseconds? outPoint = null, int maxChannelCapacity = 40, bool logSequenceGaps = false)
    {
        log = logger;
        this.fileReader = fileReader;
        this.inPoint = inPoint;
        this.outPoint = outPoint;
        this.maxChannelCapacity = maxChannelCapacity;
        this.logSequenceGaps = logSequenceGaps;
    }

    /// <summary>
    /// A bounce plays the range forward and then backward, so it doubles the duration; for example,
    /// 8000 ms becomes 16000 ms.
    /// </summary>
    public Milliseconds PlayDurationMS => playDurationMS + (bounce ? playDurationMS : Milliseconds.Zero);


    /// <summary>
    /// Creates a fresh bounded channel and starts ReaderWorker on a long-running task. Unwrap
    /// yields the task of the async worker itself rather than of its first synchronous part, so
    /// waits cover the whole run. With FullMode Wait, the worker blocks once maxChannelCapacity
    /// frames are buffered.
    /// </summary>
    private void StartReader()
    {
        log.LogDebug("Starting reader");
        channelWriterCompleted = false;
        // Gives any previous worker up to five seconds to finish before its task is disposed.
        readerTask?.Wait(5000);
        readerTask?.Dispose();

        channelCapacity = maxChannelCapacity;
        writtenItems = 0;

        channel = Channel.CreateBounded<InputFrame>(new BoundedChannelOptions(channelCapacity)
        {
            SingleReader = true,
            SingleWriter = true,
            FullMode = BoundedChannelFullMode.Wait
        });
        readerCTS = new CancellationTokenSource();
        readerTask = Task.Factory.StartNew(ReaderWorker, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
    }

    /// <summary>
    /// Opens the index, a sequence of 16-byte entries that each hold a file position (Int64) and a
    /// timestamp in ms (double), and derives the play duration and the in and out point offsets
    /// from it.
    /// </summary>
    public void SetIndexFile(string filename)
    {
        indexReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read));

        // The last entry's timestamp is the file duration. With a single entry, lastPos is 0 and
        // the duration stays unset.
        long lastPos = indexReader.BaseStream.Length - 16;
        if (lastPos > 0)
        {
            (_, Milliseconds positionMS) = ReadFromIndex(lastPos);
            playDurationMS = positionMS;
        }

        indexReader.BaseStream.Position = 0;

        inPointTimestampMS = Milliseconds.Zero;
        // Keeps the last entry whose timestamp does not exceed the in point. For example, entries
        // at 0, 500, 1000 and 1500 with an in point of 1200 pick the 1000 entry.
        if (inPoint.HasValue)
        {
            inPointFilePosition = 0;
            inPointIndexPosition = 0;
            while (indexReader.BaseStream.Position < indexReader.BaseStream.Length)
            {
                long curPosition = indexReader.BaseStream.Position;
                long filePosition = indexReader.ReadInt64();
                Milliseconds currentTimestampMS = Milliseconds.FromMS(indexReader.ReadDouble());
                if (currentTimestampMS > inPoint.Value)
                {
                    break;
                }

                inPointFilePosition = filePosition;
                inPointIndexPosition = curPosition;
                inPointTimestampMS = currentTimestampMS;
            }
        }

        Milliseconds dur = playDurationMS;
        // The out-point scan continues from where the in-point scan stopped rather than restarting
        // at the start of the index.
        if (outPoint.HasValue)
        {
            outPointFilePosition = null;
            outPointIndexPosition = null;
            while (indexReader.BaseStream.Position < indexReader.BaseStream.Length)
            {
                long curPosition = indexReader.BaseStream.Position;
                long filePosition = indexReader.ReadInt64();
                Milliseconds currentTimestampMS = Milliseconds.FromMS(indexReader.ReadDouble());
                if (currentTimestampMS > outPoint.Value)
                {
                    break;
                }

                outPointFilePosition = filePosition;
                outPointIndexPosition = curPosition;
                dur = currentTimestampMS;
            }
        }

        // A comparison with a null out point is false, so this only triggers for an out point
        // before the in point. It then drops the out point and keeps the full file duration.
        if (outPointFilePosition < inPointFilePosition)
        {
            outPointFilePosition = null;
            return;
        }

        // For example, an out entry at 9000 and an in entry at 1000 give 8000 ms.
        this.playDurationMS = dur - inPointTimestampMS;
    }

    public void SetFileDetails(Milliseconds periodMS)
    {
        this.periodMS = periodMS;
    }


    /// <summary>
    /// Reads one index entry at a byte offset, or returns -1 and Invalid when no index file is
    /// loaded. The lock serialises seeking and reading on the shared reader.
    /// </summary>
    private (long FilePosition, Milliseconds PositionMS) ReadFromIndex(long position)
    {
        if (indexReader == null)
        {
            return (-1, Milliseconds.Invalid);
        }

        lock (indexReader)
        {
            indexReader.BaseStream.Position = position;
            long filePosition = indexReader.ReadInt64();
            Milliseconds positionMS = Milliseconds.FromMS(indexReader.ReadDouble());
            return (filePosition, positionMS);
        }
    }

    /// <summary>
    /// Returns the next packet in play order with its timestamp moved onto the playback timeline,
    /// or null when all passes are done. Forward reading runs while inBounce is null. When data
    /// runs out, it either switches to backward reading through the index, restarts at the in point
    /// for another loop, or stops.
    /// </summary>
    private DmxDataOutputPacket? ReadFrameFromFile()
    {
        bool forceEOF = false;

        while (true)
        {
            if (fileReader.DataAvailable && !forceEOF && inBounce == null)
            {
                // Reaching the out point's file position is treated as end of data.
                if (outPointFilePosition.HasValue && fileReader.Position >= outPointFilePosition.Value)
                {
                    forceEOF = true;
                    continue;
                }

                DmxDataOutputPacket? packet = fileReader.ReadFrame();
                // Null packets and packets without content are skipped.
                if (packet == null)
                {
                    continue;
                }

                if (packet.Content is null)
                {
                    continue;
                }

                if (packet.Content is DmxDataFrame dmxDataFrame)
                {
                    if (sequenceTracker.TryGetValue(dmxDataFrame.UniverseId, out long lastSequence))
                    {
                        if (logSequenceGaps)
                        {
                            // A jump to sequence 0 is taken as a wrap, not a gap.
                            if (dmxDataFrame.Sequence != lastSequence + 1 && dmxDataFrame.Sequence != 0)
                            {
                                log.LogDebug("Universe Id {UniverseId} has a gap in the sequence (Last {LastSeq}, New {NewSeq})", dmxDataFrame.UniverseId, lastSequence, dmxDataFrame.Sequence);
                            }
                        }
                    }

                    sequenceTracker[dmxDataFrame.UniverseId] = dmxDataFrame.Sequence;
                }

                // The packet is shifted onto the in-point timeline before the sync offset is
                // captured, so the offset excludes loop offsets.
                packet.TimestampMS -= inPointTimestampMS;

                if (!HasSyncFrames && packet.Content is SyncFrame)
                {
                    HasSyncFrames = true;
                    initialSyncTimestampOffset = packet.TimestampMS;
                }

                packet.TimestampMS += loopAroundOffset;

                if (packet.TimestampMS > lastReadTimestamp)
                {
                    lastReadTimestamp = packet.TimestampMS;
                }

                return packet;
            }

            // Forward data is exhausted, so the bounce choice is made here once per pass. Bouncing
            // needs the index, so it is switched off without one.
            if (inBounce == null)
            {
                if (bounce && indexReader == null)
                {
                    bounce = false;
                    log.LogWarning("No index file, can't bounce");
                }

                inBounce = bounce;
                if (inBounce == true)
                {
                    log.LogInformation("Bouncing reader");
                }
            }

            // Walks the index backward one entry per frame, seeking the file to each entry and
            // reading a single packet there.
            if (inBounce == true && indexReader is not null)
            {
                DmxDataOutputPacket? packet;
                Milliseconds virtualPosition;
                do
                {
                    if (indexPosition == null)
                    {
                        // Starts from the out point entry or the last entry, then steps back one
                        // entry. Fewer than two entries leave nothing to bounce through.
                        indexPosition = outPointIndexPosition ?? indexReader.BaseStream.Length - 16;
                        if (indexPosition < 16)
                        {
                            return null;
                        }

                        (_, Milliseconds lastPositionMS) = ReadFromIndex(indexPosition.Value);
                        fileDurationMS = lastPositionMS;

                        indexPosition = indexPosition - 16;
                    }

                    // Reaching the in point entry marks this as the last backward frame.
                    if (indexPosition <= inPointIndexPosition)
                    {
                        inBounce = false;
                    }

                    (long filePosition, Milliseconds positionMS) = ReadFromIndex(indexPosition.Value);
                    Milliseconds inPoint = this.inPoint.GetValueOrDefault();
                    Milliseconds eof = outPoint ?? fileDurationMS;
                    // Mirrors the entry time around the end of the range. For example, with eof
                    // 10000 and in point 2000, an entry at 9960 maps to 8040 and the in point
                    // entry maps to 16000, continuing from the forward pass's end at 8000.
                    virtualPosition = eof + (eof - positionMS - inPoint) + loopAroundOffset;
                    fileReader.SetPosition(filePosition);
                    indexPosition = indexPosition - 16;
                    packet = fileReader.ReadFrame();
                } while (packet == null || packet.Content == null);

                // Bounce frames take the mirrored time instead of their recorded timestamp, and
                // they skip in-point shifting and sequence tracking.
                packet.TimestampMS = virtualPosition;

                if (packet.TimestampMS > lastReadTimestamp)
                {
                    lastReadTimestamp = packet.TimestampMS;
                }

                // After the backward read, another forward pass starts when looping endlessly or
                // when passes remain, continuing the timeline from the last mirrored time.
                if (inBounce == false)
                {
                    if (loop == 0 || loop > 1 && loopCount < loop)
                    {
                        inBounce = null;
                        indexPosition = null;
                        loopCount++;
                        loopAroundOffset = virtualPosition;
                        sequenceTracker.Clear();
                        dataOperation = FrameDataOperations.ResetDmxBuffer;
                    }
                }

                return packet;
            }

            // With loop 3, passes run at loopCount 1, 2 and 3 before this stops; loop 0 never
            // stops.
            if (loop != 0 && (loop <= 1 || loopCount >= loop))
            {
                break;
            }

            inBounce = null;
            loopCount++;
            sequenceTracker.Clear();
            dataOperation = FrameDataOperations.ResetDmxBuffer;
            forceEOF = false;
            fileReader.SetPosition(inPointFilePosition);
            // The next pass starts one period after the last read time; for example, last 9975
            // with a 25 ms period gives an offset of 10000.
            loopAroundOffset = lastReadTimestamp + periodMS;
        }

        return null;
    }

    /// <summary>
    /// Producer loop that keeps one frame of look-ahead, so the final frame can be marked Stop
    /// before it is written, then writes each finished frame into the channel. WriteAsync waits
    /// while the channel is full, and cancellation is checked between writes.
    /// </summary>
    private async Task ReaderWorker()
    {
        using IDisposable? scope = log.BeginScope(nameof(ReaderWorker));

        ChannelWriter<InputFrame> channelWriter = channel!.Writer;
        var (currentFrame, eof) = ProcessReadData();
        while (!readerCTS!.IsCancellationRequested)
        {
            InputFrame? nextFrame = null;
            if (!eof)
            {
                (nextFrame, eof) = ProcessReadData();
            }

            // Send EOF on last frame
            if (nextFrame == null && eof && currentFrame != null)
            {
                currentFrame.Operation = FrameDataOperations.Stop;
            }

            // ProcessReadData returns null while it is still gathering packets into a frame, and
            // nothing is written then.
            if (currentFrame != null)
            {
                await channelWriter.WriteAsync(currentFrame);
                writtenItems++;
            }

            currentFrame = nextFrame;
            if (currentFrame == null && eof)
            {
                break;
            }

            nextFrame = null;
        }

        // Lowers the target so that preload waits in Rewind and JumpToPosition end when the whole
        // run fitted into fewer items than the capacity.
        if (writtenItems < channelCapacity)
        {
            channelCapacity = writtenItems;
        }

        channelWriterCompleted = true;
        channelWriter.Complete();
    }

    /// <summary>
    /// Consumes one packet and returns a finished frame when that packet completes one, plus an end
    /// flag. With sync frames, data packets gather per sync address until a sync packet for that
    /// address releases them. Without them, data packets gather per (destination, universe) until a
    /// repeated universe or a gap of about one period starts a new frame.
    /// </summary>
    private (InputFrame?, bool) ProcessReadData()
    {
        InputFrame? frame = null;
        DmxDataOutputPacket? p = ReadFrameFromFile();

        // EOF, return frame for the last positions
        if (p == null)
        {
            // At end of data, gathered non-sync data is flushed as a single frame with sync
            // address 0.
            if (nonSyncUniverses.Count != 0)
            {
                frame = new InputFrame { FilePosition = startDataFilePosition!.Value };
                frame.TimestampMS = nonSyncTimestamp!.Value;
                frame.Position = position++;
                frame.SyncAddress = 0;
                frame.LoopCount = loopCount;
                frame.InstanceId = writeInstanceId;
                frame.Operation = dataOperation;
                dataOperation = FrameDataOperations.Normal;
                foreach (KeyValuePair<UniverseKey, DmxDataFrame> kvp in nonSyncUniverses)
                {
                    frame.DmxData.Add(kvp.Value);
                }

                nonSyncUniverses.Clear();
                nonSyncTimestamp = null;
                startDataFilePosition = null;
            }
            else
            {
                // Take the first pending frame, might not have TS and data
                foreach (KeyValuePair<int, InputFrame> item in framePerSyncAddress)
                {
                    frame = item.Value;
                    frame.FilePosition = startDataFilePosition.GetValueOrDefault();
                    frame.TimestampMS = lastSyncTimestampMS.GetValueOrDefault() + periodMS;
                    frame.Position = position++;
                    framePerSyncAddress.Remove(item.Key);
                    break;
                }
            }

            return (frame, true);
        }

        if (HasSyncFrames)
        {
            if (initialSyncTimestampOffset is not null)
            {
                p.TimestampMS -= initialSyncTimestampOffset.Value;
            }
        }

        // Data read before the first sync packet would be negative after the shift, so it clamps
        // to 0; for example, sync at 120 ms and data at 100 ms give 0.
        p.TimestampMS = Milliseconds.FromMS(Math.Max(0, p.TimestampMS.InternalValue));

        if (p.TimestampMS > lastProcessTimestamp)
        {
            lastProcessTimestamp = p.TimestampMS;
        }

        if (HasSyncFrames)
        {
            // Sync address 0 is reserved for non-sync frames. If SyncAddress is zero here, and we have sync frames,
            // we rewrite it to be the first synz address.
            if (!fileReader.SupportsSyncAddress)
            {
                // Readers without sync address support put every packet on address 1.
                p.Content!.SyncAddress = 1;
            }
            else if (p.Content!.SyncAddress == 0)
            {
                p.Content.SyncAddress = 1;
            }
            switch (p.Content)
            {
                case DmxDataFrame data:
                {
                    // Records the position of the first data packet since the last sync.
                    startDataFilePosition ??= p.FilePosition;

                    if (!framePerSyncAddress.TryGetValue(data.SyncAddress, out frame))
                    {
                        frame = new InputFrame { SyncAddress = data.SyncAddress, LoopCount = loopCount, InstanceId = writeInstanceId };
                        framePerSyncAddress.Add(data.SyncAddress, frame);
                    }

                    frame.DmxData.Add(data);
                    // The frame is still incomplete, so nothing is returned for this packet.
                    frame = null;
                    break;
                }
                case SyncFrame sync:
                {
                    // The sync packet completes the frame for its address and gives it the sync
                    // packet's timestamp.
                    if (framePerSyncAddress.TryGetValue(sync.SyncAddress, out frame))
                    {
                        frame.FilePosition = startDataFilePosition.GetValueOrDefault();
                        frame.TimestampMS = p.TimestampMS;
                        frame.Position = position++;
                        frame.Operation = dataOperation;
                        dataOperation = FrameDataOperations.Normal;

                        framePerSyncAddress.Remove(sync.SyncAddress);
                    }
                    else if (nonSyncUniverses.Count != 0)
                    {
                        frame = new InputFrame { FilePosition = startDataFilePosition!.Value };
                        frame.TimestampMS = nonSyncTimestamp!.Value;
                        frame.Position = position++;
                        frame.SyncAddress = 0;
                        frame.LoopCount = loopCount;
                        frame.InstanceId = writeInstanceId;
                        frame.Operation = dataOperation;
                        dataOperation = FrameDataOperations.Normal;
                        foreach (KeyValuePair<UniverseKey, DmxDataFrame> kvp in nonSyncUniverses)
                        {
                            frame.DmxData.Add(kvp.Value);
                        }

                        nonSyncUniverses.Clear();
                        nonSyncTimestamp = null;
                    }

                    // Both sync cases reset the start position, so the next data packet starts a
                    // new frame.
                    lastSyncTimestampMS = p.TimestampMS;
                    startDataFilePosition = null;
                    break;
                }
            }
        }
        else
        {
            if (p.Content is DmxDataFrame dataFrame)
            {
                var addr = new UniverseKey(dataFrame.Destination, dataFrame.UniverseId);
                // Time since the first packet of the frame being gathered.
                var diff = p.TimestampMS - nonSyncTimestamp.GetValueOrDefault();
                bool sameTS = false;
                // Only periods above 9 ms split by time. For example, with period 25 and a frame
                // started at 1000, a packet at 1024 (diff 24 > 23) starts a new frame, while one
                // at 1010 joins unless its universe is already present.
                if (periodMS > Milliseconds.FromMS(9) && diff > periodMS - Milliseconds.FromMS(2))
                {
                    sameTS = true;
                }

                // Spill out the current frame if we have the same address. Happens with multiple universes without a sync packet
                if (nonSyncUniverses.ContainsKey(addr) || (sameTS && nonSyncTimestamp.HasValue))
                {
                    frame = new InputFrame { FilePosition = startDataFilePosition!.Value };
                    frame.TimestampMS = nonSyncTimestamp!.Value;
                    frame.Position = position++;
                    frame.SyncAddress = 0;
                    frame.LoopCount = loopCount;
                    frame.InstanceId = writeInstanceId;
                    frame.Operation = dataOperation;
                    dataOperation = FrameDataOperations.Normal;
                    foreach (KeyValuePair<UniverseKey, DmxDataFrame> kvp in nonSyncUniverses)
                    {
                        frame.DmxData.Add(kvp.Value);
                    }

                    nonSyncUniverses.Clear();
                    nonSyncTimestamp = null;
                    startDataFilePosition = null;
                }

                // The packet that caused a flush becomes the first packet of the next frame.
                nonSyncTimestamp ??= p.TimestampMS;
                startDataFilePosition ??= p.FilePosition;
                nonSyncUniverses.Add(addr, dataFrame);
            }
        }

        // Return the object to the global pool
        var packetPoolReturn = p.PacketPoolReturn;
        // The pool callback field is cleared before the callback is invoked with the packet.
        if (packetPoolReturn != null)
        {
            p.PacketPoolReturn = null;
            packetPoolReturn(p);
        }

        return (frame, false);
    }

    /// <summary>
    /// Returns the next frame of the current run, or null at end, when not started, after
    /// cancellation or when the channel has closed. Completion only finishes after the writer is
    /// done and all buffered items have been read, so buffered frames are still delivered.
    /// </summary>
    public async Task<InputFrame?> GetFrame()
    {
        await semaphoreGetFrame.WaitAsync();
        try
        {
            if (reachedEOF || channel is null || readerCTS is null || readerCTS.IsCancellationRequested ||
                channel.Reader.Completion.IsCompleted)
            {
                return null;
            }

            InputFrame? result;
            do
            {
                if (channel.Reader.Completion.IsCompleted)
                {
                    return null;
                }

                ValueTask<InputFrame?> val = channel.Reader.ReadAsync(readerCTS.Token);
                result = await val;
            } while (result != null && result.InstanceId != readInstanceId);

            // The Stop frame is still returned. Dropping the channel makes later calls return null
            // until Rewind or JumpToPosition runs.
            if (result!.Operation == FrameDataOperations.Stop)
            {
                reachedEOF = true;
                lock (lockChannel)
                {
                    channel = null;
                }
            }

            return result;
        }
        catch (ChannelClosedException ex)
        {
            // A channel completed while waiting is treated as end of data.
            log.LogWarning(ex, "Channel closed: {Message}", ex.Message);
            reachedEOF = true;
            lock (lockChannel)
            {
                channel = null;
            }

            return null;
        }
        finally
        {
            semaphoreGetFrame.Release();
        }
    }

    /// <summary>
    /// Cancels the worker and drains the channel, which frees a worker blocked in WriteAsync on a
    /// full channel so it can reach its cancellation check. It then waits up to five seconds for
    /// the worker.
    /// </summary>
    private void StopAndEmptyReader()
    {
        lock (lockChannel)
        {
            if (channel != null)
            {
                readerCTS!.Cancel();
                while (channel.Reader.TryRead(out _))
                {
                }

                channel = null;
            }
        }

        readerTask?.Wait(5000);

        readerTask?.Dispose();
        readerTask = null;
    }

    /// <summary>
    /// Stops any running worker, resets all grouping and timeline state, and restarts reading at
    /// the in point, or at startPos ms after it by way of the index. With preload, it blocks and
    /// polls every 50 ms until the channel holds channelCapacity frames or the worker has finished.
    /// </summary>
    public void Rewind(bool preload = true, bool bounce = false, int loop = 1, Milliseconds? startPos = null)
    {
        if (bounce || loop != 1)
        {
            log.LogDebug("Rewinding reader (bounce {Bounce}  loop {Loop})", bounce, loop);
        }
        else
        {
            log.LogDebug("Rewinding reader");
        }

        semaphoreGetFrame.Wait();
        try
        {
            StopAndEmptyReader();

            this.bounce = bounce;
            this.loop = loop;
            // Passes count from 1; see the loop field.
            loopCount = 1;
            long position = inPointFilePosition;
            if (startPos > Milliseconds.Zero)
            {
                position = FindPositionInIndex(inPoint.GetValueOrDefault() + startPos.Value);
                if (position == -1)
                {
                    // No index entry lies at or before the target, so this returns with the reader
                    // stopped and no worker started.
                    return;
                }

                // The sync zero point is still the first sync frame from the in point, as on a
                // pass from the start, so the frames read from here keep their file times.
                fileReader.SetPosition(inPointFilePosition);
                // Scans only while no sync packet has been seen yet, and stops at the first one or
                // at the target position.
                while (!HasSyncFrames && fileReader.DataAvailable && fileReader.Position < position)
                {
                    if (fileReader.ReadFrame() is { Content: SyncFrame } sync)
                    {
                        HasSyncFrames = true;
                        initialSyncTimestampOffset = sync.TimestampMS - inPointTimestampMS;
                    }
                }
            }

            fileReader.SetPosition(position);

            // Frames stamped with the old id are skipped by GetFrame. HasSyncFrames and the sync
            // offset are not reset, so the zero point stays the same across rewinds.
            writeInstanceId++;
            this.position = 0;
            loopAroundOffset = Milliseconds.Zero;
            lastProcessTimestamp = Milliseconds.Zero;
            lastReadTimestamp = Milliseconds.Zero;
            framePerSyncAddress.Clear();
            nonSyncUniverses.Clear();
            nonSyncTimestamp = null;
            dataOperation = FrameDataOperations.Normal;
            startDataFilePosition = null;
            reachedEOF = false;
            inBounce = null;
            indexPosition = null;
            lastSyncTimestampMS = null;
            sequenceTracker.Clear();


            if (channel is null)
            {
                StartReader();
            }

            // Set after the worker has started; the worker already builds frames with the new
            // writeInstanceId.
            readInstanceId = writeInstanceId;
            while (preload && channel != null)
            {
                if (channelWriterCompleted)
                {
                    break;
                }

                log.LogTrace("Waiting for reader to fill buffer: {AvailableCount}/{Capacity}", channel.Reader.Count,
                    channelCapacity);

                if (channel.Reader.Count >= channelCapacity)
                {
                    break;
                }

                Thread.Sleep(50);
            }
        }
        finally
        {
            semaphoreGetFrame.Release();
        }
    }

    public void Dispose()
    {
        // End of data is marked first so GetFrame returns null. The worker is then stopped, and
        // the file reader (when disposable) and the index reader are disposed.
        reachedEOF = true;
        StopAndEmptyReader();

        readerTask?.Wait(5000);
        if (readerTask?.IsCompleted == false)
        {
            log.LogWarning("Runner task state: {State}", readerTask.Status);
        }

        readerTask?.Dispose();

        (fileReader as IDisposable)?.Dispose();

        indexReader?.Dispose();
    }

    public void StopAtCompletion()
    {
        // Makes the current pass the last one. Once Rewind has set loopCount to at least 1, the
        // loop checks stop when loopCount reaches loop, including when loop was 0 (endless).
        loop = loopCount;
    }

    /// <summary>
    /// Binary search over the 16-byte index entries for the last entry whose timestamp is at most
    /// positionMS, returning its file position. It returns -1 when every entry is later or the
    /// index is empty. It requires SetIndexFile and entries sorted by time; for example, times 0,
    /// 25, 50, 75 and a target of 60 return the file position of the 50 entry.
    /// </summary>
    private long FindPositionInIndex(Milliseconds positionMS)
    {
        int accessCount = 0;
        const long steps = 16;
        long low = 0;
        // Index of the last entry; -1 for an empty index, so the loop does not run.
        long high = indexReader!.BaseStream.Length / steps - 1;
        long result = -1;
        long indexPosition = 0;

        while (low <= high)
        {
            long mid = low + (high - low) / 2;
            long pos = mid * steps;
            (long filePosition, Milliseconds ms) = ReadFromIndex(pos);
            accessCount++;

            if (ms > positionMS)
            {
                high = mid - 1;
            }
            else
            {
                result = mid;
                indexPosition = filePosition;
                low = mid + 1;
            }
        }

        log.LogTrace("Took {AccessCounter} accesses before we found the index position {IndexPos} for pos {PositionMS:N0} ms", accessCount, result, positionMS.InternalValue);

        if (result == -1)
        {
            return -1;
        }

        return indexPosition;
    }

    /// <summary>
    /// Seeks to positionMS (relative to the in point) and restarts the worker there. It keeps the
    /// bounce and loop settings and the loop offset, restores loopCount from SetLastUsedLoopCount,
    /// and tags the first frame JumpToEvent. Returns false without an index, when no entry precedes
    /// the target, or when another jump holds the lock; otherwise it blocks until the buffer is
    /// filled or the worker is done.
    /// </summary>
    public bool JumpToPosition(Milliseconds positionMS)
    {
        if (indexReader == null)
        {
            return false;
        }

        positionMS += inPoint.GetValueOrDefault();
        long filePosition = FindPositionInIndex(positionMS);
        if (filePosition == -1)
        {
            return false;
        }

        // Non-blocking, so a concurrent jump is refused rather than queued. lockJump is always
        // taken before the semaphore.
        if (!Monitor.TryEnter(lockJump))
        {
            log.LogWarning("Already jumping");
            return false;
        }
        try
        {
            semaphoreGetFrame.Wait();
            try
            {
                StopAndEmptyReader();

                fileReader.SetPosition(filePosition);

                writeInstanceId++;
                position = 0;
                loopCount = lastUsedLoopCount;
                lastProcessTimestamp = Milliseconds.Zero;
                lastReadTimestamp = Milliseconds.Zero;
                framePerSyncAddress.Clear();
                nonSyncUniverses.Clear();
                nonSyncTimestamp = null;
                startDataFilePosition = null;
                reachedEOF = false;
                inBounce = null;
                indexPosition = null;
                lastSyncTimestampMS = null;
                sequenceTracker.Clear();
                dataOperation = FrameDataOperations.JumpToEvent;

                readInstanceId = writeInstanceId;

                // StopAndEmptyReader has just cleared the channel, so a new worker starts here.
                if (channelWriterCompleted || channel == null)
                {
                    StartReader();
                }

                while (channel != null)
                {
                    if (channelWriterCompleted)
                    {
                        break;
                    }

                    log.LogTrace("Waiting for reader to fill buffer: {AvailableCount}/{Capacity}", channel.Reader.Count,
                        channelCapacity);

                    if (channel.Reader.Count >= channelCapacity)
                    {
                        break;
                    }

                    Thread.Sleep(50);
                }
            }
            finally
            {
                semaphoreGetFrame.Release();
            }
        }
        finally
        {
            Monitor.Exit(lockJump);
        }

        return true;
    }

    public void SetLastUsedLoopCount(int loopCount)
    {
        // Read only by JumpToPosition, which restores loopCount from it.
        lastUsedLoopCount = loopCount;
    }

    /// <summary>
    /// Set by the first sync packet seen and not reset by Rewind or JumpToPosition; it switches
    /// ProcessReadData to sync-address grouping.
    /// </summary>
    public bool HasSyncFrames { get; private set; } = false;

    public int Loop => loop;
}
