using System;
using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services
{
    public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
    {
        private readonly partial struct MidiAddress : IEquatable<MidiAddress>
        {
            /// <summary>
            /// Inequality is defined as the negation of ==, so both operators always agree with
            /// Equals.
            /// </summary>
            public static bool operator !=(MidiAddress left, MidiAddress right)
            {
                return !(left == right);
            }

            public static bool operator ==(MidiAddress left, MidiAddress right)
            {
                return left.Equals(right);
            }

            public override int GetHashCode()
            {
                int hash = EqualityComparer<byte>.Default.GetHashCode(gnn);
                // Each field's hash is folded in with the multiplier -1521134295, so the same
                // channel, type and number in a different field order give different hashes.
                hash = hash * -1521134295 + EqualityComparer<MidiMessageType>.Default.GetHashCode(gno);
                hash = hash * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(gnp);
                return hash;
            }

            public override bool Equals(object obj)
            {
                return obj is MidiAddress other && Equals(other);
            }

            /// <summary>
            /// Two addresses are equal only when channel, message type and number all match, field
            /// by field.
            /// </summary>
            public bool Equals(MidiAddress other)
            {
                return EqualityComparer<byte>.Default.Equals(gnn, other.gnn)
                    && EqualityComparer<MidiMessageType>.Default.Equals(gno, other.gno)
                    && EqualityComparer<byte>.Default.Equals(gnp, other.gnp);
            }

            public void Deconstruct(out byte Channel, out MidiMessageType Type, out byte Number)
            {
                Channel = this.Channel;
                Type = this.Type;
                Number = this.Number;
            }
        }

        internal readonly record struct OscAddress(string Path, int ArgIndex)
        {
            public override string ToString()
            {
                // Argument index 0 prints as the bare path; any other index appends it, e.g.
                // "/fader/1" with index 2 gives "/fader/1[2]".
                if (ArgIndex != 0)
                    return $"{Path}[{ArgIndex}]";

                return Path;
            }
        }

        public sealed record OscDiscoveryEntry(string SourceIp, DateTimeOffset FirstSeen, DateTimeOffset LastSeen, int MessageCount, string LastAddress);
    }
}
