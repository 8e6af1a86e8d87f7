using System;
using System.Buffers.Binary;

namespace Haukcode.SigNet.Model;

/// <summary>Writes type-length-value entries into a caller-owned output buffer.</summary>
public ref struct TlvWriter
{
    /// <summary>
    /// Buffer owned by the caller; the writer only tracks how far it has filled it.
    /// </summary>
    private readonly Span<byte> destination;
    private int position;

    /// <summary>Type-length-value writer.</summary>
    public TlvWriter(Span<byte> destination)
    {
        this.destination = destination;
    }

    /// <summary>Accessor for property <c>Length</c>.</summary>
    public int Length => position;

    /// <summary>Accessor for property <c>Remaining</c>.</summary>
    public int Remaining => destination.Length - position;

    /// <summary>Accessor for property <c>Written</c>.</summary>
    public ReadOnlySpan<byte> Written => destination[..position];

    /// <summary>Checks whether written.</summary>
    public bool CanWrite(int valueLength)
        => Remaining >= TlvReader.HeaderLength + valueLength;

    /// <summary>Resolves given input.</summary>
    public void Write(ushort tid, ReadOnlySpan<byte> value)
    {
        // Reserve checks the size and writes the header before any value byte is copied.
        var span = Reserve(tid, value.Length);
        value.CopyTo(span);
    }

    /// <summary>Resolves given input.</summary>
    public Span<byte> Reserve(ushort tid, int valueLength)
    {
        // The length field holds 16 bits, so values over 65535 bytes are refused even when the
        // buffer could take them.
        if (valueLength > ushort.MaxValue || !CanWrite(valueLength))
            throw new InvalidOperationException($"TLV 0x{tid:X4} with {valueLength} bytes does not fit");

        // Header is the TID then the value length, both big-endian, matching what TlvReader reads.
        BinaryPrimitives.WriteUInt16BigEndian(destination[position..], tid);
        BinaryPrimitives.WriteUInt16BigEndian(destination[(position + 2)..], (ushort)valueLength);
        // The returned slice is left as it was in the buffer; a caller of Reserve must fill all of
        // it.
        var value = destination.Slice(position + TlvReader.HeaderLength, valueLength);
        // The position moves past the reserved value at once, so later writes go after it even
        // before the caller fills it.
        position += TlvReader.HeaderLength + valueLength;
        return value;
    }

    /// <summary>Resolves given input.</summary>
    public void WriteEmpty(ushort tid) => Reserve(tid, 0);

    /// <summary>Resolves given input.</summary>
    public void WriteByte(ushort tid, byte value) => Reserve(tid, 1)[0] = value;

    /// <summary>Resolves given input.</summary>
    public void WriteUInt16(ushort tid, ushort value)
        => BinaryPrimitives.WriteUInt16BigEndian(Reserve(tid, 2), value);

    /// <summary>Resolves given input.</summary>
    public void WriteUInt32(ushort tid, uint value)
        => BinaryPrimitives.WriteUInt32BigEndian(Reserve(tid, 4), value);
}
