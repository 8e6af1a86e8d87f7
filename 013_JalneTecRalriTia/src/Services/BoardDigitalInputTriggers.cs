using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

// Bridges the board's digital input change notifications to trigger instances.
//
//   * Threshold 0 keeps the instance active while the input is low, otherwise
//     while it is high.
//   * The reported value is "Active"/"Inactive" depending on the input value.
//
// The instance's state is primed from the current input value when a trigger
// is added.
public sealed class BoardDigitalInputTriggers : IDisposable
{
    private sealed record Entry(ITriggerInstance Instance, byte Threshold);

    private readonly IBoardDigitalIo board;
    private readonly ILogger log;
    private readonly IDisposable subscription;
    /// <summary>
    /// Several instances may share a port; each keeps its own threshold.
    /// </summary>
    private readonly Dictionary<int, List<Entry>> triggers = new();
    private readonly object lockObject = new();
    private readonly SemaphoreSlim dispatchLock = new(1, 1);

    public BoardDigitalInputTriggers(IBoardDigitalIo board, ILogger<BoardDigitalInputTriggers> log)
    {
        this.board = board;
        this.log = log;
        subscription = board.DigitalInputChanged.Subscribe(x => OnInputChangedAsync(x.Port, x.Value));
    }

    public bool HasPort(int port) => port >= 1 && port <= board.DigitalInputCount;

    public void AddTrigger(ITriggerInstance instance, int port, byte threshold, bool applyCurrentState)
    {
        // Ports outside 1..DigitalInputCount are ignored without error.
        if (!HasPort(port))
        {
            return;
        }

        Entry entry = new(instance, threshold);
        lock (lockObject)
        {
            if (!triggers.TryGetValue(port, out List<Entry>? entries))
            {
                entries = new List<Entry>();
                triggers[port] = entries;
            }
            entries.Add(entry);
        }

        // Prime the instance with the value the input currently has.
        _ = RunDispatchAsync(async () =>
        {
            bool inputValue = board.GetDigitalInput(port);
            bool active = IsActive(entry, inputValue);
            // Without applyCurrentState the instance only learns the state without its action
            // running, so a later change acts only on a real transition.
            if (applyCurrentState)
            {
                await entry.Instance.Action(entry.Instance.Id, active);
            }
            entry.Instance.IsTriggered = active;
            Report(entry, active, inputValue);
        }, port);
    }

    public void Clear()
    {
        lock (lockObject)
        {
            triggers.Clear();
        }
    }

    public void Dispose()
    {
        subscription.Dispose();
        Clear();
    }

    private Task OnInputChangedAsync(int port, bool inputValue)
    {
        return RunDispatchAsync(async () =>
        {
            List<Entry> entries;
            lock (lockObject)
            {
                if (!triggers.TryGetValue(port, out List<Entry>? found))
                {
                    return;
                }
                // Copied so triggers added or cleared during the awaited actions do not disturb
                // the loop.
                entries = found.ToList();
            }

            foreach (Entry entry in entries)
            {
                bool active = IsActive(entry, inputValue);
                // The action runs only on a transition, but the value is reported on every
                // notification.
                if (active != entry.Instance.IsTriggered)
                {
                    try
                    {
                        await entry.Instance.Action(entry.Instance.Id, active);
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Board digital input {Port} trigger failed: {Message}", port, ex.Message);
                        continue;
                    }
                    // Set after the action finishes; if the action throws the flag keeps the old
                    // value and the next change tries again.
                    entry.Instance.IsTriggered = active;
                }
                Report(entry, active, inputValue);
            }
        }, port);
    }

    // Dispatches are serialized so a later input change is not acted upon
    // before an earlier one.
    private async Task RunDispatchAsync(Func<Task> work, int port)
    {
        // One semaphore for all ports, so changes on different ports are also handled strictly one
        // at a time.
        await dispatchLock.WaitAsync();
        try
        {
            await work();
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Board digital input {Port} trigger failed: {Message}", port, ex.Message);
        }
        finally
        {
            dispatchLock.Release();
        }
    }

    // Threshold 0: active while the input is low, otherwise active while high.
    private static bool IsActive(Entry entry, bool inputValue)
    {
        return entry.Threshold == 0 ? !inputValue : inputValue;
    }

    private static void Report(Entry entry, bool active, bool inputValue)
    {
        entry.Instance.InjectReceivedData.OnNext((active, inputValue ? "Active" : "Inactive"));
    }
}
