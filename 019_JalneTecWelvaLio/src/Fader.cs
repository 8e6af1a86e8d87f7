using System;
using System.Buffers;
using System.Collections.Generic;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

public class Fader : BaseFader
{
    public Milliseconds EndMS => startMS.GetValueOrDefault() + durationMS;
    public Milliseconds StartMS => startMS ?? Milliseconds.Zero;
    protected readonly Milliseconds durationMS;
    protected Milliseconds? startMS;
    private bool hasStarted;

    public Fader(string fadeKey, Milliseconds duration, Milliseconds? startMS, IList<FaderData> data, Action preAction,
        Action postAction)
        : base(fadeKey, preAction, postAction, data)
    {
        this.durationMS = duration;
        this.startMS = startMS;
    }

    public (double posn, bool processFade) GetPosition(Milliseconds timestampMS, bool isLastFrame)
    {
        // With no start time given, the first processed timestamp becomes the start.
        startMS ??= timestampMS;

        double posn;
        if (durationMS == Milliseconds.Zero)
            posn = 1; // completes over next interframe
        else
            posn = (double)((timestampMS - startMS!.Value) / durationMS);

        if (posn < 0) posn = 0;
        if (posn > 1) posn = 1;

        // because timer resolution is flaky, we must ALWAYS deliver
        // the final frame such that fade dimmer hits 1, otherwise the fade
        // stays alive and completes over the lifetime of the next action.
        if (isLastFrame && posn >= 0.95)
            posn = 1;

        // The second value is false while the timestamp is still before the start.
        return (posn, timestampMS >= startMS.Value);
    }

    internal bool HasStarted => hasStarted;

    /// <summary>
    /// Processes the fade.
    /// </summary>
    /// <param name="timestampMS"></param>
    /// <param name="isLastFrame"></param>
    /// <returns>bool Has the fade started with this call? bool Should the fade be terminated?</returns>
    internal (bool startTriggered, bool terminate) Process(Milliseconds timestampMS, bool isLastFrame)
    {
        var (posn, processFade) = this.GetPosition(timestampMS, isLastFrame);
        Process(posn);

        var isStartedNow = false;
        if (processFade && !hasStarted)
        {
            hasStarted = true;
            isStartedNow = true;
        }

        // Terminates on the last frame even if the end time has not been reached yet.
        return (isStartedNow, (isLastFrame || timestampMS >= EndMS));
    }
}
