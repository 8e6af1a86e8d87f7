// Stand-in for the Haukcode.Network library (not served by any registry): picks the local
// interface to bind to and sets the common options on UDP sockets, using the .NET network APIs.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Haukcode.Network;

public static class Utils
{
    /// <summary>Lets several sockets share a port, as the DMX clients bind the same port</summary>
    public static void SetSocketOptions(Socket socket)
    {
        socket.ExclusiveAddressUse = false;
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
    }

    /// <summary>IPv4 224.0.0.0/4 or IPv6 ff00::/8</summary>
    public static bool IsMulticast(this IPAddress address)
    {
        if (address.IsIPv4MappedToIPv6)
            address = address.MapToIPv4();

        return address.AddressFamily == AddressFamily.InterNetworkV6
            ? address.IsIPv6Multicast
            : (address.GetAddressBytes()[0] & 0xF0) == 0xE0;
    }

    /// <summary>
    /// The first operational, non-loopback interface with an IPv4 address: its address, subnet mask
    /// and MAC address; the loopback address on a machine that has no other interface.
    /// </summary>
    public static (IPAddress? Address, IPAddress? SubnetMask, byte[]? MacAddress) GetFirstBindAddress()
    {
        foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                continue;

            foreach (var unicast in nic.GetIPProperties().UnicastAddresses)
            {
                if (unicast.Address.AddressFamily == AddressFamily.InterNetwork)
                    return (unicast.Address, unicast.IPv4Mask, nic.GetPhysicalAddress().GetAddressBytes());
            }
        }

        return (IPAddress.Loopback, IPAddress.Parse("255.0.0.0"), new byte[6]);
    }

    /// <summary>
    /// The operational interfaces with their IPv4 addresses: interface name, address text, address
    /// and subnet mask. Loopback and link-local (169.254/16) addresses are left out when asked.
    /// </summary>
    public static IList<(string Interface, string IP, IPAddress ipv4Node, IPAddress ipv4Mask)> GetCommonInterfaces(bool filterLoopbackLinkLocal = true, bool ipv4 = true)
    {
        var result = new List<(string, string, IPAddress, IPAddress)>();

        foreach (var adapter in GetCommonAdapters(filterLoopbackLinkLocal))
        {
            foreach (var (address, mask) in adapter.Ipv4Addresses)
                result.Add((adapter.Name, address.ToString(), address, mask));
        }

        return result;
    }

    /// <summary>The operational network adapters that hold an IPv4 address</summary>
    public static IList<Adapter> GetCommonAdapters(bool filterLoopbackLinkLocal = true)
    {
        var result = new List<Adapter>();

        foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (nic.OperationalStatus != OperationalStatus.Up)
                continue;

            if (filterLoopbackLinkLocal && nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                continue;

            var addresses = nic.GetIPProperties().UnicastAddresses
                .Where(x => x.Address.AddressFamily == AddressFamily.InterNetwork)
                .Where(x => !filterLoopbackLinkLocal || !(IPAddress.IsLoopback(x.Address) || x.Address.GetAddressBytes() is [169, 254, ..]))
                .Select(x => (x.Address, x.IPv4Mask))
                .ToList();

            if (addresses.Count > 0)
                result.Add(new Adapter(nic.Id, nic.Name, nic.NetworkInterfaceType, addresses));
        }

        return result;
    }

    /// <summary>
    /// Binds the socket to the device of the interface holding the address (Linux SO_BINDTODEVICE), so
    /// sends bypass the routing table. Returns the interface name, or null when nothing was bound.
    /// </summary>
    public static string? BindToInterfaceOfAddress(Socket socket, IPAddress address)
    {
        if (!OperatingSystem.IsLinux())
            return null;

        foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (!nic.GetIPProperties().UnicastAddresses.Any(x => x.Address.Equals(address)))
                continue;

            try
            {
                // SOL_SOCKET = 1, SO_BINDTODEVICE = 25
                socket.SetRawSocketOption(1, 25, System.Text.Encoding.ASCII.GetBytes(nic.Name + "\0"));
                return nic.Name;
            }
            catch (SocketException)
            {
                return null;
            }
        }

        return null;
    }
}

/// <summary>A network adapter and its IPv4 addresses</summary>
public sealed class Adapter(string id, string name, NetworkInterfaceType type, IList<(IPAddress Address, IPAddress Mask)> ipv4Addresses)
{
    public string Id { get; } = id;

    public string Name { get; } = name;

    public NetworkInterfaceType Type { get; } = type;

    public IList<(IPAddress Address, IPAddress Mask)> Ipv4Addresses { get; } = ipv4Addresses;

    public IEnumerable<IPAddress> AllIpv4Addresses => Ipv4Addresses.Select(x => x.Address);
}
