using System.Buffers.Binary;
using System.Globalization;
using System.Security.Cryptography;
using Haukcode.SigNet;

namespace Haukcode.SigNet
{
    /// <summary>
    /// Temporary Unique Identifier — uniquely identifies a single device on a SigNet. Built from
    /// a 16-bit manufacturer ID and a 32-bit device ID.
    ///
    /// The 48-bit value is transmitted as a 16-bit and a 32-bit component in network order (most
    /// significant first).
    /// </summary>
    public readonly record struct Tuid : IEquatable<Tuid>
    {
        public const int Length = 6;

        /// <summary>
        /// Static TUIDs have the most significant device ID bit clear; dynamic ones have it set.
        /// </summary>
        public const uint DynamicFlag = 0x8000_0000u;

        /// <summary>
        /// Device IDs from 0xFFFFFFF0 up are reserved.
        /// </summary>
        public const uint FirstReservedDeviceId = 0xFFFF_FFF0u;

        public Tuid(ushort manufacturerId, uint deviceId)
        {
            ManufacturerId = manufacturerId;
            DeviceId = deviceId;
        }

        /// <summary>Manufacturer ID, 0x0000 to 0xFFFF.</summary>
        public ushort ManufacturerId { get; }

        public uint DeviceId { get; }

        /// <summary>True if this is a device using a dynamic TUID.</summary>
        public bool IsDynamic => (DeviceId & DynamicFlag) != 0;

        /// <summary>True if the device ID is in the reserved range.</summary>
        public bool IsReserved => DeviceId >= FirstReservedDeviceId;

        /// <summary>The full 48-bit TUID value, always in the range 0 to 281'474'976'710'655.</summary>
        public ulong Value => ((ulong)ManufacturerId << 32) | DeviceId;

        /// <summary>
        /// Static TUID for a built-in, embedded or firmware-owned device.
        /// </summary>
        public static Tuid CreateStatic(ushort manufacturerId, uint deviceId)
        {
            if ((deviceId & DynamicFlag) != 0)
                throw new ArgumentOutOfRangeException(nameof(deviceId), deviceId, "A static device id must have its most significant bit clear (0x00000000 to 0x7FFFFFFF)");
            return new Tuid(manufacturerId, deviceId);
        }

        /// <summary>
        /// A random dynamic TUID with a device ID outside the reserved range.
        /// </summary>
        public static Tuid CreateDynamic(ushort manufacturerId)
        {
            while (true)
            {
                // GetInt32 returns 0 to 0x7FFFFFFE; setting the top bit gives 0x80000000 to
                // 0xFFFFFFFE, so the loop retries only on the 15 values at or above 0xFFFFFFF0.
                var deviceId = (uint)RandomNumberGenerator.GetInt32(int.MaxValue) | DynamicFlag;
                if (!new Tuid(manufacturerId, deviceId).IsReserved)
                    return new Tuid(manufacturerId, deviceId);
            }
        }

        /// <summary>Builds a TUID from its 48-bit value (<see cref="Value"/>).</summary>
        public static Tuid FromValue(ulong value)
        {
            // Values above 48 bits would lose their top bits in the ushort cast, so they are
            // refused instead.
            if (value > 0xFFFF_FFFF_FFFFul)
                throw new ArgumentOutOfRangeException(nameof(value), value, "A TUID is 48 bits");
            return new Tuid((ushort)(value >> 32), (uint)value);
        }

        /// <summary>
        /// Reads the six wire octets sent in network order.
        /// </summary>
        public static Tuid Read(ReadOnlySpan<byte> source) => new Tuid(
            BinaryPrimitives.ReadUInt16BigEndian(source),
            BinaryPrimitives.ReadUInt32BigEndian(source.Slice(2)));

        public void WriteTo(Span<byte> destination)
        {
            BinaryPrimitives.WriteUInt16BigEndian(destination, ManufacturerId);
            BinaryPrimitives.WriteUInt32BigEndian(destination.Slice(2), DeviceId);
        }

        /// <summary>Twelve uppercase hexadecimal digits.</summary>
        public string ToHexString() => $"{ManufacturerId:X4}{DeviceId:X8}";

        /// <summary>Human-readable form, "1234:ABCDABCD".</summary>
        public override string ToString() => $"{ManufacturerId:X4}:{DeviceId:X8}";

        /// <summary>Parses <see cref="ToString"/>'s format ("1234:ABCDABCD"), or bare twelve-digit hex.</summary>
        public static Tuid Parse(string text)
        {
            if (!TryParse(text.AsSpan(), out var tuid))
                throw new FormatException($"Invalid TUID '{text}'");
            return tuid;
        }

        public static bool TryParse(ReadOnlySpan<char> text, out Tuid tuid)
        {
            tuid = default;
            ReadOnlySpan<char> mfgPart, devicePart;
            // Twelve characters are split 4+8 with no separator; thirteen require ':' at position
            // 4. Hex parsing here accepts lowercase.
            if (text.Length == 12)
            {
                mfgPart = text.Slice(0, 4);
                devicePart = text.Slice(4);
            }
            else if (text.Length == 13 && text[4] == ':')
            {
                mfgPart = text.Slice(0, 4);
                devicePart = text.Slice(5);
            }
            else
            {
                return false;
            }
            // AllowHexSpecifier rejects signs and whitespace, so each part must be pure hex
            // digits.
            if (!ushort.TryParse(mfgPart, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var mfgId)
                || !uint.TryParse(devicePart, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var deviceId))
            {
                return false;
            }
            tuid = new Tuid(mfgId, deviceId);
            return true;
        }
    }
}
