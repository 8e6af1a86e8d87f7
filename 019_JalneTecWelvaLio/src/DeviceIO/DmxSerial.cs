/*
 * Drives a serial DMX interface over a framed protocol: each command goes out as a start byte, a
 * label, a little-endian length, the payload and an end byte, and replies come back as labelled
 * packets through packetManager. Start opens the port, probes synchronously for a version reply,
 * then launches PortReceiver to feed incoming bytes to packetManager, queries identity and
 * capabilities, and finally starts the Sender and Receiver workers. packetManager_PacketReceived
 * updates device state from replies and passes DMX input frames to dmxReceiveQueue, which Receiver
 * turns into PacketReceived notifications. Outgoing DMX from SendDmxData is queued in sendQueue
 * and written by Sender, and writes from different threads share writeLock.
 */
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.DeviceIO
{
    public class DmxSerial : IDisposable
    {
        /// <summary>
        /// Upper bound on how long ClosePort waits for the background Close before abandoning the
        /// handle.
        /// </summary>
        const int SerialCloseTimeoutMS = 500;
        /// <summary>
        /// Used both as the wait for the serial number reply in Start and as the limit
        /// WaitForWorkers gives the worker tasks.
        /// </summary>
        const int SerialIoShutdownTimeoutMS = 5000;
        /// <summary>
        /// How long Start's synchronous read loop waits for a valid version reply before declaring
        /// the port empty or unrecognized.
        /// </summary>
        const int SerialProbeTimeoutMS = 500;
        protected ILogger log;
        readonly IDmxSerialTransport serialPort;
        readonly DmxPacketManager packetManager;
        /// <summary>
        /// Held around every serialPort.Write so a whole frame goes out before another thread's
        /// frame can start.
        /// </summary>
        readonly object writeLock = new object();
        /// <summary>
        /// Set by the version reply and cleared by ClosePort; while false, SendDmxData discards
        /// data and SendSerialCommand refuses to write unless initializingDevice is still true.
        /// </summary>
        bool foundDevice;
        /// <summary>
        /// Set on every parsed packet of any label and reset by SendSerialCommand before each
        /// write, so Start's WaitOne calls return once anything arrives after the request, or at
        /// their timeout.
        /// </summary>
        readonly ManualResetEvent packetReceivedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set only by the label 99 reply, which also fills portCount.
        /// </summary>
        ManualResetEvent finalInitWait;
        /// <summary>
        /// Null until the device reports its port count; null means single-port mode, where only
        /// port 1 is sent, using label 6.
        /// </summary>
        int? portCount;
        readonly SerialSendQueue sendQueue = new SerialSendQueue();
        readonly MemoryPool<byte> memoryPool = MemoryPool<byte>.Shared;
        /// <summary>
        /// Count of non-important frames Sender discarded for being older than 200 ms;
        /// GetSendStatistics reads it and can zero it.
        /// </summary>
        int droppedPackets;
        readonly CancellationTokenSource shutdownCTS = new CancellationTokenSource();
        Task sendTask;
        Task receiveTask;
        Task portReceiverTask;
        /// <summary>
        /// Ports accepted by SendDmxData since the last reset; only the number of keys is used, as
        /// the universe count.
        /// </summary>
        readonly ConcurrentDictionary<int, bool> usedPorts = new ConcurrentDictionary<int, bool>();
        /// <summary>
        /// Frame buffer for SendDmxOutput: 5 header bytes, up to 600 data bytes and the end byte
        /// need at most 606 bytes, within the 650 allocated.
        /// </summary>
        readonly byte[] sendBuffer = new byte[600 + 50]; // slightly larger then 600 to be safe
        string deviceSerial;
        string deviceManufacturer;
        string deviceName;
        bool deviceNameAssumed;
        int deviceVersion;
        /// <summary>
        /// Last function accepted by SetPassthruFunction; replayed whenever the device sends a
        /// label 170 packet.
        /// </summary>
        SerialPassthruFunctions passthruFunction;
        bool receivingSignalA;
        bool receivingSignalB;
        readonly ISubject<(Milliseconds timestampMS, byte label, byte portId, byte[] dmxData)> packetSubject = new Subject<(Milliseconds timestampMS, byte label, byte portId, byte[] dmxData)>();
        /// <summary>
        /// True from construction until the version reply or ClosePort, which lets
        /// SendSerialCommand write the probe commands before foundDevice is set.
        /// </summary>
        private bool initializingDevice = true;
        /// <summary>
        /// Carries accepted DMX input packets from the packet handler to the Receiver worker.
        /// </summary>
        private readonly BlockingCollection<DmxPacketManager.DmxPacketReceivedEventArgs> dmxReceiveQueue = new BlockingCollection<DmxPacketManager.DmxPacketReceivedEventArgs>();

        readonly ISubjectWithValue<bool> subjectDigitalInput1 = new SubjectWithValue<bool>(false, false);
        readonly ISubjectWithValue<bool> subjectDigitalInput2 = new SubjectWithValue<bool>(false, false);
        readonly ISubjectWithValue<bool> subjectDigitalInput3 = new SubjectWithValue<bool>(false, false);
        readonly ISubjectWithValue<bool> subjectDigitalInput4 = new SubjectWithValue<bool>(false, false);
        /// <summary>
        /// Last published input levels; they start false like the subjects, so only real changes
        /// are published.
        /// </summary>
        private bool lastDigitalInputState1;
        private bool lastDigitalInputState2;
        private bool lastDigitalInputState3;
        private bool lastDigitalInputState4;
        /// <summary>
        /// Set by label 129 and label 128 replies respectively; Start resets each before its probe
        /// and waits up to 500 ms.
        /// </summary>
        readonly ManualResetEvent stopReceiveAck = new ManualResetEvent(false);
        readonly ManualResetEvent receiveArmAck = new ManualResetEvent(false);
        /// <summary>
        /// 0 while open; ClosePort swaps it to 1 atomically so the port is closed once however many
        /// threads call it.
        /// </summary>
        int portClosed;
        /// <summary>
        /// Results of Start's probes: perPortStopAcknowledged feeds SupportsPerPortStop and
        /// receiveArmAcknowledged feeds GetStartReceiveCommands.
        /// </summary>
        bool perPortStopAcknowledged;
        bool receiveArmAcknowledged;

        public DmxSerial(ILogger logger, string portName)
        {
            this.log = logger;

            this.finalInitWait = new ManualResetEvent(false);
            this.serialPort = DmxSerialTransport.Create(portName);
            this.packetManager = new DmxPacketManager();
            // Subscribing before Start opens the port means the probe bytes Start feeds to
            // packetManager can already reach the handler.
            this.packetManager.PacketReceived += packetManager_PacketReceived;
        }

        /// <summary>
        /// Snapshot of dropped frames, queued frames and distinct used ports; with reset true the
        /// drop counter and port set are cleared after the snapshot, while the queue is left as it
        /// is.
        /// </summary>
        public SendStatistics GetSendStatistics(bool reset)
        {
            var stat = new SendStatistics();
            stat.DroppedPackets = this.droppedPackets;
            stat.QueueLength = this.sendQueue.Count;
            stat.UniverseCount = this.usedPorts.Count;

            if (reset)
            {
                droppedPackets = 0;
                usedPorts.Clear();
            }

            return stat;
        }

        public int? PortCount { get => this.portCount; }

        public Milliseconds ReceiveClock { get => this.packetManager.ReceiveClock; }

        public IObservable<(Milliseconds timestampMS, byte label, byte portId, byte[] dmxData)> PacketReceived { get => this.packetSubject.AsObservable(); }

        /// <summary>
        /// True when either input port last reported a signal through label 165; ClosePort clears
        /// both flags.
        /// </summary>
        public bool ReceivingSignal => this.receivingSignalA || this.receivingSignalB;

        /// <summary>
        /// Sender worker: takes queued frames until cancellation, discards stale ones and writes
        /// the rest through SendDmxOutput with a label chosen by port.
        /// </summary>
        void Sender()
        {
            while (!shutdownCTS.IsCancellationRequested)
            {
                SerialSendQueue.SendData sendData = null;
                try
                {
                    sendData = this.sendQueue.Take(shutdownCTS.Token);
                    // Important frames are never aged out; others queued more than 200 ms are
                    // counted and skipped, and the continue still runs the finally block so the
                    // rented buffer goes back to the pool.
                    if (sendData.Important == false && sendData.AgeMS > 200)
                    {
                        this.droppedPackets++;
                        continue;
                    }

                    Stopwatch sw = Stopwatch.StartNew();
                    // The rented buffer may be larger than requested, so only DataLength bytes are
                    // sent.
                    Memory<byte> data = sendData.Data.Memory.Slice(0, sendData.DataLength);

                    // With a known port count, ports 1 to 4 map to labels 100 to 103; frames for
                    // any other port are dequeued and disposed without being written.
                    if (this.portCount.HasValue == true)
                    {
                        switch (sendData.Port)
                        {
                            case 1:
                                SendDmxOutput(100, data.Span); // A
                                break;
                            case 2:
                                SendDmxOutput(101, data.Span); // B
                                break;
                            case 3:
                                SendDmxOutput(102, data.Span); // C
                                break;
                            case 4:
                                SendDmxOutput(103, data.Span); // D
                                break;
                        }
                    }
                    else
                    {
                        // In single-port mode only port 1 is written, with label 6.
                        if (sendData.Port == 1)
                            SendDmxOutput(6, data.Span); // A
                    }

                    sw.Stop();
                }
                catch (Exception ex)
                {
                    // Take throws on cancellation at shutdown, which ends the loop without
                    // logging.
                    if (ex is OperationCanceledException)
                        break;

                    log.LogWarning(ex, "Exception in Sender: {Message}", ex.Message);
                    // Only IO, invalid-operation and access errors close the port and stop the
                    // worker; any other error is logged and the next frame is tried.
                    if (IsFatalSerialException(ex))
                    {
                        ClosePort();
                        break;
                    }
                }
                finally
                {
                    // Disposing here returns each dequeued buffer to the pool, whether it was
                    // sent, skipped or failed.
                    sendData?.Data?.Dispose();
                }
            }
        }

        /// <summary>
        /// Receiver worker: turns queued DMX input packets into PacketReceived notifications on its
        /// own thread, away from the thread that parses serial data.
        /// </summary>
        void Receiver()
        {
            while (!shutdownCTS.IsCancellationRequested)
            {
                try
                {
                    var eventArgs = this.dmxReceiveQueue.Take(this.shutdownCTS.Token);

                    if (eventArgs != null)
                    {
                        // Label 5 frames get the fixed label 0x01 and port 0 in the notification,
                        // and their first two payload bytes are removed.
                        if (eventArgs.Label == 5)
                        {
                            // ENTTEC Protocol DMX Receive
                            byte[] data = new ReadOnlySpan<byte>(eventArgs.PacketData).Slice(2).ToArray(); // Skip status and count
                            this.packetSubject.OnNext((eventArgs.TimestampMS, 0x01, 0x00, data));
                        }
                        else if (eventArgs.Label == 126)
                        {
                            // DMX Core Protocol DMX Receive
                            byte[] data = new ReadOnlySpan<byte>(eventArgs.PacketData).Slice(3).ToArray(); // Skip port, status and count
                            // Label 126 frames supply their first two payload bytes as the
                            // notification's label and port, and the values start after the third
                            // byte; payload {1, 2, 0, v1, v2} yields label 1, port 2 and data {v1,
                            // v2}.
                            this.packetSubject.OnNext((eventArgs.TimestampMS, eventArgs.PacketData[0], eventArgs.PacketData[1], data));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Other errors are logged and the loop moves on to the next packet.
                    if (ex is OperationCanceledException == false)
                        log.LogWarning(ex, "Exception in Receiver handler: {Message}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads raw bytes in chunks of up to 1024 and hands each chunk to packetManager; Start
        /// launches it only after the synchronous probe, so the two never read the port at the same
        /// time.
        /// </summary>
        async Task PortReceiver()
        {
            byte[] readBuffer = new byte[1024];
            while (!shutdownCTS.IsCancellationRequested)
            {
                try
                {
                    // Cancelling shutdownCTS ends a pending read with OperationCanceledException,
                    // which exits the loop without logging.
                    int packetSize = await this.serialPort.ReadAsync(readBuffer, this.shutdownCTS.Token);
                    if (packetSize > 0)
                    {
                        this.packetManager.WriteNewData(readBuffer, 0, packetSize);
                    }
                }
                catch (Exception e)
                {
                    // Unlike Sender, any non-cancellation read error closes the port and ends the
                    // loop; fatal ones are logged only at debug level as a disconnect.
                    if (e is OperationCanceledException == false)
                    {
                        if (IsFatalSerialException(e))
                            log.LogDebug("Serial port {PortName} read ended, device disconnected: {Message}", this.serialPort.PortName, e.Message);
                        else
                            log.LogWarning(e, "Exception in PortReceiver handler: {Message}", e.Message);
                        ClosePort();
                        break;
                    }
                }
            }
            log.LogTrace("PortReceiver finished");
        }

        /// <summary>
        /// Handles every parsed reply. Before the device is found only a valid version reply is
        /// acted on and all other packets are ignored; afterwards the label selects which state to
        /// update or which queue to feed.
        /// </summary>
        protected void packetManager_PacketReceived(object sender, DmxPacketManager.DmxPacketReceivedEventArgs e)
        {
            // Set before any filtering, so Start's waits end on any reply, including unknown
            // labels.
            this.packetReceivedEvent.Set();

            if (this.foundDevice == false)
            {
                // A version reply marks the device found and ends the initialization phase, which
                // also ends Start's probe loop.
                if (TryParseDeviceVersion(e.Label, e.PacketData, out int deviceVersion))
                {
                    this.deviceVersion = deviceVersion;

                    this.foundDevice = true;
                    this.initializingDevice = false; // Init fase stopped
                    log.LogInformation("Device version: {DeviceVersion}", this.deviceVersion);
                    return;
                }
            }
            else
            {
                switch (e.Label)
                {
                    case 99: // 0x63 = Port Count
                        if (e.PacketData.Length > 0)
                        {
                            // Only the first payload byte is read; setting finalInitWait lets
                            // Start continue without waiting its full 500 ms.
                            this.portCount = e.PacketData[0]; // Port count low byte
                            log.LogInformation("Device has {PortCount} ports", this.portCount);
                            this.finalInitWait.Set();
                        }
                        return;

                    case 10: // 0x0A = Serial number
                        this.deviceSerial = FormatDeviceSerial(e.PacketData);
                        log.LogInformation("Device serial: {DeviceSerial}", this.deviceSerial);
                        return;
                    case 77: // 0x4D = Manufacturer
                        // The first two payload bytes are skipped and the rest is decoded as
                        // UTF-8; label 78 below does the same for the name.
                        this.deviceManufacturer = Encoding.UTF8.GetString(e.PacketData, 2, e.PacketData.Length - 2);
                        log.LogInformation("Device manufacturer: {DeviceManufacturer}", this.deviceManufacturer);
                        return;
                    case 78: // 0x4E = Name
                        this.deviceName = Encoding.UTF8.GetString(e.PacketData, 2, e.PacketData.Length - 2);
                        log.LogInformation("Device name: {DeviceName}", this.deviceName);
                        return;
                    case 128: // 0x80 = Start Receiving DMX
                        // ReceiveClock reads packetManager's clock, which this acknowledgement
                        // restarts before releasing Start's arm probe.
                        this.packetManager.RestartClock();
                        this.receiveArmAck.Set(); // arming DMX Core Boards return this ack
                        return;
                    case 129: // 0x81 = Stop Receiving DMX
                        this.stopReceiveAck.Set();
                        return;

                    case 163: // 0xA3 = Request Digital Input Byte
                        // A four-byte payload carries one byte per input, and a zero byte reads as
                        // true; each subject is notified only when its value differs from the last
                        // one published.
                        if (e.PacketData.Length == 4)
                        {
                            var value = e.PacketData[0] == 0;
                            if (value != this.lastDigitalInputState1)
                            {
                                this.subjectDigitalInput1.OnNext(value);
                                this.lastDigitalInputState1 = value;
                            }
                            value = e.PacketData[1] == 0;
                            if (value != this.lastDigitalInputState2)
                            {
                                this.subjectDigitalInput2.OnNext(value);
                                this.lastDigitalInputState2 = value;
                            }
                            value = e.PacketData[2] == 0;
                            if (value != this.lastDigitalInputState3)
                            {
                                this.subjectDigitalInput3.OnNext(value);
                                this.lastDigitalInputState3 = value;
                            }
                            value = e.PacketData[3] == 0;
                            if (value != this.lastDigitalInputState4)
                            {
                                this.subjectDigitalInput4.OnNext(value);
                                this.lastDigitalInputState4 = value;
                            }
                        }
                        return;
                    case 170: // 0xAA = Set Passthru
                        // Re-sends the stored passthru function, so the device gets the current
                        // setting again whenever it reports this label.
                        this.SetPassthruFunction(this.passthruFunction);
                        return;
                    case 165: // 0xA5 = Signal Receiving
                        // The first byte picks the port, 1 for A and 2 for B, and a second byte of
                        // 1 means a signal is present; other port numbers are only logged.
                        if (e.PacketData.Length >= 2)
                        {
                            switch (e.PacketData[0])
                            {
                                case 1:
                                    this.receivingSignalA = e.PacketData[1] == 1;
                                    break;
                                case 2:
                                    this.receivingSignalB = e.PacketData[1] == 1;
                                    break;
                            }
                            if (e.PacketData[1] == 1)
                                log.LogDebug("Port {PortId} is receiving a signal", e.PacketData[0]);
                            else
                                log.LogDebug("Port {PortId} is NOT receiving a signal", e.PacketData[0]);
                        }
                        return;
                    case 5: // 0x05 = Received DMX Data packet, ENTTEC-compatible
                        // Only frames longer than three bytes with a zero second byte are queued
                        // for Receiver; the rest are dropped here.
                        if (e.PacketData.Length > 3 && e.PacketData[1] == 0)
                            this.dmxReceiveQueue.Add(e);
                        return;

                    case 126:
                        // For label 126 it is the third byte that must be zero.
                        if (e.PacketData.Length > 3 && e.PacketData[2] == 0)
                            this.dmxReceiveQueue.Add(e);
                        return;

                    // Known labels that need no action return without the unknown-label log.
                    case 3: // 0x03 = Get Device Version, handled in pre init
                    case 161: // 0xA1 = Set Passthru function
                    case 162: // 0xA2 = Set Digital Output value
                    case 254: // 0xFE = Stop Output per port
                        return;

                    default:
                        log.LogDebug("Unknown response message, label = 0x{ResponseLabel:X2}", e.Label);
                        break;
                }
            }
        }

        public string DeviceName { get => this.deviceName; }

        public string DeviceManufacturer { get => this.deviceManufacturer; }

        public string DeviceSerial { get => this.deviceSerial; }

        public IObservableWithValue<bool> DigitalInput1 { get => this.subjectDigitalInput1.AsObservableWithValue(); }
        public IObservableWithValue<bool> DigitalInput2 { get => this.subjectDigitalInput2.AsObservableWithValue(); }
        public IObservableWithValue<bool> DigitalInput3 { get => this.subjectDigitalInput3.AsObservableWithValue(); }
        public IObservableWithValue<bool> DigitalInput4 { get => this.subjectDigitalInput4.AsObservableWithValue(); }

        /// <summary>
        /// Strips a leading "/dev/", so "/dev/ttyUSB0" is reported as "ttyUSB0"; other names are
        /// returned unchanged.
        /// </summary>
        public string PortName
        {
            get
            {
                if (this.serialPort.PortName.StartsWith("/dev/"))
                    return this.serialPort.PortName.Substring(5);
                else
                    return this.serialPort.PortName;
            }
        }

        /// <summary>
        /// Writes one framed command: start byte 126, the label, the payload length low byte first,
        /// the payload and end byte 231; a 2-byte payload gives the header {126, label, 2, 0}.
        /// </summary>
        protected void SendSerialCommand(byte label, byte[] data = null)
        {
            // After ClosePort both flags are false, so commands to a closed port are dropped
            // silently instead of throwing.
            if (this.foundDevice == false && this.initializingDevice == false)
                return;

            // Reset before writing so a packet that arrived before this command cannot satisfy the
            // caller's following WaitOne.
            this.packetReceivedEvent.Reset();

            if (data == null)
                data = Array.Empty<byte>();

            // Payloads over 600 bytes are rejected before anything is written.
            if (data.Length > 600)
                throw new ArgumentOutOfRangeException("Max data size is 600 bytes");

            try
            {
                var header = new byte[] { 126, label, (byte)(data.Length & 0xFF), (byte)(data.Length >> 8) }; // 0x7E = Start code
                var endCode = new byte[] { 231 }; // 0xE7 = End code

                lock (this.writeLock)
                {
                    this.serialPort.Write(header);
                    if (data.Length > 0)
                        this.serialPort.Write(data);
                    this.serialPort.Write(endCode);
                }
            }
            catch (Exception e)
            {
                // A failed write closes the port and the exception still reaches the caller.
                log.LogWarning(e, "SendSerialCommand exception: {Message}", e.Message);
                ClosePort();
                throw;
            }
        }

        /// <summary>
        /// Builds one DMX output frame in sendBuffer, with a zero status byte ahead of the values;
        /// Sender is its only caller in this class, so sendBuffer is filled from one thread.
        /// </summary>
        protected void SendDmxOutput(byte label, Span<byte> data)
        {
            if (data.Length > 600)
                throw new ArgumentOutOfRangeException("Max data size is 600 bytes");

            try
            {
                // For 512 values dataSize is 513 (0x0201), giving length bytes 0x01 and 0x02, the
                // end byte at index 517 and 518 bytes written.
                var dataSize = data.Length + 1; // +1 for Status
                this.sendBuffer[0] = 126; // 0x7E = Start code
                this.sendBuffer[1] = label;
                this.sendBuffer[2] = (byte)(dataSize & 0xFF);
                this.sendBuffer[3] = (byte)(dataSize >> 8);
                this.sendBuffer[4] = 0; // Status
                // The span covers the whole 600-byte data area, so the length check above
                // guarantees the copy fits.
                Span<byte> span = new Span<byte>(this.sendBuffer, 5, 600);
                data.CopyTo(span);
                this.sendBuffer[dataSize + 4] = 231; // 0xE7 = End code

                lock (this.writeLock)
                {
                    this.serialPort.Write(this.sendBuffer.AsSpan(0, dataSize + 5));
                }
            }
            catch (Exception e)
            {
                log.LogWarning(e, "SendSerialCommand exception: {Message}", e.Message);
                ClosePort();
                throw;
            }
        }

        /// <summary>
        /// Queues DMX values for a port for Sender to write later; nothing is queued until a device
        /// has been found, and invalid ports are ignored.
        /// </summary>
        public void SendDmxData(byte port, ReadOnlyMemory<byte> values, bool important = false)
        {
            if (this.foundDevice == false)
            {
                // Without a device the queue is emptied and the values are discarded.
                this.sendQueue.Purge(); // Clear send queue before shutdown to avoid unnecessary updates
                return;
            }

            byte addPort = 0;

            if (this.portCount.HasValue == true)
            {
                // With 4 ports reported, ports 1 to 4 are accepted and port 0 or 5 is ignored;
                // without a port count only port 1 is accepted.
                if (port >= 1 && port <= this.portCount.Value)
                {
                    addPort = port;
                }
            }
            else
            {
                // Only port A supported
                if (port == 1)
                {
                    addPort = port;
                }
            }

            if (addPort > 0)
            {
                this.usedPorts[addPort] = true;

                if (important == true)
                    this.sendQueue.Purge(addPort); // Clear packages for the same port before sending important data

                // The values are copied into a pooled buffer, so the queued frame does not depend
                // on the caller's memory after this returns; Sender disposes the buffer.
                var rented = this.memoryPool.Rent(values.Length);
                values.CopyTo(rented.Memory);
                SerialSendQueue.SendData sendData = new SerialSendQueue.SendData(rented)
                {
                    Port = port,
                    DataLength = values.Length,
                    Important = important
                };
                this.sendQueue.Add(sendData);
            }
        }

        /// <summary>
        /// Empties the whole queue, then sends label 255 to the device.
        /// </summary>
        public void StopOutput()
        {
            this.sendQueue.Purge(); // Clear send queue before shutdown
            this.SendSerialCommand(255, default); // 0xFF = Stop Output
        }

        /// <summary>
        /// True when Start's probe got a label 129 acknowledgement, or when the version is at least
        /// 501 and the name passes IsJalneTecBoard.
        /// </summary>
        public bool SupportsPerPortStop => this.perPortStopAcknowledged || IsPerPortStopSupported(this.deviceVersion, this.deviceName);

        internal static bool IsPerPortStopSupported(int deviceVersion, string deviceName)
        {
            return deviceVersion >= 501 && IsJalneTecBoard(deviceName);
        }

        /// <summary>
        /// Hex-encodes the bytes in reverse order, so {0x78, 0x56, 0x34, 0x12} becomes "12345678".
        /// </summary>
        internal static string FormatDeviceSerial(byte[] serialBytes)
            => string.Join("", serialBytes.Reverse().Select(x => x.ToString("X2")));

        /// <summary>
        /// Ordinal prefix match on the device name; a null name gives false.
        /// </summary>
        static bool IsJalneTecBoard(string deviceName) => deviceName?.StartsWith("DMX Core 100", StringComparison.Ordinal) ?? false;

        /// <summary>
        /// Both probes use the same test, so Start runs them for exactly the same devices.
        /// </summary>
        internal static bool ShouldProbePerPortStop(string deviceManufacturer, string deviceName)
            => IsJalneTecUsbInterface(deviceManufacturer, deviceName);

        internal static bool ShouldProbeReceiveArm(string deviceManufacturer, string deviceName)
            => IsJalneTecUsbInterface(deviceManufacturer, deviceName);

        /// <summary>
        /// Matches the manufacturer string exactly but excludes names that IsJalneTecBoard accepts.
        /// </summary>
        static bool IsJalneTecUsbInterface(string deviceManufacturer, string deviceName)
            => deviceManufacturer == "DMX Core" && IsJalneTecBoard(deviceName) == false;

        /// <summary>
        /// Checks support and port range, drops that port's queued frames, then sends label 254
        /// with the port; the range is 1 to portCount, or just 1 when the count is unknown.
        /// </summary>
        public void StopOutput(byte port)
        {
            if (this.SupportsPerPortStop == false)
                throw new NotSupportedException("Per-port stop needs a DMX Core 100 board on firmware 501 or later");
            if (port < 1 || port > (this.portCount ?? 1))
                throw new ArgumentOutOfRangeException(nameof(port));

            this.sendQueue.Purge(port);
            this.SendSerialCommand(254, new byte[] { port }); // 0xFE = Stop Output per port
        }

        /// <summary>
        /// Requires version 400 or above and a name that passes IsJalneTecBoard.
        /// </summary>
        public bool SupportsPassthru => this.deviceVersion >= 400 && IsJalneTecBoard(this.deviceName);

        /// <summary>
        /// On a supported device stores the function and sends label 161 with 0, 1 or 2; an
        /// unsupported device returns before storing anything, and a value outside the three cases
        /// is stored and logged but nothing is sent.
        /// </summary>
        public void SetPassthruFunction(SerialPassthruFunctions passthruFunction)
        {
            if (this.SupportsPassthru == false)
                return;

            log.LogInformation("Set Passthru = {PassthruFunction}", passthruFunction);
            this.passthruFunction = passthruFunction;
            switch (passthruFunction)
            {
                case SerialPassthruFunctions.None:
                    this.SendSerialCommand(161, new byte[] { 0 }); // 0xA1 = Set Passthru function
                    break;
                case SerialPassthruFunctions.UsbToUart:
                    this.SendSerialCommand(161, new byte[] { 1 });
                    break;
                case SerialPassthruFunctions.UartToUsb:
                    this.SendSerialCommand(161, new byte[] { 2 });
                    break;
            }
        }

        /// <summary>
        /// Accepts only label 3 with a 5-byte payload; the first two bytes form a little-endian
        /// version, so 0xF5, 0x01 gives 501, and results below 300 are rejected.
        /// </summary>
        internal static bool TryParseDeviceVersion(byte label, ReadOnlySpan<byte> packetData, out int version)
        {
            version = 0;
            if (label != 3 || packetData.Length != 5)
                return false;

            int candidate = packetData[0] + (packetData[1] << 8);
            if (candidate < 300)
                return false;

            version = candidate;
            return true;
        }

        /// <summary>
        /// Opens the port and runs initialization in a fixed order, starting the two workers last;
        /// any failure closes the port and rethrows.
        /// </summary>
        public void Start()
        {
            log.LogDebug("Opening serial port {PortName}", this.serialPort.PortName);
            this.serialPort.Open();

            bool probeFailed = false;
            try
            {
                Stopwatch sw = Stopwatch.StartNew();

                // Discard failures are logged inside DiscardSerialBuffers and do not abort the
                // start.
                this.DiscardSerialBuffers();

                // Stop Sending - Important because some devices could still send after computer restart...
                this.SendSerialCommand(255, null);
                try
                {
                    this.serialPort.DiscardInBuffer(); // Remove any data that's been returned since
                }
                catch (Exception e)
                {
                    log.LogDebug(e, "Failed to discard serial input after stop command");
                }

                // Get Device Version
                this.SendSerialCommand(3, new byte[] { 0, 0 });

                // Only wait for data the device actually produces. A port with no device
                // just times out, and one with an unrecognized device is identified early.
                var buffer = new byte[128];
                long responseBytes = 0;
                var probeTimeout = Stopwatch.StartNew();
                // The loop ends when the handler sets foundDevice, after 500 ms, or on a read
                // timeout; responseBytes tells an empty port from one that answered with something
                // else.
                while (probeTimeout.ElapsedMilliseconds < SerialProbeTimeoutMS && this.foundDevice == false)
                {
                    try
                    {
                        int received = this.serialPort.Read(buffer);
                        // A read that returns nothing just loops again until the deadline.
                        if (received <= 0)
                            continue;
                        log.LogTrace("Received {Bytes} bytes during initial probe", received);
                        responseBytes += received;
                        this.packetManager.WriteNewData(buffer, 0, received);
                    }
                    catch (TimeoutException)
                    {
                        break;
                    }
                }

                if (this.foundDevice == false)
                {
                    probeFailed = true;
                    // probeFailed makes the catch below log this at debug level instead of as a
                    // warning.
                    throw new InvalidOperationException(responseBytes == 0 ? "No response from a serial DMX device (nothing connected)" : $"Unrecognized response from the serial port ({responseBytes} bytes, no valid version reply)");
                }

                // From here on PortReceiver owns reading; StartNew with an async method returns a
                // task of a task, and Unwrap gives the task that completes when PortReceiver's
                // loop ends, which WaitForWorkers waits on.
                this.portReceiverTask = Task.Factory.StartNew(this.PortReceiver, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();

                // Stop Sending, No reply - Important because some devices could still send after computer restart...
                this.SendSerialCommand(255, null);

                // Get Serial Number
                this.SendSerialCommand(10, null);
                // Each identity query waits for any packet or its timeout, so a device that does
                // not answer only costs time and the matching field stays null.
                this.packetReceivedEvent.WaitOne(SerialIoShutdownTimeoutMS);

                // Get Manufacturer
                this.SendSerialCommand(77, null);
                this.packetReceivedEvent.WaitOne(500);

                // Get Name
                this.SendSerialCommand(78, null);
                this.packetReceivedEvent.WaitOne(500);

                // Get Port Count
                this.SendSerialCommand(98, null);

                // If no label 99 reply arrives within 500 ms, portCount stays null and the device
                // is driven in single-port mode.
                this.finalInitWait.WaitOne(500);

                // For devices matched by IsJalneTecUsbInterface a stop-receive for port 1 is sent,
                // and an acknowledgement within 500 ms enables per-port stop whatever the version.
                if (ShouldProbePerPortStop(this.deviceManufacturer, this.deviceName))
                {
                    this.stopReceiveAck.Reset();
                    this.SendSerialCommand(129, new byte[] { 1 });
                    this.perPortStopAcknowledged = this.stopReceiveAck.WaitOne(500);
                    log.LogInformation("Per-port stop {PerPortStop} on {DeviceName}", this.perPortStopAcknowledged ? "supported" : "not supported (older firmware)", this.deviceName);
                }

                // Likewise an arm request for port 1 with second byte 0; an acknowledgement makes
                // StartReceive send only the arm command.
                if (ShouldProbeReceiveArm(this.deviceManufacturer, this.deviceName))
                {
                    this.receiveArmAck.Reset();
                    this.SendSerialCommand(128, new byte[] { 1, 0 });
                    this.receiveArmAcknowledged = this.receiveArmAck.WaitOne(500);
                    log.LogInformation("Receive arm (0x80) {ReceiveArm} on {DeviceName}", this.receiveArmAcknowledged ? "supported" : "not supported (older firmware), receiving on port A only", this.deviceName);
                }

                // Get Digital Inputs (only on DMX Core 100:2 boards)
                if (this.deviceName == "DMX Core 100:2")
                {
                    this.SendSerialCommand(163, null);
                    this.packetReceivedEvent.WaitOne(500);
                }

                // With neither manufacturer nor name reported, fixed defaults are filled in and
                // deviceNameAssumed is set, which makes GetStartReceiveCommands return both
                // commands.
                if (this.deviceManufacturer == null && this.deviceName == null)
                {
                    // If serial device do not reply, assume ENTTEC
                    this.deviceManufacturer = "ENTTEC";
                    this.deviceName = "ENTTEC DMX USB Pro";
                    this.deviceNameAssumed = true;
                    log.LogInformation("No manufacturer/name reply, assuming {DeviceName}", this.deviceName);
                }

                sw.Stop();
                log.LogDebug("DMX Serial init duration {InitDurationMS:N2} ms", sw.Elapsed.TotalMilliseconds);

                // Sender and Receiver start only after portCount has settled, so the frames
                // already queued are mapped to labels with the final port count.
                this.sendTask = Task.Factory.StartNew(this.Sender, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                this.receiveTask = Task.Factory.StartNew(this.Receiver, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
            catch (Exception e)
            {
                // Timeouts are not logged here, but like every other failure they close the port
                // and propagate.
                if (probeFailed)
                    log.LogDebug("No serial DMX device on {PortName}: {Message}", this.serialPort.PortName, e.Message);
                else if (e is TimeoutException == false)
                    log.LogWarning(e, "Failed to start: {Message}", e.Message);
                ClosePort();
                throw;
            }
        }

        /// <summary>
        /// Cancels first so the workers' blocking calls return, closes the port, disposes the
        /// queue, then waits up to 5000 ms for the workers.
        /// </summary>
        public void Dispose()
        {
            this.shutdownCTS.Cancel();
            this.ClosePort();
            this.sendQueue.Dispose();
            this.WaitForWorkers();
        }

        /// <summary>
        /// Flags from GetStartReceiveCommands: StartReceive sends the arm command for JalneTecArm,
        /// label 8 for SendAlways, and both when both bits are set.
        /// </summary>
        [Flags]
        internal enum StartReceiveCommands
        {
            None = 0,
            JalneTecArm = 0b01,
            SendAlways = 0b10
        }

        /// <summary>
        /// Only ports 1 and 2 can be armed; others throw before anything is sent.
        /// </summary>
        public void StartReceive(byte port)
        {
            if (port != 1 && port != 2)
                throw new ArgumentOutOfRangeException(nameof(port));

            var commands = GetStartReceiveCommands(this.deviceName, this.deviceNameAssumed, this.receiveArmAcknowledged);
            if(commands.HasFlag(StartReceiveCommands.JalneTecArm))
                this.SendSerialCommand(128, new byte[] { port, 1 });
            if(commands.HasFlag(StartReceiveCommands.SendAlways))
                this.SendSerialCommand(8, new byte[] { 0 });
        }

        /// <summary>
        /// A name passing IsJalneTecBoard or an acknowledged arm probe gives arm only, a null or
        /// assumed name gives both, and any other named device gives SendAlways; a null name
        /// without an ack yields 0b11.
        /// </summary>
        internal static StartReceiveCommands GetStartReceiveCommands(string deviceName, bool deviceNameAssumed, bool receiveArmAcknowledged)
        {
            if (IsJalneTecBoard(deviceName) || receiveArmAcknowledged)
            {
                // known dmx core boards accept arm command
                return StartReceiveCommands.JalneTecArm;
            }
            else if (deviceName == null || deviceNameAssumed)
            {
                // Unknown board. Could be ENTTEC and USB interface SDK
                return StartReceiveCommands.JalneTecArm | StartReceiveCommands.SendAlways;
            }
            else
            {
                // known ENTTEC without arm command
                return StartReceiveCommands.SendAlways;
            }
        }

        /// <summary>
        /// Sends the same label 255 as StopOutput but leaves the send queue intact.
        /// </summary>
        public void StopReceive()
        {
            this.SendSerialCommand(255, null);
        }

        /// <summary>
        /// Same support and range checks as StopOutput(port), then label 129 with the port.
        /// </summary>
        public void StopReceive(byte port)
        {
            if (this.SupportsPerPortStop == false)
                throw new NotSupportedException("Per-port stop needs a DMX Core 100 board on firmware 501 or later");
            if (port < 1 || port > (this.portCount ?? 1))
                throw new ArgumentOutOfRangeException(nameof(port));

            this.SendSerialCommand(129, new byte[] { port });
        }

        /// <summary>
        /// Requests the manufacturer string; a write failure closes the port and throws, while on a
        /// port already closed this does nothing because SendSerialCommand drops the command.
        /// </summary>
        public void TestPort()
        {
            this.SendSerialCommand(77, null);
        }

        /// <summary>
        /// Sends label 162 with the port and 1 or 0; on other devices or older firmware the call
        /// returns without sending.
        /// </summary>
        public void SetDigitalOutput(byte port, bool value)
        {
            // Only supported on DMX Core 100:2 with firmware 500 and later
            if (this.deviceVersion >= 500 && this.deviceName == "DMX Core 100:2")
            {
                log.LogInformation("Set Digital Output, Port {Port} = {Value}", port, value);
                SendSerialCommand(162, new byte[] { port, (byte)(value ? 0x01 : 0x00) });
            }
        }

        /// <summary>
        /// Goes false once ClosePort runs, whichever path called it.
        /// </summary>
        public bool Operational => this.foundDevice;

        void WaitForWorkers()
        {
            // OfType drops null entries for workers Start never launched, such as after a failed
            // probe.
            var tasks = new[] { this.sendTask, this.receiveTask, this.portReceiverTask }.OfType<Task>().ToArray();
            if (tasks.Length == 0)
                return;

            try
            {
                // WaitAll returns false on timeout, and each unfinished worker is then logged by
                // name; a faulted worker makes WaitAll throw, which the catch below logs.
                if (Task.WaitAll(tasks, SerialIoShutdownTimeoutMS) == false)
                {
                    this.LogLeakedWorker(this.sendTask, nameof(this.sendTask));
                    this.LogLeakedWorker(this.receiveTask, nameof(this.receiveTask));
                    this.LogLeakedWorker(this.portReceiverTask, nameof(this.portReceiverTask));
                }
            }
            catch (Exception e)
            {
                this.log.LogError(e, "Failed to dispose DmxSerial workers properly: {Message}", e.Message);
            }
        }

        void LogLeakedWorker(Task task, string name)
        {
            if (task == null || task.IsCompleted)
                return;

            this.log.LogWarning("DmxSerial.{TaskName} Wait timed out after {TimeoutMS} ms closing {PortName}; thread may have leaked", name, SerialIoShutdownTimeoutMS, this.serialPort.PortName);
        }

        /// <summary>
        /// Clears device state on every call, but the Interlocked swap lets only the first caller
        /// cancel I/O and close the handle; Sender, PortReceiver, the send methods, Start and
        /// Dispose can all reach here.
        /// </summary>
        void ClosePort()
        {
            this.foundDevice = false;
            this.initializingDevice = false; // Init fase stopped
            this.receivingSignalA = false;
            this.receivingSignalB = false;

            if (Interlocked.CompareExchange(ref this.portClosed, 1, 0) != 0)
                return;

            this.log.LogDebug("Closing serial port {PortName}", this.serialPort.PortName);
            try
            {
                // An error while cancelling pending I/O is logged and closing continues.
                this.serialPort.CancelPendingIo();
            }
            catch (Exception e)
            {
                this.log.LogDebug(e, "Could not cancel pending serial I/O on {PortName}", this.serialPort.PortName);
            }

            var port = this.serialPort;
            // Close runs on a pool task bounded by SerialCloseTimeoutMS, so a hanging close cannot
            // block the calling thread; on timeout the handle is left to that task.
            if (Task.Run(() =>
            {
                try
                {
                    port.Close();
                    this.log.LogDebug("Closed serial port {PortName}", port.PortName);
                }
                catch (Exception e)
                {
                    this.log.LogWarning(e, "Failed to close serial port: {Message}", e.Message);
                }
            }).Wait(SerialCloseTimeoutMS) == false)
            {
                this.log.LogWarning("Serial port close timed out after {TimeoutMS} ms; abandoning handle for {PortName}", SerialCloseTimeoutMS, port.PortName);
            }
        }

        /// <summary>
        /// Clears both directions; errors are logged at debug level and ignored so Start can go on.
        /// </summary>
        private void DiscardSerialBuffers()
        {
            try
            {
                this.serialPort.DiscardInBuffer();
                this.serialPort.DiscardOutBuffer();
            }
            catch (Exception e)
            {
                this.log.LogDebug(e, "Failed to discard serial buffers on {PortName}", this.serialPort.PortName);
            }
        }

        /// <summary>
        /// Errors treated as a lost device: Sender closes the port only for these, and PortReceiver
        /// uses them to log a disconnect at debug level instead of a warning.
        /// </summary>
        static bool IsFatalSerialException(Exception ex)
        {
            return ex is System.IO.IOException
                || ex is InvalidOperationException
                || ex is UnauthorizedAccessException;
        }
    }
}
