/*
 * Unit tests checking that TriggerInstance.GetPayloadBytes turns escaped text, or a hex string
 * when the flag is true, into the expected raw bytes.
 */
using JalneTec.WelvaLio.Contract;
using Xunit;

namespace RalriTia.Tests.WelvaLioContract;

public class TriggerInstanceTests
{
    [Fact]
    public void PayloadEscapesBecomeControlBytes()
    {
        Assert.Equal(new byte[] { (byte)'P', (byte)'W', 0x31, 0x0D, 0x0A, 0x02, (byte)'\\' },
            TriggerInstance.GetPayloadBytes(@"PW1\r\n\x02\\", false));
    }

    [Fact]
    public void HexPayloadIgnoresSeparators()
    {
        // Mixed-case hex with a space and a dash between pairs still yields exactly three bytes.
        Assert.Equal(new byte[] { 0x0D, 0x0A, 0xFF }, TriggerInstance.GetPayloadBytes("0D 0a-FF", true));
    }
}
