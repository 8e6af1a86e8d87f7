/*
 * Extends TimelineEvent with optional fade-in and fade-out durations and three double subjects,
 * Dimmer, EventDimmer and ControllerFadeDimmer, each created per instance with 1.
 */
using Haukcode.Reactive.Subjects;

namespace JalneTec.WelvaLio.Contract;

public abstract class DimmableTimelineEvent : TimelineEvent
{
    public Milliseconds? FadeInDuration { get; set; }

    public Milliseconds? FadeOutDuration { get; set; }

    public ISubjectWithValue<double> Dimmer { get; } = new SubjectWithValue<double>(1);

    public ISubjectWithValue<double> EventDimmer { get; } = new SubjectWithValue<double>(1);

    public ISubjectWithValue<double> ControllerFadeDimmer { get; } = new SubjectWithValue<double>(1);
}
