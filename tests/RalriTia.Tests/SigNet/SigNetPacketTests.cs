/*
 * Builds a SigNet level packet signed with a key derived from a root key, and checks three of the
 * verifier's outcomes. A good packet is accepted with its header and payload intact, one signed
 * with another key is refused, and the same packet sent twice is refused the second time.
 * WriteLevels writes one TLV of three levels and signs it with the sender's key. Verifier checks
 * packets for the "local" scope and keeps its replay state for as long as the instance lives,
 * which is why the replay test reuses one verifier.
 */
using Haukcode.SigNet;
using Haukcode.SigNet.Keys;
using Haukcode.SigNet.Model;
using Haukcode.SigNet.Security;

namespace RalriTia.Tests.SigNet;

public class SigNetPacketTests
{
    private static readonly Tuid SenderTuid = new(0x1234, 0x00000042);
    private static readonly Tuid ReceiverTuid = new(0x1234, 0x00000099);

    /// <summary>
    /// The root key is 32 copies of one byte, and sender and receiver each derive their keys from
    /// the same root with their own TUID, which is enough for the receiver to verify.
    /// </summary>
    private static SigNetKeys Keys(byte seed, Tuid tuid) => SigNetKeys.FromRootKey(Enumerable.Repeat(seed, 32).ToArray(), tuid);

    private static byte[] WriteLevels(SigNetKeys keys, uint sequence)
    {
        // 16 bytes hold the one entry written here.
        var tlv = new byte[16];
        var writer = new TlvWriter(tlv);
        // Levels 255, 128 and 0 go into a single level slot list entry.
        writer.Write(Tids.LevelSlotList, new byte[] { 255, 128, 0 });
        var payload = writer.Written.ToArray();

        var path = SigNetPath.Level("local", 7);
        // HMAC-SHA256, a sender id made of the TUID and 1, session 5 and the given sequence
        // number; the first test reads back the sender id, 5 and the sequence.
        var header = new SigNetSecurityHeader(SecurityMode.HmacSha256, new SenderId(SenderTuid, 1), 0, 5, sequence);
        // The buffer is sized for the largest packet this payload can make, then cut to the length
        // actually written.
        var buffer = new byte[SigNetPacketWriter.GetMaxLength(payload.Length)];
        var length = SigNetPacketWriter.Write(buffer, 1, in path, in header, payload, keys.SenderKey);
        return buffer[..length];
    }

    private static SigNetPacketVerifier Verifier(SigNetKeys keys) => new(keys, "local", ReceiverTuid, new ReplayProtection());

    [Fact]
    public void WrittenPacketIsReadBackWithItsSecurityHeaderVerified()
    {
        var datagram = WriteLevels(Keys(0x11, SenderTuid), 1);
        var packet = new SigNetPacket();

        // The receiver's keys come from the same root seed, 0x11, as the sender's.
        var result = Verifier(Keys(0x11, ReceiverTuid)).Verify(datagram, packet, out var path);

        Assert.Equal(VerifyResult.Accepted, result);
        Assert.Equal(SigNetResource.Level, path.Resource);
        Assert.Equal(7, path.Index);
        Assert.Equal(new SenderId(SenderTuid, 1), packet.Header.SenderId);
        Assert.Equal(5u, packet.Header.SessionId);
        Assert.Equal(1u, packet.Header.SequenceNumber);
        var reader = new TlvReader(packet.Payload.Span);
        Assert.True(reader.TryRead(out var tid, out var levels));
        Assert.Equal(Tids.LevelSlotList, tid);
        Assert.Equal(new byte[] { 255, 128, 0 }, levels.ToArray());
    }

    [Fact]
    public void PacketSignedWithAnotherKeyIsRefused()
    {
        var datagram = WriteLevels(Keys(0x22, SenderTuid), 1);

        // Seed 0x22 against 0x11 yields different keys, so the HMAC check fails.
        Assert.Equal(VerifyResult.HmacFailure, Verifier(Keys(0x11, ReceiverTuid)).Verify(datagram, new SigNetPacket(), out _));
    }

    [Fact]
    public void ReplayedPacketIsRefused()
    {
        var verifier = Verifier(Keys(0x11, ReceiverTuid));
        var datagram = WriteLevels(Keys(0x11, SenderTuid), 1);

        Assert.Equal(VerifyResult.Accepted, verifier.Verify(datagram, new SigNetPacket(), out _));
        // Same verifier and same sequence number: its replay protection has already seen sequence
        // 1.
        Assert.Equal(VerifyResult.SequenceReplay, verifier.Verify(datagram, new SigNetPacket(), out _));
    }
}
