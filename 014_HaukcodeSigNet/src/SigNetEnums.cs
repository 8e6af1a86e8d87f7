namespace Haukcode.SigNet;

/// <summary>Capabilities an endpoint reports.</summary>
[Flags]
public enum EndpointCapabilities : uint
{
    /// <summary>No capabilities.</summary>
    None = 0,

    /// <summary>Consumes level data.</summary>
    ConsumeLevel = 1,

    /// <summary>Supplies level data.</summary>
    SupplyLevel = 2,

    /// <summary>Consumes RDM.</summary>
    ConsumeRdm = 4,

    /// <summary>Supplies RDM.</summary>
    [Obsolete("TID_EP_CAPABILITY bit 3 is reserved (deprecated) since Sig-Net V1.15 and is never reported")]
    SupplyRdm = 8,

    /// <summary>Virtual endpoint.</summary>
    Virtual = 16,

    /// <summary>Supports per-slot priority.</summary>
    PerSlotPriority = 32,
}

/// <summary>One endpoint's role in a universe.</summary>
public enum EndpointDirection : byte
{
    /// <summary>The endpoint is disabled for the universe.</summary>
    Disabled = 0,

    /// <summary>The endpoint consumes the universe.</summary>
    Consumer = 1,

    /// <summary>The endpoint supplies the universe.</summary>
    Supplier = 2,

    /// <summary>The endpoint provides a fallback source for the universe.</summary>
    Fallback = 3,
}

/// <summary>Sig-Net resource tags.</summary>
public enum SigNetResource
{
    /// <summary>An unrecognised tag.</summary>
    Unknown = 0,

    /// <summary>Level data.</summary>
    Level = 1,

    /// <summary>Previews.</summary>
    Preview = 2,

    /// <summary>Synchronisation.</summary>
    Sync = 3,

    /// <summary>Timecode.</summary>
    Timecode = 4,

    /// <summary>Polls.</summary>
    Poll = 5,

    /// <summary>Node messages.</summary>
    Node = 6,

    /// <summary>Node loss messages.</summary>
    NodeLost = 7,

    /// <summary>Node beacon messages.</summary>
    NodeBeacon = 8,

    /// <summary>Manager messages.</summary>
    Manager = 9,

    /// <summary>The auxiliary resource.</summary>
    Aux = 10,
}

/// <summary>The roles a Sig-Net participant plays.</summary>
[Flags]
public enum SigNetRoles : uint
{
    /// <summary>No role.</summary>
    None = 0,

    /// <summary>Node.</summary>
    Node = 1,

    /// <summary>Sender.</summary>
    Sender = 2,

    /// <summary>Manager.</summary>
    Manager = 4,

    /// <summary>Visualiser.</summary>
    Visualiser = 8,

    /// <summary>Root firmware support.</summary>
    RootFirmwareSupport = 64,

    /// <summary>Open mode is supported.</summary>
    OpenModeSupported = 128,

    /// <summary>Sends levels: the sender role.</summary>
    Source = Sender,

    /// <summary>Receives levels: the node role.</summary>
    Sink = Node,

    /// <summary>Receives levels: the node role.</summary>
    Receiver = Node,

    /// <summary>Is managed (answers polls and queries): the node role.</summary>
    ControlReceiver = Node,
}

/// <summary>The state of an endpoint reported in its status property.</summary>
[Flags]
public enum EndpointStatus : uint
{
    /// <summary>Nothing received or sent.</summary>
    Idle = 0,

    /// <summary>An input receives at least one source.</summary>
    ReceiveSource = 1,

    /// <summary>The universe is owned: sent by this device, or received from a source.</summary>
    UniverseOwner = 2,

    /// <summary>More than one source, and the highest priority one is not the owner.</summary>
    HighestPriorityNotOwner = 4,
}

/// <summary>Outcome of decoding a TID resource URI.</summary>
public enum SigNetUriParseResult
{
    /// <summary>Decoded successfully.</summary>
    Ok = 0,

    /// <summary>Not a Sig-Net URI at all.</summary>
    NotSigNet,

    /// <summary>The URI carries a version this implementation does not support.</summary>
    UnsupportedVersion,

    /// <summary>Wrong scope.</summary>
    WrongScope,

    /// <summary>An unknown resource.</summary>
    UnknownResource,

    /// <summary>The URI could not be parsed.</summary>
    Malformed,
}

/// <summary>What a subscription receives.</summary>
[Flags]
public enum SubscribeModes
{
    /// <summary>Nothing.</summary>
    None = 0,

    /// <summary>DMX level data.</summary>
    DmxData = 1,

    /// <summary>Triggers.</summary>
    Trigger = 2,
}
