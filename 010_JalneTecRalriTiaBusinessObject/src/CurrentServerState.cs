/*
 * Holds the live state shared between server and clients: master dimmer and volume, two mutes,
 * blackout, red, green and blue fixture control values, and per-zone dimmers. Each property setter
 * ignores an unchanged value; otherwise it stores the value, pushes it to that property's Rx
 * subject and invokes the callback given at construction. State received from the server or
 * another client is copied in by SetFrom, which writes fields directly so nothing fires, and
 * records where it came from. SendToServer reads false after a server update until ResetSendFlag
 * clears that origin.
 */
using JalneTec.RalriTia.Common;
using Newtonsoft.Json;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace JalneTec.RalriTia.BusinessObject;

public class CurrentServerState
{
    // Guards the zone dimmers and the copy of another state.
    private readonly object lockObject = new();

    // Subjects for thread safe observable properties.
    // It will not notify set with the same value...
    private double masterDimmer = 1.0;
    public double MasterDimmer
    {
        get => masterDimmer;
        set
        {
            // Exact double comparison: setting the same value again neither emits nor triggers a
            // state-change broadcast.
            if (masterDimmer != value)
            {
                masterDimmer = value;
                masterDimmerSubject.OnNext(masterDimmer);
                setStateChanged?.Invoke();
            }
        }

    }
    private double masterVolume = 1.0;
    public double MasterVolume
    {
        get => masterVolume;
        set
        {
            if (masterVolume != value)
            {
                masterVolume = value;
                masterVolumeSubject.OnNext(masterVolume);
                setStateChanged?.Invoke();
            }
        }

    }
    // Per-zone dimmers, keyed by the zone id.
    private readonly Dictionary<int, double> zoneDimmer = new();
    /// <summary>
    /// Each subject is exposed only through AsObservable below, so subscribers can listen but
    /// cannot push values.
    /// </summary>
    private readonly ISubject<double> masterDimmerSubject = new Subject<double>();
    private readonly ISubject<double> masterVolumeSubject = new Subject<double>();

    private bool masterMute = false;
    public bool MasterMute
    {
        get => masterMute;
        set
        {
            if (masterMute != value)
            {
                masterMute = value;
                masterMuteSubject.OnNext(masterMute);
                setStateChanged?.Invoke();
            }
        }
    }
    private readonly ISubject<bool> masterMuteSubject = new Subject<bool>();

    private bool outputMute = false;
    public bool OutputMute
    {
        get => outputMute;
        set
        {
            if (outputMute != value)
            {
                outputMute = value;
                outputMuteSubject.OnNext(outputMute);
                setStateChanged?.Invoke();
            }
        }
    }
    private readonly ISubject<bool> outputMuteSubject = new Subject<bool>();

    private bool blackout = false;
    public bool Blackout
    {
        get => blackout;
        set
        {
            if (blackout != value)
            {
                blackout = value;
                blackoutSubject.OnNext(blackout);
                setStateChanged?.Invoke();
            }
        }
    }
    private readonly ISubject<bool> blackoutSubject = new Subject<bool>();

    private double fixtureControlRed = 1.0;
    public double FixtureControlRed
    {
        get => fixtureControlRed;
        set
        {
            if (fixtureControlRed != value)
            {
                fixtureControlRed = value;
                // All three colour setters emit the full (red, green, blue) triple, so a
                // subscriber always gets the current other channels; setting red to 0.5 with green
                // and blue at 1.0 emits (0.5, 1.0, 1.0).
                fixtureControlSubject.OnNext((fixtureControlRed, fixtureControlGreen, fixtureControlBlue));
                setStateChanged?.Invoke();
            }
        }
    }
    private double fixtureControlGreen = 1.0;
    public double FixtureControlGreen
    {
        get => fixtureControlGreen;
        set
        {
            if (fixtureControlGreen != value)
            {
                fixtureControlGreen = value;
                fixtureControlSubject.OnNext((fixtureControlRed, fixtureControlGreen, fixtureControlBlue));
                setStateChanged?.Invoke();
            }
        }
    }
    private double fixtureControlBlue = 1.0;
    public double FixtureControlBlue
    {
        get => fixtureControlBlue;
        set
        {
            if (fixtureControlBlue != value)
            {
                fixtureControlBlue = value;
                fixtureControlSubject.OnNext((fixtureControlRed, fixtureControlGreen, fixtureControlBlue));
                setStateChanged?.Invoke();
            }
        }
    }

    // change notifications
    private readonly ISubject<(double, double, double)> fixtureControlSubject = new Subject<(double, double, double)>();

    // server broadcast
    private readonly Action setStateChanged;
    // client can send to server
    private string? lastUpdateFromInstanceId;
    /// <summary>
    /// Set by SetFrom to say whether the last copied state came from the server; SendToServer is
    /// its negation.
    /// </summary>
    private bool lastUpdateFromServer;

    public string? LastUpdateFromInstanceId => lastUpdateFromInstanceId;

    // A snapshot of every zone's dimmer, keyed by the zone id.
    public Dictionary<int, double> GetZoneDimmers()
    {
        lock (lockObject)
            return zoneDimmer.ToDictionary(x => x.Key, x => x.Value);
    }

    /// <summary>
    /// Replace makes Json.NET build a fresh dictionary and pass it to the setter, instead of
    /// filling the copy returned by the getter, which would be discarded.
    /// </summary>
    [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
    public Dictionary<int, double> ZoneDimmers
    {
        get => GetZoneDimmers();
        set
        {
            lock (lockObject)
            {
                // The setter replaces the whole map: zones missing from the new value are dropped,
                // and a null value leaves no zones.
                zoneDimmer.Clear();
                foreach (var (zoneId, dimmer) in value ?? [])
                    zoneDimmer[zoneId] = dimmer;
            }
        }
    }

    public bool TryGetZoneDimmer(int zoneId, out double value)
    {
        lock (lockObject)
            return zoneDimmer.TryGetValue(zoneId, out value);
    }

    /// <summary>
    /// A zone with no stored entry reads as defaultValue, 1.0 unless given.
    /// </summary>
    public double GetZoneDimmer(int zoneId, double defaultValue = 1.0)
    {
        lock (lockObject)
            return zoneDimmer.TryGetValue(zoneId, out var value) ? value : defaultValue;
    }

    public void SetZoneDimmer(int zoneId, double value)
    {
        lock (lockObject)
        {
            // An unchanged zone value returns early with no broadcast; a new zone or a changed
            // value is stored and the callback runs while the lock is still held.
            if (zoneDimmer.TryGetValue(zoneId, out var current) && current == value)
                return;
            zoneDimmer[zoneId] = value;
            // Zone changes have no observable of their own; this callback is their only
            // notification.
            setStateChanged!.Invoke();
        }
    }

    public IObservable<double> MasterDimmerObservable => masterDimmerSubject.AsObservable();
    public IObservable<double> MasterVolumeObservable => masterVolumeSubject.AsObservable();
    public IObservable<bool> MasterMuteObservable => masterMuteSubject.AsObservable();
    public IObservable<bool> OutputMuteObservable => outputMuteSubject.AsObservable();
    public IObservable<bool> BlackoutObservable => blackoutSubject.AsObservable();
    public IObservable<(double, double, double)> FixtureControlObservable => fixtureControlSubject.AsObservable();

    // Copies the other state without notifying.
    private void SetFrom(CurrentServerState s, bool fromServer, string? fromInstanceId)
    {
        // Fields are written directly, bypassing the setters, so a copy neither emits on any
        // subject nor calls the callback. Zone dimmers are merged: zones in s overwrite ours,
        // zones only we hold are kept.
        lock (lockObject)
        {
            masterDimmer = s.MasterDimmer;
            masterVolume = s.MasterVolume;
            masterMute = s.MasterMute;
            outputMute = s.OutputMute;
            blackout = s.Blackout;
            fixtureControlRed = s.FixtureControlRed;
            fixtureControlGreen = s.FixtureControlGreen;
            fixtureControlBlue = s.FixtureControlBlue;
            foreach (var zone in s.GetZoneDimmers())
                zoneDimmer[zone.Key] = zone.Value;
            lastUpdateFromInstanceId = fromInstanceId;
            lastUpdateFromServer = fromServer;
        }
    }

    // Called by client, is from server.
    public void ReceivedFromServer(CurrentServerState s)
    {
        // Marks the update as server-origin, so SendToServer reads false until ResetSendFlag.
        SetFrom(s, true, null);
    }

    // Called by client, is from another client.
    public void ReceivedFromClient(CurrentServerState s, string instanceId)
    {
        // Records the sending client's instance id and leaves SendToServer true.
        SetFrom(s, false, instanceId);
    }

    // Using a this and relevant flags, can decide how and when to send to the server and broadcast..
    public bool SendToServer => !lastUpdateFromServer;
    /// <summary>
    /// Clears the origin recorded by the last SetFrom; afterwards SendToServer reads true and
    /// LastUpdateFromInstanceId null.
    /// </summary>
    public void ResetSendFlag()
    {
        lastUpdateFromInstanceId = null;
        lastUpdateFromServer = false;
    }
    /// <summary>
    /// The callback runs after each real change made through a property setter or SetZoneDimmer,
    /// but not for copies made by SetFrom.
    /// </summary>
    public CurrentServerState(Action setStateChanged)
    {
        this.setStateChanged = setStateChanged;
    }
}
