/*
 * Named 16-bit TID constants, with the high byte giving the group: 0x00 protocol, 0x01 overlay,
 * 0x02 multicast, 0x03 RDM, 0x04 and 0x06 real-time interface, 0x05 network, 0x09 endpoints, and
 * 0xFF diagnostics. Within a group, the low byte counts up from 0x01. IsManufacturerTid tests
 * whether a value falls in the manufacturer-defined range.
 */
namespace Haukcode.SigNet.Model;

/// <summary>
/// Well-known SigNet TIDs (16-bit values).
/// </summary>
public static class Tid
{
    // Protocol
    public const ushort Poll = 0x0001;
    public const ushort PollReply = 0x0002;
    public const ushort SetReply = 0x0003;

    // Overlay
    public const ushort Level = 0x0101;
    public const ushort Priority = 0x0102;
    public const ushort Preview = 0x0103;

    // Multicast
    public const ushort Sync = 0x0201;
    public const ushort Timecode = 0x0202;
    public const ushort Universe = 0x0203;
    public const ushort Osc = 0x0204;

    // RDM
    public const ushort RdmCommand = 0x0301;
    public const ushort RdmResponse = 0x0302;
    public const ushort RdmTodControl = 0x0303;
    public const ushort RdmTodData = 0x0304;
    public const ushort RdmEpConfig = 0x0305;
    public const ushort RdmFlowControl = 0x0306;

    // Real-time I/F
    public const ushort RtOffboard = 0x0401;

    // Network — writes: IPv4
    public const ushort NwMacAddress = 0x0501;
    public const ushort NwIpv4Mode = 0x0502;
    public const ushort NwIpv4Address = 0x0503;
    public const ushort NwIpv4Netmask = 0x0504;
    public const ushort NwIpv4Gateway = 0x0505;

    // Network — writes: IPv6
    public const ushort NwIpv6Mode = 0x0581;
    public const ushort NwIpv6Address = 0x0582;
    public const ushort NwIpv6Prefix = 0x0583;
    public const ushort NwIpv6Gateway = 0x0584;

    // Network — read-only current addresses
    public const ushort NwIpv4Current = 0x0506;
    public const ushort NwIpv6Current = 0x0585;

    // Real-time I/F, part 2
    public const ushort RtSupportedTids = 0x0601;
    public const ushort RtEndpointCount = 0x0602;
    public const ushort RtProtocolVersion = 0x0603;
    public const ushort RtFirmwareVersion = 0x0604;
    public const ushort RtDeviceLabel = 0x0605;
    public const ushort RtMultOverride = 0x0606;
    public const ushort RtIdentify = 0x0607;
    public const ushort RtStatus = 0x0608;
    public const ushort RtRoleCapability = 0x0609;
    public const ushort RtReboot = 0x060A;
    public const ushort RtModelName = 0x060B;

    // OTW
    public const ushort RtOtwCapability = 0x060D;

    // Endpoints
    public const ushort EpUniverse = 0x0901;
    public const ushort EpLabel = 0x0902;
    public const ushort EpMultOverride = 0x0903;
    public const ushort EpCapability = 0x0904;
    public const ushort EpDirection = 0x0905;
    public const ushort EpInputPriority = 0x0906;
    public const ushort EpStatus = 0x0907;
    public const ushort EpFailover = 0x0908;
    public const ushort EpDmxTiming = 0x0909;
    public const ushort EpRefreshCapability = 0x090A;
    public const ushort EpProtocol = 0x090B;
    public const ushort EpIdentify = 0x090C;

    // Diagnostic data
    public const ushort DgSecurityEvent = 0xFF01;
    public const ushort DgMessage = 0xFF02;
    public const ushort DgLevelFoldback = 0xFF03;
    public const ushort DgSource = 0xFF04;

    /// <summary>Manufacturer-defined TIDs are 0x8000–0xFF00 (inclusive).</summary>
    public const ushort FirstManufacturerTid = 0x8000;
    public const ushort LastManufacturerTid = 0xFF00;

    /// <summary>
    /// Both ends are inclusive: 0x8000 and 0xFF00 return true, while 0x7FFF and the diagnostic
    /// 0xFF01 return false.
    /// </summary>
    public static bool IsManufacturerTid(ushort tid)
        => tid is >= FirstManufacturerTid and <= LastManufacturerTid;
}
