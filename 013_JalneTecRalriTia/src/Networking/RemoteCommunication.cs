using System.Net;

namespace JalneTec.RalriTia.RemoteCommunication;

/// <summary>A client's framed connection to the remote control server.</summary>
public interface IClientCommunication
{
    string Server { get; }
    bool IsConnected { get; }
    Task StartAsync();
    Task StopAsync();

    /// <summary>False when not connected or the write failed.</summary>
    Task<bool> SendData(string messageType, byte[] data, Guid messageId);
}

/// <summary>The remote control server's side of the framed connections.</summary>
public interface IServerCommunication
{
    Task StartAsync();
    Task StopAsync();

    /// <summary>Sends to the client instance's latest connection; nothing happens when it has none.</summary>
    Task SendToClientAsync(string instanceId, string messageType, Guid messageId, byte[] data);
}
