using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.RalriTia.WebModel;
using Haukcode.Reactive.Linq;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Interfaces
{
    /// <summary>
    /// The slave-side view of a main lighting unit. Abstracts how the slave reaches
    /// the main unit so the same per-main code can drive different kinds of session.
    /// </summary>
    public interface ILinkedUnitClientTransport
    {
        /// <summary>
        /// Connects the session to the main unit at the given address.
        /// </summary>
        Task Connect(string serverAddress);

        /// <summary>
        /// Unlike the live flags below, this is a plain property with no change stream, so callers
        /// must read it again to see a new value.
        /// </summary>
        AuthenticationStatuses AuthenticationStatus { get; }

        /// <summary>
        /// Waits up to <paramref name="timeout"/> for the main unit's verdict on this
        /// device. Returns false when no verdict arrives.
        /// </summary>
        Task<bool> WaitForVerdict(TimeSpan timeout);

        /// <summary>The live connected flag.</summary>
        IObservableWithValue<bool?> Connected { get; }

        /// <summary>The current failure reason.</summary>
        IObservableWithValue<string> LastError { get; }

        /// <summary>Whether the main unit is running its own output.</summary>
        bool ServerHasOutput { get; }
        /// <summary>Whether the main unit currently holds a lighting license.</summary>
        bool ServerHasLightingLicense { get; }

        /// <summary>This device's own id on the main unit, or null when not known.</summary>
        public int? OwnApiId { get; }

        /// <summary>
        /// A warning about the main unit's software version, if any.
        /// </summary>
        string VersionWarning { get; }

        /// <summary>
        /// The main unit's identity, as reported by the main unit.
        /// </summary>
        IObservableWithValue<MainUnitIdentity> MainUnitIdentity { get; }

        /// <summary>State updates pushed by the main unit.</summary>
        IObservable<CurrentServerState> ServerStateUpdated { get; }

        /// <summary>
        /// Pushes this device's current state to the main unit.
        /// </summary>
        Task PushClientState(CurrentServerState state);

        /// <summary>Closes the session to the main unit.</summary>
        Task Disconnect();

        /// <summary>
        /// The main unit's browser web-UI address.
        /// </summary>
        string MainUnitWebUrl { get; }
        /// <summary>
        /// These streams have no default body, so every transport must supply them.
        /// ShowPanelRequested is the only push that may be left out.
        /// </summary>
        System.IObservable<System.Collections.Generic.IReadOnlyList<string>> ContentChanged { get; }
        System.IObservable<LinkedUnitPlaybackStatus> PlaybackStatusUpdated { get; }
        /// <summary>
        /// PlaybackFaderStatus is a mutable class, so a subscriber that keeps an emitted instance
        /// may see its dictionaries differ from what was pushed.
        /// </summary>
        IObservable<PlaybackFaderStatus> PlaybackFaderStatusUpdated { get; }
        System.IObservable<MusicModeStatusModel> MusicModeStatusUpdated { get; }
        System.IObservable<LinkedUnitFixtureControlStatus> FixtureControlStatusUpdated { get; }
        System.IObservable<LinkedUnitDigitalOutput> DigitalOutputRequested { get; }
        /// <summary>
        /// Connected and MainUnitIdentity hold a current value, but these plain observables do not,
        /// so a late subscriber only sees pushes made after it subscribes.
        /// </summary>
        System.IObservable<LinkedUnitControlValueStatuses> ControlValueStatusUpdated { get; }

        /// <summary>
        /// Show-panel commands from the main unit. Empty unless a transport provides them.
        /// </summary>
        System.IObservable<JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitShowPanel> ShowPanelRequested => System.Reactive.Linq.Observable.Empty<JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitShowPanel>();
    }
}
