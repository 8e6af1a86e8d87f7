/*
 * Drives a fade: each Process call maps one position onto every FaderData by linear interpolation
 * between its start and end values, passes the result to that entry's setter, then forwards the
 * same position to all linked faders. Pre and post actions are guarded by triggered flags and
 * cascade to linked faders, and each fader takes a process-wide id from a static counter.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

public abstract class BaseFader : IFader
{
    public string FadeKey { get; }

    private readonly Action preAction;
    private readonly Action postAction;
    private bool preActionTriggered;
    private bool postActionTriggered;
    private readonly IList<FaderData> data;

    public Action PreAction
    {
        get
        {
            lock (lockObject)
            {
                // Returns the trigger method rather than the raw action, so running it also
                // triggers the linked faders; the result is null only when neither this fader nor
                // any linked fader has a pre action.
                if (preAction == null && !linkedFaders.Any(x => x.PreAction != null))
                {
                    return null;
                }
            }

            return TriggerPreAction;
        }
    }

    public Action PostAction
    {
        get
        {
            lock (lockObject)
            {
                if (postAction == null && !linkedFaders.Any(x => x.PostAction != null))
                {
                    return null;
                }
            }

            return TriggerPostAction;
        }
    }

    private void TriggerPostAction()
    {
        if (postActionTriggered) return;
        postActionTriggered = true;

        postAction?.Invoke();

        lock (lockObject)
        {
            foreach (var linkedFader in linkedFaders)
            {
                linkedFader.TriggerPostAction();
            }
        }
    }

    internal bool HasPendingPreAction
    {
        get
        {
            lock (lockObject)
            {
                if (!preActionTriggered && preAction != null)
                {
                    return true;
                }

                return linkedFaders.Any(x => x.HasPendingPreAction);
            }
        }
    }

    internal void TriggerPreAction()
    {
        bool invoke;
        lock (lockObject)
        {
            // Test and set under the lock, so only the first caller invokes the action; the action
            // itself runs outside the lock.
            invoke = !preActionTriggered;
            preActionTriggered = true;
        }

        if (invoke)
        {
            preAction?.Invoke();
        }

        LinkedFader[] faders;
        lock (lockObject)
        {
            faders = linkedFaders.ToArray();
        }

        // Linked faders are triggered on every call, from a snapshot, even after this fader's own
        // action has already run.
        foreach (var linkedFader in faders)
        {
            linkedFader.TriggerPreAction();
        }
    }

    public int FadeId { get; }
    public bool Completed { get; set; }

    private readonly object lockObject = new();
    private readonly IList<LinkedFader> linkedFaders = new List<LinkedFader>();
    private static int fadeId;

    protected BaseFader(string fadeKey, Action preAction, Action postAction, IList<FaderData> data)
    {
        FadeId = Interlocked.Increment(ref fadeId);
        FadeKey = fadeKey;
        this.preAction = preAction;
        this.postAction = postAction;
        // A null list becomes empty, so Process then only forwards positions to linked faders.
        this.data = data ?? new List<FaderData>();
    }

    protected void Process(double position)
    {
        foreach (var d in data)
        {
            // Linear interpolation: start 1 and end 0.2 at position 0.5 give 1 + 0.5 × (0.2 − 1) =
            // 0.6; position 0 yields the start value and position 1 the end value.
            var value = d.StartValue + position * (d.EndValue - d.StartValue);

            d.Setter(value);
        }

        lock (lockObject)
        {
            foreach (var linkedFader in linkedFaders)
            {
                linkedFader.Process(position);
            }
        }
    }

    public int LinkedFaderCount
    {
        get
        {
            lock (lockObject)
            {
                return linkedFaders.Count;
            }
        }
    }

    public void AddLinkedFader(ILinkedFader fader)
    {
        // Only LinkedFader instances are stored; any other ILinkedFader, or null, throws.
        if (fader is not LinkedFader linkedFader)
        {
            throw new ArgumentNullException();
        }

        lock (lockObject)
        {
            linkedFaders.Add(linkedFader);
        }
    }
}
