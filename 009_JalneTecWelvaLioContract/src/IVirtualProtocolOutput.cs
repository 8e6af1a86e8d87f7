namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Contract for custom virtual outputs — a public, easily consumable
/// interface for "your own output" behavior, used as an alternative to hooking this
/// library's output manager / send path directly. An implementation presents data to
/// a consumer-defined destination (file, named pipe, TCP, etc.).
///
/// Disposal is driven through two mechanisms: the protocol registry's
/// unregister call (and <see cref="VirtualProtocolRegistration.OnDispose"/>), and the
/// standard engine shutdown/unload path — which automatically disposes any still-
/// registered virtual protocols without the caller having to remember to call an
/// unregister method first.
/// </summary>
/// <remarks>
/// Deliberately omits this library's normal internal-output hooks (thread pool
/// priority, Affinity/`IAffinitize`, scheduler participation) — e.g. whatever thread
/// calls <see cref="SendAsync"/> is whatever thread the consumer uses; the library
/// imposes no scheduling policy on it.
/// </remarks>
public interface IVirtualProtocolOutput : IDisposable
{
    /// <summary>
    /// Present a single channel-data packet; <paramref name="channelData"/> is the raw
    /// channel levels (the same `BaseDmxFrame.Channels`-style payload the engine hands
    /// to real protocol outputs) — timing/timestamps are the consumer's responsibility,
    /// not the engine's.
    /// </summary>
    /// <param name="channelData">The channel levels to send.</param>
    /// <returns>true if the send succeeded, false otherwise — failures must be handled internally (logged/reported).</returns>
    Task<bool> SendAsync(ReadOnlyMemory<byte> channelData);
}
