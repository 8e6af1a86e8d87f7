/*
 * Produces a looping stream of synthetic audio-analysis frames, 40 per second over a 20-second
 * loop. Each Next call advances one frame and picks the section for that time. It slews activity
 * toward the section's energy, schedules kicks and hats, and decays their envelopes. Then it mixes
 * envelopes and activity into six band levels. The Random has a fixed seed, so the hat jitter and
 * the envelope peaks repeat for each new instance.
 */
using System;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// A repeating arrangement used to drive effect previews with audio-shaped data.
///
/// Each section has its own energy, kick spacing and hat rate. Hats are given irregular gaps.
/// </summary>
public class EffectPreviewMusicScenario
{
    /// <summary>Preview frames per second; one loop lasts <see cref="LengthSeconds"/>.</summary>
    public const int FramesPerSecond = 40;
    public const double LengthSeconds = 20d;
    private const double FrameMs = 1000d / FramesPerSecond;

    // Start / Energy / KickSeconds / HatsPerSecond / Event
    public static readonly (double Start, double Energy, double KickSeconds, double HatsPerSecond, MusicEventKinds? Event)[] Sections =
    {
        (0, 0.15, 0, 2.5, null),
        (4, 0.55, 0.5, 3, MusicEventKinds.SectionChange),
        (8.5, 0.30, 0, 1.5, MusicEventKinds.DropStart),
        (14, 0.90, 0.47, 6, MusicEventKinds.GrooveChange),
    };

    private readonly Random random = new Random(3351);
    private int frame;
    private int section = -1;
    private double activity = Sections[0].Energy;
    private double kickEnvelope;
    private double hatEnvelope;
    private double nextKickSeconds;
    private double nextHatSeconds = 0.3;

    public double Activity => activity;

    public AudioAnalysisFrame Next(out MusicEventKinds? musicEvent)
    {
        // The frame counter keeps growing while time wraps every 800 frames, so frame 801 gives a
        // time of 0.025 s.
        var time = (frame % (int)(LengthSeconds * FramesPerSecond)) / (double)FramesPerSecond;
        frame++;

        musicEvent = null;
        var newSection = 0;
        // The last section whose Start is at or before the time wins, which relies on Sections
        // being sorted by Start; 9.0 s selects index 2.
        for (var i = 0; i < Sections.Length; i++)
            if (time >= Sections[i].Start) newSection = i;

        if (newSection != section)
        {
            // The very first frame enters section 0 from -1 and raises no event. Wrapping from
            // section 3 back to 0 reports Sections[0].Event, which is null.
            if (section >= 0 || newSection > 0)
                musicEvent = Sections[newSection].Event;
            section = newSection;
            // On entering a section, a kick is due at once and a hat 0.12 s later.
            nextKickSeconds = time;
            nextHatSeconds = time + 0.12;
        }

        var current = Sections[newSection];

        // Asymmetric slew: activity rises faster than it falls.
        var tau = current.Energy > activity ? 1000d : 4000d;
        // Each frame is 25 ms, so the activity closes about 2.5% of the gap per frame when rising
        // and about 0.6% when falling.
        activity += (current.Energy - activity) * (1 - Math.Exp(-FrameMs / tau));

        var kick = false;
        // A KickSeconds of 0 disables kicks. The next kick is scheduled from the previous due
        // time, so a 0.5 s spacing fires every 20 frames without drift.
        if (current.KickSeconds > 0 && time >= nextKickSeconds)
        {
            kick = true;
            nextKickSeconds += current.KickSeconds;
        }

        var hat = false;
        if (time >= nextHatSeconds)
        {
            hat = true;
            var meanSeconds = 1d / current.HatsPerSecond;
            // Each hat gap is 0.6 to 1.4 times the mean; at 3 hats per second that is 0.2 to 0.47
            // s.
            nextHatSeconds += meanSeconds * (0.6 + random.NextDouble() * 0.8);
        }

        const double kickTau = 150d; // ~150 ms decay
        const double hatTau = 60d;
        // Per frame, the kick envelope keeps about 85% and the hat envelope about 66%.
        kickEnvelope *= Math.Exp(-FrameMs / kickTau);
        hatEnvelope *= Math.Exp(-FrameMs / hatTau);
        if (kick) kickEnvelope = 0.85 + random.NextDouble() * 0.15;
        if (hat) hatEnvelope = Math.Max(hatEnvelope, 0.5 + random.NextDouble() * 0.4);

        var body = 0.15 + 0.35 * activity;
        var low = Math.Min(1, kickEnvelope * 0.9 + body * 0.4);
        var lowMid = Math.Min(1, kickEnvelope * 0.5 + body * 0.7);
        var mid = Math.Min(1, body + hatEnvelope * 0.15);
        var highMid = Math.Min(1, body * 0.6 + hatEnvelope * 0.5);
        var high = Math.Min(1, body * 0.3 + hatEnvelope * 0.8);
        var veryHigh = Math.Min(1, body * 0.2 + hatEnvelope * 0.55);

        var level = Math.Min(1, (low + lowMid + mid + highMid + high + veryHigh) / 6d);
        var beat = kick || hat;
        // When a kick and a hat land on the same frame, the kick envelope is reported as the
        // strength.
        var intensity = kick ? kickEnvelope : hat ? hatEnvelope : 0d;

        return new AudioAnalysisFrame(
            Rms: level,
            Peak: Math.Max(low, high),
            Bass: low,
            LowMid: lowMid,
            Mid: mid,
            HighMid: highMid,
            Treble: high,
            Air: veryHigh,
            OnsetDetected: beat,
            OnsetStrength: intensity,
            Timestamp: default,
            InputPeak: Math.Max(low, high),
            LowOnsetDetected: kick,
            LowOnsetStrength: kick ? kickEnvelope : 0d,
            RawRms: level,
            Beat: default);
    }
}
