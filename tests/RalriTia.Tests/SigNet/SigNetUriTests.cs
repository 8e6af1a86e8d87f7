/*
 * Checks how SigNetUri.TryParsePath reads the Uri-Path of a parsed SigNet packet into a resource,
 * index, scope, target device and endpoint, and which result it gives for each kind of refused
 * path. Parse builds the CoAP bytes by hand and runs them through SigNetPacketParser.TryParse. It
 * asserts that this parse succeeds, so every path test starts from a packet the packet parser
 * accepted.
 */
using System.Text;
using Haukcode.SigNet;
using Haukcode.SigNet.Model;

namespace RalriTia.Tests.SigNet;

public class SigNetUriTests
{
    /// <summary>A CoAP POST with the given Uri-Path segments and the open mode security options.</summary>
    private static SigNetPacket Parse(params string[] segments)
    {
        // CoAP header: 0x50 is version 1, non-confirmable, with no token, followed by the POST
        // code and a two-byte message ID.
        var data = new List<byte> { 0x50, Coap.CodePost, 0, 1 };
        var delta = CoapOption.UriPath;

        foreach (var segment in segments)
        {
            var bytes = Encoding.ASCII.GetBytes(segment);
            // Delta and length share one byte, four bits each, so a segment may be at most 12
            // bytes long; the longest here, "12340000002A", is exactly 12. Each Uri-Path option
            // after the first repeats the option, so its delta is 0.
            data.Add((byte)((delta << 4) | bytes.Length));
            data.AddRange(bytes);
            delta = 0;
        }

        // Security Mode (2076, open), then Sender ID, Mfg Code, Session ID, Sequence Number and Auth, 32 apart
        var extended = CoapOption.SecurityMode - CoapOption.UriPath - 269;
        // Delta nibble 14 with length 1 means a two-byte extended delta stored minus 269: 2076 -
        // 11 - 269 = 1796, big-endian. The delta counts from the last Uri-Path option, so at least
        // one segment must be written first.
        data.AddRange(new byte[] { 0xE1, (byte)(extended >> 8), (byte)extended, SecurityMode.Open });
        foreach (var length in new[] { 8, 2, 4, 4, 0 })
        {
            // Delta nibble 13 means one extended byte stored minus 13, so 19 gives a delta of 32.
            // Every length here fits in the low nibble, and each value is all zero bytes.
            data.Add((byte)(0xD0 | length));
            data.Add(32 - 13);
            data.AddRange(new byte[length]);
        }

        var packet = new SigNetPacket();
        Assert.Equal(SigNetParseResult.Ok, SigNetPacketParser.TryParse(data.ToArray(), packet));
        return packet;
    }

    [Fact]
    public void LevelPathGivesItsUniverse()
    {
        // 63999 is accepted, while 64000 is refused below.
        Assert.Equal(SigNetUriParseResult.Ok, SigNetUri.TryParsePath(Parse("sig-net", "v1", "local", "level", "63999"), "local", out var path));
        Assert.Equal(SigNetResource.Level, path.Resource);
        Assert.Equal(63999, path.Index);
    }

    [Fact]
    public void TargetedPathGivesItsDeviceAndEndpoint()
    {
        // A null scope accepts whichever scope the path names and hands it back in Scope. The
        // twelve hex digits split into the first four, 0x1234, and the last eight, 0x2A.
        Assert.Equal(SigNetUriParseResult.Ok, SigNetUri.TryParsePath(Parse("sig-net", "v1", "venue", "node", "12340000002A", "3"), null, out var path));
        Assert.Equal(SigNetResource.Node, path.Resource);
        Assert.Equal("venue", path.Scope);
        Assert.Equal(new Tuid(0x1234, 0x2A), path.Target);
        Assert.Equal(3, path.Endpoint);
    }

    /// <summary>
    /// "sig-net/v1/local" with no resource gives NotSigNet, not Malformed. An index of 0, of 64000
    /// or with a leading zero is Malformed, as are lowercase hex in a device ID and "sync" followed
    /// by an index.
    /// </summary>
    [Theory]
    [InlineData(SigNetUriParseResult.NotSigNet, "coap", "v1", "local", "level", "1")]
    [InlineData(SigNetUriParseResult.NotSigNet, "sig-net", "v1", "local")]
    [InlineData(SigNetUriParseResult.UnsupportedVersion, "sig-net", "v2", "local", "level", "1")]
    [InlineData(SigNetUriParseResult.WrongScope, "sig-net", "v1", "other", "level", "1")]
    [InlineData(SigNetUriParseResult.UnknownResource, "sig-net", "v1", "local", "dimmer", "1")]
    [InlineData(SigNetUriParseResult.Malformed, "sig-net", "v1", "local", "level", "0")]
    [InlineData(SigNetUriParseResult.Malformed, "sig-net", "v1", "local", "level", "064000")]
    [InlineData(SigNetUriParseResult.Malformed, "sig-net", "v1", "local", "level", "64000")]
    [InlineData(SigNetUriParseResult.Malformed, "sig-net", "v1", "local", "node", "12340000002a", "3")]
    [InlineData(SigNetUriParseResult.Malformed, "sig-net", "v1", "local", "sync", "1")]
    public void PathsThatAreNotThisScopesAreRefused(SigNetUriParseResult expected, params string[] segments)
    {
        Assert.Equal(expected, SigNetUri.TryParsePath(Parse(segments), "local", out _));
    }
}
