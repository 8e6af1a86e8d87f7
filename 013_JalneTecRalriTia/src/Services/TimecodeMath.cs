using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Frame-rate math for Art-Net timecode and the chase jump offset.
///
/// Art-Net&apos;s type field (<see cref="ArtTimeCodeTypes"/>): FILM=0 (24 fps),
/// EBU=1 (25 fps), DF=2 (29.97 fps drop-frame), SMPTE=3 (30 fps). DF and SMPTE
/// both count 30 frame numbers a second; 29.97 only enters as the drop-rate
/// correction.
/// </summary>
public static class TimecodeMath
{
    /// <summary>
    /// Drop-frame rate: 30 fps brought down 0.1 % to 30000/1001.
    /// </summary>
    public const double DropFrameFps = 30.0 * 1000.0 / 1001.0;

    /// <summary>Nominal fps for each Art-Net timecode type.</summary>
    public static double Fps(ArtTimeCodeTypes type) => type switch
    {
        ArtTimeCodeTypes.Film => 24.0,
        ArtTimeCodeTypes.Ebu => 25.0,
        ArtTimeCodeTypes.DropFrame => DropFrameFps,
        ArtTimeCodeTypes.Smpte => 30.0,
        _ => 24.0 // falls back to the FILM rate
    };

    /// <summary>One frame at the type&apos;s nominal rate, in milliseconds.</summary>
    public static double FrameDurationMS(ArtTimeCodeTypes type) => 1000.0 / Fps(type);

    /// <summary>
    /// Two-frame tolerance used to decide &quot;did the head arrive?&quot; at release.
    /// </summary>
    public static double TwoFrameToleranceMS(ArtTimeCodeTypes type) => 2.0 * FrameDurationMS(type);

    public static double ToMilliseconds(ArtTimeCodeFrame frame) =>
        ToMilliseconds(frame.Hours, frame.Minutes, frame.Seconds, frame.Frames, frame.Type);

    /// <summary>
    /// Converts raw timecode fields to milliseconds at the type&apos;s frame rate.
    /// </summary>
    public static double ToMilliseconds(byte hours, byte minutes, byte seconds, byte frames, ArtTimeCodeTypes type)
    {
        if (type == ArtTimeCodeTypes.DropFrame)
            return DropFrameToMilliseconds(hours, minutes, seconds, frames);

        // Any type other than EBU and SMPTE, including unknown ones, counts at 24 frame numbers a
        // second.
        int framesPerSecond = type switch
        {
            ArtTimeCodeTypes.Ebu => 25,
            ArtTimeCodeTypes.Smpte => 30,
            _ => 24
        };
        // Example: 00:01:00:12 at 25 fps is 60 × 25 + 12 = 1512 frames, which is 60 480 ms.
        long totalFrames = ((hours * 3600L + minutes * 60L + seconds) * framesPerSecond) + frames;
        // Non-drop types take the nominal rate as the real rate, so the frame count divides
        // straight back to time.
        return totalFrames * 1000.0 / framesPerSecond;
    }

    /// <summary>
    /// Converts an absolute timecode value to a position in this show&apos;s
    /// timeline, given the timecode value under timeline position zero
    /// (<paramref name="offsetMS"/>).
    /// </summary>
    public static double ToTimelinePositionMS(ArtTimeCodeFrame frame, double offsetMS) =>
        ToMilliseconds(frame) - offsetMS;

    /// <summary>True when the position lies on the show duration.</summary>
    public static bool IsInRange(double timelinePositionMS, double durationMS) =>
        timelinePositionMS >= 0 && timelinePositionMS <= durationMS;

    private static double DropFrameToMilliseconds(byte hours, byte minutes, byte seconds, byte frames)
    {
        // SMPTE drop-frame frame number (SMPTE 12M): two frame numbers are
        // dropped every minute except every tenth, so one hour holds
        // 107 892 frames rather than 108 000. Real time is that number
        // stretched by the 0.1 % rate correction.
        int totalMinutes = hours * 60 + minutes;
        // Example: 00:10:00:00 gives 18 000 − 2 × (10 − 1) = 17 982 frames, which is about 600 000
        // ms after the correction.
        long dfFrames = hours * 108000L + minutes * 1800L + seconds * 30L + frames
                        - 2L * (totalMinutes - totalMinutes / 10);
        // Each frame lasts 1001/30 ms, which is 1000 / 29.97.
        return dfFrames * 1001.0 / 30.0;
    }
}
