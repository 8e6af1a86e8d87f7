/*
 * Declares the contracts for a remote link: a client transport that connects, tracks
 * authentication and connection, receives server state as a stream and pushes state back, and a
 * server host that broadcasts state.
 */
using System;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using Haukcode.Reactive.Linq;

namespace JalneTec.RalriTia.Interfaces
{
	public interface IRemoteClientTransport
	{
		Task Connect(string serverAddress);
		AuthenticationStatuses AuthenticationStatus { get; }
		bool WaitForAuthentication(TimeSpan timeout);
		/// <summary>
		/// The nullable bool allows a third value besides connected and disconnected.
		/// </summary>
		IObservableWithValue<bool?> Connected { get; }
		bool ServerHasOutput { get; }
		IObservable<CurrentServerState> ServerStateUpdated { get; }
		Task PushClientState(CurrentServerState state);
	}

	public interface IRemoteServerHost
	{
		Task<bool> StartServer();
		bool IsServerRunning { get; }
		Task SendCurrentStateToConnectedClients();
	}
}
