using System.Collections.Concurrent;

using JalneTec.RalriTia.BusinessLogic.ControlSurfaces;
using static JalneTec.RalriTia.BusinessLogic.ControlSurfaces.SoftTakeover;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Services.StreamDeckNetwork;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using Haukcode.MidiDevice;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

using BusinessObjectControlSurface = JalneTec.RalriTia.BusinessObject.ControlSurface;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Service that manages MIDI, OSC, and Stream Deck control surfaces.
/// Scans available devices on startup and maintains input and output connections.
/// Loads control surface configuration (with bank support) from storage on first use.
/// Broadcasts a SignalR event whenever a bank action switches the active bank.
/// </summary>
public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
{
	/// <summary>
	/// Blinks the hold-to-confirm LED on a held assignment's active-bank slot. The slot
	/// alternates in and out of <see cref="ActiveSurface.PressFlashSlots"/> every 250&#160;ms
	/// (so the bank-state SysEx builders emit white while it is in), and the slot LEDs are
	/// re-sent whenever that changes. The final LED state after the hold is restored by
	/// <c>ClearAkaiHoldBlink</c>, not here.
	/// </summary>
	private void BlinkAkaiHold(ActiveSurface surface, BusinessObject.ControlSurfaceAssignment assignment, long holdStartTicks)
	{
		// Only the APC20 SysEx protocol has per-slot hold blinking, and only slots 0 to 7 map to
		// the bank-state LEDs; any other slot index is ignored rather than indexing past that row.
		if (surface.LedProtocol != ControlSurfaceLedProtocol.AkaiApc20Sysex || assignment.SlotIndex < 0 || assignment.SlotIndex >= 8)
		{
			return;
		}

		// The phase flips every 250 ms counted from the hold start, so the slot starts lit.
		// Example: 600 ms into a hold gives 600 / 250 = 2, which is even, so the slot is on; 300
		// ms gives 1, which is odd, so it is off.
		bool on = ((Environment.TickCount64 - holdStartTicks) / HoldBlinkPhaseMS) % 2 == 0;

		bool changed;
		lock (lockObject)
		{
			bool wasFlashing = surface.PressFlashSlots.Contains(assignment.SlotIndex);

			if (on)
			{
				surface.PressFlashSlots.Add(assignment.SlotIndex);
			}
			else
			{
				surface.PressFlashSlots.Remove(assignment.SlotIndex);
			}

			// The LEDs are re-sent only on a phase change, so repeated calls within the same 250
			// ms window cost no MIDI traffic.
			changed = wasFlashing != on;
		}

		if (!changed)
		{
			return;
		}

		try
		{
			int activeBank = this.GetActiveBankIndex(surface);
			surface.BankLookup.TryGetValue(activeBank, out Dictionary<MidiAddress, BusinessObject.ControlSurfaceAssignment> activeLookup);

			// Cached-mode passthrough: re-render the active-bank cached grid with the hold
			// slot's color forced to white (on) or black (off).
			if (surface.SysExPassthrough && surface.AkaiProgramCache != null)
			{
				this.SendAkaiProgramWrite(surface, activeBank, activeLookup, overrideOnSlot: assignment.SlotIndex, overrideOnColor: on ? System.Drawing.Color.White : System.Drawing.Color.Black);
			}

			// The visible-LED path also runs for cached surfaces.
			this.SendAkaiVisibleLeds(surface, activeBank, activeLookup);
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Hold-to-confirm LED blink failed for surface '{Name}' slot {Slot}: {Message}",
				surface.Name, assignment.SlotIndex, ex.Message);
		}
	}

	/// <summary>
	/// Restores a hold-to-confirm slot's LED to its resting active/inactive state
	/// after a hold ends (cancelled/confirmed/released), by removing the slot from the
	/// blink set and re-sending the surface's full LED feedback.
	/// Safe even when no blink was ever applied: removing an absent slot simply leaves it
	/// at its resting state.
	/// </summary>
	private void ClearAkaiHoldBlink(ActiveSurface surface, BusinessObject.ControlSurfaceAssignment assignment)
	{
		// Uses the same guard as BlinkAkaiHold, so a slot that could never have been added to the
		// flash set is never cleared either.
		if (surface.LedProtocol != ControlSurfaceLedProtocol.AkaiApc20Sysex || assignment.SlotIndex < 0 || assignment.SlotIndex >= 8)
		{
			return;
		}

		lock (lockObject)
		{
			surface.PressFlashSlots.Remove(assignment.SlotIndex);
		}

		try
		{
			// Cached passthrough surfaces skip the program write, so the resend does not overwrite
			// the cached program colors.
			this.SendFullSurfaceLedFeedback(surface, this.GetActiveBankIndex(surface), programRefresh: !(surface.SysExPassthrough && surface.AkaiProgramCache != null));
		}
		catch
		{
		}
	}

	/// <summary>
	/// Looks up the assignment by id in the bank lookups or the global lookup and flashes it
	/// when it is not a continuous assignment.
	/// </summary>
	private void TryFlashPressFromLookup(int controlSurfaceId, int assignmentId)
	{
		ActiveSurface? surface;
		BusinessObject.ControlSurfaceAssignment? assignment = null;

		lock (lockObject)
		{
			if (!this.activeSurfaces.TryGetValue(controlSurfaceId, out surface))
			{
				return;
			}

			// Surfaces with no LED protocol have nothing to flash, so the assignment search is
			// skipped.
			if (surface.LedProtocol == ControlSurfaceLedProtocol.None)
			{
				return;
			}

			foreach (KeyValuePair<int, Dictionary<MidiAddress, BusinessObject.ControlSurfaceAssignment>> bank in surface.BankLookup)
			{
				foreach (BusinessObject.ControlSurfaceAssignment candidate in bank.Value.Values)
				{
					if (candidate.ControlSurfaceAssignmentId == assignmentId)
					{
						assignment = candidate;
						break;
					}
				}

				if (assignment != null)
				{
					break;
				}
			}

			// Bank lookups are searched first, so when an id appears in both, the banked entry
			// wins over the global one.
			if (assignment == null)
			{
				foreach (BusinessObject.ControlSurfaceAssignment candidate in surface.GlobalLookup.Values)
				{
					if (candidate.ControlSurfaceAssignmentId == assignmentId)
					{
						assignment = candidate;
						break;
					}
				}
			}
		}

		// Continuous assignments such as knobs and faders are never flashed; only discrete presses
		// are. The flash is fire-and-forget, so this method never waits on LED output.
		if (assignment != null && assignment.ContinuousAction == null)
		{
			_ = this.FlashPressAsync(surface!, assignment);
		}
	}

	/// <summary>
	/// Lights a pressed slot for <see cref="PressFlashDuration"/>, then repaints the slot with its
	/// configured feedback.
	/// </summary>
	private async Task FlashPressAsync(ActiveSurface surface, BusinessObject.ControlSurfaceAssignment assignment)
	{
		if (assignment.SlotIndex < 0 || assignment.SlotIndex >= 8)
		{
			return;
		}

		lock (lockObject)
		{
			surface.PressFlashSlots.Add(assignment.SlotIndex);
		}

		try
		{
			this.SendFullSurfaceLedFeedback(surface, this.GetActiveBankIndex(surface), programRefresh: false);
			await Task.Delay(PressFlashDuration);
		}
		finally
		{
			lock (lockObject)
			{
				surface.PressFlashSlots.Remove(assignment.SlotIndex);
			}

			this.SendFullSurfaceLedFeedback(surface, this.GetActiveBankIndex(surface), programRefresh: false);
		}
	}

	/// <summary>
	/// Sets the active bank index for the given control surface and broadcasts a SignalR event.
	/// </summary>
	/// <param name="controlSurfaceId">Control surface identifier.</param>
	/// <param name="bankIndex">The bank index to activate.</param>
	public async Task SetActiveBank(int controlSurfaceId, int bankIndex)
	{
		// The new bank is stored before any LED or takeover work, so GetActiveBankIndex and
		// StepActiveBank already see it while this method is still awaiting.
		this.storageManager.ControlSurfaceActiveBanks[controlSurfaceId] = bankIndex;

		this.log.LogInformation("ControlSurface {Id} active bank set to {BankIndex}.", controlSurfaceId, bankIndex);

		ActiveSurface? ledSurface;
		lock (this.lockObject)
		{
			this.activeSurfaces.TryGetValue(controlSurfaceId, out ledSurface);
		}

		if (ledSurface != null)
		{
			if (ledSurface.LedProtocol == ControlSurfaceLedProtocol.AkaiApc20Sysex)
			{
				// The APC20 bank flash is started without being awaited; other protocols await
				// their bank-change LED message before takeover seeding begins.
				this.FlashBankSwitchAsync(ledSurface, bankIndex);
			}
			else
			{
				await this.SendBankChangeLedAsync(ledSurface, bankIndex);
			}

			// Seed soft takeover state for new bank's knob assignments
			List<(int assignmentId, SeedResult result)> seedResults = new();
			lock (this.lockObject)
			{
				if (ledSurface.BankLookup.TryGetValue(bankIndex, out Dictionary<MidiAddress, BusinessObject.ControlSurfaceAssignment>? bankLookup))
				{
					foreach ((MidiAddress addr, BusinessObject.ControlSurfaceAssignment assignment) in bankLookup)
					{
						if (addr.Type == MidiMessageType.ControlChange)
						{
							// Macro targets have no readable value, so they are seeded from 0.
							byte currentRaw = assignment.ContinuousAction != null && assignment.ContinuousAction.Target != ContinuousActionTarget.Macro
								? ReadTargetAsRaw(assignment.ContinuousAction)
								: (byte)0;
							if (!ledSurface.TakeoverStates.TryGetValue(assignment.ControlSurfaceAssignmentId, out var state))
							{
								state = new KnobTakeoverState();
								ledSurface.TakeoverStates[assignment.ControlSurfaceAssignmentId] = state;
							}

							// Seeding arms takeover and keeps the last physical position, so a knob
							// whose physical position differs from the new bank's software value
							// cannot jump the target until it catches up.
							SeedResult result = Seed(state, currentRaw, resetPhysicalPosition: false);
							seedResults.Add((assignment.ControlSurfaceAssignmentId, result));
						}
					}
				}
			}

			// Emit the seeded value for each knob assignment
			foreach ((int assignmentId, SeedResult result) in seedResults)
			{
				// Values are published outside the lock so that subscribers can never run while
				// lockObject is held.
				this.continuousValueSubject.OnNext((controlSurfaceId, assignmentId, result.BroadcastValue, result.PhysicalValue, result.TakeoverActive, result.SoftwareValue));
			}

			if (ledSurface.OscClient != null)
			{
				// If feedback port is configured, send full surface feedback
				if (ledSurface.OscClient.FeedbackPort.HasValue)
				{
					// OSC full feedback is sent only when a feedback port is configured; a client
					// without one gets nothing here.
					this.SendOscFullSurfaceFeedback(ledSurface, bankIndex);
				}
			}
		}

		if (this.streamDeckServers.TryGetValue(controlSurfaceId, out StreamDeckServer? deckServer))
		{
			deckServer.OnBankChanged(bankIndex);
		}

		if (this.streamDeckNetworkServers.TryGetValue(controlSurfaceId, out StreamDeckNetworkServer? deckNetworkServer))
		{
			deckNetworkServer.OnBankChanged(bankIndex);
		}

		// A bank switch changes which assignment each grid slot resolves to — any hold
		// timers armed against the old bank's assignments must not fire
		// against the new bank's mapping
		this.midiHoldTracker.CancelAll();
		this.oscHoldTracker.CancelAll();

		try
		{
			ControlSurfaceBankChangedModel payload = new()
			{
				ControlSurfaceId = controlSurfaceId,
				ActiveBankIndex = bankIndex
			};
			// A SignalR failure is logged, not rethrown, so the bank switch above stays applied
			// even when clients are not notified.
			await this.hubContext.Clients.All.SendAsync(BankChangedSignalRName, payload);
		}
		catch (Exception ex)
		{
			this.log.LogWarning(ex, "Failed to broadcast bank-changed event over SignalR: {Message}", ex.Message);
		}
	}

	/// <summary>
	/// Snapshots the current software value (with physical/takeover state) of every
	/// continuous assignment reachable on the surface's active bank. When the surface is
	/// not active, the snapshots are read from the stored surface instead.
	/// </summary>
	public IReadOnlyList<ContinuousAssignmentSnapshot> GetContinuousSnapshots(int controlSurfaceId, BusinessObjectControlSurface? storedSurface = null)
	{
		List<ContinuousAssignmentSnapshot> snapshots = new();
		ActiveSurface? ledSurface;
		int activeBank;

		lock (this.lockObject)
		{
			if (!this.activeSurfaces.TryGetValue(controlSurfaceId, out ledSurface))
			{
				// When the surface is not active there is no takeover state, so values come from
				// storage instead; a null storedSurface gives an empty list.
				return this.GetDormantContinuousSnapshots(controlSurfaceId, storedSurface);
			}

			activeBank = this.GetActiveBankIndex(ledSurface);
		}

		// MIDI CC assignments from the global lookup, then the active bank (bank entries
		// replace global ones with the same id); OSC assignments with a continuous action likewise.
		Dictionary<int, BusinessObject.ControlSurfaceAssignment> knobAssignments = new();

		// Insertion order matters here: later writes overwrite earlier ones with the same
		// assignment id, so bank and OSC entries take precedence over global MIDI entries.
		foreach ((MidiAddress addr, BusinessObject.ControlSurfaceAssignment assignment) in ledSurface.GlobalLookup)
		{
			if (addr.Type == MidiMessageType.ControlChange)
			{
				knobAssignments[assignment.ControlSurfaceAssignmentId] = assignment;
			}
		}

		if (ledSurface.BankLookup.TryGetValue(activeBank, out Dictionary<MidiAddress, BusinessObject.ControlSurfaceAssignment>? bankLookup))
		{
			foreach ((MidiAddress addr, BusinessObject.ControlSurfaceAssignment assignment) in bankLookup)
			{
				if (addr.Type == MidiMessageType.ControlChange)
				{
					knobAssignments[assignment.ControlSurfaceAssignmentId] = assignment;
				}
			}
		}

		foreach ((OscAddress _, BusinessObject.ControlSurfaceAssignment assignment) in ledSurface.OscGlobalLookup)
		{
			if (assignment.ContinuousAction != null)
			{
				knobAssignments[assignment.ControlSurfaceAssignmentId] = assignment;
			}
		}

		if (ledSurface.OscBankLookup.TryGetValue(activeBank, out Dictionary<OscAddress, BusinessObject.ControlSurfaceAssignment>? oscBankLookup))
		{
			foreach ((OscAddress _, BusinessObject.ControlSurfaceAssignment assignment) in oscBankLookup)
			{
				if (assignment.ContinuousAction != null)
				{
					knobAssignments[assignment.ControlSurfaceAssignmentId] = assignment;
				}
			}
		}

		// Touchscreen-driven assignments have neither MidiBinding nor OscBinding, so no
		// lookup above sees them; include those with a continuous action that are global
		// or on the active bank.
		foreach (BusinessObject.ControlSurfaceAssignment ta in ledSurface.AllAssignments)
		{
			if (ta.MidiBinding == null && ta.OscBinding == null && ta.ContinuousAction != null &&
				(ta.Bank == null || ta.Bank.BankIndex == activeBank))
			{
				knobAssignments[ta.ControlSurfaceAssignmentId] = ta;
			}
		}

		foreach (BusinessObject.ControlSurfaceAssignment knobAssignment in knobAssignments.Values)
		{
			byte broadcastRaw;
			byte softwareValue;
			byte? physicalValue;
			bool takeoverActive;

			lock (this.lockObject)
			{
				if (ledSurface.TakeoverStates.TryGetValue(knobAssignment.ControlSurfaceAssignmentId, out KnobTakeoverState? state))
				{
					broadcastRaw = state.SoftwareValue;
					softwareValue = state.SoftwareValue;
					physicalValue = state.LastPhysicalValue;
					takeoverActive = state.TakeoverActive;
				}
				else if (knobAssignment.ContinuousAction == null)
				{
					// Without a continuous action there is no target to read, so the assignment is skipped.
					continue;
				}
				else
				{
					// Assignments that never had a controller event this session never got
					// takeover-seeded, so the target is the only authoritative value source
					softwareValue = broadcastRaw = ReadTargetAsRaw(knobAssignment.ContinuousAction!);
					physicalValue = null;
					takeoverActive = false;
				}
			}

			snapshots.Add(new ContinuousAssignmentSnapshot(knobAssignment.ControlSurfaceAssignmentId, broadcastRaw, physicalValue, takeoverActive, softwareValue));
		}

		return snapshots;
	}

	/// <summary>
	/// Dormant-surface half of <see cref="GetContinuousSnapshots"/>: no takeover state
	/// exists, so the software value is read straight from each continuous assignment's
	/// target, for the stored active bank (else the surface's lowest configured bank,
	/// else bank 0).
	/// </summary>
	private IReadOnlyList<ContinuousAssignmentSnapshot> GetDormantContinuousSnapshots(int controlSurfaceId, BusinessObjectControlSurface? storedSurface)
	{
		List<ContinuousAssignmentSnapshot> snapshots = new();

		if (storedSurface == null)
		{
			return snapshots;
		}

		int activeBank;
		if (this.storageManager.ControlSurfaceActiveBanks.TryGetValue(controlSurfaceId, out int stored))
		{
			activeBank = stored;
		}
		else
		{
			List<int> bankIndices = storedSurface.Banks.Select(b => b.BankIndex).OrderBy(i => i).ToList();
			// A surface with no stored active bank falls back to its lowest configured bank, or to
			// 0 when it has no banks.
			activeBank = bankIndices.Count > 0 ? bankIndices[0] : 0;
		}

		foreach (BusinessObject.ControlSurfaceAssignment assignment in storedSurface.Assignments)
		{
			if (assignment.Bank != null && assignment.Bank.BankIndex != activeBank)
			{
				continue;
			}

			// The trailing ContinuousAction check also covers a MIDI CC binding without an action,
			// which is skipped because there would be no target to read.
			if ((assignment.MidiBinding?.MessageType == MidiMessageType.ControlChange ||
				 (assignment.OscBinding != null && assignment.ContinuousAction != null) ||
				 (assignment.MidiBinding == null && assignment.OscBinding == null && assignment.ContinuousAction != null)) &&
				assignment.ContinuousAction != null)
			{
				byte value = ReadTargetAsRaw(assignment.ContinuousAction);
				snapshots.Add(new ContinuousAssignmentSnapshot(assignment.ControlSurfaceAssignmentId, value, null, false, value));
			}
		}

		return snapshots;
	}

	/// <summary>
	/// Advances to the next bank, wrapping to the first after the highest configured index.
	/// </summary>
	public async Task AdvanceToNextBank(int controlSurfaceId)
	{
		await this.StepActiveBank(controlSurfaceId, +1);
	}

	/// <summary>
	/// Advances to the previous bank, wrapping to the highest configured index from the first.
	/// </summary>
	public async Task AdvanceToPreviousBank(int controlSurfaceId)
	{
		await this.StepActiveBank(controlSurfaceId, -1);
	}

	private async Task StepActiveBank(int controlSurfaceId, int direction)
	{
		List<int>? bankIndices;

		lock (this.lockObject)
		{
			bankIndices = this.activeSurfaces.TryGetValue(controlSurfaceId, out ActiveSurface? ledSurface)
				? ledSurface.BankIndices.ToList()
				: null;
		}

		// With fewer than two banks there is nothing to step to, so the stored bank is left
		// unchanged.
		if (bankIndices == null || bankIndices.Count < 2)
		{
			return;
		}

		int current = this.storageManager.ControlSurfaceActiveBanks.TryGetValue(controlSurfaceId, out int active)
			? active
			: bankIndices[0];

		int currentPosition = bankIndices.IndexOf(current);
		// If the stored bank is no longer configured, stepping starts from the first bank's
		// position.
		if (currentPosition < 0)
		{
			currentPosition = 0;
		}

		// Double modulo keeps the position non-negative when stepping back from the first bank,
		// because C# % keeps the sign of the dividend. Example with 3 banks at position 0 and
		// direction -1: (-1 % 3 + 3) % 3 = (-1 + 3) % 3 = 2, the last bank.
		int nextPosition = ((currentPosition + direction) % bankIndices.Count + bankIndices.Count) % bankIndices.Count;

		await this.SetActiveBank(controlSurfaceId, bankIndices[nextPosition]);
	}

	/// <summary>
	/// Broadcasts a SignalR event indicating that a control surface's configuration has been updated.
	/// </summary>
	/// <param name="controlSurfaceId">Control surface identifier.</param>
	public async Task BroadcastSurfaceUpdated(int controlSurfaceId)
	{
		try
		{
			ControlSurfaceUpdatedModel payload = new()
			{
				ControlSurfaceId = controlSurfaceId
			};

			await this.hubContext.Clients.All.SendAsync(SurfaceUpdatedSignalRName, payload);
		}
		catch (Exception ex)
		{
			this.log.LogWarning(ex, "Failed to broadcast surface-updated event over SignalR: {Message}", ex.Message);
		}
	}

	private async Task BroadcastButtonPressedCore(int controlSurfaceId, int assignmentId, string? label, int? bankIndex)
	{
		try
		{
			ControlSurfaceButtonPressedModel payload = new()
			{
				ControlSurfaceId = controlSurfaceId,
				ControlSurfaceAssignmentId = assignmentId,
				SequenceId = Interlocked.Increment(ref this.buttonPressedSequence),
				Timestamp = DateTimeOffset.UtcNow,
				AssignmentLabel = label,
				BankIndex = bankIndex
			};

			await this.hubContext.Clients.All.SendAsync(ButtonPressedSignalRName, payload);
		}
		catch (Exception ex)
		{
			this.log.LogWarning(ex, "Failed to broadcast button-pressed event over SignalR: {Message}", ex.Message);
		}
	}

	/// <summary>
	/// Whether the KeyDigital KD-WP8 surface identified by <paramref name="controlSurfaceId"/>
	/// currently has a TCP connection to its keypad.
	/// </summary>
	public bool IsKeyDigitalConnected(int controlSurfaceId)
	{
		return this.keyDigitalServers.TryGetValue(controlSurfaceId, out KeyDigitalKeypad8? server) && server.IsDeviceConnected;
	}

	/// <summary>
	/// Creates and starts a <see cref="KeyDigitalKeypad8"/> for every enabled
	/// <c>ControlSurfaceTransport.KeyDigital</c> surface, disposing any current ones
	/// first (idempotent across scan iterations, like StreamDeck/MIDI).
	/// </summary>
	private void StartKeyDigitalSurfaces(IList<BusinessObjectControlSurface> surfaces)
	{
		// Existing keypads are disposed and cleared first, so repeated scans never leave two
		// clients for the same surface; disposal errors are ignored so one bad keypad cannot stop
		// the restart.
		foreach (KeyDigitalKeypad8 existing in this.keyDigitalServers.Values)
		{
			try { existing.Dispose(); } catch { }
		}
		this.keyDigitalServers.Clear();

		foreach (BusinessObjectControlSurface surface in surfaces.Where(s => s.Enabled && s.Transport == ControlSurfaceTransport.KeyDigital))
		{
			// A keypad is started only with a non-blank address and a positive port; otherwise it
			// is logged and skipped.
			if (string.IsNullOrWhiteSpace(surface.NetworkAddress) || !surface.NetworkPort.HasValue || surface.NetworkPort.Value <= 0)
			{
				this.log.LogWarning("ControlSurface '{Name}' ({Id}) is KeyDigital but has no network address/port configured; not started.", surface.Name, surface.ControlSurfaceId);
				continue;
			}

			try
			{
				KeyDigitalKeypad8 keypad = new(this.loggerFactory.CreateLogger<KeyDigitalKeypad8>(), surface, this.storageManager, this.configManager, this.portOperationManager, 300000);
				this.keyDigitalServers[surface.ControlSurfaceId] = keypad;
				this.log.LogInformation("ControlSurface '{Name}' ({Id}) started as KeyDigital KD-WP8 at {Address}:{Port}.", surface.Name, surface.ControlSurfaceId, surface.NetworkAddress, surface.NetworkPort);
			}
			catch (Exception ex)
			{
				this.log.LogError(ex, "Failed to start KeyDigital surface '{Name}' ({Id}): {Message}", surface.Name, surface.ControlSurfaceId, ex.Message);
			}
		}
	}

	internal void StartMidiDeviceWatcher()
	{
		this.midiDeviceWatcher.DeviceListChanged += (_, _) =>
		{
			this.log.LogInformation("MIDI device list changed - reconciling USB control surfaces");
			// The watcher only signals a change; reconciling happens in whatever subscribes to
			// usbDeviceListChanged.
			this.usbDeviceListChanged.OnNext(System.Reactive.Unit.Default);
		};
		this.midiDeviceWatcher.Start();
	}

	/// <summary>
	/// Releases all control surface resources.
	/// </summary>
	public async ValueTask DisposeAsync()
	{
		// Stop all hold timers up front: the middle of this method yields to
		// the thread pool (StreamDeck servers disposed via Task.WhenAll below), so a
		// stale hold timer firing mid-dispose could otherwise confirm assignments
		// against surfaces that are in the middle of being torn down.
		this.midiHoldTracker.CancelAll();
		this.oscHoldTracker.CancelAll();

		this.midiDeviceWatcher.Dispose();

		List<ActiveSurface> snapshot;
		lock (this.lockObject)
		{
			// Surfaces are copied and cleared under the lock, so lookups running concurrently find
			// nothing while the devices are being disposed outside it.
			snapshot = this.activeSurfaces.Values.ToList();
			this.activeSurfaces.Clear();
		}

		foreach (ActiveSurface surface in snapshot)
		{
			if (surface.Input != null)
			{
				try
				{
					// The MIDI subscription is disposed before its input, so no handler runs
					// against a disposed input device.
					surface.MidiSubscription?.Dispose();
				}
				catch
				{
					// Ignore disposal errors during shutdown
				}

				try
				{
					surface.Input.Dispose();
				}
				catch
				{
					// Ignore disposal errors during shutdown
				}
			}

			if (surface.Output != null)
			{
				try
				{
					surface.Output.Dispose();
				}
				catch
				{
					// Ignore disposal errors during shutdown
				}
			}

			await this.RefreshRtpMidiSessionAsync(surface);
			await this.RefreshNetworkMidi2SessionAsync(surface);
		}

		// Dispose all StreamDeck servers in parallel.
		this.log.LogInformation("Disposing {Count} StreamDeck server(s).", this.streamDeckServers.Count);
		// Each server runs on the thread pool with its own catch, so one slow or failing server
		// neither serializes nor aborts the others.
		await Task.WhenAll(this.streamDeckServers.Values.Select(s => Task.Run(async () =>
		{
			try { await s.DisposeAsync(); } catch { }
		})));
		this.streamDeckServers.Clear();
		this.log.LogInformation("StreamDeck servers disposed.");

		// Dispose KeyDigital KD-WP8 keypad clients
		foreach (KeyDigitalKeypad8 keypad in this.keyDigitalServers.Values)
		{
			try { keypad.Dispose(); } catch { }
		}
		this.keyDigitalServers.Clear();
	}

	/// <summary>
	/// Enables scanning for hardware control surfaces after the database has been initialized.
	/// </summary>
	public void EnableScanning()
	{
		this.scanningEnabled = true;
	}

	/// <summary>
	/// Scans for available MIDI and OSC input and output devices and updates
	/// the internal map of active control surfaces.
	/// Loads configuration from storage on the first call.
	/// </summary>
	public async Task ScanDevices()
	{
		if (!this.scanningEnabled)
		{
			this.log.LogDebug("Ignoring control surface scan request before database initialization");
			return;
		}

		// scanLock serializes scans, so overlapping scan requests cannot start or dispose the same
		// devices twice.
		await this.scanLock.WaitAsync();
		try
		{
			await this.ScanDevicesCore();
		}
		finally
		{
			this.scanLock.Release();
		}
	}

	/// <summary>
	/// Determines whether a control surface transport attaches a local USB MIDI or Stream Deck device.
	/// </summary>
	/// <param name="transport">Transport value to classify.</param>
	/// <returns>True for local USB transports; otherwise false for network transports.</returns>
	private static bool IsLocalUsbTransport(ControlSurfaceTransport transport)
	{
		// Matching is done on the enum name, so renaming the Midi or StreamDeck members silently
		// makes them count as network transports.
		return transport.ToString() switch
		{
			"Midi" => true,
			"StreamDeck" => true,
			_ => false
		};
	}
}
