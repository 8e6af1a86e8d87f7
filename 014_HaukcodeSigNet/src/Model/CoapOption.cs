namespace Haukcode.SigNet.Model;

/// <summary>CoAP option numbers used by Sig-Net.</summary>
public static class CoapOption
{
    /// <summary>Uri-Host.</summary>
    public const int UriHost = 3;

    /// <summary>Uri-Port.</summary>
    public const int UriPort = 7;

    /// <summary>Uri-Path.</summary>
    public const int UriPath = 11;

    /// <summary>Uri-Query.</summary>
    public const int UriQuery = 15;

    /// <summary>Security mode.</summary>
    public const int SecurityMode = 2076;

    /// <summary>Sender identifier.</summary>
    public const int SenderId = 2108;

    /// <summary>Manufacturer code.</summary>
    public const int MfgCode = 2140;

    /// <summary>Session identifier.</summary>
    public const int SessionId = 2172;

    /// <summary>Sequence number.</summary>
    public const int SequenceNumber = 2204;

    /// <summary>Authentication tag.</summary>
    public const int Auth = 2236;
}
