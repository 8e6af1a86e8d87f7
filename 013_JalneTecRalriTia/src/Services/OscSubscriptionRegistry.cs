using JalneTec.PluginSdk;
using SolmeTor.CoreOSC;
using Microsoft.Extensions.Logging;
using System.Net;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Address-pattern callbacks for plugins, served by the application's single OSC listener
/// socket. The listener dispatches matching messages here instead of each plugin opening
/// a server of its own.
/// </summary>
public sealed class OscSubscriptionRegistry
{
    /// <summary>Per-owner cap on subscriptions.</summary>
    public const int MaxSubscriptionsPerOwner = 64;

    /// <summary>Address tree the host handles itself; subscriptions may overlap it, but
    /// delivery to them does not take ownership of its messages.</summary>
    public const string ReservedTree = "jalnetec";

    private readonly ILogger<OscSubscriptionRegistry> log;
    private readonly object lockObject = new();
    /// <summary>
    /// Copy-on-write array: writers replace it under the lock, and readers take a snapshot without
    /// locking.
    /// </summary>
    private Subscription[] subscriptions = Array.Empty<Subscription>();

    public OscSubscriptionRegistry(ILogger<OscSubscriptionRegistry> logger)
    {
        log = logger;
    }

    /// <summary>
    /// Registers a pattern for the given owner. Dispose the result to unregister; disposing
    /// an already-removed subscription is a no-op.
    /// </summary>
    public IDisposable Subscribe(string ownerId, string addressPattern,
        Action<IPEndPoint, OscMessage> callback)
    {
        ArgumentNullException.ThrowIfNull(ownerId);
        ArgumentNullException.ThrowIfNull(callback);

        var reason = OscAddressPattern.Validate(addressPattern);
        if (reason != null)
            throw new ArgumentException(
                $"Invalid OSC address pattern '{addressPattern}': {reason}", nameof(addressPattern));

        // Built before taking the lock, so only the count check and the swap are serialised.
        var subscription = new Subscription(this, ownerId, addressPattern, callback);
        lock (lockObject)
        {
            // Owner IDs are compared case-insensitively, so "Foo" and "foo" share the same 64-slot
            // cap.
            if (subscriptions.Count(x => string.Equals(x.OwnerId, ownerId, StringComparison.OrdinalIgnoreCase))
                >= MaxSubscriptionsPerOwner)
                throw new InvalidOperationException(
                    $"{ownerId} already has {MaxSubscriptionsPerOwner} OSC subscriptions; dispose one before adding another");
            // A fresh array is assigned instead of a mutation, so a Dispatch already iterating
            // keeps its own snapshot.
            subscriptions = [..subscriptions, subscription];
        }

        // The warning is logged outside the lock so logging never holds up other subscribers.
        if (OscAddressPattern.CanMatchTree(addressPattern, ReservedTree))
            log.LogWarning(
                "OSC subscription {Pattern} from {Owner} overlaps the reserved /{Tree} tree; matching messages are delivered to it but the device still handles them",
                addressPattern, ownerId, ReservedTree);
        else
            log.LogDebug("OSC subscription {Pattern} added for {Owner}", addressPattern, ownerId);
        return subscription;
    }

    /// <summary>Number of subscriptions currently held by an owner.</summary>
    public int CountFor(string ownerId)
    {
        // Reads the snapshot without locking; the count may lag a concurrent Subscribe or Remove.
        return subscriptions.Count(x =>
            string.Equals(x.OwnerId, ownerId, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Delivers a message to every matching subscription and reports whether it was delivered
    /// to any subscriber outside the reserved tree. A failing callback is logged rather than
    /// propagated.
    /// </summary>
    public bool Dispatch(IPEndPoint source, OscMessage message)
    {
        // One snapshot read, so subscriptions added or removed during dispatch do not affect this
        // pass.
        var current = subscriptions;
        if (current.Length == 0) return false;

        var delivered = false;
        foreach (var subscription in current)
        {
            if (!OscAddressPattern.IsMatch(message.Address, subscription.Pattern)) continue;
            // A match counts as delivered even when the callback then throws.
            delivered = true;
            try
            {
                subscription.Callback(source, message);
            }
            catch (Exception e)
            {
                log.LogWarning(e, "OSC subscription {Pattern} ({Owner}) threw for {Address}: {Message}",
                    subscription.Pattern, subscription.OwnerId, message.Address, e.Message);
            }
        }
        // Reserved addresses always report false, so the host still handles them after plugins
        // receive a copy.
        return delivered && !IsReserved(message.Address);
    }

    /// <summary>True when the address belongs to the tree the host handles itself, in which
    /// case plugin delivery does not take ownership of it.</summary>
    public static bool IsReserved(string address)
    {
        // Matches "/jalnetec" or "/jalnetec/..." case-insensitively; "/jalnetecx" fails the separator
        // check on the next line.
        if (address.Length < ReservedTree.Length + 1
            || address[0] != '/'
            || string.Compare(address, 1, ReservedTree, 0, ReservedTree.Length, StringComparison.OrdinalIgnoreCase) != 0)
            return false;
        return address.Length == ReservedTree.Length + 1 || address[ReservedTree.Length + 1] == '/';
    }

    private void Remove(Subscription subscription)
    {
        lock (lockObject)
            subscriptions = subscriptions.Where(x => !ReferenceEquals(x, subscription)).ToArray();
        log.LogDebug("OSC subscription {Pattern} removed for {Owner}", subscription.Pattern,
            subscription.OwnerId);
    }

    private sealed class Subscription : IDisposable
    {
        private readonly OscSubscriptionRegistry registry;
        private bool disposed;

        public Subscription(OscSubscriptionRegistry registry, string ownerId, string pattern,
            Action<IPEndPoint, OscMessage> callback)
        {
            this.registry = registry;
            OwnerId = ownerId;
            Pattern = pattern;
            Callback = callback;
        }

        public string OwnerId { get; }
        public string Pattern { get; }
        public Action<IPEndPoint, OscMessage> Callback { get; }

        public void Dispose()
        {
            // The flag is not synchronised; two concurrent Dispose calls may both call Remove,
            // which is harmless because removing an absent entry changes nothing.
            if (disposed) return;
            disposed = true;
            registry.Remove(this);
        }
    }
}
