/*
 * Forwards each member of IRemoteClientTransport to the wrapped RemoteClient, so callers depend
 * only on the interface. Pushing client state goes over the internal-request path under the
 * operation name "CurrentServerData".
 */
using JalneTec.RalriTia.Interfaces;
using Haukcode.Reactive.Linq;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// <see cref="IRemoteClientTransport"/> over the Netty framed channel (<see cref="RemoteClient"/>).
/// </summary>
internal sealed class NettyRemoteClientTransport(RemoteClient remoteClient) : IRemoteClientTransport
{
	public Task Connect(string serverAddress) => remoteClient.Connect(serverAddress);

	public AuthenticationStatuses AuthenticationStatus => remoteClient.AuthenticationStatus;

	/// <summary>
	/// Blocks the caller for up to the timeout. The event is set by every AuthenticateResponse, and
	/// RemoteClient never resets it.
	/// </summary>
	public bool WaitForAuthentication(TimeSpan timeout) => remoteClient.AuthenticationReceived.WaitOne(timeout);

	public IObservableWithValue<bool?> Connected => remoteClient.Connected;

	public bool ServerHasOutput => remoteClient.ServerHasOutput;

	public IObservable<CurrentServerState> ServerStateUpdated => remoteClient.ServerStateUpdated;

	/// <summary>
	/// Sends under a fresh id without waiting for a reply, and RemoteClient's true/false send
	/// result is discarded.
	/// </summary>
	public Task PushClientState(CurrentServerState state) => remoteClient.SendInternalRequest("CurrentServerData", state, Guid.NewGuid());

	public ValueTask DisposeAsync() => remoteClient.DisposeAsync();
}
