using System.Net;
using System.Net.Sockets;

namespace Haukcode.SigNet;

/// <summary>
/// SigNet multicast groups: fixed groups for node beacon, loss, send and time, and universe
/// groups folded to 239.254.0.N.
/// </summary>
public static partial class SigNetMulticast
{
    public static readonly IPAddress NodeBeacon = IPAddress.Parse("239.254.255.255");
    public static readonly IPAddress NodeLost = IPAddress.Parse("239.254.255.254");
    public static readonly IPAddress NodeSend = IPAddress.Parse("239.254.255.253");
    public static readonly IPAddress ManagerPoll = IPAddress.Parse("239.254.255.252");
    public static readonly IPAddress ManagerSend = IPAddress.Parse("239.254.255.251");
    public static readonly IPAddress Time = IPAddress.Parse("239.254.255.250");
    public static readonly IPAddress Preview = IPAddress.Parse("239.254.255.249");
    public static readonly IPAddress Aux = IPAddress.Parse("239.254.255.248");

    public const int FoldingGroupCount = 109;

    /// <summary>
    /// The IPv6 table is converted from this array, so this field must stay above it; static
    /// initializers run in textual order.
    /// </summary>
    private static readonly IPAddress[] universeGroups = CreateUniverseGroups();
    /// <summary>
    /// The unused null slot 0 is carried over as null instead of being passed to ToIpv6.
    /// </summary>
    private static readonly IPAddress[] universeGroupsV6 = Array.ConvertAll(universeGroups,
        static group => group is null ? null! : ToIpv6(group));

    public static int GetFoldingIndex(ushort universe)
    {
        CheckUniverse(universe);
        // Worked example: universe 63999 gives 63998 % 109 = 15, plus 1 = 16, so group
        // 239.254.0.16.
        return (universe - 1) % FoldingGroupCount + 1;
    }

    public static IPAddress GetUniverseAddress(ushort universe) => universeGroups[GetFoldingIndex(universe)];

    /// <summary>Family-aware universe group.</summary>
    public static IPAddress GetUniverseAddress(ushort universe, AddressFamily family) => family switch
    {
        AddressFamily.InterNetworkV6 => universeGroupsV6[GetFoldingIndex(universe)],
        _ => GetUniverseAddress(universe),
    };

    /// <summary>Family-aware address for a SigNet path.</summary>
    public static IPAddress GetAddress(in SigNetPath path, AddressFamily family)
    {
        var v4 = GetAddress(in path);
        // Resolves the IPv4 group first; any resource without a group throws there before
        // conversion.
        return family == AddressFamily.InterNetworkV6 ? ToIpv6(v4) : v4;
    }

    /// <summary>The IPv4 multicast group for a SigNet path.</summary>
    public static IPAddress GetAddress(in SigNetPath path) => path.Resource switch
    {
        SigNetResource.Level => GetUniverseAddress(path.Index),
        SigNetResource.Preview => Preview,
        SigNetResource.Sync => Time,
        SigNetResource.Timecode => Time,
        SigNetResource.Poll => ManagerPoll,
        SigNetResource.Node => NodeSend,
        SigNetResource.NodeLost => NodeLost,
        SigNetResource.NodeBeacon => NodeBeacon,
        SigNetResource.Manager => ManagerSend,
        SigNetResource.Aux => Aux,
        _ => throw new ArgumentException($"No multicast address for {path.Resource}", nameof(path)),
    };

    /// <summary>
    /// The IPv6 group of an IPv4 SigNet group: the IPv4 address in the low 32 bits of ff18::/96
    /// (site-local scope), so 239.254.0.1 becomes ff18::efe:1.
    /// </summary>
    public static IPAddress ToIpv6(IPAddress group)
    {
        var bytes = new byte[16];
        bytes[0] = 0xFF;
        bytes[1] = 0x18;
        // MapToIPv4 yields the four IPv4 bytes, which fill bytes 12 to 15; bytes 2 to 11 stay
        // zero.
        group.MapToIPv4().GetAddressBytes().CopyTo(bytes, 12);
        return new IPAddress(bytes);
    }

    internal static void CheckUniverse(ushort universe)
    {
        // Rejects 0 and anything above SigNetUri.MaxUniverse before the folding arithmetic, so
        // every index lands in 1 to 109.
        if (universe is < 1 or > SigNetUri.MaxUniverse)
            throw new ArgumentOutOfRangeException(nameof(universe), universe, "Universe must be 1-63999");
    }

    private static IPAddress[] CreateUniverseGroups()
    {
        // One extra slot so an array index equals the folding index directly.
        var groups = new IPAddress[FoldingGroupCount + 1];
        for (var n = 1; n <= FoldingGroupCount; n++) groups[n] = new IPAddress([239, 254, 0, (byte)n]);
        return groups;
    }
}
