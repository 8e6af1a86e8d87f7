using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController
    {
        /// <summary>
        /// Runs the generator for one preview frame and records it: the first fixture gives the
        /// intensity (and colour) frame, and a multi-fixture preview one row per fixture.
        /// </summary>
        private static void SampleFrame(EffectGenerator generator, double[] intensityFrames, double[][]? colorFrames, double[][][]? fixtureRows, int index,
            ref FixtureModifier source, ref FixtureModifier output)
        {
            var rows = fixtureRows?.Length ?? 1;
            for (var row = 0; row < rows; row++)
            {
                output.CopyValuesFrom(source);
                generator.Apply(source, output, 1.0);
                double[] look = colorFrames != null ? [output.Red, output.Green, output.Blue] : [output.Intensity];
                if (row == 0)
                {
                    intensityFrames[index] = output.Intensity;
                    if (colorFrames != null)
                        colorFrames[index] = look;
                }
                if (fixtureRows != null)
                    fixtureRows[row][index] = look;
            }
        }

        /// <summary>
        /// Drives the generator with the preview's music scenario: analysis frames, onsets as audio
        /// triggers, section events and activity, one scenario frame per preview frame; the onset
        /// strength of each frame is kept as its beat level.
        /// </summary>
        private static double[] GenerateAudioFrames(EffectGenerator generator, double[][]? colorFrames, int frameCount, double[] beatLevels, double[][][]? fixtureRows,
            ref FixtureModifier source, ref FixtureModifier output)
        {
            var scenario = new EffectPreviewMusicScenario();
            var intensityFrames = new double[frameCount];
            for (var i = 0; i < frameCount; i++)
            {
                var frame = scenario.Next(out var musicEvent);
                generator.SetMusicActivity(scenario.Activity);
                generator.OnAudioFrame(frame);
                if (frame.OnsetDetected || frame.LowOnsetDetected)
                    generator.DeliverAudioTrigger(frame.OnsetStrength, frame.OnsetDetected, frame.LowOnsetDetected, frame.LowOnsetStrength);
                if (musicEvent is MusicEventKinds kind)
                    generator.OnMusicEvent(kind, scenario.Activity);
                beatLevels[i] = frame.OnsetDetected || frame.LowOnsetDetected ? Math.Max(frame.OnsetStrength, frame.LowOnsetStrength) : 0;
                generator.AdvanceToNextFrame();
                SampleFrame(generator, intensityFrames, colorFrames, fixtureRows, i, ref source, ref output);
            }
            return intensityFrames;
        }

        /// <summary>
        /// Drives the generator with a simulated metronome: beatsPerSecond beats in bars of four,
        /// numbered from the downbeat, for the given number of bars and then again from the start.
        /// </summary>
        private static double[] GenerateAudioFrames(EffectGenerator generator, int sampleRate, double[][]? colorFrames, int frameCount, double beatsPerSecond, int bars,
            double[][][]? fixtureRows, ref FixtureModifier source, ref FixtureModifier output)
        {
            const int beatsPerBar = 4;
            var intensityFrames = new double[frameCount];
            var framesPerBeat = sampleRate / beatsPerSecond;
            var beatsPerCycle = Math.Max(1, bars) * beatsPerBar;
            var nextBeat = 0.0;
            var beat = 0;
            for (var i = 0; i < frameCount; i++)
            {
                if (i >= nextBeat)
                {
                    generator.OnBeat(beat % beatsPerBar + 1, beatsPerSecond * 60);
                    beat = (beat + 1) % beatsPerCycle;
                    nextBeat += framesPerBeat;
                }
                generator.AdvanceToNextFrame();
                SampleFrame(generator, intensityFrames, colorFrames, fixtureRows, i, ref source, ref output);
            }
            return intensityFrames;
        }

        /// <summary>
        /// Drives the generator with a trigger every beatPeriodFrames frames, as an audio and as an
        /// external trigger; generators that run on their own tempo ignore both.
        /// </summary>
        private static double[] GenerateAudioFrames(EffectGenerator generator, int beatPeriodFrames, double[][]? colorFrames, int frameCount, double[][][]? fixtureRows,
            ref FixtureModifier source, ref FixtureModifier output)
        {
            var intensityFrames = new double[frameCount];
            for (var i = 0; i < frameCount; i++)
            {
                if (i % Math.Max(1, beatPeriodFrames) == 0)
                {
                    generator.OnAudioTrigger(1.0);
                    generator.OnExternalTrigger(1.0);
                }
                generator.AdvanceToNextFrame();
                SampleFrame(generator, intensityFrames, colorFrames, fixtureRows, i, ref source, ref output);
            }
            return intensityFrames;
        }
    }
}
