/*
 * Holds a timeline's events sorted by timestamp and ties each added event to the timeline's
 * dimmer, master dimmer and volume subjects. Events at the same timestamp share one list, and the
 * sorted map is replaced rather than changed when a new timestamp appears. Stop, StopAtCompletion
 * and FadeOut only invoke callbacks assigned from inside the assembly, and they do nothing until
 * those are set.
 */
using Haukcode.Reactive.Subjects;
using System.Collections.Immutable;
using System.Reactive.Linq;

namespace JalneTec.WelvaLio;

public class Timeline : ITimeline
{
    private ImmutableSortedDictionary<Milliseconds, List<TimelineEvent>> events = ImmutableSortedDictionary<Milliseconds, List<TimelineEvent>>.Empty;
    public IReadOnlyCollection<KeyValuePair<Milliseconds, List<TimelineEvent>>> Events => events;

    public Milliseconds DurationMS { get; set; }

    public int? InternalId { get; }
    public string? Name { get; }
    public string? Code { get; }

    public ISubjectWithValue<double> Dimmer { get; } = new SubjectWithValue<double>(1);
    public ISubjectWithValue<double> Volume { get; } = new SubjectWithValue<double>(1);

    public Milliseconds? FadeInDuration { get; set; }
    public Milliseconds? FadeOutDuration { get; set; }

    public Timeline()
    {
    }

    public Timeline(string name)
    {
        Name = name;
    }

    public Timeline(int internalId, string name, string code)
    {
        InternalId = internalId;
        Name = name;
        Code = code;
    }

    public void AddEvent(double timestampMS, TimelineEvent value, int track = 0)
    {
        AddEvent(Milliseconds.FromMS(timestampMS), value, track);
    }

    public void AddEvent(Milliseconds timestampMS, TimelineEvent value, int track = 0)
    {
        // An event object can be placed only once; InternalAddEvent marks it in use, so adding it
        // a second time throws.
        if (value.InUse)
        {
            throw new Exception("TimelineEvent is already in use");
        }

        // Events after DurationMS are dropped without error, while one exactly at DurationMS is
        // kept.
        if (timestampMS <= DurationMS)
        {
            if (value is DimmableTimelineEvent dimmable)
            {
                // The event's dimmer receives the product of both dimmers whenever either changes;
                // for example, Dimmer 0.5 and MasterDimmer 0.8 give 0.4.
                Dimmer.Subscribe(v => dimmable.Dimmer.OnNext(v * MasterDimmer.Value));
                MasterDimmer.Subscribe(v => dimmable.Dimmer.OnNext(v * Dimmer.Value));
            }

            if (value is TimelineEventSound sound)
            {
                Volume.Subscribe(v => sound.Volume.OnNext(v));
                // Pushes the current volume at once so the sound starts at the timeline's level.
                sound.Volume.OnNext(Volume.Value);
            }

            InternalAddEvent(timestampMS, value, track);
        }
    }

    internal void InternalAddEvent(Milliseconds timestampMS, TimelineEvent value)
    {
        if (value.InUse)
        {
            throw new Exception("TimelineEvent is already in use");
        }

        if (timestampMS <= DurationMS)
        {
            if (value is DimmableTimelineEvent dimmable)
            {
                Dimmer.Subscribe(v => dimmable.Dimmer.OnNext(v * MasterDimmer.Value));
                MasterDimmer.Subscribe(v => dimmable.Dimmer.OnNext(v * Dimmer.Value));
            }

            if (value is TimelineEventSound sound)
            {
                Volume.Subscribe(v => sound.Volume.OnNext(v));
                sound.Volume.OnNext(Volume.Value);
            }

            // Passing null stores int.MinValue as the track, whereas the public overload's track
            // defaults to 0.
            InternalAddEvent(timestampMS, value, null);
        }
    }

    private void InternalAddEvent(Milliseconds timestampMS, TimelineEvent value, int? track)
    {
        if (!events.TryGetValue(timestampMS, out var left))
        {
            left = [];
            // The immutable map is swapped for a new one, but the list stored under the key stays
            // the same object and is appended to in place.
            events = events.Add(timestampMS, left);
        }
        value.Parent = this;
        value.InUse = true;
        value.Track = track ?? int.MinValue;
        left.Add(value);
    }

    /// <summary>
    /// Stop invokes this with true and StopAtCompletion with false.
    /// </summary>
    internal Action<bool>? StopAction { private get; set; }

    public void Stop()
    {
        StopAction?.Invoke(true);
    }

    internal Action<Milliseconds?, Milliseconds?>? FadeOutAction { private get; set; }

    public void FadeOut(Milliseconds? duration = null, Milliseconds? startTimestamp = null)
    {
        FadeOutAction?.Invoke(duration, startTimestamp);
    }

    public void StopAtCompletion()
    {
        StopAction?.Invoke(false);
    }

    public bool HasLightEvents { get; set; }

    public bool HasSoundEvents { get; set; }

    internal ISubjectWithValue<double> MasterDimmer { get; } = new SubjectWithValue<double>(1);
}
