namespace Haukcode.SigNet.Internal;

/// <summary>
/// A forwarder that hands received packets to a writer under a lock and
/// waits for the writer to complete before returning.
/// </summary>
internal sealed class DeliveryRelay
{
    private readonly Func<ReceiveDataPacket, Task> writer;

    /// <summary>The lock deliveries are made under.</summary>
    public object Lock { get; } = new();

    private DeliveryRelay(Func<ReceiveDataPacket, Task> writer)
    {
        this.writer = writer;
    }

    /// <summary>
    /// Creates the forwarder, returns its <see cref="Deliver"/> method and
    /// hands out the forwarder itself in <paramref name="relay"/>.
    /// </summary>
    public static Func<ReceiveDataPacket, Task> Create(
        Func<ReceiveDataPacket, Task> writer, out DeliveryRelay relay)
    {
        relay = new DeliveryRelay(writer);
        return relay.Deliver;
    }

    public Task Deliver(ReceiveDataPacket packet)
    {
        // Deliveries are serialised on Lock, so the writer never runs for two packets at once.
        lock (Lock)
        {
            DeliverLocked(packet);
        }

        // The returned task is always already completed, because the write has finished or thrown
        // by this point.
        return Task.CompletedTask;
    }

    public void DeliverLocked(ReceiveDataPacket packet)
    {
        if (writer is null)
        {
            return;
        }

        // A writer that did not complete synchronously is waited for here.
        Task task = writer(packet);
        // An asynchronous writer is blocked on while Lock is held, so one slow write stalls every
        // other delivery. A fault from the writer is rethrown to the caller of Deliver.
        if (!task.IsCompletedSuccessfully)
        {
            task.GetAwaiter().GetResult();
        }
    }
}
