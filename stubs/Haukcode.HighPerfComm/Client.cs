// Stand-in for the Haukcode.HighPerfComm library (not served by any registry): the UDP core that the
// protocol clients derive from. Packets are written into pooled buffers and sent by sender threads
// (one queue per thread, a lane always on the same thread so its packets keep their order); a
// receive thread reads datagrams, timestamps them, has the client parse them and hands the parsed
// objects to the receive callback.
using System.Buffers;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using HdrHistogram;

namespace Haukcode.HighPerfComm;

public abstract class Client<TSendData, TReceiveData> : IDisposable
    where TSendData : SendData
    where TReceiveData : class
{
    /// <summary>Queued packets per sender beyond which packets that are not important are dropped</summary>
    private const int SendQueueCapacity = 10000;

    private sealed class SendItem
    {
        public TSendData? Data;
        public TaskCompletionSource? Completion;
        public CountdownEvent? Barrier;
    }

    protected readonly int senderThreads;
    protected readonly ISubject<Exception> errorSubject = new Subject<Exception>();
    private readonly Subject<KernelClockStep> kernelClockStepSubject = new();
    private readonly BlockingCollection<SendItem>[] sendQueues;
    private readonly Thread[] senders;
    private readonly ConcurrentBag<TSendData> sendDataPool = new();
    private readonly int packetBufferSize;
    private readonly Func<TReceiveData, Task>? channelWriter;
    private readonly Action? channelWriterComplete;
    private readonly Thread receiveThread;
    private readonly Stopwatch clock = Stopwatch.StartNew();
    private readonly Recorder sendRecorder = CreateRecorder();
    private readonly Recorder ageRecorder = CreateRecorder();
    private volatile bool disposed;
    private int droppedPackets, fullQueue, receiveWaiting;
    private long totalPackets, totalSendTicks;
    private double kernelOffsetMS, lastKernelMS, lastMonotonicMS;
    private bool kernelClockSet;
    private long absorbedSteps;

    protected Client(int port, int packetBufferSize, int senderCount = 1)
        : this(port, packetBufferSize, null, null, senderCount)
    {
    }

    /// <param name="channelWriter">Receives every object that <see cref="TryParseObject"/> returns, on the receive thread</param>
    /// <param name="channelWriterComplete">Called once when the client stops receiving</param>
    protected Client(int port, int packetBufferSize, Func<TReceiveData, Task>? channelWriter, Action? channelWriterComplete, int senderCount = 1)
    {
        this.packetBufferSize = packetBufferSize;
        this.channelWriter = channelWriter;
        this.channelWriterComplete = channelWriterComplete;
        senderThreads = Math.Max(1, senderCount);
        LocalEndPoint = new IPEndPoint(IPAddress.Any, port);

        sendQueues = new BlockingCollection<SendItem>[senderThreads];
        senders = new Thread[senderThreads];

        for (int i = 0; i < senderThreads; i++)
        {
            int index = i;
            sendQueues[i] = new BlockingCollection<SendItem>();
            senders[i] = new Thread(() => SendLoop(index)) { Name = $"{GetType().Name} sender {i}", IsBackground = true };
        }

        InitializeReceiveSocket();
        IsOperational = true;

        foreach (var sender in senders)
            sender.Start();

        receiveThread = new Thread(ReceiveLoop) { Name = $"{GetType().Name} receiver", IsBackground = true };
        receiveThread.Start();
    }

    public bool IsOperational { get; private set; }

    public IPEndPoint LocalEndPoint { get; protected set; }

    public IObservable<Exception> OnError => errorSubject.AsObservable();

    public IObservable<KernelClockStep> OnKernelClockStep => kernelClockStepSubject.AsObservable();

    /// <summary>The receive clock in ms, on the time base of the received timestamps</summary>
    public double ReceiveClock => clock.Elapsed.TotalMilliseconds;

    /// <summary>Kernel timestamp (ns) of the datagram just received; set by <see cref="ReceiveData"/>, 0 when none</summary>
    protected long KernelReceiveTimestampNS { get; set; }

    protected abstract int SendPacket(TSendData sendData, ReadOnlyMemory<byte> payload, int senderIndex);

    protected abstract int ReceiveData(Memory<byte> memory, out IPEndPoint? remoteEndPoint, out IPAddress? destinationAddress);

    protected abstract void InitializeReceiveSocket();

    protected abstract void DisposeReceiveSocket();

    protected abstract TReceiveData? TryParseObject(ReadOnlyMemory<byte> buffer, double timestampMS, IPEndPoint sourceIP, IPAddress destinationIP);

    /// <summary>A send item returned after an earlier send, or null when none is free</summary>
    protected TSendData? RentSendData() => sendDataPool.TryTake(out var data) ? data : null;

    /// <summary>
    /// Writes a packet of at most <paramref name="maxLength"/> bytes and queues it on the sender of its lane.
    /// When that queue is full, a packet that is not important is dropped.
    /// </summary>
    protected ValueTask QueuePacket(int maxLength, bool important, Func<TSendData> sendDataFactory, Func<Memory<byte>, int> packetWriter, ushort lane = 0)
    {
        var queue = sendQueues[lane % senderThreads];

        if (queue.Count >= SendQueueCapacity)
        {
            Interlocked.Increment(ref fullQueue);

            if (!important)
            {
                Interlocked.Increment(ref droppedPackets);
                return ValueTask.CompletedTask;
            }
        }

        var item = CreateItem(maxLength, sendDataFactory, packetWriter);
        return Enqueue(queue, item);
    }

    /// <summary>
    /// Queues a packet that is sent only after every packet queued before it, on all senders, has been sent.
    /// </summary>
    protected ValueTask QueueBarrierPacket(int maxLength, Func<TSendData> sendDataFactory, Func<Memory<byte>, int> packetWriter, ushort lane = 0)
    {
        var item = CreateItem(maxLength, sendDataFactory, packetWriter);
        var target = lane % senderThreads;
        item.Barrier = new CountdownEvent(senderThreads - 1);

        try
        {
            for (int i = 0; i < senderThreads; i++)
            {
                if (i != target)
                    sendQueues[i].Add(new SendItem { Barrier = item.Barrier });
            }
        }
        catch (InvalidOperationException)
        {
            return ValueTask.CompletedTask;
        }

        return Enqueue(sendQueues[target], item);
    }

    private SendItem CreateItem(int maxLength, Func<TSendData> sendDataFactory, Func<Memory<byte>, int> packetWriter)
    {
        // The factory and the writer both run here, on the caller's thread, before this returns.
        var sendData = sendDataFactory();
        var buffer = ArrayPool<byte>.Shared.Rent(maxLength);
        sendData.Data = buffer;
        sendData.DataLength = packetWriter(buffer.AsMemory(0, maxLength));
        sendData.EnqueueTimestamp = Stopwatch.GetTimestamp();

        return new SendItem { Data = sendData, Completion = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously) };
    }

    private ValueTask Enqueue(BlockingCollection<SendItem> queue, SendItem item)
    {
        try
        {
            queue.Add(item);
        }
        catch (InvalidOperationException)
        {
            // Disposed: the packet is not sent
            Release(item.Data!);
            return ValueTask.CompletedTask;
        }

        return new ValueTask(item.Completion!.Task);
    }

    private void SendLoop(int senderIndex)
    {
        foreach (var item in sendQueues[senderIndex].GetConsumingEnumerable())
        {
            if (item.Data == null)
            {
                // The marker of a barrier queued on another sender: everything before it is sent
                item.Barrier!.Signal();
                continue;
            }

            var sendData = item.Data;

            try
            {
                item.Barrier?.Wait();

                var start = Stopwatch.GetTimestamp();
                SendPacket(sendData, sendData.Data.AsMemory(0, sendData.DataLength), senderIndex);
                var end = Stopwatch.GetTimestamp();

                sendRecorder.RecordValue(Math.Max(1, end - start));
                ageRecorder.RecordValue(Math.Max(1, end - sendData.EnqueueTimestamp));
                Interlocked.Increment(ref totalPackets);
                Interlocked.Add(ref totalSendTicks, end - sendData.EnqueueTimestamp);
                item.Completion!.TrySetResult();
            }
            catch (Exception ex)
            {
                Interlocked.Increment(ref droppedPackets);
                item.Completion!.TrySetResult();

                if (!disposed)
                    errorSubject.OnNext(ex);
            }
            finally
            {
                Release(sendData);
            }
        }
    }

    private void Release(TSendData sendData)
    {
        if (sendData.Data != null)
            ArrayPool<byte>.Shared.Return(sendData.Data);

        sendData.Data = null;
        sendDataPool.Add(sendData);
    }

    private void ReceiveLoop()
    {
        var buffer = new byte[packetBufferSize];

        while (!disposed)
        {
            try
            {
                KernelReceiveTimestampNS = 0;
                var length = ReceiveData(buffer, out var remoteEndPoint, out var destinationAddress);

                if (length <= 0 || remoteEndPoint == null)
                    continue;

                var timestampMS = GetTimestampMS();
                Interlocked.Increment(ref receiveWaiting);
                var parsed = TryParseObject(buffer.AsMemory(0, length), timestampMS, remoteEndPoint, destinationAddress ?? IPAddress.Any);
                Interlocked.Decrement(ref receiveWaiting);

                if (parsed != null && channelWriter != null)
                {
                    var task = channelWriter(parsed);

                    if (!task.IsCompleted)
                        task.GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                Interlocked.Exchange(ref receiveWaiting, 0);

                if (disposed)
                    break;

                errorSubject.OnNext(ex);
            }
        }

        channelWriterComplete?.Invoke();
    }

    /// <summary>
    /// The receive clock at this datagram: the kernel timestamp moved onto the monotonic time base when
    /// there is one. A jump of the kernel clock against the monotonic one is absorbed and reported.
    /// </summary>
    private double GetTimestampMS()
    {
        var monotonicMS = ReceiveClock;

        if (KernelReceiveTimestampNS == 0)
            return monotonicMS;

        var kernelMS = KernelReceiveTimestampNS / 1_000_000.0;

        if (!kernelClockSet)
        {
            kernelClockSet = true;
            kernelOffsetMS = monotonicMS - kernelMS;
        }
        else
        {
            var kernelDelta = kernelMS - lastKernelMS;
            var monotonicDelta = monotonicMS - lastMonotonicMS;

            // Backward kernel time, or kernel time running ahead of the monotonic clock by more than
            // a second, is a step of the host clock
            if (kernelDelta < 0 || kernelDelta - monotonicDelta > 1000)
            {
                kernelOffsetMS = monotonicMS - kernelMS;
                kernelClockStepSubject.OnNext(new KernelClockStep(kernelDelta >= 0, kernelDelta, monotonicDelta, Interlocked.Increment(ref absorbedSteps)));
            }
        }

        lastKernelMS = kernelMS;
        lastMonotonicMS = monotonicMS;

        return kernelMS + kernelOffsetMS;
    }

    public SendStatistics GetSendStatistics(bool reset)
    {
        var statistics = new SendStatistics
        {
            DroppedPackets = reset ? Interlocked.Exchange(ref droppedPackets, 0) : Volatile.Read(ref droppedPackets),
            FullQueue = reset ? Interlocked.Exchange(ref fullQueue, 0) : Volatile.Read(ref fullQueue),
            TotalPackets = reset ? Interlocked.Exchange(ref totalPackets, 0) : Interlocked.Read(ref totalPackets),
            TotalSendTicks = reset ? Interlocked.Exchange(ref totalSendTicks, 0) : Interlocked.Read(ref totalSendTicks),
            QueueLength = sendQueues.Sum(x => x.Count),
            SendStats = sendRecorder.GetIntervalHistogram(),
            AgeStats = ageRecorder.GetIntervalHistogram()
        };

        return statistics;
    }

    public ReceiveStatistics GetReceiveStatistics() => new ReceiveStatistics { ObjectsInQueue1 = Volatile.Read(ref receiveWaiting) };

    private static Recorder CreateRecorder() => HistogramFactory
        .With64BitBucketSize()
        .WithValuesFrom(1)
        .WithValuesUpTo(TimeStamp.Minutes(1))
        .WithPrecisionOf(3)
        .WithThreadSafeReads()
        .Create();

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
            return;

        disposed = true;
        IsOperational = false;

        if (!disposing)
            return;

        foreach (var queue in sendQueues)
            queue.CompleteAdding();

        foreach (var sender in senders)
            sender.Join(1000);

        DisposeReceiveSocket();
        receiveThread.Join(1000);
    }
}
