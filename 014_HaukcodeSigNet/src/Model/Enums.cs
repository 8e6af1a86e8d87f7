namespace Haukcode.SigNet.Model;

/// <summary>
/// Which of the addresses a network has provisioned the resource should be
/// found at.
/// </summary>
[Flags]
public enum TidTarget
{
    /// <summary>The root addresses.</summary>
    Root = 1 << 0,

    /// <summary>The data addresses.</summary>
    Data = 1 << 1,

    /// <summary>Both the root and the data addresses.</summary>
    RootAndData = Root | Data,
}

/// <summary>The level of detail a query asks for.</summary>
public enum QueryLevel : byte
{
    /// <summary>Heartbeat only.</summary>
    Heartbeat = 0,

    /// <summary>Endpoint configuration only.</summary>
    Config = 1,

    /// <summary>Full report.</summary>
    Full = 2,

    /// <summary>Extended report.</summary>
    Extended = 3,

    /// <summary>Properties in every reply (heartbeat level).</summary>
    Public = Heartbeat,

    /// <summary>Endpoint configuration properties.</summary>
    Private = Config,

    /// <summary>Network and device detail (full report).</summary>
    Secure = Full,

    /// <summary>Diagnostic properties (extended report).</summary>
    Info = Extended,
}

/// <summary>Security mode values carried in Sig-Net messages.</summary>
public static class SecurityMode
{
    /// <summary>HMAC-SHA256 authentication.</summary>
    public const byte HmacSha256 = 0;

    /// <summary>No authentication.</summary>
    public const byte Open = 1;

    /// <summary>Beacon messages.</summary>
    public const byte Beacon = 255;
}

/// <summary>One join or leave intent for a single (universe, endpoint) pair.</summary>
public enum UniverseCommand : byte
{
    /// <summary>Join the universe on the endpoint.</summary>
    Join = 1,

    /// <summary>Withdraw the universe from the endpoint.</summary>
    Leave = 2,
}

/// <summary>Outcome of parsing a received Sig-Net (CoAP) message.</summary>
public enum SigNetParseResult
{
    /// <summary>Parsed successfully.</summary>
    Ok = 0,

    /// <summary>The message is shorter than its header requires.</summary>
    TooShort,

    /// <summary>The CoAP version is not supported.</summary>
    UnsupportedCoapVersion,

    /// <summary>The token length is invalid.</summary>
    InvalidTokenLength,

    /// <summary>The message is not a POST.</summary>
    NotPost,

    /// <summary>An option could not be decoded.</summary>
    MalformedOption,

    /// <summary>A critical option is not supported.</summary>
    UnsupportedCriticalOption,

    /// <summary>Too many Uri-Path segments.</summary>
    TooManyUriSegments,

    /// <summary>The security mode option is missing.</summary>
    MissingSecurityOption,

    /// <summary>An option has an invalid length.</summary>
    InvalidOptionLength,

    /// <summary>An option appears more than once.</summary>
    DuplicateOption,

    /// <summary>A payload marker is followed by no payload.</summary>
    EmptyPayloadAfterMarker,
}
