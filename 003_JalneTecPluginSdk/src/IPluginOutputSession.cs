/*
 * Async-disposable session that sends channel value bytes and returns a bool per send.
 */
namespace JalneTec.PluginSdk;

public interface IPluginOutputSession : IAsyncDisposable
{
    Task<bool> SendAsync(ReadOnlyMemory<byte> channelValues, CancellationToken cancellationToken);
}
