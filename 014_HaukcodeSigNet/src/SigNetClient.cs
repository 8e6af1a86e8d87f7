using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using Haukcode.HighPerfComm;
using Haukcode.SigNet.Internal;
using Haukcode.SigNet.Keys;
using Haukcode.SigNet.Model;
using Haukcode.SigNet.Security;
using OperatingSystem = System.OperatingSystem;

namespace Haukcode.SigNet;

/// <summary>
/// A SigNet device: sender, listener and endpoint replier (spec 7.1).
/// A device is all of these simultaneously - there are no roles.
/// </summary>
public class SigNetClient : Client<SigNetClient.SendData, ReceiveDataPacket>
{
	public class SendData(IPEndPoint destination) : HighPerfComm.SendData {
		public IPEndPoint Destination { get; set; } = destination;
		public SocketAddress DestinationAddress { get; set; } = destination.Serialize();
		internal SendKind Kind { get; set; }
	}

	internal enum SendKind {
		Other,
		Level,
		Sync
	}

	private sealed class StreamState {
		public uint SessionId;
		public bool HasPriority;
		public long LastSeenTimestamp;
		public int WindowPackets;
		public long WindowStartTimestamp;
		public ushort PacketRate;
		public int HeldLength;
		public bool HeldValid;
		public double HeldTimestampMS;
		public IPEndPoint? HeldSource;
		public IPEndPoint? HeldDestination;
		public uint HeldSequence;
		public byte Priority = DefaultPriority;
		public IPAddress Address = IPAddress.Any;
		public readonly byte[] Held = new byte[512];
	}

	private sealed class SyncState {
		public bool Active;
		public long LastSyncTimestamp;
	}

	/// <summary>SigNet operates on the unicast port 5683 / multicast port 5683 (spec 8.1)</summary>
	public const int DefaultPort = 5683;

	/// <summary>Multicast packets are sent with TTL 32 (spec 8.1)</summary>
	public const int MulticastTtl = 32;

	/// <summary>The deprecated endpoint capability bit, which is never advertised</summary>
	private const uint DeprecatedSupplyRdmBit = 8;

	/// <summary>Maximum payload of GetSetResponse (spec 6.4.2.5.7): command followed by the change count</summary>
	private const int SetReplyLength = 3;

	/// <summary>The UDP receive buffer (spec 8.2). The Linux kernel doubles this amount.</summary>
	public const int ReceiveBufferSize = 2720000;

	/// <summary>A size which accommodates all reasonable datagrams; anything larger is forwarded to subscribers for rejection (spec 8.2)</summary>
	private const int PacketBufferSize = 1500;

	/// <summary>The UDP send buffer of each sender socket</summary>
	private const int SendBufferSize = 2720000;

	/// <summary>The lane used for device-level messages</summary>
	public const ushort AdminLane = 0;

	/// <summary>On-demand reply responses are delayed by up to this amount (spec 6.4.1.2.4.1)</summary>
	public static readonly TimeSpan PollBackoffMax = TimeSpan.FromMilliseconds(1000);

	/// <summary>A sender re-announces each universe it acts as an owner for every 5 seconds (spec 6.2.5.1)</summary>
	public static readonly TimeSpan UniverseAnnounceInterval = TimeSpan.FromSeconds(5);

	/// <summary>Interval over which a node is announced as lost if it stops answering (spec 6.4.1.2.2, 6.4.1.2.4.2)</summary>
	public static readonly TimeSpan PollTime = TimeSpan.FromSeconds(3);

	/// <summary>Unanswered Polls before a node is announced as lost (spec 6.4.1.2.2)</summary>
	public const int NodeLostPollCycles = 3;

	/// <summary>The delay between consecutive DmxMergeIterativeEndpoint replies (spec 6.4.2.5.7.1)</summary>
	public static readonly TimeSpan EndpointSpacingDelay = TimeSpan.FromMilliseconds(1);

	/// <summary>Interval of the periodic receive timeout, universe announcement and lost mode checks</summary>
	private static readonly TimeSpan HousekeepingInterval = TimeSpan.FromMilliseconds(50);

	/// <summary>Repeat interval for a sustained security event class (spec 6.4.3)</summary>
	private static readonly TimeSpan SecurityEventInterval = TimeSpan.FromSeconds(1);

	/// <summary>
	/// Properties which are always reported, even without a matching endpoint (spec 6.4.1.2.3). Empty
	/// Set bodies are permitted by spec 7.3.5.
	/// </summary>
	private static readonly ushort[] rootTids = new ushort[]
	{
		Tids.EndpointList, Tids.Identify, Tids.DeviceLabel, Tids.RebootDevice, Tids.DeviceStatus,
		Tids.Tid, Tids.BootNotification, Tids.FirmwareInformation, Tids.DeviceRoles, Tids.ModelName, Tids.SecurityEvents
	};

	/// <summary>
	/// Properties replicated for the root and for each endpoint (spec 6.4.1.2.4.1). Level Foldback is
	/// added only when a provider is registered.
	/// </summary>
	private static readonly ushort[] dataTids = new ushort[]
	{
		Tids.EndpointUniverse, Tids.EndpointLabel, Tids.EndpointPhysical, Tids.EndpointCapabilities,
		Tids.EndpointDirection, Tids.EndpointStatus, Tids.FailoverConfiguration, Tids.RefreshCapability,
		Tids.NotificationScope, Tids.BackupTarget, Tids.DmxMergeIterativeEndpoint
	};

	/// <summary>Data-plane properties plus Level Foldback (spec 6.4.5), used when a provider is registered</summary>
	private static readonly ushort[] dataTidsWithFoldback;

	private uint sessionId;
	private bool sessionExhausted;
	private ushort messageId;
	private long lastLevelSentTimestamp;
	private readonly uint[] laneSequence = new uint[65536];
	private readonly HashSet<ushort> activeUniverses = new();
	private readonly CancellationTokenSource lifetimeCts = new();
	private System.Threading.ITimer? housekeepingTimer;
	private CancellationTokenSource? pendingReplyCts;
	/// <summary>Universes lost by a sender (spec 6.2.4.2)</summary>
	public IObservable<UniverseLostEvent> OnUniverseLost => universeLostSubject.AsObservable();

	/// <summary>Security events detected by this device as a verifier</summary>
	public IObservable<SecurityEvent> OnSecurityEvent => securityEventSubject.AsObservable();

	private readonly ISubject<UniverseLostEvent> universeLostSubject = new System.Reactive.Subjects.Subject<UniverseLostEvent>();
	private readonly ISubject<SecurityEvent> securityEventSubject = new System.Reactive.Subjects.Subject<SecurityEvent>();

	/// <summary>Per-class verification event counts, indexed by <see cref="VerifyResult"/>. Read via <see cref="System.Threading.Interlocked"/>.</summary>
	private readonly long[] verifyCounts = new long[Enum.GetValues<VerifyResult>().Max(result => (int)result) + 1];

	/// <summary>
	/// The multicast groups joined with the socket holding each membership and a reference count: the
	/// time group and one group per joined universe.
	/// </summary>
	private readonly Dictionary<IPAddress, (Socket Socket, int References)> memberships = new();

	private readonly object subscriptionLock = new();
	private readonly object securityLock = new();
	private readonly uint[] securityEventCounts = new uint[Enum.GetValues<SecurityEventCode>().Max(code => (int)code) + 1];
	private readonly IPAddress[] securityEventSources = new IPAddress[Enum.GetValues<SecurityEventCode>().Max(code => (int)code) + 1];
	private readonly long[] securityEventSent = new long[Enum.GetValues<SecurityEventCode>().Max(code => (int)code) + 1];
	private readonly object replyLock = new();
	private readonly SubscribeModes[] subscriptions = new SubscribeModes[64000];
	private readonly Dictionary<(ulong SenderId, ushort Universe), StreamState> streams = new();
	private readonly Dictionary<ulong, SyncState> syncStates = new();
	private readonly SigNetPacket receivePacket = new();
	private readonly ReceiveDataPacket receiveScratch = new();
	private readonly ReceiveDataPacket releaseScratch = new();
	private readonly Dictionary<IPAddress, IPEndPoint> receiveDestinationCache = new();

	private readonly object sendLock = new();
	private readonly ConcurrentDictionary<IPAddress, IPEndPoint> endPointCache = new();
	private readonly ConcurrentDictionary<IPEndPoint, SocketAddress> socketAddressCache = new();

	private readonly Socket[] sendSockets;
	private readonly SigNetKeys keys;
	private readonly ISessionIdStore sessionIdStore;
	private readonly System.TimeProvider timeProvider;
	private readonly IPEndPoint localEndPoint;          // holds the bound port
	private readonly DeliveryRelay relay;
	private readonly SigNetPacketVerifier verifier;
	/// <summary>The receive socket. Non-null between Initialize and Dispose.</summary>
	private Socket? listenSocket;
	/// <summary>On Linux, the dedicated membership sockets; null elsewhere</summary>
	private List<Socket>? membershipSockets;
	/// <summary>Kernel receive timestamping on the receive socket; null when unavailable</summary>
	private IReceiveTimestamping? timestampedReceiver;

	/// <summary>
	/// Start the device: open sockets, start a Session and send the boot notification.
	/// </summary>
	/// <param name="channelWriter">Receives the levels and syncs of subscribed universes</param>
	/// <param name="channelWriterComplete">Called once when the client stops receiving</param>
	public SigNetClient(SigNetKeys keys, Tuid tuid, SigNetDeviceInfo deviceInfo, ISessionIdStore sessionIdStore, IPAddress localAddress, Func<ReceiveDataPacket, Task> channelWriter, Action channelWriterComplete, string scope = SigNetUri.DefaultScope, int port = DefaultPort, int senderCount = 1, int replayTableCapacity = ReplayProtection.MinimumCapacity)
		: base(port, CheckArguments(keys, tuid, deviceInfo, sessionIdStore, localAddress, scope, port), DeliveryRelay.Create(channelWriter, out var deliveryRelay), channelWriterComplete, senderCount)
	{
		relay = deliveryRelay;
		verifier = new SigNetPacketVerifier(keys, scope, tuid, new ReplayProtection(replayTableCapacity));
		this.keys = keys;
		Tuid = tuid;
		Scope = scope;
		this.deviceInfo = deviceInfo;
		this.sessionIdStore = sessionIdStore;
		timeProvider = TimeProvider.System;
		endpointTable = SigNetEndpointTable.Create(deviceInfo.Endpoints, null);
		localEndPoint = new IPEndPoint(localAddress, port);
		levelPacketWriter = WritePendingLevelPacket;
		pendingSendDataFactory = BuildPendingSendData;

		var bindIP = localAddress;

		sendSockets = new Socket[senderThreads];

		for (int i = 0; i < sendSockets.Length; i++)
		{
			var sendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			Network.Utils.SetSocketOptions(sendSocket);
			sendSocket.SendBufferSize = SendBufferSize;

			// On Linux the send sockets stay unbound. The outgoing interface is still set by
			// MulticastInterface.
			if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
				sendSocket.Bind(new IPEndPoint(bindIP, 0));

			sendSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, MulticastTtl);
			// Loopback is off, so this device does not receive its own multicast packets.
			sendSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastLoopback, false);
			sendSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, bindIP.GetAddressBytes());
			sendSockets[i] = sendSocket;
		}

		// The Session is set up before the first signed packet below. A store that is exhausted or
		// failing makes the constructor throw.
		StartSession();

		// A device always includes the time group; universe groups join with JoinUniverse (spec 8.3.4).
		if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			AddMembership(SigNetMulticast.Time);

		// This repeats the attempt made in InitializeReceiveSocket. It relies on listenSocket
		// having been created by the base constructor.
		timestampedReceiver = ReceiveTimestamping.TryCreate(listenSocket!);

		ScheduleOnBootNotification();
		// The boot announcement goes out at once. ScheduleOnBootNotification sends the PollReply
		// again 0 to 1 s later.
		QueueSigned(SigNetPath.Node(Scope, Tuid, 0), 0, BuildAnnouncementPayload());
		housekeepingTimer = timeProvider.CreateTimer(_ => Housekeeping(), null, HousekeepingInterval, HousekeepingInterval);
	}

	private static int CheckArguments(SigNetKeys keys, Tuid tuid, SigNetDeviceInfo deviceInfo, ISessionIdStore sessionIdStore, IPAddress localAddress, string scope, int port)
	{
		ArgumentNullException.ThrowIfNull(keys);
		ArgumentNullException.ThrowIfNull(deviceInfo);
		ArgumentNullException.ThrowIfNull(sessionIdStore);
		// Builds the table once only to validate the endpoints, so a bad configuration fails
		// before any socket opens.
		SigNetEndpointTable.Create(deviceInfo.Endpoints, null);
		ArgumentNullException.ThrowIfNull(localAddress);
		SigNetUri.CheckScope(scope);

		if (tuid.IsReserved)
			throw new ArgumentException("Device ids 0xFFFFFFF0 to 0xFFFFFFFF are reserved (spec 6.6)", nameof(tuid));

		if (port is <= 0 or > 65535)
			throw new ArgumentException("Invalid port", nameof(port));

		// Passed to the base constructor as the packet buffer size.
		return PacketBufferSize;
	}

	/// <summary>The device's Tuid</summary>
	public Tuid Tuid { get; }

	/// <summary>The security scope, identically configured on all devices (spec 8.3.1)</summary>
	public string Scope { get; }
	/// <summary>The local endpoint</summary>
	public new IPEndPoint LocalEndPoint => localEndPoint;

	/// <summary>The transport's name in source names and URIs</summary>
	public string TransportScheme => SigNetUri.Prefix;
	private volatile SigNetDeviceInfo deviceInfo;

	/// <summary>The device identity, status and endpoint configuration this device replies with</summary>
	public SigNetDeviceInfo DeviceInfo {
		get => deviceInfo;
		set {
			ArgumentNullException.ThrowIfNull(value);

			// The SoemCode is fixed for the lifetime of the device. Other fields can change via
			// ReplaceDeviceInfo.
			if (value.SoemCode != deviceInfo.SoemCode)
				throw new ArgumentException("The SoemCode cannot change while running", nameof(value));

			ReplaceDeviceInfo(value);
		}
	}
	private volatile SigNetEndpointTable endpointTable;

	/// <summary>The discretized endpoint table (spec 6.4.1.3)</summary>
	public SigNetEndpointTable Endpoints => endpointTable;

	/// <summary>Look-back replay protection (spec 6.6.1.5); configurable before packets flow</summary>
	public ReplayProtection ReplayProtection => verifier.ReplayProtection;

	/// <summary>Whether kernel receive timestamping is in use</summary>
	public bool KernelReceiveTimestampsActive => timestampedReceiver != null;

	/// <summary>Whether kernel receive timestamps have actually been observed</summary>
	public bool KernelReceiveTimestampsObserved => timestampedReceiver?.KernelTimestampsObserved ?? false;

	/// <summary>The receive buffer size granted by the kernel; on Linux the reported (doubled) amount is halved</summary>
	public int? ActualReceiveBufferSize {
		get {
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
				return listenSocket is { } socket ? socket.ReceiveBufferSize / 2 : null;

			return listenSocket?.ReceiveBufferSize;
		}
	}

	/// <summary>Per-class verification event counts</summary>
	public IReadOnlyDictionary<VerifyResult, long> GetVerifyCounts() {
		var result = new Dictionary<VerifyResult, long>();

		foreach (var ec in Enum.GetValues<VerifyResult>()) {
			result[ec] = Interlocked.Read(ref verifyCounts[(int)ec]);
		}

		return result;
	}


	private int subscribedUniverseCount;

	public void SignalLinkUp() { verifier.SignalLinkUp(); }

	protected override void Dispose(bool disposing) {
		if (disposing) {
			// Cancelling first stops boot and reply tasks and the timer before the sockets close.
			lifetimeCts.Cancel();
			housekeepingTimer?.Dispose();
		}

		base.Dispose(disposing);

		if (disposing) {
			// Send sockets can be null if the constructor threw midway.
			foreach (var sendSocket in sendSockets ?? Array.Empty<Socket>()) {
				if (sendSocket == null) continue;
				try { sendSocket.Shutdown(SocketShutdown.Both); } catch { }
				sendSocket.Close();
				sendSocket.Dispose();
			}

			lifetimeCts.Dispose();
		}
	}

	internal Func<IPEndPoint, byte[], bool>? SendInterceptor { get; set; }

	protected override int SendPacket(SendData sendData, ReadOnlyMemory<byte> payload, int senderIndex) {
		PaceSend(sendData.Kind);
		// When the interceptor returns true the packet is reported as sent in full without
		// touching the socket.
		var result = (SendInterceptor?.Invoke(sendData.Destination, payload.ToArray()) ?? false)
			? payload.Length
			: sendSockets[senderIndex].SendTo(payload.Span, SocketFlags.None, sendData.DestinationAddress);
		NoteSent(sendData.Kind);
		return result;
	}

	protected override int ReceiveData(Memory<byte> memory, out IPEndPoint? remoteEndPoint, out IPAddress? destinationAddress) {
		if (!MemoryMarshal.TryGetArray<byte>(memory, out var segment))
			throw new InvalidOperationException("Expected an array-backed receive buffer");

		if (timestampedReceiver != null) {
			var length = timestampedReceiver.Receive(segment, out remoteEndPoint, out destinationAddress, out var timestamp);
			KernelReceiveTimestampNS = timestamp;
			return length;
		}

		var flags = SocketFlags.None;
		EndPoint endPoint = blankEndpoint;

		var bytesReceived = listenSocket!.ReceiveMessageFrom(segment.Array, segment.Offset, segment.Count, ref flags, ref endPoint, out var info);

		remoteEndPoint = endPoint as IPEndPoint;
		destinationAddress = info.Address;

		return bytesReceived;
	}

	protected override void InitializeReceiveSocket() {
		listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
		listenSocket.ReceiveBufferSize = ReceiveBufferSize;
		Network.Utils.SetSocketOptions(listenSocket);

		// Runs from the base constructor, before localEndPoint is set
		listenSocket.Bind(new IPEndPoint(IPAddress.Any, base.LocalEndPoint.Port));

		if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			membershipSockets = new List<Socket>();

		timestampedReceiver = ReceiveTimestamping.TryCreate(listenSocket);
	}

	protected override void DisposeReceiveSocket() {
		try { listenSocket?.Shutdown(SocketShutdown.Both); } catch { }
		listenSocket?.Close();
		listenSocket?.Dispose();
		listenSocket = null;

		if (membershipSockets is { } sockets) {
			foreach (var socket in sockets)
				socket.Dispose();

			membershipSockets = null;
		}

		lock (subscriptionLock) {
			memberships.Clear();
		}

		timestampedReceiver = null;
	}

	/// <summary>
	/// Joins a multicast group with reference counting. On Linux joins go over dedicated sockets, adding a
	/// socket when the last one runs out of memberships (IP_MAX_MEMBERSHIPS); on other platforms joins use
	/// the bound receive socket.
	/// </summary>
	private void AddMembership(IPAddress group) {
		lock (subscriptionLock) {
			ObjectDisposedException.ThrowIf(listenSocket == null, this);

			if (memberships.TryGetValue(group, out var existing)) {
				memberships[group] = (existing.Socket, existing.References + 1);
				return;
			}

			// Every join names the configured local interface, which is also the multicast
			// interface of the send sockets.
			var option = new MulticastOption(group, localEndPoint.Address);
			Socket socket;

			if (membershipSockets == null) {
				socket = listenSocket;
				socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, option);
			} else {
				socket = AddLinuxMembership(option);
			}

			memberships[group] = (socket, 1);
		}
	}

	private Socket AddLinuxMembership(MulticastOption option) {
		// New joins go only to the newest socket. When it reports NoBufferSpaceAvailable (the per
		// socket IP_MAX_MEMBERSHIPS limit) a new socket is opened.
		if (membershipSockets!.Count > 0) {
			var candidate = membershipSockets[^1];

			try {
				candidate.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, option); 
				return candidate;
			} catch (SocketException ex) when (ex.SocketErrorCode == SocketError.NoBufferSpaceAvailable) { }
		}

		var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

		try {
			socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, option);
		} catch {
			// A failing join leaves no stray socket behind.
			socket.Dispose();
			throw;
		}

		membershipSockets.Add(socket);
		return socket;
	}

	private void DropMembership(IPAddress group) {
		lock (subscriptionLock) {
			if (!memberships.TryGetValue(group, out var existing))
				return;

			if (existing.References > 1) {
				memberships[group] = (existing.Socket, existing.References - 1);
				return;
			}

			memberships.Remove(group);

			try {
				existing.Socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.DropMembership, new MulticastOption(group, localEndPoint.Address));
			} catch (SocketException e) {
				errorSubject.OnNext(e);
			}
		}
	}

	private void CountVerifyResult(VerifyResult result) => Interlocked.Increment(ref verifyCounts[(int)result]);

	/// <summary>
	/// Level Foldback provider (spec 6.4.5): fills the current level frame for a subscribed universe into
	/// the supplied span and returns the number of bytes written.
	/// </summary>
	public LevelFoldbackProvider? LevelFoldback { get; set; }

	private ushort[] DataTids => LevelFoldback != null ? dataTidsWithFoldback : dataTids;

	/// <summary>Whether this pure sender is currently in lost mode (spec 6.4.1.2.4.2)</summary>
	public bool IsInLostMode => lostMode;

	private long lastPollTimestamp;

	private long lastAnnounceTimestamp;
	private long lastNodeLostTimestamp;
	private bool lostMode;

	private void Housekeeping() {
		try {
			CheckReceiveTimeouts();

			if (timeProvider.GetElapsedTime(Interlocked.Read(ref lastAnnounceTimestamp)) >= UniverseAnnounceInterval) {
				Interlocked.Exchange(ref lastAnnounceTimestamp, timeProvider.GetTimestamp());
				AnnounceActiveUniverses();
			}

			CheckLostMode();
		}
		catch (ObjectDisposedException) { }
		catch (Exception ex) {
			errorSubject.OnNext(ex);
		}
	}

	private void AnnounceActiveUniverses() {
		lock (sendLock) {
			if (activeUniverses.Count == 0 || !IsOperational)
				return;

			var announcements = new List<UniverseAnnouncement>(activeUniverses.Count);

			foreach (var universe in activeUniverses) {
				announcements.Add(new UniverseAnnouncement(universe, UniverseCommand.Join, null, GetOutputEndpointLocked(universe)));
			}

			QueueUniverseAnnouncementLocked(announcements);
		}
	}

	/// <summary>
	/// Queues announcements as UniverseAnnouncementList packets which fit the transmit buffer (spec 6.4.4.1).
	/// </summary>
	private void QueueUniverseAnnouncementLocked(IReadOnlyList<UniverseAnnouncement> announcements) {
		// At most 92 announcements per packet, each a 4 byte TLV header and 9 bytes of value.
		// Example: 92 × 13 = 1196 bytes, within a 1200 byte buffer, and 200 universes become
		// packets of 92, 92 and 16.
		for (int offset = 0; offset < announcements.Count; offset += 92) {
			var count = Math.Min(92, announcements.Count - offset);
			var content = new byte[count * 13];

			var writer = new TlvWriter(content);

			for (int i = 0; i < count; i++) {
				announcements[offset + i].WriteTo(writer.Reserve(Tids.UniverseAnnouncementList, 9));
			}

			QueueSignedLocked(SigNetPath.Node(Scope, Tuid, 0), 0, content);
		}

	}

	private void ScheduleOnBootNotification() {
		// A Node sends its first PollReply 0 to 1 second after startup (spec 6.4.1.2.3)
		var delay = TimeSpan.FromMilliseconds(Random.Shared.Next((int)PollBackoffMax.TotalMilliseconds + 1));
		var token = lifetimeCts.Token;

		_ = Task.Run(async () => {
			try {
				await Task.Delay(delay, timeProvider, token).ConfigureAwait(false);
				QueueSigned(SigNetPath.Node(Scope, Tuid, 0), 0, BuildAnnouncementPayload());
			} catch (OperationCanceledException) {
			} catch (Exception ex) {
				errorSubject.OnNext(ex);
			}
		}, token);
	}

	/// <summary>Builds a lean Node announcement (spec 7.3.7): identity, status, endpoint count and no endpoint detail</summary>
	private byte[] BuildAnnouncementPayload() {
		var info = deviceInfo;
		var content = new byte[1200];
		var writer = new TlvWriter(content);

		WritePollReply(ref writer, info);

		writer.WriteByte(Tids.BootNotification, 1);
		writer.WriteUInt32(Tids.DeviceRoles, (uint)info.Roles);
		writer.WriteUInt16(Tids.EndpointList, (ushort)endpointTable.Count);
		writer.WriteByte(Tids.Identify, 0);

		return writer.Written.ToArray();
	}

	private void CheckLostMode() {
		// Only devices with the Node role track lost mode, so for other devices the flag never
		// changes.
		if (!deviceInfo.Roles.HasFlag(SigNetRoles.Node))
			return;

		// Lost mode starts after PollTime × NodeLostPollCycles = 9 s without a Poll. The NodeLost
		// notice then repeats every PollTime (3 s).
		var lost = timeProvider.GetElapsedTime(Interlocked.Read(ref lastPollTimestamp)) >= PollTime * NodeLostPollCycles;

		lostMode = lost;

		if (lost && timeProvider.GetElapsedTime(Interlocked.Read(ref lastNodeLostTimestamp)) >= PollTime) {
			Interlocked.Exchange(ref lastNodeLostTimestamp, timeProvider.GetTimestamp());
			QueueSigned(SigNetPath.NodeLost(Scope, Tuid), 0, BuildAnnouncementPayload());
		}
	}

	/// <summary>
	/// Handles a verified Poll (spec 6.4.1.2.4.1): selects matching endpoints and replies per endpoint with
	/// eligible properties, after a random 0 to 1000 ms delay for non-targeted Polls.
	/// </summary>
	private void ReceivePoll(ReadOnlySpan<byte> payload) {
		PollRequest? request = null;
		var reader = new TlvReader(payload);

		while (reader.TryRead(out var tid, out var value)) {
			if (tid == Tids.Poll)
				request = PollRequest.Read(value);
		}

		if (request is not { } poll || !poll.Includes(Tuid))
			return;

		// Any accepted Poll addressed to this Tuid resets the lost mode timer, even when no
		// endpoint matches.
		Interlocked.Exchange(ref lastPollTimestamp, timeProvider.GetTimestamp());

		var endpoints = GetReplyEndpoints(poll.Endpoint);

		if (endpoints.Count == 0)
			return;

		// Targeted Polls are answered at once. Broadcast Polls wait 0 to 1000 ms so that many
		// nodes do not reply together.
		var delay = poll.IsTargeted ? TimeSpan.Zero : TimeSpan.FromMilliseconds(Random.Shared.Next((int)PollBackoffMax.TotalMilliseconds + 1));

		StartReply(async token => {
			if (delay > TimeSpan.Zero)
				await Task.Delay(delay, timeProvider, token).ConfigureAwait(false);

			for (int i = 0; i < endpoints.Count; i++) {
				if (i > 0)
					await Task.Delay(EndpointSpacingDelay, timeProvider, token).ConfigureAwait(false);

				token.ThrowIfCancellationRequested();
				SendEndpointReply(endpoints[i], tid => TidCatalogue.TryGet(tid, out var tidInfo) && tidInfo.PollLevel <= poll.QueryLevel, true);
			}
		});
	}

	/// <summary>
	/// Handles a verified DeviceManagement command (spec 6.4.2.5): a property query or a set request,
	/// correlated through its endpoint. An empty Value is a query; a non-empty Value is a set. Replies
	/// follow the query delay and spacing rules of spec 6.4.1.2.4.1.
	/// </summary>
	private void ReceiveManagerCommand(ushort endpoint, ReadOnlySpan<byte> payload) {
		var requested = new HashSet<ushort>();
		var sets = new List<(ushort Tid, byte[] Payload)>();
		var reader = new TlvReader(payload);

		while (reader.TryRead(out var tid, out var value)) {
			// An empty value is a query and a non-empty one is a set. A packet mixing the two is
			// dropped below.
			if (value.IsEmpty)
				requested.Add(tid);
			else
				sets.Add((tid, value.ToArray()));
		}

		var endpoints = GetReplyEndpoints(endpoint);

		if (endpoints.Count == 0)
			return;

		if (sets.Count > 0) {
			if (requested.Count == 0)
				ReceiveSet(endpoint, endpoints, sets);

			return;
		}

		if (requested.Count == 0)
			return;

		StartReply(async token => {
			for (int i = 0; i < endpoints.Count; i++) {
				if (i > 0)
					await Task.Delay(EndpointSpacingDelay, timeProvider, token).ConfigureAwait(false);

				token.ThrowIfCancellationRequested();
				SendEndpointReply(endpoints[i], requested.Contains, false);
			}
		});
	}

	/// <summary>
	/// Acknowledges a DeviceManagement Set Request (spec 6.4.2.5.4) whose values match the current state:
	/// a GetSetResponse repeats each requested name and value, followed by the change count.
	/// </summary>
	private void ReceiveSet(ushort endpoint, List<ushort> endpoints, List<(ushort Tid, byte[] Payload)> sets) {
		var info = deviceInfo;
		var replies = new List<(ushort Endpoint, List<(ushort Tid, byte[] Payload)> Items)>();
		var acknowledged = new HashSet<ushort>();

		// Settable properties are the ones a device reports (spec 6.4.2.5.4): device properties target
		// the root, data properties any endpoint. Level Foldback and source lists are not settable. An
		// unsettable request discards the whole packet unless it addresses all endpoints, as does a set
		// which needs a change of state.
		foreach (var endpointValue in endpoints) {
			var settable = endpointValue == 0 ? rootTids : DataTids;
			var items = new List<(ushort Tid, byte[] Payload)>();

			foreach (var (tid, value) in sets) {
				// Merge sources and Level Foldback are reported but never settable, even when they
				// appear in the settable list.
				var unsettable = Array.IndexOf(settable, tid) < 0 || tid is Tids.DmxMergeIterative or Tids.DmxMergeIterativeEndpoint;

				if (unsettable) {
					if (endpoint == Tids.AllEndpoints)
						continue;

					return;
				}

				var generated = new List<(ushort Tid, byte[] Payload)>();
				AddTlvs(generated, tid, endpointValue, info);

				// A set is acknowledged only if it matches the value already reported. Any
				// difference discards the whole packet and no state changes.
				if (generated.Count != 1 || !generated[0].Payload.AsSpan().SequenceEqual(value))
					return;

				items.Add((tid, value));
				acknowledged.Add(tid);
			}

			if (items.Count > 0)
				replies.Add((endpointValue, items));
		}

		// Discard unless every Set Request was acknowledged
		var requested = new HashSet<ushort>();
		foreach (var (tid, value) in sets)
			requested.Add(tid);

		// With AllEndpoints, a TID that no endpoint accepted is never acknowledged, so the counts
		// differ and nothing is sent.
		if (acknowledged.Count != requested.Count)
			return;

		StartReply(async token => {
			for (int i = 0; i < replies.Count; i++) {
				if (i > 0)
					await Task.Delay(EndpointSpacingDelay, timeProvider, token).ConfigureAwait(false);

				token.ThrowIfCancellationRequested();
				SendSetReply(replies[i].Endpoint, replies[i].Items, info.ChangeCount);
			}
		});
	}

	private void SendSetReply(ushort endpoint, List<(ushort Tid, byte[] Payload)> items, ushort changeCount) {
		var content = new byte[1200];
		var writer = new TlvWriter(content);

		foreach (var (tid, value) in items) {
			// Each value is written only while its own 4 byte header plus the 3 byte change count
			// trailer still fits. An oversized reply is dropped rather than sent without the
			// trailer.
			if (!writer.CanWrite(value.Length + 4 + SetReplyLength))
				return;

			writer.Write(tid, value);
		}

		var reply = writer.Reserve(Tids.ChangeCountResponse, SetReplyLength);
		reply[0] = 0;
		BinaryPrimitives.WriteUInt16BigEndian(reply[1..], changeCount);

		QueueSigned(SigNetPath.Node(Scope, Tuid, endpoint), endpoint, writer.Written.ToArray());
	}

	/// <summary>Materializes the endpoint replies a query addresses, in order (spec 7.3.5.17.4)</summary>
	private List<ushort> GetReplyEndpoints(ushort endpoint) {
		var count = endpointTable.Count;
		var result = new List<ushort>();

		if (endpoint == Tids.AllEndpoints) {
			// AllEndpoints expands to the root (0) and every endpoint 1..Count, in order. A single
			// endpoint above Count gives an empty list and no reply.
			for (int value = 0; value <= count; value++)
				result.Add((ushort)value);
		} else if (endpoint <= count) {
			result.Add(endpoint);
		}

		return result;
	}

	/// <summary>
	/// Runs an on-demand reply, cancelling a reply which has yet to run (spec 6.4.1.2.4.1: a query replaces
	/// the reply generated at the moment of receipt).
	/// </summary>
	private void StartReply(Func<CancellationToken, Task> reply) {
		CancellationTokenSource replyCts;

		lock (replyLock) {
			// Only the newest reply runs. A new Poll or management query cancels a reply still
			// delaying or spacing, and ReceiveSet replies share this slot.
			pendingReplyCts?.Cancel();
			pendingReplyCts?.Dispose();
			replyCts = CancellationTokenSource.CreateLinkedTokenSource(lifetimeCts.Token);
			pendingReplyCts = replyCts;
		}

		var token = replyCts.Token;

		_ = Task.Run(async () => {
			try {
				await reply(token).ConfigureAwait(false);
			} catch (OperationCanceledException) {
			} catch (ObjectDisposedException) {
			} catch (Exception ex) {
				errorSubject.OnNext(ex);
			}
		}, token);
	}

	/// <summary>
	/// Sends one endpoint's reply to a query: a PollReply (when <paramref name="startWithPollReply"/>)
	/// and the requested properties, split over as many packets as needed (spec 7.3.5.17.4).
	/// </summary>
	private void SendEndpointReply(ushort endpoint, Func<ushort, bool> include, bool startWithPollReply) {
		var info = deviceInfo;
		var items = new List<(ushort Tid, byte[] Payload)>();

		foreach (var tid in endpoint == 0 ? rootTids : DataTids) {
			if (include(tid))
				AddTlvs(items, tid, endpoint, info);
		}

		if (items.Count == 0 && !startWithPollReply)
			return;

		var path = SigNetPath.Node(Scope, Tuid, endpoint);
		var content = new byte[1200];
		int index = 0;

		do {
			var writer = new TlvWriter(content);

			if (startWithPollReply)
				WritePollReply(ref writer, info);

			// Items are packed greedily and the rest spill into further packets. Each packet
			// repeats the PollReply when one is requested.
			while (index < items.Count && writer.CanWrite(items[index].Payload.Length)) {
				writer.Write(items[index].Tid, items[index].Payload);
				index++;
			}

			// Nothing fits an empty packet
			if (writer.Length == 0)
				break;

			QueueSigned(path, endpoint, writer.Written.ToArray());
		} while (index < items.Count);
	}

	private void WritePollReply(ref TlvWriter writer, SigNetDeviceInfo info)
		=> new PollReply(Tuid, info.SoemCode, info.ChangeCount).WriteTo(writer.Reserve(Tids.PollReply, 12));

	/// <summary>
	/// Materializes one property as reply-TLV payloads (tables 50 to 62). Data-plane properties are
	/// replicated for every endpoint (spec 6.4.1.2.4.1) and omitted where the endpoint does not exist.
	/// </summary>
	private void AddTlvs(List<(ushort Tid, byte[] Payload)> items, ushort tid, ushort endpoint, SigNetDeviceInfo info) {
		var table = endpointTable;
		var point = table.Get(endpoint);

		switch (tid) {
		case Tids.EndpointList:
			items.Add((tid, UInt16Bytes((ushort)table.Count)));
			break;
		case Tids.Identify:
			items.Add((tid, new byte[1]));
			break;
		case Tids.DeviceLabel:
			items.Add((tid, TextPayload.GetLabelBytes(info.DeviceLabel)));
			break;
		case Tids.RebootDevice:
			items.Add((tid, new byte[1]));
			break;
		case Tids.DeviceStatus:
			items.Add((tid, UInt32Bytes(info.Status)));
			break;
		case Tids.Tid:
			items.Add((tid, GetSupportedTids()));
			break;
		case Tids.BootNotification:
			items.Add((tid, new byte[] { 1 }));
			break;
		case Tids.FirmwareInformation: {
			var name = Ascii(info.FirmwareVersion);
			var payload = new byte[4 + name.Length];
			BinaryPrimitives.WriteUInt32BigEndian(payload, info.FirmwareVersionId);
			name.CopyTo(payload, 4);
			items.Add((tid, payload));
			break;
		}
		case Tids.DeviceRoles:
			items.Add((tid, UInt32Bytes((uint)info.Roles)));
			break;
		case Tids.ModelName:
			items.Add((tid, TextPayload.GetLabelBytes(info.ModelName)));
			break;
		case Tids.SecurityEvents: {
			lock (securityLock) {
				// Index 0 is skipped, so a reply has one entry per event code from 1 upward,
				// including codes with a zero count.
				for (int index = 1; index < securityEventCounts.Length; index++) {
					var item = new SecurityEvent((SecurityEventCode)index, securityEventCounts[index], securityEventSources[index]);
					var payload = new byte[item.Length];
					item.WriteTo(payload);
					items.Add((tid, payload));
				}
			}

			break;
		}
		case Tids.EndpointUniverse:
			if (point != null)
				items.Add((tid, UInt16Bytes(point.Universe)));
			break;
		case Tids.EndpointLabel:
			if (point != null)
				items.Add((tid, TextPayload.GetLabelBytes(point.Label)));
			break;
		case Tids.EndpointPhysical:
			if (point != null)
				items.Add((tid, new byte[4]));
			break;
		case Tids.EndpointCapabilities:
			if (point != null) {
				var payload = new byte[6];
				// The deprecated bit is never advertised
				var capabilities = (uint)point.Capabilities & ~8U;
				BinaryPrimitives.WriteUInt32BigEndian(payload, capabilities);
				// The merge limit is meaningful only where the endpoint consumes network sources, which
				// is also what makes it nonzero (at least 4)
				var consumes = point.Capabilities.HasFlag(EndpointCapabilities.ConsumeLevel);
				BinaryPrimitives.WriteUInt16BigEndian(payload.AsSpan(4), consumes ? Math.Max((ushort)4, point.MaxMergeSources) : (ushort)0);
				items.Add((tid, payload));
			}
			break;
		case Tids.DmxMergeIterativeEndpoint:
			// The sources currently received on an input endpoint's universe
			if (point != null && !point.IsOutput) {
				AddSourceTlvs(items, point.Universe);
			}
			break;
		case Tids.EndpointDirection:
			if (point != null)
				items.Add((tid, new byte[] { (byte)point.Direction }));
			break;
		case Tids.EndpointStatus:
			if (point != null)
				items.Add((tid, UInt32Bytes(point.IsOutput ? GetOutputStatus(point.Universe) : GetEndpointStatus(point.Universe))));
			break;
		case Tids.FailoverConfiguration:
			if (point != null) {
				var payload = new byte[3];
				payload[0] = point.FailoverMode;
				BinaryPrimitives.WriteUInt16BigEndian(payload.AsSpan(1), point.FailoverScene);
				items.Add((tid, payload));
			}
			break;
		case Tids.RefreshCapability:
			if (point != null)
				items.Add((tid, new byte[] { Math.Max((byte)44, point.RefreshCapability) }));
			break;
		case Tids.NotificationScope:
			if (point != null)
				items.Add((tid, new byte[1]));
			break;
		case Tids.BackupTarget:
			if (point != null)
				items.Add((tid, new byte[1]));
			break;
		case Tids.DmxMergeIterative:
			if (point != null && !point.IsOutput) {
				var provider = LevelFoldback;

				if (provider != null) {
					var buffer = new byte[512];
					// The provider's return value is clamped to 0..512. A zero length is sent as a
					// single zero byte, because a reply TLV is never empty.
					var length = Math.Clamp(provider(endpoint, point.Universe, buffer), 0, buffer.Length);
					items.Add((tid, length == 0 ? new byte[1] : buffer[..length]));
				}
			}

			break;
		}
	}

	/// <summary>All property TIDs this device supports (spec 6.4.1.2.5)</summary>
	private byte[] GetSupportedTids() {
		var supported = new List<ushort> { Tids.Poll, Tids.PollReply, Tids.LevelSlotList, Tids.PrioritySlotList, Tids.ReplyToQuery, Tids.UniverseAnnouncementList };
		supported.AddRange(rootTids);

		if (endpointTable.Count > 0)
			supported.AddRange(DataTids);

		var payload = new byte[supported.Count * 2];

		for (int index = 0; index < supported.Count; index++)
			BinaryPrimitives.WriteUInt16BigEndian(payload.AsSpan(index * 2), supported[index]);

		return payload;
	}

	public static readonly TimeSpan SyncLostTimeout = TimeSpan.FromMilliseconds(250);
	public static readonly TimeSpan UniverseLostTimeout = TimeSpan.FromSeconds(3);
	public const byte DefaultPriority = 100;

	private void RaiseSecurityEvent(SecurityEventCode code, IPAddress source) {
		var index = (int)code;
		SecurityEvent event_;
		bool send;

		lock (securityLock) {
			securityEventCounts[index]++;
			securityEventSources[index] = source;
			event_ = new SecurityEvent(code, securityEventCounts[index], source);

			// Notifications of each of the above are sent once every second (spec 6.4.3)
			var now = timeProvider.GetTimestamp();
			// A zero timestamp marks a class never sent. After that, each class is sent at most
			// once per SecurityEventInterval, while counts and the local observable see every
			// event.
			send = securityEventSent[index] == 0 || timeProvider.GetElapsedTime(securityEventSent[index], now) >= SecurityEventInterval;

			if (send)
				securityEventSent[index] = now;
		}

		securityEventSubject.OnNext(event_);

		if (!send)
			return;

		// The 4 extra bytes are the TLV header.
		var content = new byte[4 + event_.Length];
		var writer = new TlvWriter(content);
		event_.WriteTo(writer.Reserve(Tids.SecurityEvents, event_.Length));

		// An exhausted Session must not turn a security report into an exception on the receive
		// path.
		try {
			QueueSigned(SigNetPath.Node(Scope, Tuid, 0), 0, content);
		} catch (SessionIdExhaustedException) { }
	}

	/// <summary>
	/// A spec-defined big-endian UInt16 TLV payload such as Device Roles (6.4.2.1) or Endpoint Universe
	/// (6.4.2.4.2) - the spec declares any undefined value ignored.
	/// </summary>
	private static byte[] UInt16Bytes(ushort value) {
		var payload = new byte[2];
		BinaryPrimitives.WriteUInt16BigEndian(payload, value);
		return payload;
	}

	/// <summary>
	/// A spec-defined big-endian UInt32 TLV payload such as Device Status (6.4.2.3) or Endpoint Status,
	/// whose further bits are defined as required by spec 6.4.2.4.7 - consumers ignore undefined bits.
	/// </summary>
	private static byte[] UInt32Bytes(uint value) {
		var payload = new byte[4];
		BinaryPrimitives.WriteUInt32BigEndian(payload, value);
		return payload;
	}

	/// <summary>
	/// A 7 bit ASCII TLV payload (spec 5.1.1): a character outside ASCII is reported as '?',
	/// and at most 64 characters fit a minimum size buffer (7.3.5.7).
	/// </summary>
	private static byte[] Ascii(string text) {
		// At most 64 characters. Example: "v2.1é" becomes the bytes of "v2.1?".
		var length = Math.Min(text.Length, 64);
		var payload = new byte[length];

		for (int index = 0; index < length; index++)
			payload[index] = text[index] < 0x80 ? (byte)text[index] : (byte)0x3F;

		return payload;
	}

	/// <summary>
	/// Join an input universe (spec 6.2.1.2, 8.3.4): subscribe to the group, emit an IGMP join, then send
	/// GetUniverse requests. Subscribers are notified only when reception is established (spec 6.2.4.4).
	/// </summary>
	public void JoinUniverse(ushort universe) {
		SigNetMulticast.CheckUniverse(universe);

		ObjectDisposedException.ThrowIf(listenSocket == null, this);

		lock (subscriptionLock) {
			// A repeated join throws rather than stacking references. Trigger joins are idempotent
			// instead.
			if ((subscriptions[universe] & SubscribeModes.DmxData) != 0)
				throw new InvalidOperationException($"Universe {universe} is already joined");

			Subscribe(universe, SubscribeModes.DmxData);
		}
	}

	/// <summary>Drop an input universe (spec 6.2.1.2): cancel pending requests, change state and emit an IGMP leave</summary>
	public void DropUniverse(ushort universe) {
		if (listenSocket == null)
			return;

		lock (subscriptionLock) {
			if ((subscriptions[universe] & SubscribeModes.DmxData) == 0)
				throw new InvalidOperationException($"Universe {universe} is not joined");

			Unsubscribe(universe, SubscribeModes.DmxData);
		}
	}

	/// <summary>
	/// Cross-join an input universe from a rate confined output device (spec 6.2.1.2, 8.3.4) to receive
	/// Synchronization Messages and signed Table Of Contents Blocks without subscribing to data packets.
	/// </summary>
	public void JoinUniverseForTrigger(ushort universe) {
		SigNetMulticast.CheckUniverse(universe);

		ObjectDisposedException.ThrowIf(listenSocket == null, this);

		lock (subscriptionLock) {
			if ((subscriptions[universe] & SubscribeModes.Trigger) == 0)
				Subscribe(universe, SubscribeModes.Trigger);
		}
	}

	/// <summary>Drop a universe cross-joined for triggers (spec 6.2.1.2)</summary>
	public void DropUniverseForTrigger(ushort universe) {
		if (listenSocket == null)
			return;

		lock (subscriptionLock) {
			if ((subscriptions[universe] & SubscribeModes.Trigger) != 0)
				Unsubscribe(universe, SubscribeModes.Trigger);
		}
	}

	/// <summary>Drop all joined input universes (spec 6.2.1.2)</summary>
	public void DropAllInputUniverses() => DropAll(SubscribeModes.DmxData);

	/// <summary>Drop all universes cross-joined for triggers (spec 6.2.1.2)</summary>
	public void DropAllTriggerUniverses() => DropAll(SubscribeModes.Trigger);

	public bool IsJoined(ushort universe) => (subscriptions[universe] & SubscribeModes.DmxData) != 0;

	public SubscribeModes GetSubscription(ushort universe) => subscriptions[universe];

	private void Subscribe(ushort universe, SubscribeModes mode) {
		var before = subscriptions[universe];
		subscriptions[universe] = before | mode;

		// Group membership is universe level and independent of transmission or sync mode (spec 8.3.4)
		if (before != SubscribeModes.None)
			return;

		// On Linux this is the only place the time group is joined. On other platforms the
		// constructor adds a permanent reference, so it is never dropped there.
		if (++subscribedUniverseCount == 1)
			AddMembership(SigNetMulticast.Time);

		AddMembership(SigNetMulticast.GetUniverseAddress(universe));
	}

	private void Unsubscribe(ushort universe, SubscribeModes mode) {
		var after = subscriptions[universe] & ~mode;
		subscriptions[universe] = after;

		if (after != SubscribeModes.None)
			return;

		DropMembership(SigNetMulticast.GetUniverseAddress(universe));

		if (--subscribedUniverseCount == 0)
			DropMembership(SigNetMulticast.Time);
	}

	private void DropAll(SubscribeModes mode) {
		if (listenSocket == null)
			return;

		lock (subscriptionLock) {
			// Universes run 1 to 63999, and subscriptions has 64000 entries so that the universe
			// number indexes it directly.
			for (int universe = 1; universe <= SigNetUri.MaxUniverse; universe++) {
				if ((subscriptions[universe] & mode) != 0)
					Unsubscribe((ushort)universe, mode);
			}
		}
	}

	protected override ReceiveDataPacket? TryParseObject(ReadOnlyMemory<byte> buffer, double timestampMS, IPEndPoint sourceIP, IPAddress destinationIP) {
		// Packets are verified before the TLV sequence is parsed (spec 6.6.2)
		var result = verifier.Verify(buffer, receivePacket, out var path);
		CountVerifyResult(result);

		if (result != VerifyResult.Accepted) {
			ReportRejected(result, sourceIP.Address);
			return null;
		}

		switch (path.Resource) {
		case SigNetResource.Level:
			return ReceiveLevels(path.Index, timestampMS, sourceIP, destinationIP);
		case SigNetResource.Sync:
			return ReceiveSync(timestampMS, sourceIP, destinationIP);
		case SigNetResource.Poll:
			ReceivePoll(receivePacket.Payload.Span);
			return null;
		case SigNetResource.Manager:
			ReceiveManagerCommand(path.Endpoint, receivePacket.Payload.Span);
			return null;
		default:
			return null;
		}
	}

	private void ReportRejected(VerifyResult result, IPAddress source) {
		var code = result switch {
			VerifyResult.HmacFailure => SecurityEventCode.HmacFailure,
			VerifyResult.EpochRegression => SecurityEventCode.EpochRegression,
			VerifyResult.SequenceReplay => SecurityEventCode.SequenceViolation,
			VerifyResult.TableSaturated => SecurityEventCode.SenderTableSaturated,
			_ => (SecurityEventCode?)null
		};

		if (code is not { } value) return;

		RaiseSecurityEvent(value, source);

		// A Sequence Number Violation is normally followed by a Replay Detection event (spec 6.6.2.2)
		if (value != SecurityEventCode.HmacFailure)
			RaiseSecurityEvent(SecurityEventCode.ReplayDetected, source);
	}

	private ReceiveDataPacket? ReceiveLevels(ushort universe, double timestampMS, IPEndPoint source, IPAddress destinationIP) {
		var subscription = subscriptions[universe];

		// Control messages of an unsubscribed universe are dropped (spec 6.6.2.1)
		if (subscription == SubscribeModes.None)
			return null;

		ReadOnlySpan<byte> priorities = default;
		bool hasPriorities = false;
		ReadOnlyMemory<byte> levels = default;
		bool hasLevels = false;

		var tlvBuffer = receivePacket.Payload;
		var reader = new TlvReader(tlvBuffer.Span);
		int position = 0;

		while (reader.TryRead(out var tid, out var payload)) {
			// position tracks the offset of each value inside the payload: 4 bytes of TLV header,
			// then the value. Levels can then be sliced from the Memory, since the reader hands
			// out only a span.
			position += 4;

			if (tid == Tids.PrioritySlotList) {
				priorities = payload;
				hasPriorities = true;
			} else if (tid == Tids.LevelSlotList) {
				// Keep the levels as a zero copy slice of the receive buffer
				levels = tlvBuffer.Slice(position, payload.Length);
				hasLevels = true;
			}

			position += payload.Length;
		}

		var header = receivePacket.Header;
		var destination = ResolveReceiveDestination(destinationIP);

		// streams and syncStates are guarded by relay.Lock, not sendLock. Receive, housekeeping,
		// status replies and source lists all take this lock.
		lock (relay.Lock) {
			var key = (header.SenderId.Value, universe);

			if (!streams.TryGetValue(key, out var stream)) {
				stream = new StreamState { SessionId = header.SessionId };
				streams.Add(key, stream);
			}

			// A new session from the same sender (reboot) supersedes the old stream (spec 6.6.1.4)
			if (stream.SessionId != header.SessionId) {
				stream.SessionId = header.SessionId;
				stream.Priority = DefaultPriority;
				stream.HasPriority = false;
			}

			if (hasPriorities) {
				// Only the first priority byte is kept. A per slot list is reduced to its first
				// slot.
				stream.Priority = priorities[0];
				stream.HasPriority = true;
			}

			// A packet holding only priorities updates the stream but delivers nothing and does
			// not refresh LastSeenTimestamp.
			if (!hasLevels)
				return null;

			var now = timeProvider.GetTimestamp();
			stream.LastSeenTimestamp = now;
			// IPv4 mapped addresses are stored as IPv4, so the source list entry uses the 15 byte
			// form.
			stream.Address = source.Address.IsIPv4MappedToIPv6 ? source.Address.MapToIPv4() : source.Address;
			CountPacketLocked(stream, now);

			var senderTuid = header.SenderId.Tuid.Value;

			// While a Sync epoch from this Tuid is active, levels are copied into the stream's own
			// 512 byte buffer. The receive buffer is reused, and only the latest packet per stream
			// is kept until release.
			if (syncStates.TryGetValue(senderTuid, out var syncState) && syncState.Active) {
				// Hold until the next synchronization message (spec 6.2.4.1)
				levels.Span.CopyTo(stream.Held);
				stream.HeldLength = levels.Length;
				stream.HeldValid = true;
				stream.HeldTimestampMS = timestampMS;
				stream.HeldSource = source;
				stream.HeldDestination = destination;
				stream.HeldSequence = header.SequenceNumber;
				return null;
			}

			// receiveScratch is reused for every packet, and Levels is a slice of the receive
			// buffer. The returned object is valid only until the next receive.
			var data = receiveScratch;
			data.Kind = ReceiveDataKind.Levels;
			data.TimestampMS = timestampMS;
			data.Source = source;
			data.Destination = destination;
			data.SenderId = header.SenderId;
			data.SessionId = header.SessionId;
			data.SequenceNumber = header.SequenceNumber;
			data.Universe = universe;
			data.Levels = levels;
			data.Priority = stream.Priority;
			data.HasPriority = stream.HasPriority;
			data.Synchronized = false;
			data.SubscribeMode = subscription;
			return data;
		}
	}

	private ReceiveDataPacket? ReceiveSync(double timestampMS, IPEndPoint source, IPAddress destinationIP) {
		var header = receivePacket.Header;
		var tuid = header.SenderId.Tuid.Value;

		lock (relay.Lock) {
			if (!syncStates.TryGetValue(tuid, out var state)) {
				state = new SyncState();
				syncStates.Add(tuid, state);
			}

			// Release anything held by the previous synchronization epoch
			var newSync = !state.Active;

			if (!newSync)
				ReleaseHeldLocked(tuid);

			state.Active = true;
			state.LastSyncTimestamp = timeProvider.GetTimestamp();

			var data = receiveScratch;
			data.Kind = ReceiveDataKind.Sync;
			data.TimestampMS = timestampMS;
			data.Source = source;
			data.Destination = ResolveReceiveDestination(destinationIP);
			data.SenderId = header.SenderId;
			data.SessionId = header.SessionId;
			data.SequenceNumber = header.SequenceNumber;
			data.Universe = 0;
			data.Levels = ReadOnlyMemory<byte>.Empty;
			data.Priority = 0;
			data.HasPriority = false;
			data.Synchronized = true;
			data.SubscribeMode = SubscribeModes.None;
			return data;
		}
	}


	/// <summary>Releases the held Level messages of a Tuid (spec 6.2.4.2)</summary>
	private void ReleaseHeldLocked(ulong tuid) {
		foreach (var ((senderValue, universe), stream) in streams) {
			if (!stream.HeldValid)
				continue;

			// A sender value carries Tuid and lane. A Sync from a Tuid releases the streams of all
			// of its lanes.
			if (SenderId.FromValue(senderValue).Tuid.Value != tuid)
				continue;

			stream.HeldValid = false;

			// releaseScratch is separate from receiveScratch, because a release can happen during
			// ReceiveSync while receiveScratch is being filled for the Sync itself.
			var data = releaseScratch;
			data.Kind = ReceiveDataKind.Levels;
			data.TimestampMS = stream.HeldTimestampMS;
			data.Source = stream.HeldSource;
			data.Destination = stream.HeldDestination;
			data.SenderId = SenderId.FromValue(senderValue);
			data.SessionId = stream.SessionId;
			data.SequenceNumber = stream.HeldSequence;
			data.Universe = universe;
			data.Levels = stream.Held.AsMemory(0, stream.HeldLength);
			data.Priority = stream.Priority;
			data.HasPriority = stream.HasPriority;
			data.Synchronized = true;
			data.SubscribeMode = subscriptions[universe];
			// A subscriber failure is reported and does not stop the release of the remaining
			// streams.
			try { relay.DeliverLocked(data); } catch (Exception ex) { errorSubject.OnNext(ex); }
		}
	}

	/// <summary>
	/// Declares loss of synchronization, releasing held levels, and loss of universes whose sender has
	/// gone quiet (spec 6.2.4.2).
	/// </summary>
	private void CheckReceiveTimeouts() {
		List<UniverseLostEvent>? lostList = null;

		lock (relay.Lock) {
			foreach (var (tuid, state) in syncStates) {
				// If Syncs stop for SyncLostTimeout (250 ms), holding ends and held levels are
				// delivered, so a vanished Sync source does not freeze output.
				if (state.Active && timeProvider.GetElapsedTime(state.LastSyncTimestamp) >= SyncLostTimeout) {
					state.Active = false;
					ReleaseHeldLocked(tuid);
				}
			}

			// Universe lost (spec 6.2.4.2)
			List<(ulong Sender, ushort Universe)>? lost = null;

			foreach (var (key, stream) in streams) {
				if (timeProvider.GetElapsedTime(stream.LastSeenTimestamp) >= UniverseLostTimeout) {
					(lost ??= new List<(ulong, ushort)>()).Add(key);
					(lostList ??= new List<UniverseLostEvent>()).Add(new UniverseLostEvent(key.Universe, SenderId.FromValue(key.SenderId)));
				}
			}

			// Lost keys are collected first and removed afterwards, because a Dictionary cannot be
			// modified while it is enumerated.
			if (lost != null) {
				foreach (var key in lost)
					streams.Remove(key);
			}

			// Inactive sync states are pruned only once no streams remain, which keeps the
			// dictionary bounded without forgetting a sender whose streams still run.
			if (syncStates.Count > 0 && streams.Count == 0) {
				List<ulong>? inactive = null;

				foreach (var (tuid, state) in syncStates) {
					if (!state.Active)
						(inactive ??= new List<ulong>()).Add(tuid);
				}

				if (inactive != null)
					foreach (var tuid in inactive)
						syncStates.Remove(tuid);
			}
		}

		// Subscribers are notified outside relay.Lock, so a handler cannot deadlock against the
		// receive path.
		if (lostList != null)
			foreach (var item in lostList)
				universeLostSubject.OnNext(item);
	}

	/// <summary>Endpoint Status for an input universe (spec 7.1.2), from the number of receive sources</summary>
	private uint GetEndpointStatus(ushort universe) {
		if (universe == 0)
			return 0;

		int sources = 0;

		lock (relay.Lock) {
			foreach (var key in streams.Keys)
				if (key.Universe == universe)
					sources++;
		}

		uint status = 0;

		// Any source marks the input as receiving. More than one source sets
		// HighestPriorityNotOwner.
		if (sources > 0)
			status |= (uint)(EndpointStatus.Idle | EndpointStatus.ReceiveSource | EndpointStatus.UniverseOwner);

		if (sources > 1)
			status |= (uint)EndpointStatus.HighestPriorityNotOwner;

		return status;
	}

	/// <summary>Updates the short term source statistics kept for Endpoint Sources reporting (spec 7.1.2)</summary>
	private void CountPacketLocked(StreamState stream, long now) {
		// Packets are counted in windows of at least one second. Example: 44 packets over 1.002 s
		// gives a PacketRate of 44.
		if (stream.WindowPackets == 0)
			stream.WindowStartTimestamp = now;

		++stream.WindowPackets;

		var elapsed = timeProvider.GetElapsedTime(stream.WindowStartTimestamp, now);

		if (elapsed >= TimeSpan.FromSeconds(1)) {
			stream.PacketRate = (ushort)Math.Min(ushort.MaxValue, Math.Round(stream.WindowPackets / elapsed.TotalSeconds));
			stream.WindowPackets = 0;
		}
	}

	/// <summary>Appends the source list TLVs for a universe (spec 6.4.2.4.11 to 6.4.2.4.14)</summary>
	private void AddSourceTlvs(List<(ushort Tid, byte[] Payload)> items, ushort universe) {
		var start = items.Count;

		if (universe != 0) {
			lock (relay.Lock) {
				foreach (var ((senderValue, senderUniverse), stream) in streams) {
					if (senderUniverse != universe)
						continue;

					if (timeProvider.GetElapsedTime(stream.LastSeenTimestamp) >= UniverseLostTimeout)
						continue;

					// Each entry is an 8 byte SenderId, a priority byte, a 2 byte rate and the
					// source address: 4 bytes for IPv4 (15 in all) and 16 for IPv6 (27 in all).
					var entry = new byte[stream.Address.AddressFamily == AddressFamily.InterNetworkV6 ? 27 : 15];

					var sender = SenderId.FromValue(senderValue);
					sender.WriteTo(entry);
					entry[8] = stream.Priority;

					var rate = stream.PacketRate;

					// Before the first window closes, the partial count is divided by at least one
					// second, so a young stream is not reported with an inflated rate.
					if (rate == 0 && stream.WindowPackets > 0) {
						var elapsedSec = timeProvider.GetElapsedTime(stream.WindowStartTimestamp);
						var ratePerSec = Math.Max(elapsedSec.TotalSeconds, 1.0);
						rate = (ushort)Math.Round(stream.WindowPackets / ratePerSec);
					}

					BinaryPrimitives.WriteUInt16BigEndian(entry.AsSpan(9), rate);
					stream.Address.TryWriteBytes(entry.AsSpan(11), out _);

					items.Add((Tids.DmxMergeIterativeEndpoint, entry));
				}
			}
		}

		// At least one replication is always sent (spec 7.3.5.17.4)
		if (items.Count == start)
			items.Add((Tids.DmxMergeIterativeEndpoint, new byte[1]));
	}

	/// <summary>
	/// The cache is touched only from the receive path. It is a plain Dictionary and grows with
	/// each distinct destination address.
	/// </summary>
	private IPEndPoint? ResolveReceiveDestination(IPAddress destinationIP) {
		// Messages addressed to the multicast groups are reported without a destination (spec 7.1.1)
		if (!receiveDestinationCache.TryGetValue(destinationIP, out var destination)) {
			// A multicast destination maps to null. A unicast one maps to the local port.
			destination = Network.Utils.IsMulticast(destinationIP) ? null : new IPEndPoint(destinationIP, localEndPoint.Port);
			receiveDestinationCache.Add(destinationIP, destination);
		}

		return destination;
	}

	private static readonly IPEndPoint blankEndpoint = new IPEndPoint(IPAddress.Any, 0);
	/// <summary>The Session Id in use</summary>
	public uint SessionId { get { lock (sendLock) { return sessionId; } } }

	/// <summary>Universes this client is acting as an output endpoint for (spec 7.1.2.4)</summary>
	public IReadOnlyCollection<ushort> ActiveUniverses { get { lock (sendLock) { return [.. activeUniverses]; } } }

	public static readonly TimeSpan SyncDelay = TimeSpan.FromMilliseconds(5);

	/// <summary>
	/// Send DMX levels (spec 6.2, 6.3.2.3, 6.6.2.4): PrioritySlotList when priorities are applicable,
	/// always followed by LevelSlotList; batched and posted to the sender threads.
	/// </summary>
	/// <param name="priority">Per-universe priority (0 to 200)</param>
	/// <param name="destination">Unicast IP address, multicast is used when null (spec 8.3.3)</param>
	/// <param name="important">Queued as an important packet</param>
	public Task SendLevels(ushort universe, ReadOnlyMemory<byte> levels, byte? priority = null, IPAddress? destination = null, bool important = false) {
		if (priority > 200)
			throw new ArgumentOutOfRangeException(nameof(priority), priority, "Priority must be 0-200");

		return SendLevelsCore(universe, levels, ReadOnlyMemory<byte>.Empty, priority, destination, important);
	}

	/// <summary>Send levels with per slot priorities (spec 6.2.5.4, 6.3.2.5)</summary>
	public Task SendLevels(ushort universe, ReadOnlyMemory<byte> levels, ReadOnlyMemory<byte> slotPriorities, IPAddress? destination = null, bool important = false) {
		if (slotPriorities.Length is < 1 or > 512)
			throw new ArgumentOutOfRangeException(nameof(slotPriorities), slotPriorities.Length, "1 to 512 priority values");

		foreach (var priority in slotPriorities.Span) {
			if (priority > 200)
				throw new ArgumentOutOfRangeException(nameof(slotPriorities), priority, "Priority values must be 0-200");
		}

		return SendLevelsCore(universe, levels, slotPriorities, null, destination, important);
	}

	private Task SendLevelsCore(ushort universe, ReadOnlyMemory<byte> levels, ReadOnlyMemory<byte> slotPriorities, byte? universePriority, IPAddress? destination, bool important) {
		SigNetMulticast.CheckUniverse(universe);

		if (levels.Length is < 1 or > 512)
			throw new ArgumentOutOfRangeException(nameof(levels), levels.Length, "1 to 512 slots");

		if (!IsOperational)
			return Task.CompletedTask;

		lock (sendLock) {
			var endpoint = GetOutputEndpointLocked(universe);

			// The first send of a universe announces ownership at once. Later announcements come
			// from Housekeeping every UniverseAnnounceInterval.
			if (activeUniverses.Add(universe))
				QueueUniverseAnnouncementLocked(new[] { new UniverseAnnouncement(universe, UniverseCommand.Join, null, endpoint) });

			NextSequenceLocked(endpoint, out var session, out var sequence);

			// The pending fields are read later by WritePendingLevelPacket and
			// BuildPendingSendData. They are set and queued under sendLock, which relies on
			// QueuePacket invoking both delegates before the lock is released. Otherwise the next
			// SendLevels could overwrite them.
			pendingPath = SigNetPath.Level(Scope, universe);
			pendingHeader = new SigNetSecurityHeader(0, new SenderId(Tuid, endpoint), 0, session, sequence);
			pendingMessageId = ++messageId;
			pendingLevels = levels;
			pendingSlotPriorities = slotPriorities;
			pendingUniversePriority = universePriority ?? 0;
			pendingHasUniversePriority = universePriority.HasValue;
			pendingDestination = ResolveDestination(in pendingPath, destination);

			// PriorityType byte (per universe) or the full slot array (per slot), then LevelType
			var levelBytes = 4 + levels.Length
				+ (slotPriorities.IsEmpty ? (universePriority.HasValue ? 5 : 0) : 4 + slotPriorities.Length);

			// The endpoint is passed as the lane, so each output endpoint has its own sequence
			// numbering.
			var task = QueuePacket(SigNetPacketWriter.GetMaxLength(levelBytes), important, pendingSendDataFactory, levelPacketWriter, endpoint);
			return task.AsTask();
		}
	}

	private ushort GetOutputEndpointLocked(ushort universe) {
		var table = endpointTable;

		// Sending on a universe with no declared output endpoint adds an undeclared one. The table
		// is replaced and never mutated, since readers hold it without locking.
		if (!table.TryGetOutputEndpoint(universe, out var endpoint)) {
			table = table.WithUndeclaredOutput(universe);
			endpointTable = table;
			table.TryGetOutputEndpoint(universe, out endpoint);
		}

		return endpoint;
	}

	private uint GetOutputStatus(ushort universe) {
		lock (sendLock) return activeUniverses.Contains(universe) ? (uint)EndpointStatus.UniverseOwner : 0;
	}

	/// <summary>Applies a new device configuration while sending (spec 7.1.2)</summary>
	private void ReplaceDeviceInfo(SigNetDeviceInfo value) {
		lock (sendLock) {
			var previous = endpointTable;
			var preferred = new List<ushort>();

			foreach (var point in previous.Endpoints) {
				// Universes currently sent keep a preference for their endpoint in the new table,
				// which limits Leave/Join churn.
				if (point.Info.IsOutput && activeUniverses.Contains(point.Info.Universe))
					preferred.Add(point.Info.Universe);
			}

			var table = SigNetEndpointTable.Create(value.Endpoints, preferred);
			List<UniverseAnnouncement>? leaving = null, joining = null;

			foreach (var universe in activeUniverses) {
				previous.TryGetOutputEndpoint(universe, out var oldEndpoint);
				table.TryGetOutputEndpoint(universe, out var newEndpoint);

				// Only universes whose endpoint number changes are re-announced, and Leave goes
				// out before Join.
				if (oldEndpoint != newEndpoint) {
					(leaving ??= new List<UniverseAnnouncement>()).Add(new UniverseAnnouncement(universe, UniverseCommand.Leave, null, oldEndpoint));
					(joining ??= new List<UniverseAnnouncement>()).Add(new UniverseAnnouncement(universe, UniverseCommand.Join, null, newEndpoint));
				}
			}

			deviceInfo = value;
			endpointTable = table;

			if (leaving != null && IsOperational) {
				QueueUniverseAnnouncementLocked(leaving);
				QueueUniverseAnnouncementLocked(joining!);
			}
		}
	}

	/// <summary>Relinquish ownership of a universe by sending UniverseAnnouncementList with Leave</summary>
	public void StopUniverse(ushort universe) {
		SigNetMulticast.CheckUniverse(universe);

		lock (sendLock) {
			if (activeUniverses.Remove(universe) && IsOperational)
				QueueUniverseAnnouncementLocked(new[] { new UniverseAnnouncement(universe, UniverseCommand.Leave, null, GetOutputEndpointLocked(universe)) });
		}
	}

	public void StopAllUniverses() {
		lock (sendLock) {
			if (activeUniverses.Count == 0)
				return;

			var leaving = new List<UniverseAnnouncement>(activeUniverses.Count);

			foreach (var universe in activeUniverses) {
				leaving.Add(new UniverseAnnouncement(universe, UniverseCommand.Leave, null, GetOutputEndpointLocked(universe)));
			}

			activeUniverses.Clear();

			if (IsOperational)
				QueueUniverseAnnouncementLocked(leaving);
		}
	}

	/// <summary>Send a Synchronization Message (spec 6.2.3, 6.3.2.4, 6.6.2.4)</summary>
	/// <param name="destination">Unicast IP address, multicast is used when null (spec 8.3.3)</param>
	public Task SendSync(IPAddress? destination = null) {
		if (!IsOperational)
			return Task.CompletedTask;

		lock (sendLock) {
			var path = SigNetPath.Sync(Scope);
			NextSequenceLocked(0, out var session, out var sequence);
			var header = new SigNetSecurityHeader(0, new SenderId(Tuid, 0), 0, session, sequence);
			var id = ++messageId;
			var target = ResolveDestination(in path, destination);

			// The Sync goes through a barrier on lane 0. The send itself waits in PaceSend until
			// SyncDelay after the last Level packet.
			var task = QueueBarrierPacket(SigNetPacketWriter.GetMaxLength(0), () => BuildSendData(target, SendKind.Sync),
				memory => SigNetPacketWriter.Write(memory.Span, id, in path, in header, ReadOnlySpan<byte>.Empty, keys.SenderKey), 0);
			return task.AsTask();
		}
	}

	/// <summary>
	/// Queues a signed message on a lane, addressed by multicast unless a unicast destination is given.
	/// </summary>
	private void QueueSigned(SigNetPath path, ushort lane, byte[] payload, IPAddress? destination = null) {
		lock (sendLock) {
			QueueSignedLocked(path, lane, payload, destination);
		}
	}

	private void QueueSignedLocked(SigNetPath path, ushort lane, byte[] payload, IPAddress? destination = null) {
		if (!IsOperational)
			return;

		NextSequenceLocked(lane, out var session, out var sequence);
		var header = new SigNetSecurityHeader(0, new SenderId(Tuid, lane), 0, session, sequence);
		var id = ++messageId;
		var target = ResolveDestination(in path, destination);
		var role = path.KeyRole;

		QueuePacket(SigNetPacketWriter.GetMaxLength(payload.Length), important: true, () => BuildSendData(target, SendKind.Other),
			memory => SigNetPacketWriter.Write(memory.Span, id, in path, in header, payload, keys.GetKey(role)), lane);
	}

	// Level packet parameters, so the send path constructs no per packet lambdas
	private byte pendingUniversePriority;
	private bool pendingHasUniversePriority;
	private readonly Func<Memory<byte>, int> levelPacketWriter;
	private readonly Func<SendData> pendingSendDataFactory;
	private IPEndPoint? pendingDestination;
	private SigNetPath pendingPath;
	private SigNetSecurityHeader pendingHeader;
	private ushort pendingMessageId;
	private ReadOnlyMemory<byte> pendingLevels;
	private ReadOnlyMemory<byte> pendingSlotPriorities;

	private int WritePendingLevelPacket(Memory<byte> memory) {
		Span<byte> tlvs = stackalloc byte[1200];
		var writer = new TlvWriter(tlvs);

		if (!pendingSlotPriorities.IsEmpty) {
			writer.Write(Tids.PrioritySlotList, pendingSlotPriorities.Span);
		} else if (pendingHasUniversePriority) {
			writer.WriteByte(Tids.PrioritySlotList, pendingUniversePriority);
		}

		writer.Write(Tids.LevelSlotList, pendingLevels.Span);

		return SigNetPacketWriter.Write(memory.Span, pendingMessageId, in pendingPath, in pendingHeader, writer.Written, keys.SenderKey);
	}

	private SendData BuildPendingSendData() => BuildSendData(pendingDestination!, SendKind.Level);

	private SendData BuildSendData(IPEndPoint destination, SendKind kind = SendKind.Other) {
		var sendData = RentSendData();

		if (sendData != null) {
			sendData.Destination = destination;
			sendData.DestinationAddress = socketAddressCache.GetOrAdd(destination, endPoint => endPoint.Serialize());
			sendData.Kind = kind;
			return sendData;
		}

		return new SendData(destination) { Kind = kind };
	}

	/// <summary>
	/// Spaces a Sync from the last Level packet sent by <see cref="SyncDelay"/>. Runs on the sender
	/// threads and only for the Sync.
	/// </summary>
	private void PaceSend(SendKind kind) {
		if (kind != SendKind.Sync)
			return;

		var last = Interlocked.Read(ref lastLevelSentTimestamp);

		// Zero means no Level packet has been sent yet, so there is nothing to pace against.
		if (last == 0)
			return;

		// Example: with a Stopwatch.Frequency of 10,000,000 ticks a second, the 5 ms SyncDelay is
		// 50,000 ticks after the last Level send.
		var target = last + (long)(SyncDelay.TotalSeconds * Stopwatch.Frequency);

		while (Stopwatch.GetTimestamp() < target) {
			// More than 2 ms left (Frequency / 500) sleeps. Closer to the target it spins, because
			// Sleep(1) can overshoot the deadline by a scheduler quantum.
			if (target - Stopwatch.GetTimestamp() > Stopwatch.Frequency / 500) {
				Thread.Sleep(1);
			}
			else {
				Thread.SpinWait(100);
			}
			
		}
	}

	private void NoteSent(SendKind kind) {
		if (kind == SendKind.Level)
			Interlocked.Exchange(ref lastLevelSentTimestamp, Stopwatch.GetTimestamp());
	}

	private IPEndPoint ResolveDestination(in SigNetPath path, IPAddress? destination) {
		var address = destination != null && !Network.Utils.IsMulticast(destination)
			? destination
			: SigNetMulticast.GetAddress(in path);

		// Fixed port, so no per packet endpoint allocation
		return endPointCache.GetOrAdd(address, (address, port) => new IPEndPoint(address, port), localEndPoint.Port);
	}

	/// <summary>Establish a fresh Session Id on system start (spec 6.6.1)</summary>
	private void StartSession() {
		lock (sendLock) {
			var current = sessionIdStore.LoadSessionId();
			sessionId = AdvanceSessionId(current);
		}
	}

	/// <summary>
	/// Generates the next Session Id and persists it before any packet carries it (spec 6.6.1,
	/// classification: regeneration restarts sequence numbering in the new Session).
	/// </summary>
	private uint AdvanceSessionId(uint current) {
		// Refusing at MaxValue - 1 keeps current + 1 below uint.MaxValue. Once exhausted, every
		// later NextSequenceLocked throws, so the device stops sending signed packets rather than
		// reuse a Session Id.
		if (current >= uint.MaxValue - 1) {
			sessionExhausted = true;
			throw new SessionIdExhaustedException();
		}

		var value = current + 1;
		// The new value is persisted before it is returned, so no packet carries a Session Id the
		// store has not recorded. A failing store leaves sessionId unchanged.
		sessionIdStore.SaveSessionId(value);
		return value;
	}

	/// <summary>
	/// Next sequence number of a lane (spec 6.4.3.5), starting at 1 within the Session. When a lane runs
	/// out, the Session Id is regenerated and all lanes restart.
	/// </summary>
	private void NextSequenceLocked(ushort lane, out uint session, out uint sequence) {
		if (sessionExhausted)
			throw new SessionIdExhaustedException();

		// Lanes start at 0, so the first packet of a lane in a Session carries sequence 1.
		var next = laneSequence[lane] + 1;

		// A lane's sequence never reaches uint.MaxValue: the Session Id is advanced and persisted,
		// every lane is zeroed and this lane restarts at 1. The other lanes then also start at 1
		// on their next packet, under the new Session.
		if (next == uint.MaxValue) {
			// Retire the Session
			sessionId = AdvanceSessionId(sessionId);
			Array.Clear(laneSequence);
			next = 1;
		}

		laneSequence[lane] = next;
		session = sessionId;
		sequence = next;
	}

	/// <summary>Advances a lane to the renumber boundary (spec 6.6.2.2), for the regeneration test only</summary>
	internal void SetLaneSequenceForTest(ushort lane, uint value) {
		lock (sendLock) laneSequence[lane] = value;
	}

	static SigNetClient() {
		// The Level Foldback TID is appended last, so the other data properties keep their order.
		var foldback = new ushort[dataTids.Length + 1];
		Array.Copy(dataTids, foldback, dataTids.Length);
		foldback[dataTids.Length] = Tids.DmxMergeIterative;
		dataTidsWithFoldback = foldback;
	}
}
