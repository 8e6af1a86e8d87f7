/*
 * Client end of the remote-control link. Connect opens a framed connection to the server, and a
 * handshake exchanges the host's client key for an API key. Outgoing messages are sent as JSON,
 * tagged with their CLR type name. DataReceived handles incoming messages: an AuthenticateResponse
 * updates the status and the key, a reply whose id is in waitList completes SendAndWaitForReply,
 * and any other CurrentServerState goes to observers. A 10-second timer resends authentication
 * while it is pending, pings once authenticated, and republishes connection status. The connection
 * callback, the timer and the receive path all share apiKey.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Newtonsoft.Json;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Networking;
using JalneTec.RalriTia.RemoteCommunication;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;

namespace JalneTec.RalriTia.Services;

internal sealed class RemoteClient : IAsyncDisposable
{
	/// <summary>
	/// Must equal the port RemoteServer listens on.
	/// </summary>
	private const int port = 63223;
	/// <summary>
	/// Milliseconds, used as both the due time and the period, so the first tick comes 10 s after
	/// construction, even before Connect.
	/// </summary>
	private const int pingTime = 10000;

	private readonly ILogger log;
	private readonly ILoggerFactory loggerFactory;
	private IClientCommunication? clientCommunication;
	private readonly IConfigManager configManager;

	/// <summary>
	/// Periodic (10s) status pump that drives <see cref="connectedSubject"/> and re-authenticates
	/// or pings on the wire while authenticated.
	/// </summary>
	private readonly Timer pingTimer;
	/// <summary>
	/// Issued by the server on successful authentication and stamped onto outgoing
	/// InternalRequests. It is cleared on reconnect, on disconnect and on pending or failed
	/// responses. A null key makes the connection callback send a fresh AuthenticateRequest.
	/// </summary>
	private string? apiKey;
	private readonly ManualResetEvent authenticationReceived = new(false);
	/// <summary>
	/// Maps wire type names to CLR types and is only touched under its own lock in DataReceived.
	/// </summary>
	private readonly Dictionary<string, Type> typeCache = new();

	/// <summary>
	/// Connection state channel: <see langword="true"/> = connected, <see langword="false"/> = waiting for connection (used during test/connect),
	/// <see langword="null"/> = disconnected/not initializing.
	/// </summary>
	private readonly ISubjectWithValue<bool?> connectedSubject = new SubjectWithValue<bool?>(null, false);
	/// <summary>
	/// Keyed by the id sent on the wire. The server echoes that id as inReplyTo, and DataReceived
	/// uses it to find the waiting entry.
	/// </summary>
	private readonly ConcurrentDictionary<Guid, WaitMessage> waitList = new();
	private readonly ISubject<CurrentServerState> serverStateUpdatedSubject = new Subject<CurrentServerState>();

	public RemoteClient(ILoggerFactory loggerFactory, IConfigManager configManager)
	{
		log = loggerFactory.CreateLogger<RemoteClient>();
		this.loggerFactory = loggerFactory;
		this.configManager = configManager;
		pingTimer = new Timer(PingTimerCallback, null, pingTime, pingTime);
	}

	public IObservableWithValue<bool?> Connected => connectedSubject.AsObservableWithValue();

	public bool ServerHasOutput { get; set; }

	public IObservable<CurrentServerState> ServerStateUpdated => serverStateUpdatedSubject.AsObservable();

	/// <summary>
	/// The method is async void, so the timer never observes the task, and every exception has to
	/// be caught here rather than escape onto the thread pool.
	/// </summary>
	private async void PingTimerCallback(object? state)
	{
		try
		{
			switch (AuthenticationStatus)
			{
				case AuthenticationStatuses.Connected:
					// Active is false until Connect completes, and until then the status is
					// published as null, meaning disconnected.
					if (Active)
						connectedSubject.OnNext(clientCommunication?.IsConnected ?? false);
					else
						connectedSubject.OnNext(null);
					break;
				case AuthenticationStatuses.Authenticating:
				case AuthenticationStatuses.Pending:
					// Keeps asking the server every tick, because RemoteServer answers Pending
					// until the satellite unit is approved.
					await SendAuth();
					break;
				case AuthenticationStatuses.Authenticated:
					await SendPing();
					break;
			}
		}
		catch (Exception e)
		{
			log.LogWarning(e, "Failed to send remote client ping: {Message}", e.Message);
		}
	}

	/// <summary>
	/// Stops any earlier connection and forgets its key, so the new server is authenticated afresh.
	/// The status callback publishes each change, clears the key on disconnect, and authenticates
	/// as soon as a connection comes up without a key.
	/// </summary>
	public async Task Connect(string server)
	{
		if (clientCommunication != null)
		{
			await clientCommunication.StopAsync();
			apiKey = null;
		}
		clientCommunication = new NettyClient(loggerFactory, server, port, configManager.CurrentHostConfig.InstanceId,
			(t, mId, d) => DataReceived(t, mId, d),
			async v =>
			{
				log.LogDebug("Remote client connection status: {Connected}", v);
				connectedSubject.OnNext(v);
				if (!v)
					apiKey = null;
				if (v && apiKey is null)
					await SendAuth();
			});
		await clientCommunication.StartAsync();
		Active = true;
		connectedSubject.OnNext(false);
	}

	public bool Active { get; set; }

	/// <summary>
	/// Disposing the writer also closes the stream. Callers pass a MemoryStream and call ToArray
	/// afterwards, which still works on a closed MemoryStream.
	/// </summary>
	internal static void Serialize(object value, Stream s)
	{
		using var sw = new StreamWriter(s);
		using var jsonWriter = new JsonTextWriter(sw);

		JsonSerializer.Create(WireJsonSettings.JsonSerializerSettings).Serialize(jsonWriter, value);
		jsonWriter.Flush();
	}

	/// <summary>
	/// May return null (for example for a JSON null payload), and DataReceived treats null as
	/// nothing to handle.
	/// </summary>
	internal static object? DeserializeFromStream(Stream stream, Type messageType)
	{
		var serializer = JsonSerializer.Create(WireJsonSettings.JsonSerializerSettings);

		using (var sr = new StreamReader(stream))
		using (var jsonTextReader = new JsonTextReader(sr))
		{
			return serializer.Deserialize(jsonTextReader, messageType);
		}
	}

	/// <summary>
	/// The wait entry is registered before sending, so a reply that arrives before WaitOne still
	/// finds it. The calling thread blocks for up to the timeout (3 s from
	/// NettyServerOperationTransport). On failures the server replies with an ErrorResponse under
	/// the same id, and that object is returned as the reply. The finally removes the entry on
	/// every path, so late replies find no waiter.
	/// </summary>
	public async Task<object> SendAndWaitForReply(object message, TimeSpan timeout)
	{
		// Store the message so it can be found by the response
		var messageId = Guid.NewGuid();
		var waitMessage = new WaitMessage();
		if (!waitList.TryAdd(messageId, waitMessage))
			throw new Exception("Unable to add request to wait list");
		try
		{
			if (!await SendMessage(message, messageId))
				throw new CommunicationException("Unable to send message", null);
			if (!waitMessage.ResponseReceived.WaitOne(timeout))
				throw new TimeoutException();

			return waitMessage.Response!;
		}
		finally
		{
			waitList.TryRemove(messageId, out var _);
		}
	}

	/// <summary>
	/// Records the payload's type name so the receiver can rebuild it. ApiKey is filled later, in
	/// SendMessage.
	/// </summary>
	public Task<bool> SendInternalRequest(string operation, object? data, Guid messageId)
	{
		var request = new InternalRequest
		{
			Operation = operation,
			Data = data,
			DataType = (data?.GetType()).GetTypeName()
		};
		return SendMessage(request, messageId);
	}

	public async Task<bool> SendMessage(object message, Guid messageId)
	{
		try
		{
			// The key is read at send time, not when the request was built. The server rejects a
			// mismatch with an ErrorResponse.
			if (message is InternalRequest ir)
				ir.ApiKey = apiKey!;
			using var ms = new MemoryStream();
			Serialize(message, ms);
			// The short CLR type name becomes the wire type. It must be one of the names mapped by
			// RemoteServer.GetTypeFromMessageType, or the receiver throws ArgumentException.
			var result = await clientCommunication!.SendData(message.GetType().Name, ms.ToArray(), messageId);
			if (!result)
				log.LogDebug("Not connected to {Server}", clientCommunication.Server);
			return result;
		}
		catch (Exception e)
		{
			// Any failure, including a send before Connect when clientCommunication is still null,
			// is logged and reported as false instead of being thrown.
			log.LogDebug(e, "Failed to send: {Message}", e.Message);
		}
		return false;
	}

	private Task SendAuth() => SendMessage(new AuthenticateRequest
	{
		HostName = Environment.MachineName,
		ClientKey = configManager.CurrentHostConfig.ClientKey,
	}, Guid.NewGuid());

	private Task SendPing() => SendMessage(new Ping { HostName = Environment.MachineName }, Guid.NewGuid());

	/// <summary>
	/// Routes by kind first, then by id. An AuthenticateResponse always updates authentication
	/// state, any other message with a pending id completes that wait, and a CurrentServerState
	/// left over is broadcast. Anything else is dropped.
	/// </summary>
	private void DataReceived(string messageType, Guid messageId, byte[] data)
	{
		Type? t;
		object? messageObject;
		using (var ms = new MemoryStream(data))
		{
			lock (typeCache)
			{
				if (!typeCache.TryGetValue(messageType, out t))
				{
					t = RemoteServer.GetTypeFromMessageType(messageType);
					// An unknown name throws inside GetTypeFromMessageType before Add, so nothing
					// is cached for it.
					typeCache.Add(messageType, t);
				}
			}
			messageObject = DeserializeFromStream(ms, t);
		}
		if (messageObject is null)
			return;

		if (messageObject is AuthenticateResponse ar)
		{
			// Pending means the server does not approve the unit yet. An empty key without Pending
			// is treated as a failure.
			if (ar.Pending)
			{
				AuthenticationStatus = AuthenticationStatuses.Pending;
				apiKey = null;
			}
			else if (string.IsNullOrEmpty(ar.ApiKey))
			{
				AuthenticationStatus = AuthenticationStatuses.Failed;
				apiKey = null;
			}
			else
			{
				AuthenticationStatus = AuthenticationStatuses.Authenticated;
				apiKey = ar.ApiKey;
				ServerHasOutput = ar.HasOutput;
				// The initial server state arrives inside the successful response, so observers
				// get it without a separate request.
				serverStateUpdatedSubject.OnNext(ar.CurrentServerState);
			}
			// Set only after the status and key are updated, so a waiter it wakes reads the new
			// AuthenticationStatus.
			authenticationReceived.Set();
		}
		else if (waitList.TryGetValue(messageId, out var msg))
		{
			msg.Response = messageObject;
			msg.ResponseReceived.Set();
		}
		else if (messageObject is CurrentServerState state)
		{
			serverStateUpdatedSubject.OnNext(state);
		}
	}

	public WaitHandle AuthenticationReceived => authenticationReceived;
	public AuthenticationStatuses AuthenticationStatus { get; private set; }

	/// <summary>
	/// DataReceived assigns Response before setting the event, so the waiter reads Response only
	/// after it is filled.
	/// </summary>
	public class WaitMessage
	{
		private readonly DateTime sent = DateTime.UtcNow;
		public object? Response { get; set; }
		public ManualResetEvent ResponseReceived { get; } = new(false);

		public TimeSpan Age => DateTime.UtcNow - sent;
	}

	public async ValueTask DisposeAsync()
	{
		// The timer is disposed first, so no further ticks are scheduled against a stopped
		// connection.
		pingTimer.Dispose();
		if (clientCommunication is not null)
			await clientCommunication.StopAsync();
	}
}
