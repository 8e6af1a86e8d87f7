/*
 * Describes a disposable player that exposes playback status as an observable value and holds four
 * dimmer levels. It applies dimming to int-keyed byte data, schedules fades and publishes timed
 * trigger data operations. A player can be stopped at once or at completion, and it carries a sync
 * item.
 */
using System.Buffers;

using Haukcode.Reactive.Linq;

namespace JalneTec.WelvaLio.Contract;

public interface IPlayer : IDisposable
{
    IObservableWithValue<PlayerStatuses> PlaybackActive { get; }

    double MasterDimmer { get; set; }
    double ControllerDimmer { get; set; }
    double ControllerDimmer2 { get; set; }
    double ControllerFadeDimmer { get; set; }

    Milliseconds? DurationMS { get; }

    bool RequiresDimmer { get; }

    string Id { get; }

    IDictionary<int, (IMemoryOwner<byte> dimmedData, bool[] channelDimmed)> ApplyDimmer(IDictionary<int, ReadOnlyMemory<byte>> playerData);

    /// <summary>
    /// Both AddFader overloads take an optional start time and a duration. This one takes a list of
    /// FaderData, and the next one takes a callback with start and end values. preAction and
    /// postAction default to null.
    /// </summary>
    IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, IList<FaderData> data, Action preAction = null, Action postAction = null);

    IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null);

    ILinkedFader AddLinkedFader(IFader fader, string key, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null);
    IFader AddFadeInDimmer(Milliseconds? startTimeMS, Milliseconds duration, Action preAction = null, Action postAction = null);

    IObservable<(Milliseconds timeMS, TriggerDataOperations operations, object data)> DataOperator { get; }

    /// <summary>
    /// A default implementation returns null, so implementers that don't override it report null
    /// rather than an empty set.
    /// </summary>
    public IReadOnlySet<int> ExpectedCosmosIds => null;

    void SetCueFadeMask(Dictionary<int, bool[]> cueFadeMasks);

    void StopPlayback();

    ISyncItem SyncItem { get; set; }

    void StopAtCompletion();

    void SetLastUsedLoopCount(int loopCount);
}
