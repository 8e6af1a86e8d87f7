/*
 * Checks TlvReader.Validate on raw entries, each laid out as a two-byte type, a two-byte
 * big-endian length and that many value bytes.
 */
using Haukcode.SigNet.Model;

namespace RalriTia.Tests.SigNet;

public class TlvReaderTests
{
    [Theory]
    // a header cut short
    [InlineData(new byte[] { 0x01, 0x01, 0x00 })]
    // a value shorter than its length
    [InlineData(new byte[] { 0x01, 0x01, 0x00, 0x03, 1, 2 })]
    public void TruncatedEntriesAreReported(byte[] payload)
    {
        Assert.Equal(TlvValidationResult.Truncated, TlvReader.Validate(payload));
    }

    [Fact]
    public void KnownTidWithALengthItMayNotTakeIsInvalid()
    {
        // TID_POLL is always 25 bytes long
        Assert.Equal(TlvValidationResult.InvalidLength, TlvReader.Validate(new byte[] { 0x00, 0x01, 0x00, 0x02, 1, 2 }));
    }

    [Fact]
    public void UnknownTidIsSkippedByItsLength()
    {
        // The 0x8001 entry is stepped over by its length of 2, and the entry after it, with length
        // 1 and value 7, still validates.
        Assert.Equal(TlvValidationResult.Ok, TlvReader.Validate(new byte[] { 0x80, 0x01, 0x00, 0x02, 1, 2, 0x01, 0x01, 0x00, 0x01, 7 }));
    }
}
