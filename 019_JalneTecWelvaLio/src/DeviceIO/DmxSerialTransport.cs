/*
 * Picks and implements the byte transport for a DMX serial link. Create returns a Linux transport
 * that drives the tty through libc calls, or one that wraps SerialPort on other systems or when
 * the override variable asks for it. Both share the baud rate and the 500 ms timeouts defined
 * here. On Linux, Open configures the descriptor, and every read, write and flush then borrows it
 * through a reference-counted lease. Close or CancelPendingIo from another thread therefore makes
 * later operations throw ObjectDisposedException, while a system call already running keeps a
 * valid descriptor.
 */
namespace JalneTec.WelvaLio.DeviceIO;

using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

/// <summary>Creates the transport for a DMX serial port: a directly configured tty on Linux and
/// <see cref="SerialPort" /> elsewhere.
/// </summary>
internal static class DmxSerialTransport
{
    /// <summary>
    /// Only SerialPortTransport reads this value; the Linux path sets the speed with
    /// Native.B921600, so the two must be changed together.
    /// </summary>
    public const int BaudRate = 921600;
    /// <summary>
    /// Read waits at most this long in either transport; LinuxTtyTransport.ReadAsync ignores it and
    /// waits without a deadline.
    /// </summary>
    public const int ReadTimeoutMS = 500;
    /// <summary>
    /// On Linux this bounds a whole Write call, not each chunk; elsewhere it becomes the SerialPort
    /// WriteTimeout.
    /// </summary>
    public const int WriteTimeoutMS = 500;

    /// <summary>Overrides the transport selection. Set to "SerialPort" to force the .NET implementation on Linux.</summary>
    public const string OverrideEnvironmentVariable = "WELVALIO_SERIAL_TRANSPORT";

    public static IDmxSerialTransport Create(string portName)
    {
        // The override is compared case-insensitively. An unset variable or any other value keeps
        // the tty transport on Linux, and other systems always get SerialPort.
        if (OperatingSystem.IsLinux() && !string.Equals(Environment.GetEnvironmentVariable(OverrideEnvironmentVariable), "SerialPort", StringComparison.OrdinalIgnoreCase))
        {
            return new LinuxTtyTransport(portName);
        }

        return new SerialPortTransport(portName);
    }
}

/// <summary>Linux implementation that configures the tty directly: exclusive access, raw 8N1 at 921600 baud,
/// no flow control (IXON/IXANY/IXOFF and CRTSCTS cleared), DTR held high and RTS held low.
///
/// The port is opened non-blocking, so reads poll with a short wake interval to honour
/// <see cref="IDmxSerialTransport.CancelPendingIo" /> and their timeout.</summary>
[SupportedOSPlatform("linux")]
internal sealed class LinuxTtyTransport : IDmxSerialTransport
{
    /// <summary>How often a blocking read wakes to check for cancellation or a complete timeout.</summary>
    internal const int ReadWakeIntervalMS = 250;

    private readonly string portName;

    // Guarded by stateLock.
    private TtyHandle? handle;
    /// <summary>
    /// Set by Close and CancelPendingIo and read outside the lock by AcquireFd and Write, hence
    /// volatile. Nothing sets it back to false, so once it is set the instance cannot be opened or
    /// used again.
    /// </summary>
    private volatile bool closed;
    private readonly object stateLock = new();

    public LinuxTtyTransport(string portName)
    {
        this.portName = portName;
    }

    public string PortName => portName;

    public void Open()
    {
        // Holding the lock across open and Configure stops two concurrent Open calls from both
        // creating a descriptor.
        lock (stateLock)
        {
            if (closed)
            {
                throw new ObjectDisposedException(nameof(LinuxTtyTransport));
            }

            if (handle != null)
            {
                throw new InvalidOperationException("The port is already open");
            }

            // O_NONBLOCK makes read and write return EAGAIN instead of sleeping, which the polling
            // loops rely on. O_NOCTTY keeps the port from becoming the controlling terminal, and
            // O_CLOEXEC keeps it out of child processes.
            var fd = Native.open(portName, Native.O_RDWR | Native.O_NOCTTY | Native.O_NONBLOCK | Native.O_CLOEXEC);
            if (fd < 0)
            {
                var errno = Marshal.GetLastPInvokeError();
                // Permission errors become UnauthorizedAccessException, the type SerialPort.Open
                // uses for denied access. Every other errno becomes an IOException that carries
                // the errno as its HResult.
                if (errno == Native.EACCES || errno == Native.EPERM)
                {
                    throw new UnauthorizedAccessException($"Access to {portName} is denied ({Native.Describe(errno)})");
                }

                throw new System.IO.IOException($"Could not open {portName}: {Native.Describe(errno)}", errno);
            }

            var opened = new TtyHandle(fd);
            try
            {
                // If configuration fails, the new descriptor is closed before rethrowing and
                // handle stays null, so a failed Open leaves nothing open and may be retried.
                Configure(fd, portName);
            }
            catch
            {
                opened.Dispose();
                throw;
            }

            // The handle is published only after Configure succeeds, so no reader or writer can
            // reach a half-configured port.
            handle = opened;
        }
    }

    /// <summary>Puts the tty into raw 8N1 mode at <see cref="DmxSerialTransport.BaudRate" /> with flow control
    /// disabled, DTR asserted and RTS cleared.</summary>
    internal static void Configure(int fd, string portName)
    {
        // Take exclusive access to the port.
        Native.ioctl(fd, Native.TIOCEXCL, IntPtr.Zero);

        var termios = new byte[Native.TermiosBufferSize];
        // The buffer starts from the port's current settings, so fields not touched below keep
        // their values.
        Check(Native.tcgetattr(fd, termios), "tcgetattr", portName);

        // Raw mode: no line editing, echo, signals or output processing.
        Native.cfmakeraw(termios);

        // No software flow control.
        var iflag = Native.ReadUInt32(termios, Native.IFlagOffset);
        iflag &= ~(Native.IXON | Native.IXANY | Native.IXOFF);
        Native.WriteUInt32(termios, Native.IFlagOffset, iflag);

        // 8 data bits, no parity, one stop bit, receiver enabled, modem control lines ignored, no hardware flow control.
        var cflag = Native.ReadUInt32(termios, Native.CFlagOffset);
        // CSIZE and CS8 cover the same bits, so clearing CSIZE before setting CS8 gives 8 data
        // bits whatever the previous size was.
        cflag &= ~(Native.CSIZE | Native.CSTOPB | Native.PARENB | Native.CRTSCTS);
        cflag |= Native.CS8 | Native.CLOCAL | Native.CREAD;
        Native.WriteUInt32(termios, Native.CFlagOffset, cflag);

        // Reads return as soon as a byte is available, so polling controls the actual wait.
        termios[Native.CcOffset + Native.VMIN] = 1;
        // Because the descriptor is O_NONBLOCK, read still returns EAGAIN when nothing is queued;
        // the actual waiting happens in PollOnce.
        termios[Native.CcOffset + Native.VTIME] = 0;

        // Both speeds are written into the buffer first, so tcsetattr applies them in the same
        // call as the mode changes.
        Check(Native.cfsetispeed(termios, Native.B921600), "cfsetispeed", portName);
        Check(Native.cfsetospeed(termios, Native.B921600), "cfsetospeed", portName);

        // TCSANOW applies the settings at once, without waiting for pending output to drain.
        Check(Native.tcsetattr(fd, Native.TCSANOW, termios), "tcsetattr", portName);

        // Hold DTR high and RTS low.
        var dtr = Native.TIOCM_DTR;
        // TIOCMBIS sets and TIOCMBIC clears the modem-line bits in the int passed by reference.
        Native.ioctl(fd, Native.TIOCMBIS, ref dtr);
        var rts = Native.TIOCM_RTS;
        Native.ioctl(fd, Native.TIOCMBIC, ref rts);

        // Discard anything queued in either direction before the port was configured.
        Native.tcflush(fd, Native.TCIOFLUSH);
    }

    /// <summary>
    /// A zero from ReadCore means the deadline passed with nothing read. An empty span also yields
    /// zero, so Read on an empty buffer throws TimeoutException at once.
    /// </summary>
    public int Read(Span<byte> buffer)
    {
        var read = ReadCore(buffer, DmxSerialTransport.ReadTimeoutMS, CancellationToken.None);
        if (read == 0)
        {
            throw new TimeoutException($"No data from {portName} within {DmxSerialTransport.ReadTimeoutMS} ms");
        }

        return read;
    }

    /// <summary>
    /// Runs ReadCore synchronously on the calling thread with no deadline, so the returned
    /// ValueTask is already complete. The caller stays blocked until data arrives, the token is
    /// cancelled, the transport is closed or cancelled, or an error occurs. Any exception is
    /// carried in the ValueTask rather than thrown.
    /// </summary>
    public ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken)
    {
        try
        {
            return ValueTask.FromResult(ReadCore(buffer.Span, -1, cancellationToken));
        }
        catch (Exception exception)
        {
            return ValueTask.FromException<int>(exception);
        }
    }

    /// <summary>
    /// Each pass rechecks the token, takes a fresh lease (where Close or CancelPendingIo surfaces
    /// as ObjectDisposedException) and tries a non-blocking read. On EAGAIN it polls for at most
    /// one wake interval. Example for Read: the deadline is now+500, the first empty read polls 250
    /// ms, the second polls the remaining 250 ms, and the third finds no time left and returns 0.
    /// </summary>
    private int ReadCore(Span<byte> buffer, int timeoutMS, CancellationToken cancellationToken)
    {
        if (buffer.IsEmpty)
        {
            return 0;
        }

        // -1 means no deadline. long.MaxValue keeps remaining positive, so every wait is capped at
        // ReadWakeIntervalMS.
        var deadline = timeoutMS == -1 ? long.MaxValue : Environment.TickCount64 + timeoutMS;
        while (true)
        {
            cancellationToken.ThrowIfCancellationRequested();
            using (var lease = AcquireFd())
            {
                var fd = lease.Fd;
                var read = (int)Native.read(fd, ref MemoryMarshal.GetReference(buffer), buffer.Length);

                // On this non-blocking descriptor a mere lack of data gives -1 with EAGAIN, so a
                // zero return is end-of-file and is treated as the device going away.
                if (read == 0)
                {
                    throw new System.IO.IOException($"{portName} was disconnected (end of file)");
                }

                if (read > 0)
                {
                    return read;
                }

                var errno = Marshal.GetLastPInvokeError();
                // A signal interrupted the call before any data arrived; the read is retried at
                // once and the deadline is unchanged.
                if (errno == Native.EINTR)
                {
                    continue;
                }

                if (errno != Native.EAGAIN)
                {
                    throw new System.IO.IOException($"Read from {portName} failed: {Native.Describe(errno)}", errno);
                }

                // No data yet: wait for more, waking periodically to notice cancellation or the deadline.
                var remaining = deadline - Environment.TickCount64;
                if (remaining <= 0)
                {
                    return 0;
                }

                // The 250 ms cap means a cancelled token or closed transport is noticed within one
                // wake interval, even when the deadline is far away.
                var waitMS = (int)Math.Min(remaining, ReadWakeIntervalMS);
                // A poll timeout returns 0 and falls through to another read attempt; only the
                // deadline check above returns 0 to the caller.
                var revents = PollOnce(fd, Native.POLLIN, waitMS);

                // POLLIN can be reported together with POLLHUP; the data already queued is valid and read() then
                // reports end-of-file.  Without readable data, disconnection is reported here.
                if ((revents & Native.POLLIN) == 0 && (revents & (Native.POLLERR | Native.POLLHUP | Native.POLLNVAL)) != 0)
                {
                    throw new System.IO.IOException($"{portName} was disconnected (poll 0x{revents:X})");
                }
            }
        }
    }

    /// <summary>
    /// Writes in chunks until every byte is accepted, holding one lease for the whole call. The 500
    /// ms deadline covers the full span, so a TimeoutException can come after part of the data has
    /// already been written.
    /// </summary>
    public void Write(ReadOnlySpan<byte> data)
    {
        var deadline = Environment.TickCount64 + DmxSerialTransport.WriteTimeoutMS;
        using (var lease = AcquireFd())
        {
            var fd = lease.Fd;
            while (!data.IsEmpty)
            {
                // This check runs on every pass, so CancelPendingIo or Close stops a write between
                // chunks, while the lease keeps the descriptor itself valid.
                if (closed)
                {
                    throw new ObjectDisposedException(nameof(LinuxTtyTransport));
                }

                var wrote = (int)Native.write(fd, in MemoryMarshal.GetReference(data), data.Length);

                if (wrote > 0)
                {
                    data = data.Slice(wrote);
                    continue;
                }

                // A zero-byte write is handled like EAGAIN, so the loop waits for POLLOUT rather
                // than spinning.
                var errno = wrote < 0 ? Marshal.GetLastPInvokeError() : Native.EAGAIN;
                if (errno == Native.EINTR)
                {
                    continue;
                }

                if (errno != Native.EAGAIN)
                {
                    throw new System.IO.IOException($"Write to {portName} failed: {Native.Describe(errno)}", errno);
                }

                var remaining = deadline - Environment.TickCount64;
                if (remaining <= 0)
                {
                    throw new TimeoutException($"Write to {portName} timed out after {DmxSerialTransport.WriteTimeoutMS} ms");
                }

                // Unlike reads, this waits the whole remaining time, which is at most
                // WriteTimeoutMS. Cancellation is therefore noticed only after POLLOUT, an error,
                // or the deadline.
                var revents = PollOnce(fd, Native.POLLOUT, (int)Math.Min(remaining, int.MaxValue));
                if ((revents & Native.POLLOUT) != 0)
                {
                    continue;
                }

                // If poll timed out with revents 0, the loop writes again, gets EAGAIN, and the
                // deadline check then throws TimeoutException.
                if ((revents & (Native.POLLERR | Native.POLLHUP | Native.POLLNVAL)) != 0)
                {
                    throw new System.IO.IOException($"{portName} was disconnected (poll 0x{revents:X})");
                }
            }
        }
    }

    /// <summary>
    /// TCIFLUSH drops bytes that were received but not yet read.
    /// </summary>
    public void DiscardInBuffer() => Flush(Native.TCIFLUSH);

    /// <summary>
    /// TCOFLUSH drops queued output that has not been transmitted.
    /// </summary>
    public void DiscardOutBuffer() => Flush(Native.TCOFLUSH);

    private void Flush(int queue)
    {
        using (var lease = AcquireFd())
        {
            Check(Native.tcflush(lease.Fd, queue), "tcflush", portName);
        }
    }

    /// <summary>
    /// Marks the transport closed without releasing the descriptor. ReadCore sees this at its next
    /// lease, within one wake interval, and Write at its next chunk. Every later call, including
    /// Open, then throws ObjectDisposedException, and Close is still needed to free the fd.
    /// </summary>
    public void CancelPendingIo()
    {
        // Reads poll with a short wake interval and check this flag, so readers return promptly without the
        // port having to be closed out from under them.
        closed = true;
    }

    /// <summary>
    /// Detaches the handle under the lock so concurrent operations see it gone, then flushes and
    /// disposes outside the lock. A second call finds handle null and returns.
    /// </summary>
    public void Close()
    {
        TtyHandle? handle;
        lock (stateLock)
        {
            closed = true;
            handle = this.handle;
            this.handle = null;
        }

        if (handle == null)
        {
            return;
        }

        if (!handle.IsClosed)
        {
            var acquired = false;
            try
            {
                // The added reference stops the descriptor number from being closed and reused by
                // another open while tcflush runs on it. Flushing TCOFLUSH discards output still
                // queued instead of sending it.
                handle.DangerousAddRef(ref acquired);
                Native.tcflush((int)handle.DangerousGetHandle(), Native.TCOFLUSH);
            }
            catch (ObjectDisposedException)
            {
                // Raced with another Close, which disposed the handle first.
            }
            finally
            {
                if (acquired)
                {
                    handle.DangerousRelease();
                }
            }
        }

        // If a read or write still holds a lease, SafeHandle defers the actual close(2) until that
        // lease is released.
        handle.Dispose();
    }

    /// <summary>
    /// Owns the descriptor. -1 is the invalid value given to the base, and ReleaseHandle runs
    /// close(2) once, when the last reference is gone.
    /// </summary>
    private sealed class TtyHandle : SafeHandle
    {
        public TtyHandle(int fd)
            : base(new IntPtr(-1), ownsHandle: true)
        {
            SetHandle(new IntPtr(fd));
        }

        public override bool IsInvalid => handle.ToInt64() < 0;

        protected override bool ReleaseHandle()
        {
            return Native.close((int)handle) == 0;
        }
    }

    /// <summary>
    /// Pins the handle with DangerousAddRef for the length of a using block. AddRef throws
    /// ObjectDisposedException if the handle is already disposed, and each lease constructed
    /// without throwing must be disposed exactly once.
    /// </summary>
    private readonly struct FdLease : IDisposable
    {
        private readonly TtyHandle handle;

        public FdLease(TtyHandle handle)
        {
            var acquired = false;
            handle.DangerousAddRef(ref acquired);
            this.handle = handle;
            Fd = (int)handle.DangerousGetHandle();
        }

        public int Fd { get; }

        public void Dispose()
        {
            handle.DangerousRelease();
        }
    }

    /// <summary>
    /// The handle is read under the lock and closed is checked afterwards. A Close racing in
    /// between is caught either by the flag or by DangerousAddRef failing on the disposed handle.
    /// </summary>
    private FdLease AcquireFd()
    {
        TtyHandle? current;
        lock (stateLock)
        {
            current = handle;
        }

        if (closed || current == null)
        {
            throw new ObjectDisposedException(nameof(LinuxTtyTransport), $"{portName} is closed");
        }

        return new FdLease(current);
    }

    /// <summary>
    /// Returns 0 on timeout, otherwise the revents bits. After EINTR it retries with the full
    /// timeout again; any other errno becomes an IOException.
    /// </summary>
    private static short PollOnce(int fd, short events, int timeoutMS)
    {
        var descriptor = new Native.PollFd { fd = fd, events = events };
        while (true)
        {
            var ready = Native.poll(ref descriptor, 1, timeoutMS);
            if (ready >= 0)
            {
                return ready == 0 ? (short)0 : descriptor.revents;
            }

            var errno = Marshal.GetLastPInvokeError();
            if (errno != Native.EINTR)
            {
                throw new System.IO.IOException($"poll failed: {Native.Describe(errno)}", errno);
            }
        }
    }

    /// <summary>
    /// Turns a negative libc return into an IOException naming the call and the port.
    /// GetLastPInvokeError gives the errno only for imports declared with SetLastError.
    /// </summary>
    private static void Check(int result, string call, string portName)
    {
        if (result < 0)
        {
            var errno = Marshal.GetLastPInvokeError();
            throw new System.IO.IOException($"{call} on {portName} failed: {Native.Describe(errno)}", errno);
        }
    }

    /// <summary>libc bindings and the handful of constants used above.  Values are the Linux ABI.</summary>
    internal static class Native
    {
        // open(2) flags
        public const int O_RDWR = 0x0002;
        public const int O_NOCTTY = 0x0100;
        public const int O_NONBLOCK = 0x0800;
        public const int O_CLOEXEC = 0x0008_0000;

        // errno
        public const int EPERM = 1;
        public const int EINTR = 4;
        public const int EIO = 5;
        public const int EAGAIN = 11;
        public const int EACCES = 13;

        // poll(2)
        public const short POLLIN = 0x0001;
        public const short POLLOUT = 0x0004;
        public const short POLLERR = 0x0008;
        public const short POLLHUP = 0x0010;
        public const short POLLNVAL = 0x0020;

        // termios(3).  The buffer is larger than struct termios to leave headroom.
        public const int TermiosBufferSize = 256;
        /// <summary>
        /// These offsets follow the Linux struct termios: c_iflag at 0, c_oflag at 4, c_cflag at 8,
        /// c_lflag at 12, a c_line byte at 16, then the c_cc array from 17.
        /// </summary>
        public const int IFlagOffset = 0;
        public const int CFlagOffset = 8;
        public const int CcOffset = 17;
        public const int VTIME = 5;
        public const int VMIN = 6;

        public const uint IXON = 0x0000_0400;
        public const uint IXANY = 0x0000_0800;
        public const uint IXOFF = 0x0000_1000;
        public const uint CSIZE = 0x0000_0030;
        public const uint CS8 = 0x0000_0030;
        public const uint CSTOPB = 0x0000_0040;
        public const uint CREAD = 0x0000_0080;
        public const uint PARENB = 0x0000_0100;
        public const uint CLOCAL = 0x0000_0800;
        public const uint CRTSCTS = 0x8000_0000;

        public const uint B921600 = 0x1007;

        public const int TCSANOW = 0;
        public const int TCIFLUSH = 0;
        public const int TCOFLUSH = 1;
        public const int TCIOFLUSH = 2;

        public const nuint TIOCEXCL = 0x0000_540C;
        public const nuint TIOCMBIS = 0x0000_5416;
        public const nuint TIOCMBIC = 0x0000_5417;
        public const int TIOCM_DTR = 0x0002;
        public const int TIOCM_RTS = 0x0004;

        /// <summary>
        /// Field order and sizes mirror struct pollfd, so poll can write revents back through the
        /// ref.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PollFd
        {
            public int fd;

            public short events;

            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        public static extern int open([MarshalAs(UnmanagedType.LPUTF8Str)] string pathname, int flags);

        [DllImport("libc", SetLastError = true)]
        public static extern int close(int fd);

        /// <summary>
        /// read and write receive a reference to the span's first byte, which stays pinned for the
        /// duration of the call.
        /// </summary>
        [DllImport("libc", SetLastError = true)]
        public static extern nint read(int fd, ref byte buf, nint count);

        [DllImport("libc", SetLastError = true)]
        public static extern nint write(int fd, in byte buf, nint count);

        [DllImport("libc", SetLastError = true)]
        public static extern int poll(ref PollFd fds, nuint nfds, int timeout);

        [DllImport("libc", SetLastError = true)]
        public static extern int tcgetattr(int fd, [Out] byte[] termios);

        [DllImport("libc", SetLastError = true)]
        public static extern int tcsetattr(int fd, int optionalActions, byte[] termios);

        [DllImport("libc")]
        public static extern void cfmakeraw([In] [Out] byte[] termios);

        [DllImport("libc", SetLastError = true)]
        public static extern int cfsetispeed([In] [Out] byte[] termios, uint speed);

        [DllImport("libc", SetLastError = true)]
        public static extern int cfsetospeed([In] [Out] byte[] termios, uint speed);

        [DllImport("libc", SetLastError = true)]
        public static extern int tcflush(int fd, int queueSelector);

        /// <summary>
        /// This overload passes the argument as a plain integer (TIOCEXCL takes zero); the ref int
        /// overload passes a pointer to the modem-bit mask.
        /// </summary>
        [DllImport("libc", SetLastError = true)]
        public static extern int ioctl(int fd, nuint request, nint arg);

        [DllImport("libc", SetLastError = true)]
        public static extern int ioctl(int fd, nuint request, ref int arg);

        [DllImport("libc")]
        private static extern nint strerror(int errnum);

        /// <summary>
        /// Uses strerror's text, falls back to "error" when that yields null, and always appends
        /// the numeric errno.
        /// </summary>
        public static string Describe(int errno)
        {
            return $"{Marshal.PtrToStringUTF8(strerror(errno)) ?? "error"} (errno {errno})";
        }

        /// <summary>
        /// BitConverter uses the machine's byte order, which is the order libc uses for the flag
        /// words in the buffer.
        /// </summary>
        public static uint ReadUInt32(byte[] buffer, int offset)
        {
            return BitConverter.ToUInt32(buffer, offset);
        }

        public static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            BitConverter.TryWriteBytes(buffer.AsSpan(offset, 4), value);
        }
    }
}

/// <summary>Default implementation, used wherever the Linux tty transport is not.</summary>
internal sealed class SerialPortTransport : IDmxSerialTransport
{
    private readonly SerialPort serialPort;

    public SerialPortTransport(string portName)
    {
        // With these timeouts, BaseStream.Read and Write throw TimeoutException after 500 ms, like
        // the Linux Read and Write.
        serialPort = new SerialPort(portName, DmxSerialTransport.BaudRate)
        {
            ReadTimeout = DmxSerialTransport.ReadTimeoutMS,
            WriteTimeout = DmxSerialTransport.WriteTimeoutMS,

            // Assert DTR; RTS is left de-asserted.
            DtrEnable = true,

            ReadBufferSize = 64 * 1024,
            Handshake = Handshake.None,
        };
    }

    public string PortName => serialPort.PortName;

    public void Open() => serialPort.Open();

    public int Read(Span<byte> buffer) => serialPort.BaseStream.Read(buffer);

    public ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken)
        => serialPort.BaseStream.ReadAsync(buffer, cancellationToken);

    public void Write(ReadOnlySpan<byte> data) => serialPort.BaseStream.Write(data);

    public void DiscardInBuffer() => serialPort.DiscardInBuffer();

    public void DiscardOutBuffer() => serialPort.DiscardOutBuffer();

    public void Close()
    {
        serialPort.Close();
        serialPort.Dispose();
    }

    /// <summary>On Windows, cancels outstanding I/O on the port's handle with CancelIoEx, so a blocked read
    /// returns without the port having to be closed.  Elsewhere this does nothing.</summary>
    public void CancelPendingIo()
    {
        if (OperatingSystem.IsWindows())
        {
            CancelPendingIoWindows();
        }
    }

    [SupportedOSPlatform("windows")]
    private void CancelPendingIoWindows()
    {
        System.IO.Stream? stream;
        try
        {
            // BaseStream throws InvalidOperationException when the port is not open, in which case
            // there is no I/O to cancel.
            stream = serialPort.BaseStream;
        }
        catch (InvalidOperationException)
        {
            return;
        }

        // The stream's handle is only reachable through its private fields.
        var safeHandle = FindSerialSafeHandle(stream);
        if (safeHandle == null || safeHandle.IsInvalid || safeHandle.IsClosed)
        {
            return;
        }

        // With a null OVERLAPPED pointer, CancelIoEx cancels every pending request on this handle,
        // from any thread in the process.
        WindowsNativeMethods.CancelIoEx(safeHandle, IntPtr.Zero);
    }

    /// <summary>
    /// Walks from the stream's runtime type up to object and returns the first instance field, of
    /// any visibility, whose type is a SafeHandle and whose value is non-null. Returns null if
    /// there is none, and the caller then cancels nothing.
    /// </summary>
    private static SafeHandle? FindSerialSafeHandle(object stream)
    {
        for (var type = stream.GetType(); type != null && type != typeof(object); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(SafeHandle).IsAssignableFrom(field.FieldType) && field.GetValue(stream) is SafeHandle safe)
                {
                    return safe;
                }
            }
        }

        return null;
    }

    [SupportedOSPlatform("windows")]
    private static class WindowsNativeMethods
    {
        /// <summary>
        /// A SafeHandle argument is marshalled with an added reference, so the handle cannot be
        /// released during the call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CancelIoEx(SafeHandle handle, IntPtr lpOverlapped);
    }
}
