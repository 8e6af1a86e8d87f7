namespace JalneTec.RalriTia.RemoteCommunication;

/// <summary>
/// The server end of the remote-control transport: listens for clients and sends typed messages
/// to a client by its instance id.
/// </summary>
public interface IServerCommunication
{
    Task StartAsync();
    Task StopAsync();
    /// <summary><paramref name="inReplyTo"/> is the id of the message answered, or Guid.Empty.</summary>
    Task SendToClientAsync(string instanceId, string messageType, Guid inReplyTo, byte[] data);
}
