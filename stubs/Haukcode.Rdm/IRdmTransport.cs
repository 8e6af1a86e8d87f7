// Stand-in for the Haukcode.Rdm library (not served by any registry): the link that carries an
// RDM request (E1.20) to a responder and brings back its reply.
namespace Haukcode.Rdm;

public interface IRdmTransport
{
    /// <param name="packet">The whole RDM packet, from the start code to the checksum</param>
    /// <param name="discoveryUniqueBranch">A DISC_UNIQUE_BRANCH request, whose replies may collide</param>
    Task<RdmTransportResult> SendAsync(ReadOnlyMemory<byte> packet, bool discoveryUniqueBranch, CancellationToken cancellationToken);
}

/// <summary>The outcome of one request: no reply, sent one-way, not sent (with why), or the reply bytes</summary>
public sealed class RdmTransportResult
{
    public static readonly RdmTransportResult NoReply = new(RdmTransportResultKind.NoReply, null, null);

    public static readonly RdmTransportResult Sent = new(RdmTransportResultKind.Sent, null, null);

    private RdmTransportResult(RdmTransportResultKind kind, string? reason, byte[]? data)
    {
        Kind = kind;
        Reason = reason;
        Data = data;
    }

    public RdmTransportResultKind Kind { get; }

    public string? Reason { get; }

    /// <summary>The reply, from the start code to the checksum</summary>
    public byte[]? Data { get; }

    public static RdmTransportResult NotSent(string reason) => new(RdmTransportResultKind.NotSent, reason, null);

    public static RdmTransportResult Reply(byte[] data) => new(RdmTransportResultKind.Reply, null, data);
}

public enum RdmTransportResultKind
{
    NoReply,
    Sent,
    NotSent,
    Reply
}
