namespace Haukcode.SigNet.Model;

/// <summary>
/// The TIDs a device reports and sends, by the names of the device model. Most are the catalogue
/// values in <see cref="Tid"/>; the others take free values of their groups.
/// </summary>
public static class Tids
{
    public const ushort Poll = Model.Tid.Poll;
    public const ushort PollReply = Model.Tid.PollReply;
    /// <summary>The reply to a set: the command byte and the change count.</summary>
    public const ushort ReplyToQuery = Model.Tid.SetReply;
    public const ushort ChangeCountResponse = ReplyToQuery;

    public const ushort LevelSlotList = Model.Tid.Level;
    public const ushort PrioritySlotList = Model.Tid.Priority;
    /// <summary>One 9-byte universe announcement (TID_UNIVERSE).</summary>
    public const ushort UniverseAnnouncementList = Model.Tid.Universe;

    // Root properties
    public const ushort Tid = Model.Tid.RtSupportedTids;
    public const ushort EndpointList = Model.Tid.RtEndpointCount;
    public const ushort FirmwareInformation = Model.Tid.RtFirmwareVersion;
    public const ushort DeviceLabel = Model.Tid.RtDeviceLabel;
    public const ushort Identify = Model.Tid.RtIdentify;
    public const ushort DeviceStatus = Model.Tid.RtStatus;
    public const ushort DeviceRoles = Model.Tid.RtRoleCapability;
    public const ushort RebootDevice = Model.Tid.RtReboot;
    public const ushort ModelName = Model.Tid.RtModelName;
    public const ushort BootNotification = 0x060C;

    // Endpoint properties
    public const ushort EndpointUniverse = Model.Tid.EpUniverse;
    public const ushort EndpointLabel = Model.Tid.EpLabel;
    public const ushort EndpointCapabilities = Model.Tid.EpCapability;
    public const ushort EndpointDirection = Model.Tid.EpDirection;
    public const ushort EndpointStatus = Model.Tid.EpStatus;
    public const ushort FailoverConfiguration = Model.Tid.EpFailover;
    public const ushort RefreshCapability = Model.Tid.EpRefreshCapability;
    public const ushort EndpointPhysical = 0x090D;
    public const ushort NotificationScope = 0x090E;
    public const ushort BackupTarget = 0x090F;

    // Diagnostics
    public const ushort SecurityEvents = Model.Tid.DgSecurityEvent;
    /// <summary>Level Foldback: the levels of a subscribed universe.</summary>
    public const ushort DmxMergeIterative = Model.Tid.DgLevelFoldback;
    /// <summary>The sources received on an input endpoint.</summary>
    public const ushort DmxMergeIterativeEndpoint = Model.Tid.DgSource;

    /// <summary>The endpoint value that addresses the root and every endpoint.</summary>
    public const ushort AllEndpoints = PollRequest.AllEndpoints;
}
