using System.Text;
using Haukcode.SigNet;
using Haukcode.SigNet.Keys;

namespace Haukcode.SigNet
{
    /// <summary>
    /// Addresses a SigNet datagram as a URI path.
    ///
    /// A resource and scope are required; whether an index, a target TUID and an endpoint form
    /// the remainder of the path depends on <see cref="SigNetResource"/>.
    /// </summary>
    public readonly record struct SigNetPath : IEquatable<SigNetPath>
    {
        private readonly SigNetResource resource;
        private readonly string scope;
        private readonly ushort index;
        private readonly Tuid target;
        private readonly ushort endpoint;

        private SigNetPath(SigNetResource resource, string scope, ushort index, Tuid target, ushort endpoint)
        {
            this.resource = resource;
            this.scope = scope;
            this.index = index;
            this.target = target;
            this.endpoint = endpoint;
        }

        public SigNetResource Resource => resource;

        /// <summary>The scope the datagram addresses.</summary>
        public string Scope => scope;

        /// <summary>The universe (1 to 63999), the timecode stream (1 to 255), or 0.</summary>
        public ushort Index => index;

        /// <summary>The addressed node for the targeted resources.</summary>
        public Tuid Target => target;

        /// <summary>The protocol endpoint for the targeted resources.</summary>
        public ushort Endpoint => endpoint;

        /// <summary>Whether the path addresses a protocol endpoint rather than a stream.</summary>
        public bool IsTargeted => IsTargetedResource(Resource);

        /// <summary>Which key role authenticates writes to this resource.</summary>
        public SigNetKeyRole KeyRole => GetKeyRole(Resource);

        /// <summary>DMX level datagrams for a universe of a scope.</summary>
        public static SigNetPath Level(string scope, ushort universe)
        {
            // Universe range is enforced in SigNetMulticast; the check runs before the scope
            // check, so a bad universe is reported first.
            SigNetMulticast.CheckUniverse(universe);
            return new SigNetPath(SigNetResource.Level, CheckedScope(scope), universe, default, 0);
        }

        /// <summary>Preview data for a universe.</summary>
        public static SigNetPath Preview(string scope, ushort universe)
        {
            SigNetMulticast.CheckUniverse(universe);
            return new SigNetPath(SigNetResource.Preview, CheckedScope(scope), universe, default, 0);
        }

        /// <summary>Rendered timecode, streams 1 to 255.</summary>
        public static SigNetPath Timecode(string scope, byte stream)
        {
            // A byte already caps the stream at 255, so only zero needs rejecting; 0 would
            // otherwise be written as "/timecode/0", which the parser refuses.
            if (stream < 1)
                throw new ArgumentOutOfRangeException(nameof(stream), stream, "Timecode stream must be 1-255");
            return new SigNetPath(SigNetResource.Timecode, CheckedScope(scope), stream, default, 0);
        }

        /// <summary>Sync datagrams.</summary>
        public static SigNetPath Sync(string scope) =>
            new SigNetPath(SigNetResource.Sync, CheckedScope(scope), 0, default, 0);

        /// <summary>Discovery polls from a SigNet manager.</summary>
        public static SigNetPath Poll(string scope) =>
            new SigNetPath(SigNetResource.Poll, CheckedScope(scope), 0, default, 0);

        /// <summary>A device's protocol status for a specific endpoint.</summary>
        public static SigNetPath Node(string scope, Tuid tuid, ushort endpoint) =>
            new SigNetPath(SigNetResource.Node, CheckedScope(scope), 0, tuid, endpoint);

        /// <summary>Emitted by a device when one of its endpoints is removed from SigNet.</summary>
        public static SigNetPath NodeLost(string scope, Tuid tuid) =>
            new SigNetPath(SigNetResource.NodeLost, CheckedScope(scope), 0, tuid, 0);

        /// <summary>
        /// Device announcement; always addresses the link-local scope `local`.
        /// </summary>
        public static SigNetPath NodeBeacon(Tuid tuid) =>
            new SigNetPath(SigNetResource.NodeBeacon, SigNetUri.DefaultScope, 0, tuid, 0);

        /// <summary>A control request to a manager's protocol endpoint.</summary>
        public static SigNetPath Manager(string scope, Tuid tuid, ushort endpoint) =>
            new SigNetPath(SigNetResource.Manager, CheckedScope(scope), 0, tuid, endpoint);

        /// <summary>
        /// Auxiliary subsystem stream. The endpoint pairs with a universe on proxies; devices use
        /// endpoint 0.
        /// </summary>
        public static SigNetPath Aux(string scope, Tuid tuid, ushort endpoint) =>
            new SigNetPath(SigNetResource.Aux, CheckedScope(scope), 0, tuid, endpoint);

        /// <summary>For use by the URI parser — arguments are assumed valid.</summary>
        internal static SigNetPath CreateUnchecked(SigNetResource resource, string scope,
            ushort index, Tuid target, ushort endpoint) =>
            new SigNetPath(resource, scope, index, target, endpoint);

        /// <summary>Which key role authenticates writes to a resource. `None` for an unknown resource.</summary>
        public static SigNetKeyRole GetKeyRole(SigNetResource resource)
        {
            // Keep in step with GetResourceName: NodeBeacon has a wire name but no case here, so
            // it maps to None.
            return resource switch
            {
                SigNetResource.Level => SigNetKeyRole.Sender,
                SigNetResource.Preview => SigNetKeyRole.Sender,
                SigNetResource.Sync => SigNetKeyRole.Sender,
                SigNetResource.Timecode => SigNetKeyRole.Sender,
                SigNetResource.Aux => SigNetKeyRole.Sender,
                SigNetResource.Node => SigNetKeyRole.Citizen,
                SigNetResource.NodeLost => SigNetKeyRole.Citizen,
                SigNetResource.Poll => SigNetKeyRole.ManagerGlobal,
                SigNetResource.Manager => SigNetKeyRole.ManagerLocal,
                _ => SigNetKeyRole.None,
            };
        }

        /// <summary>The wire name of a resource; <c>null</c> for an unknown resource.</summary>
        public static string? GetResourceName(SigNetResource resource) => resource switch
        {
            SigNetResource.Level => "level",
            SigNetResource.Preview => "preview",
            SigNetResource.Sync => "sync",
            SigNetResource.Timecode => "timecode",
            SigNetResource.Poll => "poll",
            SigNetResource.Node => "node",
            SigNetResource.NodeLost => "node_lost",
            SigNetResource.NodeBeacon => "node_beacon",
            SigNetResource.Manager => "manager",
            SigNetResource.Aux => "aux",
            _ => null,
        };

        /// <summary>
        /// Targeted resources encode two extra segments (TUID, endpoint); indexed ones encode one.
        /// A resource in neither list encodes only four segments, and TryParsePath relies on the
        /// same split.
        /// </summary>
        internal static bool IsTargetedResource(SigNetResource resource) =>
            resource is SigNetResource.Node or SigNetResource.NodeLost or SigNetResource.NodeBeacon or SigNetResource.Manager or SigNetResource.Aux;

        internal static bool IsIndexedResource(SigNetResource resource) =>
            resource is SigNetResource.Level or SigNetResource.Timecode or SigNetResource.Preview;

        // ---- UTF-8 encoding -----------------------------------------------

        /// <summary>The number of UTF-8 URI-path segments this path encodes.</summary>
        public int SegmentCount =>
            4 + (IsTargeted ? 2 : (IsIndexedResource(Resource) ? 1 : 0));

        /// <summary>Writes path segment <paramref name="index"/> as UTF-8 into <paramref name="destination"/>.</summary>
        public int WriteSegment(int index, Span<byte> destination)
        {
            // Segments 0-3 are always present; 4 and 5 exist only as SegmentCount allows, so any
            // other index throws.
            switch (index)
            {
                case 0: return Encoding.ASCII.GetBytes(SigNetUri.Prefix.AsSpan(), destination);
                case 1: return Encoding.ASCII.GetBytes(SigNetUri.Version.AsSpan(), destination);
                case 2: return Encoding.ASCII.GetBytes(Scope.AsSpan(), destination);
                // Throws for a resource with no wire name rather than writing an empty segment.
                case 3: return Encoding.ASCII.GetBytes((GetResourceName(Resource) ?? throw new InvalidOperationException("Unknown resource")).AsSpan(), destination);
                case 4:
                    if (IsTargeted)
                        return Encoding.ASCII.GetBytes(Target.ToHexString().AsSpan(), destination);
                    // The TryFormat result is ignored: if destination is too small, indexWritten
                    // is 0 and the segment is silently empty. ushort needs at most 5 bytes, e.g.
                    // 63999.
                    Index.TryFormat(destination, out var indexWritten);
                    return indexWritten;
                case 5:
                    if (IsTargeted)
                    {
                        Endpoint.TryFormat(destination, out var endpointWritten);
                        return endpointWritten;
                    }
                    break;
            }
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        /// <summary>Writes the full path as a <c>/</c>-joined UTF-8 URI; returns the byte count written.</summary>
        public int WriteUriString(Span<byte> destination)
        {
            // Each segment gets a leading '/', so the output never ends with a slash, e.g.
            // "/sig-net/v1/local/level/1" for Level("local", 1).
            int used = 0;
            int segments = SegmentCount;
            for (int i = 0; i < segments; i++)
            {
                destination[used++] = (byte)'/';
                used += WriteSegment(i, destination.Slice(used));
            }
            return used;
        }

        public override string ToString()
        {
            // 96 bytes covers the longest path: 8+3+33 (max scope)+12 ("/node_beacon")+13 (TUID)+6
            // (endpoint) = 75.
            Span<byte> buffer = stackalloc byte[SigNetUri.MaxUriStringLength];
            return Encoding.ASCII.GetString(buffer.Slice(0, WriteUriString(buffer)));
        }

        /// <summary>
        /// Validates and passes through, so factories can check inline in the constructor call.
        /// </summary>
        private static string CheckedScope(string scope)
        {
            SigNetUri.CheckScope(scope);
            return scope;
        }
    }
}
