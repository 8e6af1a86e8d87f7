namespace JalneTec.WelvaLio.DeviceIO;

using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>The serial-port operations the engine relies upon.</summary>
internal interface IDmxSerialTransport
{
    /// <summary>The OS-level name of the port (for example /dev/ttyUSB0 or COM3).</summary>
    string PortName { get; }

    /// <summary>Opens the port with the implementation's required settings.</summary>
    void Open();

    /// <summary>Reads up to buffer.Length bytes, blocking for at most <see cref="DmxSerialTransport.ReadTimeoutMS" />.</summary>
    int Read(Span<byte> buffer);

    /// <summary>Reads up to buffer.Length bytes asynchronously.</summary>
    ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken);

    /// <summary>Writes all the data, blocking for at most <see cref="DmxSerialTransport.WriteTimeoutMS" />.</summary>
    void Write(ReadOnlySpan<byte> data);

    /// <summary>Discards any unread bytes in the receive buffer.</summary>
    void DiscardInBuffer();

    /// <summary>Discards any unsent bytes in the transmit buffer.</summary>
    void DiscardOutBuffer();

    /// <summary>Cancels any blocking <see cref="Read" /> or <see cref="Write" /> that is in progress, from any thread.</summary>
    void CancelPendingIo();

    /// <summary>Closes the port.</summary>
    void Close();
}
