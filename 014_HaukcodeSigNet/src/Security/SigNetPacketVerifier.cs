using Haukcode.SigNet.Keys;
using Haukcode.SigNet.Model;

namespace Haukcode.SigNet.Security;

/// <summary>
/// Every SigNet packet, inbound, passes through here in a fixed order. Every handler trusts this
/// one point to have rejected a forgery, a replay, and a lockout attempt.
///
/// SigNet §8.5 -- check, in order:
/// <list type="number">
///   <item>authenticate with the address-class key,</item>
///   <item>then check the replay windows and the TLV envelope,</item>
///   <item>act only on what passes.</item>
/// </list>
///
/// <para>
/// Sequence and epoch are checked before the tag but only committed after it, so a forged datagram
/// never advances the replay state (SigNet §7.6, §8.3, §8.4). Where the freshness table cannot accept
/// a packet, the one that arrives is dropped -- never the packet already in the table.
/// </para>
/// </summary>
public sealed class SigNetPacketVerifier
{
    /// <summary>
    /// How long after a link-up a set addressed to the manager resource is refused (SigNet §12.9).
    /// </summary>
    public static readonly TimeSpan BootstrapWindow = TimeSpan.FromMilliseconds(2000);

    private readonly SigNetKeys keys;
    private readonly ReplayProtection replayProtection;
    private readonly TimeProvider timeProvider;
    private long linkUpTimestamp;

    /// <param name="scope">The scope that owns these URIs (SigNet §3.1).</param>
    /// <param name="tuid">This device.</param>
    public SigNetPacketVerifier(SigNetKeys keys, string scope, Tuid tuid, ReplayProtection replayProtection, TimeProvider? timeProvider = null)
    {
        ArgumentNullException.ThrowIfNull(keys);
        ArgumentNullException.ThrowIfNull(replayProtection);
        SigNetUri.CheckScope(scope);

        this.keys = keys;
        Scope = scope;
        Tuid = tuid;
        this.replayProtection = replayProtection;
        this.timeProvider = timeProvider ?? TimeProvider.System;
        // The bootstrap window is also open right after construction, so a fresh verifier refuses
        // manager sets for the first 2000 ms.
        linkUpTimestamp = this.timeProvider.GetTimestamp();
    }

    public string Scope { get; }

    /// <summary>This device.</summary>
    public Tuid Tuid { get; }

    public ReplayProtection ReplayProtection => replayProtection;

    /// <summary>Start, or restart, the §12.9 bootstrap window -- at a link-up, not at creation.</summary>
    public void SignalLinkUp() => linkUpTimestamp = timeProvider.GetTimestamp();

    /// <summary>
    /// With a test TimeProvider, elapsed time follows that provider, so the window can be advanced
    /// without waiting.
    /// </summary>
    public bool InBootstrapWindow => timeProvider.GetElapsedTime(linkUpTimestamp) < BootstrapWindow;

    /// <summary>
    /// Verify <paramref name="datagram"/> and, on acceptance, return the packet and its resolved
    /// URI.
    /// </summary>
    public VerifyResult Verify(ReadOnlyMemory<byte> datagram, SigNetPacket packet, out SigNetPath path)
    {
        // path stays default on every early rejection, so callers should read it only on Accepted.
        path = default;

        // "Don't echo a bad TLV received from HES" (SigNet §8.6): never relay, log or act on a datagram
        // that does not parse as SigNet.
        if (SigNetPacketParser.TryParse(datagram, packet) != SigNetParseResult.Ok)
            return VerifyResult.Malformed;

        // Mode checks run before URI parsing and key lookup, so unauthenticated modes never reach
        // the HMAC or replay code.
        switch (packet.SecurityMode)
        {
            case SecurityMode.Open:
                return VerifyResult.OpenModeRejected;

            // Forward-compatible: a mode this build does not implement is unauthenticated by
            // definition, and is dropped here (SigNet §9.4.1).
            default:
                return VerifyResult.UnsupportedSecurityMode;

            case SecurityMode.Beacon:
                // §9.4.2: no key, never authenticated -- drop before any replay-window or HMAC code runs.
                return VerifyResult.Beacon;

            case SecurityMode.HmacSha256:
                break;
        }

        // Any parse result outside the four known ones is reported as NotSigNet rather than
        // accepted.
        switch (SigNetUri.TryParsePath(packet, Scope, out path))
        {
            case SigNetUriParseResult.UnsupportedVersion:
                return VerifyResult.UnsupportedVersion;
            case SigNetUriParseResult.WrongScope:
                return VerifyResult.WrongScope;
            case SigNetUriParseResult.Malformed:
                return VerifyResult.Malformed;
            case SigNetUriParseResult.Ok:
                break;
            default:
                return VerifyResult.NotSigNet;
        }

        // A targeted request addressed to another device is not ours to answer (SigNet §8.6).
        if (path.IsTargeted && path.Target != Tuid)
            return VerifyResult.NotForThisDevice;

        // The key is chosen by the address class in the URI, so a packet signed with another
        // class's key fails the tag check.
        var key = keys.GetKey(path.KeyRole);
        if (key.IsEmpty)
            return VerifyResult.NoKey;

        var header = packet.Header;

        // Cheap, and rejects a replay or a restarted sender. It must not update state: only after the
        // tag is checked does Commit advance the window, so a forged datagram cannot overwrite the epoch.
        switch (replayProtection.Evaluate(header.SenderId, header.SessionId, header.SequenceNumber))
        {
            case FreshnessResult.EpochRegression:
                return VerifyResult.EpochRegression;
            case FreshnessResult.SequenceReplay:
                return VerifyResult.SequenceReplay;
            case FreshnessResult.TableSaturated:
                return VerifyResult.TableSaturated;
        }

        // Verify hashes the packet's own URI again rather than the resolved path.
        if (!SigNetHmac.Verify(key, packet))
            return VerifyResult.HmacFailure;

        var payload = packet.Payload.Span;

        // Envelope only, not TLV semantics -- types are not constrained to appear once or in a
        // particular order (SigNet §7.3.3).
        if (TlvReader.Validate(payload) != TlvValidationResult.Ok)
            return VerifyResult.MalformedPayload;

        // SigNet §12.9: no set on the manager resource inside the bootstrap window.
        if (path.Resource == SigNetResource.Manager && InBootstrapWindow && ContainsSet(payload))
            return VerifyResult.ConfigurationLockout;

        // Commit can still fail when the table filled up between Evaluate and here; the packet is
        // then dropped even though its tag was valid.
        if (!replayProtection.Commit(header.SenderId, header.SessionId, header.SequenceNumber))
            return VerifyResult.TableSaturated;

        return VerifyResult.Accepted;
    }

    /// <summary>
    /// A TLV whose value is empty counts as a get, not a set, so manager reads are still answered
    /// inside the bootstrap window.
    /// </summary>
    private static bool ContainsSet(ReadOnlySpan<byte> payload)
    {
        var reader = new TlvReader(payload);
        while (reader.TryRead(out _, out var value))
        {
            // A set is a non-empty TLV encoding an attribute value (SigNet §7.3.2, §8.10.3).
            if (!value.IsEmpty)
                return true;
        }

        return false;
    }
}
