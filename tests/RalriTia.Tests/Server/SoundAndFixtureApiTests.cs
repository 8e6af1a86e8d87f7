/*
 * Checks that sounds and fixtures pass through the server's HTTP API intact. A played sound takes
 * the saved fade defaults, an AIFF built in memory imports with the right length and channel
 * count, and a fixture edited and posted back keeps its id.
 */
namespace RalriTia.Tests.Server;

/// <summary>Sounds played by the saved sound defaults, an AIFF import, a fixture edited through /api/fixture.</summary>
[Collection("Server")]
public class SoundAndFixtureApiTests(ServerFixture server)
{
    [Fact]
    public async Task SoundPlayedWithoutItsOwnFadesFadesByTheSavedSoundDefaults()
    {
        // A silent WAV from the fixture is imported, and only its id is kept.
        var id = (int)(await server.ImportSound(ServerFixture.SilentWav(), "faded.wav"))["soundId"];
        await server.Post("/api/website/sound/defaults", new { soundLoop = 1, soundFadeInDurationMS = 730, soundFadeOutDurationMS = 420 });
        try
        {
            await server.Put($"/api/website/sound/{id}/play");
            // The fades are seen only in the server's log output, so that output is polled and
            // also serves as the failure message.
            Assert.True(await ServerFixture.Eventually(() => Task.FromResult(server.Output.Contains("over 730 ms") && server.Output.Contains("Fade out over 420 ms")), 5), server.Output);
        }
        finally
        {
            // The defaults are set back to no fade even on failure, so sounds played by later
            // tests on the shared server don't fade.
            await server.Post("/api/website/sound/defaults", new { soundLoop = 1, soundFadeInDurationMS = 0, soundFadeOutDurationMS = 0 });
        }
    }

    [Fact]
    public async Task AiffImportListsWithItsLengthAndChannels()
    {
        // 0.25 s of silence, 8 kHz stereo 16 bit: COMM (channels, frames, bits, the rate as an
        // 80-bit float) and SSND (offset, block size, frames), big-endian.
        var aiff = new MemoryStream();
        // Writes the lowest `bytes` bytes of value, most significant first: Be(2, 2) writes 00 02.
        void Be(int value, int bytes) { for (var i = bytes - 1; i >= 0; i--) aiff.WriteByte((byte)(value >> (8 * i))); }
        // The FORM size counts all that follows it: 4 for the AIFF type, 26 for COMM (an 8-byte
        // header plus 18 data bytes), 16 for the SSND header with its offset and block size, and
        // 8000 sample bytes.
        aiff.Write("FORM"u8); Be(4 + 26 + 16 + 8000, 4); aiff.Write("AIFFCOMM"u8); Be(18, 4); Be(2, 2); Be(2000, 4); Be(16, 2);
        // The 8000 zero bytes are 2000 frames of 2 channels at 2 bytes each, and at 8 kHz that is
        // 0.25 s, the 250 ms asserted below.
        aiff.Write([0x40, 0x0B, 0xFA, 0, 0, 0, 0, 0, 0, 0]); aiff.Write("SSND"u8); Be(8 + 8000, 4); Be(0, 4); Be(0, 4); aiff.Write(new byte[8000]);
        var sound = await server.ImportSound(aiff.ToArray(), "stereo.aiff");
        Assert.Equal((250d, 2), ((double)sound["durationMS"], (int)sound["channels"]));
        Assert.StartsWith("AIFF", (string)(await server.Get($"/api/website/sound/{(int)sound["soundId"]}"))["data"]["formatText"]);
    }

    [Fact]
    public async Task FixtureEditedThroughTheFixtureApiIsSavedUnderItsId()
    {
        var model = (await server.Get("/api/fixture")).AsArray().First();
        var id = (int)model["fixtureInstanceId"];
        model["name"] = "Renamed through the API";
        var saved = await server.Post("/api/fixture", model);
        // The reply must carry the id that was posted, showing the save updated the existing
        // fixture, and reading that id back must give the new name.
        Assert.Equal((id, "Renamed through the API"), ((int?)saved["fixtureInstanceId"], (string)(await server.Get($"/api/fixture/{id}"))["name"]));
    }
}
