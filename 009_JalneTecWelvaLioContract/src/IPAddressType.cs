namespace JalneTec.WelvaLio.Contract;

public enum IPAddressType
{
    /// <summary> not configured </summary>
    Unknown = 0,

    /// <summary> single destination </summary>
    Unicast = 1,

    /// <summary> send to all device on the network or a sub net (a sub destination can be specified for KiNet) </summary>
    Multicast = 2,

    /// <summary> same as multicast but not recommended for sACN protocol </summary>
    Broadcast = 3,
    IPv4 = 4,
    IPv6 = 6
}
