/*
 * Builds a FixtureManager over a fake storage that knows one fixture F1 in zone 1, then checks
 * which source controls F1 after presets, ambient looks, music output, scene-panel changes and
 * effect fades. Every test that drives fixtures first awaits UpdateFixtures so the manager loads
 * F1 from storage. Held reads the controller together with the intensity and blue of F1's
 * modifier, which tells music (blue 0) apart from ambient (blue 1). The last test drives
 * MusicModeEngine directly.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Effects;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging.Abstractions;

namespace RalriTia.Tests.RalriTia;

/// <summary>
/// Who holds a fixture as music mode and the scene panel take it over from presets and ambient
/// looks, driven on the fixture manager itself (in demo mode the server plays no preset).
/// </summary>
public sealed class FixtureHandOverTests : IDisposable
{
    /// <summary>
    /// Returned by the storage fake for every GetPreset call, whatever id is asked for.
    /// </summary>
    private static readonly Preset Scene = new() { PresetId = 1, Code = "P1", Entries = [] };
    /// <summary>
    /// Both 25 ms timers are handed to the PortOperationManager but owned by the test, which
    /// disposes them after the manager.
    /// </summary>
    private readonly HighAccuracyTimer outputTimer = new("OUTPUT", Milliseconds.FromMS(25));
    private readonly HighAccuracyTimer scheduleTimer = new("SCHEDULE", Milliseconds.FromMS(25));
    private readonly PortOperationManager portOperationManager;
    private readonly IStorageManager storage;
    private readonly FixtureManager fixtureManager;

    /// <summary>One enabled fixture F1 (intensity, red, green, blue) in zone 1.</summary>
    public FixtureHandOverTests()
    {
        var fixture = new FixtureInstance { FixtureInstanceId = 1, FixtureProfileId = 1, Code = "F1", CosmosId = 1, StartChannel = 1, Personality = "4ch", Copies = 1, Enabled = true, ZoneId = 1 };
        var profile = new FixtureProfile
        {
            FixtureProfileId = 1,
            Personalities = [new Personality { Name = "4ch", Channels = new[] { FixtureFunctions.Intensity, FixtureFunctions.Red, FixtureFunctions.Green, FixtureFunctions.Blue }
                .Select((f, i) => new FixtureChannel { Channel = i, Ranges = [new FixtureChannelRangeInt(f, new FixtureRange())] }).ToList() }],
        };
        var serverState = new CurrentServerState(() => { });
        // The fake answers by member name; a property read arrives as its getter name,
        // get_CurrentServerState. Any other member gets null, including GetFixtureInstanceFromCode
        // for codes other than F1.
        storage = PresetPlaybackTests.Fake<IStorageManager>.Create((name, args) => name switch
        {
            "get_CurrentServerState" => serverState,
            "ListFixtureInstances" => Task.FromResult<IList<FixtureInstance>>([fixture]),
            "GetFixtureProfile" => Task.FromResult(profile),
            "GetFixtureInstanceFromCode" => (string)args[0] == "F1" ? fixture : null,
            "GetPreset" => Task.FromResult(Scene),
            _ => null,
        });
        portOperationManager = new(NullLoggerFactory.Instance, new OutputManager(NullLogger<OutputManager>.Instance),
            new NullAudioManager(NullLoggerFactory.Instance), [outputTimer, scheduleTimer], new MasterClock());
        // The configuration fake returns null for every member.
        fixtureManager = new(NullLogger<FixtureManager>.Instance, portOperationManager, PresetPlaybackTests.Fake<IConfigManager>.Create((_, _) => null))
        {
            StorageManager = storage,
        };
    }

    public void Dispose()
    {
        // The port manager is disposed before the timers it was built on.
        portOperationManager.Dispose();
        outputTimer.Dispose();
        scheduleTimer.Dispose();
    }

    /// <summary>
    /// Green is never set, so a look differs from the music modifier in intensity and blue.
    /// </summary>
    private static FixtureState Look(double intensity, double red, double blue) => new()
    {
        IntensityModifiers = new() { ["F1"] = new LightIntensityModifier { Intensity = intensity } },
        ColorModifiers = new() { ["F1"] = new ColorModifier { Red = red, Blue = blue } },
    };

    /// <summary>
    /// Fixture id 1 in zone 1 matches F1's ZoneId. The music modifier leaves blue unset, which Held
    /// then reads as 0.
    /// </summary>
    private void MusicLook() => fixtureManager.ApplyMusicOutput(
        new MusicZoneOutput(1, new Dictionary<int, FixtureModifier> { [1] = new() { Intensity = 0.2, Green = 1 } }, null, "Low wash"), Milliseconds.Zero);

    private (ControlledBy, double, double) Held()
    {
        var control = fixtureManager.GetFixtureControlData(1);
        return (control.ModifierControlledBy, control.Modifier.Intensity, control.Modifier.Blue);
    }

    [Fact]
    public async Task MusicTakesAFixtureAStoppedPresetLeft()
    {
        await fixtureManager.UpdateFixtures();
        await fixtureManager.FadeToStateAsync(Milliseconds.FromMS(0), Look(1, 1, 0), Scene);
        // With a zero fade, stopping P1 frees F1 at once, so the music output that follows can
        // take it.
        fixtureManager.StopPreset("P1", Milliseconds.FromMS(0));
        MusicLook();
        Assert.Equal((ControlledBy.Music, 0.2, 0.0), Held());
    }

    [Fact]
    public async Task MusicTakesAnAmbientFixtureAndHandsItBackWhenTurnedOff()
    {
        await fixtureManager.UpdateFixtures();
        // The ambient look sets intensity 0.4 and blue 1, which are the values Held must see again
        // after music is released.
        await fixtureManager.ApplyAmbientAsync(null, Look(0.4, 0, 1), new Preset { PresetId = 2, Code = "AMB", IsAmbient = true });
        MusicLook();
        Assert.Equal((ControlledBy.Music, 0.2, 0.0), Held());
        fixtureManager.ReleaseAllMusic(Milliseconds.Zero);
        // Getting 0.4 and 1.0 back shows the ambient state is kept under the music and restored
        // when ReleaseAllMusic runs.
        Assert.Equal((ControlledBy.Ambient, 0.4, 1.0), Held());
    }

    [Fact]
    public async Task ScenePanelColourAdjustKeepsTheScenePlaying()
    {
        await fixtureManager.UpdateFixtures();
        await fixtureManager.FadeToStateAsync(Milliseconds.FromMS(0), Look(1, 1, 0), Scene);
        var scenePanel = new ScenePanelService(NullLogger<ScenePanelService>.Instance, storage, fixtureManager);
        // Only the colour of preset 1 changes, with a 100 ms fade. F1 must stay under Preset
        // control, P1 must remain the one active code, and the scene must be flagged Modified.
        await scenePanel.AdjustAsync(new ScenePanelAdjustRequest { PresetId = 1, Color = new ScenePanelColor { B = 1 }, FadeMs = 100 });
        var status = scenePanel.GetStatus();
        Assert.Equal((ControlledBy.Preset, "P1", true),
            (fixtureManager.GetFixtureControlData(1).ModifierControlledBy, string.Join(",", status.ActiveCodes), status.Scenes.GetValueOrDefault("P1")?.Modified));
    }

    [Fact]
    public async Task InstantCustomValuesOfAFadedStateHoldWhileTheFadeRuns()
    {
        await fixtureManager.UpdateFixtures();
        var look = Look(1, 1, 0);
        look.CustomModifiers = new() { ["F1"] = new CustomModifier { Values = { ["GOBO"] = 0.5 } } };
        // The fade runs 5 s, but the value is read right after, so the custom GOBO value must be
        // applied at once and not faded.
        await fixtureManager.FadeToStateAsync(Milliseconds.FromMS(5000), look, Scene);
        Assert.Equal(0.5, fixtureManager.GetFixtureControlData(1).Modifier.Others.GetValueOrDefault("GOBO"));
    }

    [Fact]
    public async Task ShortEffectFadeInEndsTheRunningFadeOutOfThePreset()
    {
        await fixtureManager.UpdateFixtures();
        await fixtureManager.InitializeFixtures(null);
        fixtureManager.SetFixtureEffect(["F1"], new FireEffect(), 7, "P1");
        var stopped = false;
        fixtureManager.FadeEffectDimmerOut(Milliseconds.FromMS(200), "P1", () => stopped = true);
        // A zero-length fade-in starts while the 200 ms fade-out of P1's effect is running.
        fixtureManager.FadeEffectDimmerIn(Milliseconds.Zero, "P1");
        // 600 ms is three times the fade-out, so the fade-out would have completed and fired its
        // callback had the fade-in not ended it.
        await Task.Delay(600);
        Assert.Equal((1.0, false), (fixtureManager.GetFixtureControlData(1).EffectDimmer, stopped));
    }

    [Fact]
    public void MusicEffectZoneLeavesAnEmptyPresetEntryAtTheNextChangePoint()
    {
        var zone = new MusicZone { ZoneCode = "E1", Role = MusicZoneRoles.Effect, EffectPresets = [new() { PresetCode = "" }, new() { PresetCode = "P1" }] };
        // The random source is seeded so the engine's choices repeat on every run.
        var engine = new MusicModeEngine(new MusicShow { Zones = [zone] }, ["E1"], [], new Random(1));
        var start = DateTimeOffset.UtcNow;
        // The first effect entry has an empty code, and starting is expected to issue one Dark
        // command for it.
        Assert.Equal(MusicZoneCommandKinds.Dark,
            Assert.Single(engine.Start(new MusicState(0.5, MusicEnergyBands.Medium, MusicStates.Beat, false, start), start)).Kind);
        // A section change one second later is the next change point, where the zone moves on to
        // P1.
        var next = engine.OnEvent(new MusicEvent(MusicEventKinds.SectionChange, 0.5, start.AddSeconds(1)), start.AddSeconds(1));
        Assert.Equal("P1", Assert.Single(next).PresetCode);
    }
}
