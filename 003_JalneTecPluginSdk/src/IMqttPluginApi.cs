namespace JalneTec.PluginSdk;

/// <summary>
/// The narrow broker surface a plugin gets inside <see cref="IPluginHost"/>.
///
/// System topics and Home Assistant discovery are owned by JalneTec. A plugin may
/// therefore publish and subscribe on its own <c>jalnetec_dev/plugin/{plugin-id}/#</c>
/// namespace only; the host refuses system and discovery topics. This keeps plugins
/// decoupled from the MQTT library JalneTec happens to use internally.
/// </summary>
public interface IMqttPluginApi
{
    /// <summary>Whether JalneTec is currently connected to its broker.</summary>
    bool IsConnected { get; }

    /// <summary>JalneTec-owned retained availability topic for this device.</summary>
    string DeviceAvailabilityTopic { get; }

    /// <summary>Derived retained liveness topic for this plugin.</summary>
    string PluginAvailabilityTopic { get; }

    /// <summary>Publish an application message on this plugin's own topic namespace.</summary>
    Task PublishAsync(string topic, string payload, bool retain = false, CancellationToken cancellationToken = default);

    /// <summary>
    /// Use this overload when the delivery guarantee matters; the shorter one leaves QoS to the
    /// host. The topic must still fall inside this plugin's namespace, and system or discovery
    /// topics are refused as in the overload above. Retained messages persist on the broker, so
    /// retract them explicitly during shutdown.
    /// </summary>
    Task PublishAsync(string topic, string payload, bool retain, MqttQos qos, CancellationToken cancellationToken = default);

    /// <summary>Subscribe to a filter inside this plugin's own topic namespace.</summary>
    IDisposable Subscribe(string topicFilter, Func<MqttMessage, CancellationToken, Task> handler);

    /// <summary>Observe broker connectivity changes.</summary>
    IDisposable OnConnectionChanged(Func<bool, CancellationToken, Task> handler);
}
