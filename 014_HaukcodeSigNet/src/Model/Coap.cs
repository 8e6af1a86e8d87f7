namespace Haukcode.SigNet.Model;

/// <summary>
/// CoAP framing constants for Sig-Net traffic.
/// </summary>
public static class Coap
{
    /// <summary>The only recognised CoAP version.</summary>
    public const int Version = 1;

    /// <summary>Confirmable message type.</summary>
    public const int TypeConfirmable = 0;

    /// <summary>Non-confirmable message type.</summary>
    public const int TypeNonConfirmable = 1;

    /// <summary>The POST method code.</summary>
    public const byte CodePost = 0x02;

    /// <summary>Marker byte separating CoAP header/options from the payload.</summary>
    public const byte PayloadMarker = 0xFF;

    /// <summary>Fixed length of the CoAP header, in bytes.</summary>
    public const int HeaderLength = 4;

    /// <summary>Maximum whole-packet size transmitted or accepted.</summary>
    public const int MaxMessageLength = 1400;

    /// <summary>Maximum payload size.</summary>
    public const int MaxPayloadLength = 1200;
}
