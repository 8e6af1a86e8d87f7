/*
 * Parses the URI path of a received SigNet datagram into a SigNetPath and holds the constants
 * SigNetPath uses to write one back out. TryParsePath checks the segments in a fixed order:
 * prefix, version, scope, resource name, then the remainder that the resource calls for. Each kind
 * of failure maps to its own result, and path stays default unless Ok is returned. The private
 * helpers work on raw UTF-8 spans from the packet, so a string is built only for a scope the
 * caller did not supply.
 */
using System.Text;
using Haukcode.SigNet.Model;

namespace Haukcode.SigNet
{
    /// <summary>
    /// SigNet URI paths.
    ///
    /// A path is always the SigNet prefix and version, then a scope, then the resource:
    /// <code>
    /// /sig-net/v1/&lt;scope&gt;/&lt;resource&gt;/[&lt;index&gt;|&lt;target-tuid&gt;/&lt;endpoint&gt;]
    /// e.g. /sig-net/v1/local/level/1
    /// e.g. /sig-net/v1/local/node/&lt;tuid&gt;/&lt;endpt&gt;
    /// </code>
    /// </summary>
    public static class SigNetUri
    {
        public const string Prefix = "sig-net";
        public const string Version = "v1";
        public const byte ProtocolVersion = 1;

        /// <summary>The default link-local scope.</summary>
        public const string DefaultScope = "local";

        public const int MaxScopeLength = 32;
        public const ushort MinUniverse = 1;
        public const ushort MaxUniverse = 63999;

        /// <summary>
        /// Sizes the stack buffer in SigNetPath.ToString. The longest path is a targeted one with a
        /// 32-character scope, for example /sig-net/v1/scope/node_beacon/TTTTTTTTTTTT/65535: 8 + 3
        /// + 33 + 12 + 13 + 6 = 75 bytes, which fits.
        /// </summary>
        internal const int MaxUriStringLength = 96;

        /// <summary>
        /// Kept as byte arrays so each packet's first two segments are compared as spans, without
        /// encoding the constants again.
        /// </summary>
        private static readonly byte[] prefixBytes = Encoding.ASCII.GetBytes(Prefix);
        private static readonly byte[] versionBytes = Encoding.ASCII.GetBytes(Version);

        /// <summary>Scope uses the unreserved URI characters (ALPHA / DIGIT / - . _ ~), 1 to 32 chars.</summary>
        public static bool IsValidScope(string? scope)
        {
            // A null or empty scope fails here before the loop, so the loop always sees at least
            // one character.
            if (string.IsNullOrEmpty(scope) || scope.Length > MaxScopeLength)
                return false;
            foreach (var c in scope)
            {
                if (!IsUnreserved(c))
                    return false;
            }
            return true;
        }

        public static void CheckScope(string? scope)
        {
            if (!IsValidScope(scope))
                throw new ArgumentException($"Invalid scope '{scope}': 1 to {MaxScopeLength} unreserved URI characters (A-Z a-z 0-9 - . _ ~)", nameof(scope));
        }

        /// <summary>
        /// Parses a received datagram's URI path.
        /// </summary>
        /// <param name="expectedScope">
        /// The scope the receiver is bound to, or null to accept any scope and capture it in the
        /// result.
        /// </param>
        public static SigNetUriParseResult TryParsePath(SigNetPacket packet, string? expectedScope, out SigNetPath path)
        {
            path = default;

            int segments = packet.UriSegmentCount;
            // The prefix is checked before the version, so a datagram from another protocol
            // reports NotSigNet rather than UnsupportedVersion.
            if (segments < 4
                || !packet.GetUriSegment(0).SequenceEqual(prefixBytes))
            {
                return SigNetUriParseResult.NotSigNet;
            }
            if (!packet.GetUriSegment(1).SequenceEqual(versionBytes))
                return SigNetUriParseResult.UnsupportedVersion;

            var scopeBytes = packet.GetUriSegment(2);
            string scope;
            // With a bound scope, the result reuses the caller's string, and any byte difference,
            // including case, gives WrongScope.
            if (expectedScope != null)
            {
                if (!AsciiEquals(scopeBytes, expectedScope))
                    return SigNetUriParseResult.WrongScope;
                scope = expectedScope;
            }
            else
            {
                // The length is checked before decoding, so at most 32 bytes become a string.
                // Encoding.ASCII turns bytes above 0x7F into '?', which IsValidScope then rejects.
                if (scopeBytes.Length < 1 || scopeBytes.Length > MaxScopeLength)
                    return SigNetUriParseResult.Malformed;
                scope = Encoding.ASCII.GetString(scopeBytes);
                if (!IsValidScope(scope))
                    return SigNetUriParseResult.Malformed;
            }

            var resource = ParseResourceName(packet.GetUriSegment(3));
            if (resource == SigNetResource.Unknown)
                return SigNetUriParseResult.UnknownResource;

            // Targeted resources need exactly six segments. Endpoint may be 0 to 65535, and the
            // TUID must be twelve uppercase hex digits.
            if (SigNetPath.IsTargetedResource(resource))
            {
                // /sig-net/v1/<scope>/<resource>/<target-tuid>/<endpoint>
                if (segments != 6
                    || !TryParseTuid(packet.GetUriSegment(4), out var target)
                    || !TryParseDecimal(packet.GetUriSegment(5), ushort.MaxValue, out var endpoint))
                {
                    return SigNetUriParseResult.Malformed;
                }
                path = SigNetPath.CreateUnchecked(resource, scope, 0, target, (ushort)endpoint);
            }
            else if (SigNetPath.IsIndexedResource(resource))
            {
                // /sig-net/v1/<scope>/<resource>/<index>
                // Universes run 1 to 63999, timecode streams 1 to 255.
                int max = resource == SigNetResource.Timecode ? 255 : SigNetUri.MaxUniverse;
                // TryParseDecimal accepts "0", so the index < 1 test is what rejects universe or
                // stream 0. "64000" fails the 63999 cap, and "256" fails the timecode cap.
                if (segments != 5
                    || !TryParseDecimal(packet.GetUriSegment(4), max, out var index)
                    || index < 1)
                {
                    return SigNetUriParseResult.Malformed;
                }
                path = SigNetPath.CreateUnchecked(resource, scope, (ushort)index, default, 0);
            }
            else
            {
                // /sig-net/v1/<scope>/<resource>
                if (segments != 4)
                    return SigNetUriParseResult.Malformed;
                path = SigNetPath.CreateUnchecked(resource, scope, 0, default, 0);
            }
            return SigNetUriParseResult.Ok;
        }

        internal static SigNetResource ParseResourceName(ReadOnlySpan<byte> name)
        {
            // Matching is exact and case-sensitive, so "Level" or "level " maps to Unknown.
            if (name.SequenceEqual("level"u8)) return SigNetResource.Level;
            if (name.SequenceEqual("sync"u8)) return SigNetResource.Sync;
            if (name.SequenceEqual("poll"u8)) return SigNetResource.Poll;
            if (name.SequenceEqual("node"u8)) return SigNetResource.Node;
            if (name.SequenceEqual("manager"u8)) return SigNetResource.Manager;
            if (name.SequenceEqual("preview"u8)) return SigNetResource.Preview;
            if (name.SequenceEqual("timecode"u8)) return SigNetResource.Timecode;
            if (name.SequenceEqual("node_lost"u8)) return SigNetResource.NodeLost;
            if (name.SequenceEqual("node_beacon"u8)) return SigNetResource.NodeBeacon;
            if (name.SequenceEqual("aux"u8)) return SigNetResource.Aux;
            return SigNetResource.Unknown;
        }

        internal static bool TryParseDecimal(ReadOnlySpan<byte> text, int max, out int value)
        {
            value = 0;
            // At most five digits keeps the value within 99999, so the int cannot overflow. A
            // leading zero is refused unless it is the only digit, so "01" is malformed while "0"
            // parses.
            if (text.IsEmpty || text.Length > 5 || (text[0] == (byte)'0' && text.Length > 1))
                return false;
            foreach (var b in text)
            {
                if (b < (byte)'0' || b > (byte)'9')
                    return false;
                value = value * 10 + (b - (byte)'0');
            }
            return value <= max;
        }

        /// <returns>True if the text is a TUID: uppercase hexadecimal, no separators.</returns>
        internal static bool TryParseTuid(ReadOnlySpan<byte> text, out Tuid tuid)
        {
            tuid = default;
            // Twelve digits of four bits each make exactly 48 bits, so the value passed to
            // Tuid.FromValue never exceeds its range.
            if (text.Length != Tuid.Length * 2)
                return false;
            ulong value = 0;
            foreach (var b in text)
            {
                // Lowercase a to f falls through to -1, so "00ab..." is rejected. Only the form
                // written by Tuid.ToHexString is accepted.
                int nibble = b switch
                {
                    >= (byte)'0' and <= (byte)'9' => b - (byte)'0',
                    >= (byte)'A' and <= (byte)'F' => b - (byte)'A' + 10,
                    _ => -1,
                };
                if (nibble < 0)
                    return false;
                value = (value << 4) | (uint)nibble;
            }
            tuid = Tuid.FromValue(value);
            return true;
        }

        private static bool AsciiEquals(ReadOnlySpan<byte> bytes, string text)
        {
            if (bytes.Length != text.Length)
                return false;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte is compared with the char's numeric code. A non-ASCII character in the
                // expected scope can therefore never match one byte.
                if (bytes[i] != text[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Takes int so both char and byte callers convert implicitly. Anything outside ALPHA,
        /// DIGIT and - . _ ~, such as '/' or '?', is refused.
        /// </summary>
        internal static bool IsUnreserved(int c) =>
            c is (>= 'A' and <= 'Z') or (>= 'a' and <= 'z') or (>= '0' and <= '9') or '-' or '.' or '_' or '~';
    }
}
