namespace JalneTec.WelvaLio.DeviceIO;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

/// <summary>A blocking queue of pending serial sends.</summary>
internal sealed class SerialSendQueue : IDisposable
{
    private readonly Queue<SendData> queue = new();
    private readonly object sync = new();
    private int waiters;
    private bool disposed;

    public int Count
    {
        get
        {
            lock (sync)
            {
                return queue.Count;
            }
        }
    }

    public void Add(SendData sendData)
    {
        lock (sync)
        {
            if (disposed)
            {
                // Ownership of Data passes to the queue on Add; once disposed, it is released here
                // instead of being queued.
                sendData.Data?.Dispose();
                return;
            }

            queue.Enqueue(sendData);
            // Only threads counted in waiters are inside Monitor.Wait, so the pulse is skipped
            // when nobody is waiting.
            if (waiters > 0)
            {
                Monitor.Pulse(sync);
            }
        }
    }

    /// <summary>Blocks until there is something to send, waking promptly when cancelled.</summary>
    public SendData Take(CancellationToken cancellationToken)
    {
        lock (sync)
        {
            // The fast path avoids registering with the token when an item is already queued.
            if (TryTakeLocked(cancellationToken, out var data))
            {
                return data!;
            }
        }

        // Wake a waiter blocked in Wait when this token is cancelled.  Pulsing is enough - it only has to
        // re-check the token, not the queue.
        using var registration = cancellationToken.UnsafeRegister(static state =>
        {
            var queue = (SerialSendQueue)state!;
            lock (queue.sync)
            {
                // PulseAll because the waiter belonging to this token is not known; the others
                // re-check their own tokens and wait again.
                Monitor.PulseAll(queue.sync);
            }
        }, this);

        lock (sync)
        {
            while (true)
            {
                if (TryTakeLocked(cancellationToken, out var data))
                {
                    return data!;
                }

                waiters++;
                try
                {
                    Monitor.Wait(sync);
                }
                finally
                {
                    waiters--;
                }
            }
        }
    }

    /// <returns><c>false</c> when the queue is empty</returns>
    private bool TryTakeLocked(CancellationToken cancellationToken, out SendData? sendData)
    {
        // Cancellation and disposal are checked before dequeuing, so a cancelled or disposed taker
        // never removes an item even when one is queued.
        cancellationToken.ThrowIfCancellationRequested();
        ObjectDisposedException.ThrowIf(disposed, this);
        return queue.TryDequeue(out sendData);
    }

    /// <summary>Discards everything on the queue for one port, or all of it when none is given.</summary>
    public void Purge(byte? port = null)
    {
        lock (sync)
        {
            PurgeLocked(port);
        }
    }

    private void PurgeLocked(byte? port)
    {
        var count = queue.Count;
        // Rotates exactly count items once, so the kept items stay in their relative order.
        for (var index = 0; index < count; index++)
        {
            var sendData = queue.Dequeue();
            if (port == null || sendData.Port == port)
            {
                sendData.Data?.Dispose();
            }
            else
            {
                queue.Enqueue(sendData);
            }
        }
    }

    public void Dispose()
    {
        lock (sync)
        {
            PurgeLocked(null);
            disposed = true;
            // Wakes every waiter so each throws ObjectDisposedException from TryTakeLocked.
            Monitor.PulseAll(sync);
        }
    }

    /// <summary>One pending serial write</summary>
    internal sealed class SendData
    {
        public byte Port;

        /// <summary>The bytes to write.  Disposed when discarded by <see cref="SerialSendQueue.Purge" />.</summary>
        public IMemoryOwner<byte>? Data;

        /// <summary>The number of valid bytes in <see cref="Data" />.</summary>
        public int DataLength;

        public bool Important;

        public Stopwatch Enqueued;

        public SendData(IMemoryOwner<byte> data)
        {
            Data = data;
            Enqueued = Stopwatch.StartNew();
        }

        public double AgeMS => Enqueued.Elapsed.TotalMilliseconds;
    }
}
