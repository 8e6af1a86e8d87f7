namespace JalneTec.RalriTia.RemoteCommunication;

/// <summary>
/// The client end of the remote-control transport: a framed connection to one server that carries
/// typed messages, each with a message id that a reply repeats.
/// </summary>
public interface IClientCommunication
{
    /// <summary>The server this client connects to.</summary>
    string Server { get; }
    bool IsConnected { get; }

    Task StartAsync();
    Task StopAsync();
    /// <summary>False when not connected.</summary>
    Task<bool> SendData(string messageType, byte[] data, Guid messageId);
}
