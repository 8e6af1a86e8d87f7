/*
 * Checks the OSC address pattern helper in three ways: whether an address matches a pattern, which
 * reason text validation returns for a malformed pattern, and whether a pattern could match
 * anything under a given top-level name.
 */
using JalneTec.PluginSdk;

namespace RalriTia.Tests.PluginSdk;

public class OscAddressPatternTests
{
    [Theory]
    [InlineData("/mixer/fader/1", "/mixer/fader/1", true)]
    [InlineData("/mixer/fader/1", "/mixer/*/1", true)]
    [InlineData("/mixer/fader/1", "/mixer/*", false)]
    [InlineData("/mixer/fader/7", "/mixer/fader/[1-5]", false)]
    [InlineData("/mixer/fader/3", "/mixer/fader/[!4-9]", true)]
    [InlineData("/mixer/mute/1", "/mixer/{fader,mute}/?", true)]
    [InlineData("/a/b/fader", "//fader", true)]
    [InlineData("/MIXER/Fader/1", "/mixer/fader/1", true)]
    public void MatchesAddressesByTheOscRules(string address, string pattern, bool expected)
    {
        Assert.Equal(expected, OscAddressPattern.IsMatch(address, pattern));
    }

    [Theory]
    [InlineData("", "Pattern is empty")]
    [InlineData("mixer", "Pattern must start with '/'")]
    [InlineData("/a[b[c]]", "Nested '[' is not allowed")]
    [InlineData("/a{b/c}", "'/' is not allowed inside '[...]' or '{...}'")]
    [InlineData("/a[bc", "Unclosed '['")]
    public void RefusesMalformedPatterns(string pattern, string reason)
    {
        Assert.Equal(reason, OscAddressPattern.Validate(pattern));
    }

    [Fact]
    public void PreFiltersByTopLevelName()
    {
        Assert.True(OscAddressPattern.CanMatchTree("/mix*/fader", "mixer"));
        Assert.False(OscAddressPattern.CanMatchTree("/light/fader", "mixer"));
    }
}
