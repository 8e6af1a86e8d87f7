/*
 * Holds the fixed table of every TID the library knows, keyed by its 16-bit value, and answers
 * lookups against it. Create builds the table once, when the class is first touched, and after
 * that it is only read. TryGet returns the entry, or false and a default value when the TID is not
 * in the table. All exposes the entries as a read-only view whose order Dictionary does not
 * promise. TlvReader.Validate calls TryGet for each entry and rejects a length only when the TID
 * is found, so a TID missing from this table passes unchecked.
 */
using System.Collections.Generic;

namespace Haukcode.SigNet.Model;

/// <summary>
/// `tids`, on each TID of the table in `SIG_NET.md`: payloads it may legally carry
/// (root message, its data section in a data packet, or both — "Containing Packets"), the
/// lengths its value may legally take, and the authentication level a sender must have
/// before it may SEND it. Nothing about these — length, root vs data, auth level — can be
/// read off a value.
/// </summary>
public static class TidCatalogue
{
    /// <summary>
    /// The static initializer runs Create once, before the first use of the class. Nothing writes
    /// to the dictionary after that, so every caller sees the same set of entries.
    /// </summary>
    private static readonly Dictionary<ushort, TidInfo> tids = Create();

    /// <summary>Accessor for property <c>All</c>.</summary>
    public static IReadOnlyCollection<TidInfo> All => tids.Values;

    /// <summary>Resolves given input.</summary>
    public static bool TryGet(ushort tid, out TidInfo info)
        => tids.TryGetValue(tid, out info);

    /// <summary>
    /// Lists the rows in an array first and indexes them afterwards, so the table reads top to
    /// bottom in the groups marked by its comments: 0x00xx system, 0x01xx to 0x03xx base layer,
    /// 0x04xx to 0x06xx root, 0x09xx endpoint data and 0xFFxx debug.
    /// </summary>
    private static Dictionary<ushort, TidInfo> Create()
    {
        // Every row is passed positionally to the TidInfo constructor, so a new row must keep the
        // same argument order. Rows differ only in their trailing arguments: most stop after two
        // numbers, and TID_RT_SUPPORTED_TIDS adds a third number (2). Rows such as TID_UNIVERSE
        // add a third number and an array; TID_UNIVERSE's array holds 9 and 21, the same values as
        // its first two numbers.
        var all = new[] {
            // System
            new TidInfo(0x0001, "TID_POLL", TidTarget.RootAndData, false, null, 25, 25),
            new TidInfo(0x0002, "TID_POLL_REPLY", TidTarget.RootAndData, false, QueryLevel.Public, 12, 12),
            new TidInfo(0x0003, "TID_SET_REPLY", TidTarget.RootAndData, false, null, 3, 3),

            // Base layer
            new TidInfo(0x0101, "TID_LEVEL", TidTarget.Data, false, null, 1, 512),
            new TidInfo(0x0102, "TID_PRIORITY", TidTarget.Data, false, null, 1, 512),
            new TidInfo(0x0103, "TID_PREVIEW", TidTarget.Data, false, null, 1, 512),
            new TidInfo(0x0201, "TID_SYNC", TidTarget.Data, false, null, 0, 0),
            new TidInfo(0x0202, "TID_TIMECODE", TidTarget.Data, false, null, 5, 5),
            new TidInfo(0x0203, "TID_UNIVERSE", TidTarget.Data, false, null, 9, 21, 1, new[] { 9, 21 }),
            new TidInfo(0x0204, "TID_OSC", TidTarget.RootAndData, false, null, 1, 1196),
            new TidInfo(0x0301, "TID_RDM_COMMAND", TidTarget.RootAndData, false, null, 26, 257),
            new TidInfo(0x0302, "TID_RDM_RESPONSE", TidTarget.RootAndData, false, null, 26, 257),
            new TidInfo(0x0303, "TID_RDM_TOD_CONTROL", TidTarget.Data, false, null, 1, 1),
            new TidInfo(0x0304, "TID_RDM_TOD_DATA", TidTarget.Data, false, null, 2, 1196),
            new TidInfo(0x0305, "TID_RDM_EP_CONFIG", TidTarget.Data, true, QueryLevel.Private, 1, 1),
            new TidInfo(0x0306, "TID_RDM_FLOW_CONTROL", TidTarget.Data, true, QueryLevel.Private, 2, 2),

            // Root: Discovery
            new TidInfo(0x0401, "TID_RT_OFFBOARD", TidTarget.Root, false, null, 4, 4),

            // Root: Network
            new TidInfo(0x0501, "TID_NW_MAC_ADDRESS", TidTarget.Root, true, QueryLevel.Secure, 6, 6),
            new TidInfo(0x0502, "TID_NW_IPV4_MODE", TidTarget.Root, true, QueryLevel.Secure, 1, 1),
            new TidInfo(0x0503, "TID_NW_IPV4_ADDRESS", TidTarget.Root, true, QueryLevel.Secure, 4, 4),
            new TidInfo(0x0504, "TID_NW_IPV4_NETMASK", TidTarget.Root, true, QueryLevel.Secure, 4, 4),
            new TidInfo(0x0505, "TID_NW_IPV4_GATEWAY", TidTarget.Root, true, QueryLevel.Secure, 4, 4),
            new TidInfo(0x0506, "TID_NW_IPV4_CURRENT", TidTarget.Root, true, QueryLevel.Secure, 12, 12),
            new TidInfo(0x0581, "TID_NW_IPV6_MODE", TidTarget.Root, true, QueryLevel.Secure, 1, 1),
            new TidInfo(0x0582, "TID_NW_IPV6_ADDRESS", TidTarget.Root, true, QueryLevel.Secure, 16, 16),
            new TidInfo(0x0583, "TID_NW_IPV6_PREFIX", TidTarget.Root, true, QueryLevel.Secure, 1, 1),
            new TidInfo(0x0584, "TID_NW_IPV6_GATEWAY", TidTarget.Root, true, QueryLevel.Secure, 16, 16),
            new TidInfo(0x0585, "TID_NW_IPV6_CURRENT", TidTarget.Root, true, QueryLevel.Secure, 33, 33),

            // Root: Device information
            new TidInfo(0x0601, "TID_RT_SUPPORTED_TIDS", TidTarget.Root, true, QueryLevel.Secure, 2, 1200, 2),
            new TidInfo(0x0602, "TID_RT_ENDPOINT_COUNT", TidTarget.Root, true, QueryLevel.Public, 2, 2),
            new TidInfo(0x0603, "TID_RT_PROTOCOL_VERSION", TidTarget.Root, true, QueryLevel.Secure, 1, 1),
            new TidInfo(0x0604, "TID_RT_FIRMWARE_VERSION", TidTarget.Root, true, QueryLevel.Secure, 4, 68),
            new TidInfo(0x0605, "TID_RT_DEVICE_LABEL", TidTarget.Root, true, QueryLevel.Private, 1, 65),
            new TidInfo(0x0606, "TID_RT_MULT_OVERRIDE", TidTarget.Root, true, QueryLevel.Public, 1, 1),
            new TidInfo(0x0607, "TID_RT_IDENTIFY", TidTarget.Root, true, QueryLevel.Private, 1, 1),
            new TidInfo(0x0608, "TID_RT_STATUS", TidTarget.Root, true, QueryLevel.Private, 4, 4),
            new TidInfo(0x0609, "TID_RT_ROLE_CAPABILITY", TidTarget.Root, true, QueryLevel.Secure, 4, 4),
            new TidInfo(0x060A, "TID_RT_REBOOT", TidTarget.Root, false, null, 5, 5),
            new TidInfo(0x060B, "TID_RT_MODEL_NAME", TidTarget.Root, true, QueryLevel.Secure, 1, 65),
            new TidInfo(0x060D, "TID_RT_OTW_CAPABILITY", TidTarget.Root, true, QueryLevel.Secure, 3, 3),

            // Data: Endpoint configuration
            new TidInfo(0x0901, "TID_EP_UNIVERSE", TidTarget.Data, true, QueryLevel.Private, 2, 2),
            new TidInfo(0x0902, "TID_EP_LABEL", TidTarget.Data, true, QueryLevel.Private, 1, 65),
            new TidInfo(0x0903, "TID_EP_MULT_OVERRIDE", TidTarget.Data, true, QueryLevel.Private, 4, 16, 1, new[] { 4, 16 }),
            new TidInfo(0x0904, "TID_EP_CAPABILITY", TidTarget.Data, true, QueryLevel.Private, 4, 6, 1, new[] { 4, 6 }),
            new TidInfo(0x0905, "TID_EP_DIRECTION", TidTarget.Data, true, QueryLevel.Private, 1, 1),
            new TidInfo(0x0906, "TID_EP_INPUT_PRIORITY", TidTarget.Data, true, QueryLevel.Private, 1, 512),
            new TidInfo(0x0907, "TID_EP_STATUS", TidTarget.Data, true, QueryLevel.Private, 4, 4),
            new TidInfo(0x0908, "TID_EP_FAILOVER", TidTarget.Data, true, QueryLevel.Private, 3, 3),
            new TidInfo(0x0909, "TID_EP_DMX_TIMING", TidTarget.Data, true, QueryLevel.Private, 2, 2),
            new TidInfo(0x090A, "TID_EP_REFRESH_CAPABILITY", TidTarget.Data, true, QueryLevel.Private, 1, 1),
            new TidInfo(0x090B, "TID_EP_PROTOCOL", TidTarget.Data, true, QueryLevel.Private, 1, 1),
            new TidInfo(0x090C, "TID_EP_IDENTIFY", TidTarget.Data, true, QueryLevel.Private, 1, 1),

            // Development & Debug
            new TidInfo(0xFF01, "TID_DG_SECURITY_EVENT", TidTarget.Root, true, QueryLevel.Info, 7, 23, 1, new[] { 7, 11, 23 }),
            new TidInfo(0xFF02, "TID_DG_MESSAGE", TidTarget.RootAndData, true, QueryLevel.Info, 1, 64),
            new TidInfo(0xFF03, "TID_DG_LEVEL_FOLDBACK", TidTarget.Data, true, null, 1, 512),
            new TidInfo(0xFF04, "TID_DG_SOURCE", TidTarget.Data, true, null, 1, 27, 1, new[] { 1, 15, 27 }),
        };

        // Sizing the dictionary to the row count up front means it never has to grow while the
        // rows are added.
        var map = new Dictionary<ushort, TidInfo>(all.Length);
        // Add, unlike the indexer, throws when the key is already present, so two rows with the
        // same value make Create fail. Because Create runs from the static initializer, that
        // failure shows up as a TypeInitializationException on the first use of TidCatalogue,
        // instead of one row silently replacing the other.
        foreach (var info in all) map.Add(info.Value, info);
        // Only this map is kept, in the readonly tids field; All and TryGet then read it directly.
        return map;
    }
}
