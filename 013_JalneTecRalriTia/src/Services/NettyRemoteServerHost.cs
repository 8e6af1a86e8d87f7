using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// <see cref="IRemoteServerHost"/> over the Netty remote control listener (<see cref="RemoteServer"/>).
/// </summary>
internal sealed class NettyRemoteServerHost(RemoteServer remoteServer) : IRemoteServerHost
{
	/// <summary>
	/// Yields false instead of throwing when the listen port cannot be bound. IsServerRunning then
	/// stays false.
	/// </summary>
	public Task<bool> StartServer() => remoteServer.Start();

	public bool IsServerRunning => remoteServer.IsRunning;

	public Task SendCurrentStateToConnectedClients() => remoteServer.SendCurrentState();

	public ValueTask DisposeAsync() => remoteServer.DisposeAsync();
}
