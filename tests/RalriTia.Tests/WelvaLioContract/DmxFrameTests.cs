/*
 * Checks the DmxDataOutputPacket factory methods for full frames and syncs, and the all-black test
 * on single universes and on input frames holding several.
 */
using System.Net;
using JalneTec.WelvaLio.Contract;

namespace RalriTia.Tests.WelvaLioContract;

public class DmxFrameTests
{
    [Fact]
    public void FullFramePacketCarriesTheUniverseData()
    {
        var data = new byte[512];
        data[10] = 255;
        var destination = IPAddress.Parse("239.255.0.7");

        // 42 is the file position, 25 ms the timestamp, 9 the sequence, 7 the universe and 3 the
        // sync address.
        var packet = DmxDataOutputPacket.CreateFullFrame(42, Milliseconds.FromMS(25), 9, 7, destination, data, 3,
            sourceAddress: IPAddress.Loopback, acnSourceName: "console");

        var frame = Assert.IsType<DmxDataFrame>(packet.Content);
        Assert.Equal((42L, 25d), (packet.FilePosition, (double)packet.TimestampMS));
        // Priority was not passed and comes out as 100.
        Assert.Equal((7, 3, 9L, (byte)100), (frame.UniverseId, frame.SyncAddress, frame.Sequence, frame.Priority));
        // The frame keeps the given array itself, not a copy.
        Assert.Same(data, frame.Data);
        Assert.Equal(destination, frame.Destination);
        Assert.Equal((IPAddress.Loopback, "console"), (frame.SourceAddress, frame.AcnSourceName));
    }

    [Fact]
    public void SyncPacketHoldsASyncFrame()
    {
        // Sequence 4 and sync address 12.
        var packet = DmxDataOutputPacket.CreateSync(0, Milliseconds.Zero, 4, 12, IPAddress.Loopback);

        var frame = Assert.IsType<SyncFrame>(packet.Content);
        Assert.Equal((12, 4L), (frame.SyncAddress, frame.Sequence));
    }

    [Fact]
    public void OneLitChannelInAnyUniverseMakesTheFrameNotBlack()
    {
        var lit = new byte[512];
        // Only the last of 512 channels is lit, at 1.
        lit[511] = 1;
        var frame = new InputFrame();
        frame.DmxData.Add(DmxDataFrame.CreateFrame(1, 0, new byte[512], null, 0, 100));
        Assert.True(frame.IsAllBlack());

        frame.DmxData.Add(DmxDataFrame.CreateFrame(2, 0, lit, null, 0, 100));
        Assert.False(frame.DmxData[1].IsAllBlack());
        Assert.False(frame.IsAllBlack());
    }

    [Fact]
    public void FrameWithoutUniversesOrDataCountsAsBlack()
    {
        // With no universes, or a universe with no data, nothing is lit.
        Assert.True(new InputFrame().IsAllBlack());
        Assert.True(new DmxDataFrame { Data = [] }.IsAllBlack());
    }
}
