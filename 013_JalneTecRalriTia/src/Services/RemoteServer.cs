/*
 * Server end of the remote-control link. A framed listener receives JSON messages from satellite
 * instances and authenticates them through the data manager. Every reply is sent back under the
 * request's message id. Approved instances are recorded in clients together with their API key.
 * Only recorded instances get InternalRequest or ServerOperationEnvelope processed, and an
 * InternalRequest must also carry the matching key. The constructor starts a long-running loop
 * that waits for storage state-change signals and pushes the current state to each recorded client
 * except the one that made the change. Start opens the listener, and DisposeAsync cancels the loop
 * and stops the listener.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Reactive.Linq;
using Newtonsoft.Json;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Networking;
using JalneTec.RalriTia.RemoteCommunication;
using JalneTec.RalriTia.Services.Generated;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

internal sealed class RemoteServer : IAsyncDisposable
{
	/// <summary>
	/// Same port RemoteClient connects to.
	/// </summary>
	private const int port = 63223;

	private readonly ILogger log;
	private readonly IServerCommunication serverCommunication;
	private readonly global::JalneTec.RalriTia.DataAccess.IDataManager dataManager;
	private readonly global::JalneTec.WelvaLio.Contract.IOutputManager outputManager;
	private readonly MessageServer messageServer;
	private readonly IStorageManager storageManager;
	private readonly Task stateSender;
	private readonly Dictionary<string, Type> typeCache = new();
	/// <summary>
	/// Maps instance id to issued API key. Entries are added on approved authentication and
	/// overwritten on re-authentication, and nothing in this class removes them.
	/// </summary>
	private readonly ConcurrentDictionary<string, string> clients = new();
	/// <summary>
	/// Manual-reset signal, so several Set calls before the loop wakes collapse into one send.
	/// </summary>
	private readonly ManualResetEvent stateChanged = new(false);
	private readonly CancellationTokenSource cts = new();

	public RemoteServer(ILogger<RemoteServer> logger, global::JalneTec.RalriTia.DataAccess.IDataManager dataManager,
		global::JalneTec.WelvaLio.Contract.IOutputManager outputManager, MessageServer messageServer, IStorageManager storageManager)
	{
		log = logger;
		this.dataManager = dataManager;
		this.outputManager = outputManager;
		this.messageServer = messageServer;
		this.storageManager = storageManager;

		serverCommunication = new NettyServer(logger, port, DataReceived, ClientConnected);

		// LongRunning gives the loop its own thread because it blocks in WaitAny. Unwrap makes
		// stateSender represent the whole async loop rather than only the task that starts it.
		stateSender = Task.Factory.StartNew(StateSenderCallback, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
		// The subscription only raises the signal; the send itself happens on the loop thread.
		storageManager.CurrentStateChanged.Subscribe(s => stateChanged.Set());
	}

	private async Task StateSenderCallback()
	{
		while (!cts.IsCancellationRequested)
		{
			try
			{
				// Wakes on either a state change or cancellation. The check below lets disposal
				// end the loop without one more send.
				WaitHandle.WaitAny(new WaitHandle[] { stateChanged, cts.Token.WaitHandle });
				if (cts.IsCancellationRequested)
					break;
				// Reset happens before sending, so a change that arrives mid-send sets the signal
				// again and triggers another pass.
				stateChanged.Reset();
				await SendCurrentState();
				// Pause of 200 ms after each send, so a steady burst of changes yields at most
				// about five sends per second.
				cts.Token.WaitHandle.WaitOne(200);
			}
			catch (Exception e)
			{
				// The error is logged and the loop continues, so one failed pass does not stop
				// later state pushes.
				log.LogError(e, "Error in StateSenderCallback: {Message}", e.Message);
			}
		}
	}

	public bool IsRunning { get; private set; }

	/// <summary>
	/// Starts the remote control listener. Returns false when the listen port could not be
	/// bound (e.g. another JalneTec instance on the same machine already owns it) instead of
	/// throwing.
	/// </summary>
	public async Task<bool> Start()
	{
		try
		{
			await serverCommunication.StartAsync();
			IsRunning = true;
			return true;
		}
		catch (Exception e)
		{
			log.LogWarning(e, "Failed to start remote server listener: {Message}", e.Message);
			IsRunning = false;
			return false;
		}
	}

	public async ValueTask DisposeAsync()
	{
		// Cancelling first wakes the loop out of WaitAny so it exits. The listener is only stopped
		// if Start succeeded.
		await cts.CancelAsync();
		if (IsRunning)
		{
			try
			{
				await serverCommunication.StopAsync();
			}
			catch (Exception e)
			{
				log.LogWarning(e, "Error stopping remote server: {Message}", e.Message);
			}
		}
	}

	private void ClientConnected(string instanceId, string connectionId, EndPoint endPoint)
	{
		log.LogTrace("Client {InstanceId} on channel {ChannelId} from {EndPoint} connected", instanceId, connectionId, endPoint);
	}

	/// <summary>
	/// Name map shared by both directions, since RemoteClient calls it too. Any new message class
	/// needs its name added here, or receiving it throws ArgumentException.
	/// </summary>
	internal static Type GetTypeFromMessageType(string input)
	{
		return input switch
		{
			"Ping" => typeof(Ping),
			"ErrorResponse" => typeof(ErrorResponse),
			"AuthenticateRequest" => typeof(AuthenticateRequest),
			"AuthenticateResponse" => typeof(AuthenticateResponse),
			"InternalRequest" => typeof(InternalRequest),
			"InternalResponse" => typeof(InternalResponse),
			"CurrentServerState" => typeof(CurrentServerState),
			"ServerOperationEnvelope" => typeof(ServerOperationEnvelope),
			"ServerOperationResult" => typeof(ServerOperationResult),
			_ => throw new ArgumentException()
		};
	}

	/// <summary>
	/// Deserialization happens before the try, so an unknown type name or malformed JSON throws to
	/// the caller without any ErrorResponse. Later failures are answered with an ErrorResponse
	/// under the same id.
	/// </summary>
	private async Task DataReceived(string instanceId, string connectionId, string messageType, Guid messageId, byte[] data)
	{
		Type? messageType2;
		object? messageObject;
		using (var ms = new MemoryStream(data))
		{
			lock (typeCache)
			{
				if (!typeCache.TryGetValue(messageType, out messageType2))
				{
					messageType2 = GetTypeFromMessageType(messageType);
					typeCache.Add(messageType, messageType2);
				}
			}
			messageObject = DeserializeFromStream(ms, messageType2);
		}

		if (messageObject is null)
			return;

		// Pings match no branch below, so they get no reply and are also kept out of the debug
		// log.
		if (messageObject is not Ping)
			log.LogDebug("Received message {MessageId} of type {MessageType} from client {ClientId} at {MessageSize} bytes", messageId, messageType, instanceId, data.Length);
		try
		{
			if (messageObject is AuthenticateRequest authenticateRequest)
			{
				var api = await dataManager.AuthenticateSatelliteUnit(authenticateRequest.HostName, authenticateRequest.ClientKey);
				// Last-connect time is recorded whether or not the unit is approved.
				await dataManager.SetApiLastConnect(api.ApiId);
				// An unapproved or non-satellite unit gets Pending with no key and stays out of
				// clients, so its requests are rejected as an unknown client. RemoteClient keeps
				// retrying on its 10 s timer.
				if (!api.IsSatelliteUnit || !api.Approved)
					await SendData(instanceId, messageId, new AuthenticateResponse { Pending = true, ApiKey = null });
				else
				{
					clients[instanceId] = api.ApiKey;
					// The response carries the output flag and current state along with the key,
					// so the client needs no separate state request.
					await SendData(instanceId, messageId, new AuthenticateResponse { Pending = false, ApiKey = api.ApiKey, HasOutput = outputManager.HasAnyOutput, CurrentServerState = storageManager.CurrentServerState });
				}
			}

			if (messageObject is InternalRequest request)
			{
				// Two checks: the instance must have authenticated here, and the request must
				// carry the exact key issued to it. Either failure goes to the outer catch and
				// becomes an ErrorResponse.
				if (!clients.TryGetValue(instanceId, out var clientApiKey))
					throw new CommunicationException("Unknown client", null);
				if (request.ApiKey != clientApiKey)
					throw new CommunicationException("Invalid ApiKey", null);
				var response = await messageServer.ProcessRequest(instanceId, request);
				// A null response sends nothing, so a client waiting on this id times out.
				if (response is not null)
					await SendData(instanceId, messageId, response);
			}

			// A client's consolidated catalog operation.
			if (messageObject is ServerOperationEnvelope envelope)
			{
				if (!clients.ContainsKey(instanceId))
					throw new CommunicationException("Unknown client", null);
				ServerOperationResult result;
				try
				{
					// Audit attribution is applied only when the client supplied a source.
					// NettyServerOperationTransport stamps it from the session's audit info.
					if (envelope.AuditSource is not null)
						messageServer.SetAuditInfo(envelope.UserId, envelope.AuditSource.Value, envelope.ClientIP);
					IServerOperations operations = messageServer;
					var value = await ServerOperationsDispatcher.Dispatch(envelope.Operation, envelope.Args, operations);
					result = new ServerOperationResult { Success = true, Data = value };
				}
				catch (Exception opEx)
				{
					// Operation failures come back as an unsuccessful ServerOperationResult rather
					// than an ErrorResponse. The client then throws a ServerException carrying
					// this message, type name and stack trace.
					log.LogWarning(opEx, "Remote operation '{Operation}' failed: {Message}", envelope.Operation, opEx.Message);
					result = new ServerOperationResult
					{
						Success = false,
						Error = opEx.Message,
						ErrorType = opEx.GetType().GetTypeName(),
						StackTrace = opEx.StackTrace
					};
				}
				await SendData(instanceId, messageId, result);
			}
		}
		catch (Exception e)
		{
			// Reached on authentication, membership or key failures. Reusing the request id wakes
			// the waiting client with this response instead of leaving it to time out.
			log.LogWarning(e, "Error when processing client request: {Message}", e.Message);
			await SendData(instanceId, messageId, new ErrorResponse { ErrorMessage = e.Message, ErrorType = e.GetType().GetTypeName() });
		}
	}

	private static void Serialize(object value, Stream s)
	{
		using var sw = new StreamWriter(s);
		using var jsonWriter = new JsonTextWriter(sw);

		// Same shared settings as RemoteClient, so each end reads the other's JSON.
		JsonSerializer.Create(WireJsonSettings.JsonSerializerSettings).Serialize(jsonWriter, value);
		jsonWriter.Flush();
	}

	private static object? DeserializeFromStream(Stream stream, Type messageType)
	{
		var serializer = JsonSerializer.Create(WireJsonSettings.JsonSerializerSettings);

		using (var sr = new StreamReader(stream))
		using (var jsonTextReader = new JsonTextReader(sr))
		{
			return serializer.Deserialize(jsonTextReader, messageType);
		}
	}

	/// <summary>
	/// The incoming message id is echoed as inReplyTo, which RemoteClient matches against its wait
	/// list.
	/// </summary>
	private async Task SendData(string instanceId, Guid inReplyTo, object data)
	{
		try
		{
			using var ms = new MemoryStream();
			Serialize(data, ms);
			await serverCommunication.SendToClientAsync(instanceId, data.GetType().Name, inReplyTo, ms.ToArray());
		}
		catch (Exception e)
		{
			// Unwraps one AggregateException level so the log shows the underlying failure. Send
			// errors are swallowed and never reach callers.
			if (e is AggregateException aggregateException)
				e = aggregateException.InnerException!;
			log.LogWarning(e, "Failed to SendOrQueueData: {Message}", e.Message);
		}
	}

	/// <summary>
	/// Serializes the state once and sends the same bytes to every eligible client, and returns at
	/// once when no client is recorded. Called from the state loop and through
	/// NettyRemoteServerHost.
	/// </summary>
	public async Task SendCurrentState()
	{
		if (!clients.Any())
			return;

		var currentState = storageManager.CurrentServerState;
		var ms = new MemoryStream();
		try
		{
			Serialize(currentState, ms);
			var dataArray = ms.ToArray();
			var messageType = nameof(CurrentServerState);
			foreach (var kvp in clients)
			{
				// Skips the instance that produced this state: a change pushed by client A reaches
				// every recorded client except A.
				if (currentState.LastUpdateFromInstanceId != kvp.Key)
				{
					try
					{
						// Guid.Empty marks an unsolicited push. RemoteClient finds no waiter for
						// it and publishes it as a state update.
						await serverCommunication.SendToClientAsync(kvp.Key, messageType, Guid.Empty, dataArray);
					}
					catch (Exception e)
					{
						// A failure for one client is logged, and the loop moves on to the
						// remaining clients.
						log.LogWarning(e, "Failed to send current state to client {InstanceId}: {Message}", kvp.Key, e.Message);
					}
				}
			}
		}
		finally
		{
			ms.Dispose();
		}
	}
}
