/*
 * Drives the LEDs of an eight-button keypad over a TCP text protocol and turns its button presses
 * into trigger actions. The constructor indexes the surface's assignments by slot and subscribes
 * to operation status and to master-mute and blackout changes. Each change runs UpdateLeds, which
 * works out a colour per slot and passes it through SetLedState and SendLedState to
 * SendOrQueueData. Sending is paced by the send state: a command goes out only when the last one
 * was answered, otherwise it is queued per button, and each received line ends with
 * SendNextCommand draining the queue. A one-second timer resends a stalled queued command and
 * sends keep-alive pings, and hold-to-confirm buttons blink red until the hold completes.
 */
using System.Collections.Concurrent;
using System.Reactive.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// An 8-button Key Digital keypad controlled over Telnet.
/// LEDs are set with <c>KWP{id}LF</c> (off), <c>KWP{id}LR</c> (red) and <c>KWP{id}LB</c> (blue).
/// </summary>
public class KeyDigitalKeypad8 : TcpConnector, IDisposable
{
    /// <summary>
    /// Guards send-state transitions together with the send queue, so checking the state and the
    /// SendData that follows cannot interleave with another sender.
    /// </summary>
    private readonly object lockObject = new();

    private readonly ILogger log;
    private readonly Timer? pingOrSendTimer;
    private readonly IStorageManager storageManager;
    private readonly IConfigManager configManager;
    private readonly HoldToConfirmTracker<int> holdTracker;
    /// <summary>
    /// Desired colour per button, at index button - 1.
    /// </summary>
    private readonly LedStates[] ledStates = new LedStates[8];
    /// <summary>
    /// Colour last sent to the hardware per button; null means unknown, which makes the next
    /// SetLedState send again.
    /// </summary>
    private readonly LedStates?[] lastLedStates = new LedStates?[8];
    private readonly Dictionary<int, ControlSurfaceAssignment> slots = [];
    private readonly IDisposable? subscription;
    private readonly IDisposable? muteSubscription;
    /// <summary>
    /// Keyed by button id, so a newer command for a button replaces an older queued one;
    /// SendOrQueueData caps it at 100 entries.
    /// </summary>
    private readonly ConcurrentDictionary<int, byte[]> sendQueue = [];

    /// <summary>
    /// Length of each red / off blink phase while a hold-to-confirm is pending.
    /// </summary>
    private const int HoldBlinkPhaseMS = 250;

    public int ControlSurfaceId { get; init; }

    /// <summary>
    /// surface.NetworkPort must have a value, since .Value throws InvalidOperationException when it
    /// is null; for duplicate SlotIndex values the last assignment wins.
    /// </summary>
    public KeyDigitalKeypad8(ILogger<KeyDigitalKeypad8> logger, ControlSurface surface, IStorageManager storageManager, IConfigManager configManager, PortOperationManager portOperationManager, int receiveTimeoutSeconds)
        : base(logger, surface.NetworkAddress, surface.NetworkPort!.Value, receiveTimeoutSeconds)
    {
        this.log = logger;
        this.storageManager = storageManager;
        this.configManager = configManager;
        this.ControlSurfaceId = surface.ControlSurfaceId;
        // Passes a delegate, so the hold time is read from the current host config each time the
        // tracker calls it rather than being fixed at construction.
        this.holdTracker = new HoldToConfirmTracker<int>(() => configManager.CurrentHostConfig.HoldToConfirmMS);
        foreach (var assignment in surface.Assignments)
            this.slots[assignment.SlotIndex] = assignment;

        this.subscription = portOperationManager.OperationStatus.Subscribe(UpdateLeds);
        // Mute and blackout changes carry no OperationStatus, so the latest status value is read
        // again to repaint every LED.
        this.muteSubscription = storageManager.CurrentServerState.MasterMuteObservable
            .Merge(storageManager.CurrentServerState.BlackoutObservable)
            .Subscribe(_ => UpdateLeds(portOperationManager.OperationStatus.Value));
        // First tick after one second, then once a second.
        this.pingOrSendTimer = new Timer(PingOrSendCallback, null, 1000, 1000);
    }

    /// <summary>
    /// Each button's LED shows its assignment's indicator colour for the active or inactive state.
    /// </summary>
    private void UpdateLeds(OperationStatus status)
    {
        foreach (var (slot, assignment) in slots)
        {
            // Only slots 0 to 7 that have an action are painted; slot n drives button n + 1.
            if (slot is < 0 or > 7 || assignment.Action is null)
                continue;
            var action = assignment.Action;
            // Mute and Blackout follow server state and Preset asks the status; any other type is
            // active while some playing entry's Code equals the PlayCode under ordinal comparison.
            bool active = action.Type switch
            {
                TriggerActionTypes.Mute => storageManager.CurrentServerState.MasterMute,
                TriggerActionTypes.Blackout => storageManager.CurrentServerState.Blackout,
                TriggerActionTypes.Preset => status.IsPresetActive(action.PlayCode),
                _ => status.Playing.Values.Any(p => string.Equals(p.Code, action.PlayCode, StringComparison.Ordinal)),
            };
            // A missing Appearance or colour string falls through ParseLedState to Off.
            SetLedState(slot + 1, ParseLedState(active ? assignment.Appearance?.IndicatorColorActive : assignment.Appearance?.IndicatorColorInactive));
        }
    }

    public bool IsDeviceConnected => tcpClient?.Connected ?? false;

    /// <summary>
    /// Exact, case-sensitive match; any other name, null included, gives Off.
    /// </summary>
    private static LedStates ParseLedState(string? color) => color switch
    {
        "Blue" => LedStates.Blue,
        "Red" => LedStates.Red,
        _ => LedStates.Off,
    };

    /// <summary>
    /// Send the next queued command, if command mode was idle.
    /// </summary>
    private void SendNextCommand()
    {
        lock (lockObject)
        {
            // Sends only once the last command has been answered; which key goes first depends on
            // the dictionary's enumeration order, not on the order commands were queued.
            if (currentSendState == States.ResponseReceived && !this.sendQueue.IsEmpty)
            {
                var firstKey = this.sendQueue.Keys.FirstOrDefault();
                if (this.sendQueue.TryRemove(firstKey, out var cmd))
                {
                    SetNewState(States.CommandSent, nameof(SendNextCommand));
                    SendData(cmd);
                }
            }
        }
    }

    /// <summary>
    /// Set the cached LED state. When <paramref name="send"/> is true the new
    /// state is also pushed to the hardware (only if it differs from the last
    /// value we sent).
    /// </summary>
    private void SetLedState(int buttonId, LedStates state, bool send = true)
    {
        if (buttonId < 1 || buttonId > 8)
            throw new ArgumentOutOfRangeException(nameof(buttonId), "Button Id must be between 1 and 8.");

        // The desired colour is stored even when send is false or nothing is sent, so a later
        // SendLedState still paints the latest colour.
        if (this.ledStates[buttonId - 1] != state)
        {
            log.LogDebug("Keypad {ControlSurfaceId}: set LED {LedButton} to {State}", this.ControlSurfaceId, buttonId, state);
            this.ledStates[buttonId - 1] = state;
        }

        if (!send)
            return;

        // Outside these three states nothing is sent; when the hardware copy already matches,
        // nothing is sent either, so repeated UpdateLeds runs with unchanged colours produce no
        // traffic.
        if (currentSendState is States.Connected or States.CommandSent or States.ResponseReceived)
        {
            if (lastLedStates[buttonId - 1] != state)
            {
                lastLedStates[buttonId - 1] = state;
                SendLedState(buttonId);
            }
        }
    }

    /// <summary>
    /// Toggle frame for the hold-pending blink. Bypasses the <c>lastLedStates</c>
    /// cache because the cache only reflects the latest committed colour - push the
    /// blink directly from the timer callback.
    /// </summary>
    private void SendHoldBlinkFrame(int buttonId, bool red)
    {
        if (buttonId < 1 || buttonId > 8) return;
        // Clearing the cache makes the next SetLedState resend the committed colour even if it
        // equals the colour before the blink.
        lastLedStates[buttonId - 1] = null;
        // Both frames use the button's queue key, so during a backlog only the newest frame waits.
        SendOrQueueData(buttonId, red ? $"KWP{buttonId}LR\r" : $"KWP{buttonId}LF\r");
    }

    /// <summary>
    /// Repaint the committed colour once a hold has completed.
    /// </summary>
    private void RepaintAfterHold(int buttonId)
    {
        if (buttonId < 1 || buttonId > 8) return;
        lastLedStates[buttonId - 1] = null;
        // Sends the committed colour unconditionally, replacing whatever blink frame was last
        // shown.
        SendLedState(buttonId);
    }

    private void SendLedState(int buttonId)
    {
        if (buttonId < 1 || buttonId > 8)
            throw new ArgumentOutOfRangeException(nameof(buttonId), "Button Id must be between 1 and 8.");

        // Off, Red and Blue map to the LF, LR and LB suffixes.
        switch (this.ledStates[buttonId - 1])
        {
            case LedStates.Off:
                SendOrQueueData(buttonId, $"KWP{buttonId}LF\r");
                break;
            case LedStates.Red:
                SendOrQueueData(buttonId, $"KWP{buttonId}LR\r");
                break;
            case LedStates.Blue:
                SendOrQueueData(buttonId, $"KWP{buttonId}LB\r");
                break;
        }
    }

    /// <summary>
    /// Send a command immediately when idle, else queue it (latest wins per key).
    /// </summary>
    public void SendOrQueueData(int key, string pattern)
    {
        // The payload is encoded before taking the lock, keeping the locked section short.
        var bytes = TriggerInstance.GetPayloadBytes(pattern, hex: false);

        lock (lockObject)
        {
            // ResponseReceived means idle: send now and mark CommandSent, so the next caller
            // queues instead.
            if (currentSendState == States.ResponseReceived)
            {
                SetNewState(States.CommandSent, nameof(SendOrQueueData));
                SendData(bytes);
                return;
            }

            // Below 100 entries the command is stored or replaces its key's older one; at 100
            // entries every further command is logged and dropped, even one for a key already
            // queued.
            if (this.sendQueue.Count < 100)
            {
                this.sendQueue[key] = bytes;
                return;
            }

            this.log.LogWarning("Keypad {ControlSurfaceId}: send queue is full, dropping command: {Command}", this.ControlSurfaceId, pattern);
        }
    }

    /// <summary>
    /// Handles one received line: a six-byte button event, a seven-byte reply of the form RWP…\r
    /// that is accepted silently, or anything else, which is logged; in every case SendNextCommand
    /// runs afterwards so the queue keeps draining.
    /// </summary>
    protected override async Task CommandReceived(byte[] command)
    {
        // Button event: RW{state}{digit}P\r, state P = pressed
        if (command.Length == 6 && command[0] == 0x52 && command[1] == 0x57 && command[4] == 0x50 && command[5] == 0x0D)
        {
            // The button digit is ASCII, so "RWP3P\r" is button 3 (slot key 2) pressed; any state
            // byte other than 'P' counts as a release.
            var buttonId = command[3] - 0x30;
            var pressed = command[2] == 0x50;
            this.log.LogInformation("Keypad {ControlSurfaceId}: triggered Id={Id}, Value={Value}", this.ControlSurfaceId, buttonId, pressed);

            // Forgets the colour last sent for this button, so the next SetLedState for it sends
            // again.
            lastLedStates[buttonId - 1] = null;
            var slotKey = buttonId - 1;
            if (pressed && slots.TryGetValue(slotKey, out var assignment) && assignment.Action is not null)
            {
                // For hold-to-confirm buttons the action runs only inside the completion delegate
                // passed to the tracker, not on the press itself.
                if (HoldToConfirm.IsApplicable(assignment))
                {
                    var holdStart = Environment.TickCount64;
                    holdTracker.TryBeginHold(
                        slotKey,
                        (_) => SendHoldBlinkFrame(buttonId,
                            ((Environment.TickCount64 - holdStart) / HoldBlinkPhaseMS) % 2 == 0),
                        async () =>
                        {
                            // Repaints before running the action, so the button shows its
                            // committed colour instead of a blink frame.
                            RepaintAfterHold(buttonId);
                            await storageManager.ProcessTriggerAction(
                                assignment.Action,
                                ControlValueOrigins.Surface(this.ControlSurfaceId));
                        });
                }
                else
                {
                    // Buttons without hold-to-confirm act at once on press.
                    await storageManager.ProcessTriggerAction(
                        assignment.Action,
                        ControlValueOrigins.Surface(this.ControlSurfaceId));
                }
            }
            else if (!pressed)
            {
                // Any release cancels the slot's pending hold through the tracker and resends the
                // committed colour, overwriting a blink frame.
                holdTracker.CancelHold(slotKey);
                SendLedState(buttonId);
            }
        }
        else if (command.Length != 7 || command[0] != 0x52 || command[1] != 0x57 || command[2] != 0x50 || command[6] != 0x0D)
        {
            this.log.LogWarning("Keypad {ControlSurfaceId}: received unknown command length {Length}: {Command}", this.ControlSurfaceId, command.Length, System.Text.Encoding.ASCII.GetString(command).Replace("\r", "\\r"));
        }

        SendNextCommand();
    }

    /// <summary>
    /// All exceptions are caught and logged, because one that escaped this timer callback would be
    /// unhandled on a thread-pool thread.
    /// </summary>
    private void PingOrSendCallback(object? state)
    {
        try
        {
            if (tcpClient?.Connected is true)
            {
                lock (lockObject)
                {
                    if (!this.sendQueue.IsEmpty)
                    {
                        // When a queue is waiting and no response has come for over 100 000 ms
                        // (100 s), the first queued command is sent directly and the response
                        // timer restarts, with no change to the send state.
                        if (this.responseDuration.ElapsedMilliseconds > 100000)
                        {
                            this.log.LogWarning("Keypad {ControlSurfaceId}: response timed out", this.ControlSurfaceId);
                            var firstKey = this.sendQueue.Keys.FirstOrDefault();
                            if (this.sendQueue.TryRemove(firstKey, out var cmd))
                            {
                                this.responseDuration.Restart();
                                SendData(cmd);
                            }
                        }
                    }
                }

                // 1 s while still in Connected, so pings repeat until the state leaves Connected;
                // after that a ping follows 300 000 ms (5 min) of send silence.
                var interval = this.currentSendState == States.Connected ? 1000 : 300000;
                // Ping only while no commands are pending.
                if (this.sinceLastSend.ElapsedMilliseconds > interval && this.sendQueue.Count == 0)
                {
                    // A ping sent from Connected counts as a command, so later sends wait for its
                    // reply.
                    if (currentSendState == States.Connected)
                        SetNewState(States.CommandSent, nameof(PingOrSendCallback));
                    var bytes = TriggerInstance.GetPayloadBytes("KWPING\r", hex: false);
                    lock (lockObject)
                    {
                        SendData(bytes);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            this.log.LogWarning(ex, "Keypad {ControlSurfaceId}: exception occurred in PingOrSendCallback: {Message}", this.ControlSurfaceId, ex.Message);
        }
    }

    protected override void Connected()
    {
        lock (lockObject)
        {
            // Clearing the sent-colour cache makes each button's next SetLedState send; commands
            // queued before the reconnect are dropped.
            Array.Clear(lastLedStates);
            this.sendQueue.Clear();

            // Only move to Connected from the initial state.
            if (currentSendState == States.Disconnected)
                SetNewState(States.Connected, nameof(Connected));
        }
    }

    protected override void Disconnected()
    {
        // holdTracker is assigned in the constructor body, so it is still null if this override
        // runs before that.
        if (this.holdTracker is null)
        {
            return;
        }

        this.holdTracker.CancelAll();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Holds are cancelled before the tracker is disposed; then the timer and both
            // subscriptions are disposed, which stops new ticks and status notifications.
            this.holdTracker.CancelAll();
            this.holdTracker.Dispose();

            this.pingOrSendTimer?.Dispose();
            this.subscription?.Dispose();
            this.muteSubscription?.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Only these three colours have keypad commands.
    /// </summary>
    public enum LedStates
    {
        Off,
        Blue,
        Red
    }
}
