/*
 * Renders a four-channel dimmer-and-RGB fixture profile into a 512-slot DMX buffer, first directly
 * and then through strobe and pulse effects that advance frame by frame. Render writes one
 * modifier into a new buffer at start channel 1, so the dimmer is array index 0 and the tests read
 * it there.
 */
using JalneTec.RalriTia.BusinessObject;

namespace RalriTia.Tests.BusinessObject;

public class EffectOutputTests
{
    // A dimmer and RGB fixture: channel offsets 0..3 from its start channel 1, so DMX slots 1..4.
    private static readonly FixtureProfile Profile = new()
    {
        Name = "Par",
        Personalities =
        [
            new Personality
            {
                // GetPersonality looks the personality up by this name.
                Name = "4ch",
                Channels =
                [
                    new FixtureChannel { Channel = 0, Ranges = [new FixtureChannelRangeInt(FixtureFunctions.Intensity, new FixtureRange())] },
                    new FixtureChannel { Channel = 1, Ranges = [new FixtureChannelRangeInt(FixtureFunctions.Red, new FixtureRange())] },
                    new FixtureChannel { Channel = 2, Ranges = [new FixtureChannelRangeInt(FixtureFunctions.Green, new FixtureRange())] },
                    new FixtureChannel { Channel = 3, Ranges = [new FixtureChannelRangeInt(FixtureFunctions.Blue, new FixtureRange())] },
                ],
            },
        ],
    };

    private static byte[] Render(FixtureModifier modifier)
    {
        // A new buffer for each render, so no frame carries over levels from the one before.
        var dmx = new byte[512];
        Profile.PopulateDmxData(dmx, 1, Profile.GetPersonality("4ch"), modifier, 1.0, new FixtureInstance { StartChannel = 1 });
        return dmx;
    }

    [Fact]
    public void APersonalityWritesEachFunctionOnItsChannel()
    {
        var personality = Profile.GetPersonality("4ch");

        // Four channels, from offsets 0..3; the functions come back in channel order.
        Assert.Equal(4, personality.MaxChannels);
        Assert.True(personality.HasIntensity && personality.HasColor && personality.CanBeDimmed);
        Assert.Equal(["Intensity", "Red", "Green", "Blue"], personality.GetSingleFunctions().Select(x => x.Id));

        var dmx = Render(new FixtureModifier { Intensity = 0.5, Red = 1, Blue = 0.2 });
        // Intensity 0.5 gives 127, Red 1 gives 255, Green is unset and gives 0, and Blue 0.2 gives
        // 51.
        Assert.Equal(new byte[] { 127, 255, 0, 51 }, dmx[0..4]);
    }

    [Fact]
    public void TheStrobeFlashesTheDimmerChannelAtItsRate()
    {
        // A strobe with its default parameters.
        var strobe = EffectGenerator.CreateEffect(EffectGenerator.GeneratorType.Strobe);
        var look = new FixtureModifier { Intensity = 1, Red = 1 };

        // One second of output frames at 40 frames a second.
        var levels = new List<byte>();
        for (int frame = 0; frame < 40; frame++)
        {
            strobe.AdvanceToNextFrame();
            // Each frame starts from a copy of the look; Apply writes the effect's result into
            // that copy.
            var output = new FixtureModifier(look);
            strobe.Apply(look, output, 1.0);
            levels.Add(Render(output)[0]);
        }

        // Rate 0.5 is 12.75 flashes a second: single full frames with the dimmer closed between them.
        Assert.InRange(levels.Count(x => x == 255), 12, 13);
        // Every frame is either fully on or fully dark, with nothing in between.
        Assert.Equal(40, levels.Count(x => x == 255 || x == 0));
        // No two frames in a row are fully on, so each flash lasts a single frame.
        Assert.DoesNotContain(levels.Zip(levels.Skip(1)), pair => pair.First == 255 && pair.Second == 255);
    }

    [Fact]
    public void AHalfAmountPulseDimsTheLookAtMostByHalf()
    {
        // Amount 0.5 limits how far the pulse pulls the dimmer down.
        var pulse = EffectGenerator.CreateEffect(EffectGenerator.GeneratorType.Pulse, new Dictionary<string, double> { ["amount"] = 0.5 });
        var look = new FixtureModifier { Intensity = 1, Red = 1 };

        // Four seconds of output frames: several pulses with their dark rests between them.
        var levels = new List<byte>();
        for (int frame = 0; frame < 160; frame++)
        {
            pulse.AdvanceToNextFrame();
            var output = new FixtureModifier(look);
            pulse.Apply(look, output, 1.0);
            levels.Add(Render(output)[0]);
        }

        // The darkest frame is about half of 255 and the brightest is at or near full.
        Assert.InRange(levels.Min(), 126, 128);
        Assert.InRange(levels.Max(), 250, 255);
    }
}
