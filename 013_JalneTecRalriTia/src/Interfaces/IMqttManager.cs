using JalneTec.WelvaLio.Contract;
using MQTTnet.Protocol;
using Haukcode.Reactive.Linq;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// MQTT connection/subscription interface used by hosts and trigger code.
/// MQTT-broker administration remains concrete on <see cref="Services.MqttManager"/>
/// owned and polled by <see cref="Managers.MqttManager"/>.
/// </summary>
public interface IMqttManager : IMqttSender
{
    /// <summary>
    /// Hot-swaps the password in memory and writes the configured host header.
    /// File contents are reconciled by the polling service from authoritative
    /// settings.
    /// </summary>
    void UpdateMosquittoPassword(string username, string password);

    /// <summary>
    /// Sends SIGHUP to the mosquitto process to reload configuration.
    /// </summary>
    void SendSIGHUPToMosquitto();

    /// <summary>
    /// Connect to an external MQTT broker. The connection authenticates with the
    /// device-unique <paramref name="username"/> (the device id) and
    /// <paramref name="password"/> (this device's freshest persisted shared MQTT
    /// control password). The broker-side account is created by the polling
    /// service reconcile path BEFORE Connect runs; the password arrives via
    /// <see cref="UpdateMosquittoPassword"/> the first time the host writes
    /// mosquitto.passwords (typically from
    /// <see cref="Managers.MqttManager.Start"/>).
    /// </summary>
    /// <param name="username">Device-unique MQTT username (the device id).</param>
    /// <param name="password">MQTT password.</param>
    /// <param name="tcpServer">Broker host. Default: localhost.</param>
    /// <param name="port">Broker port. Default: 1883.</param>
    /// <param name="availabilityTopic">Optional custom Birth/LWT topic (overridable per-instance).</param>
    Task Connect(string username, string password, string tcpServer = "localhost", int port = 1883, string? availabilityTopic = null);

    /// <summary>
    /// Disconnect from the current broker and clear subscriptions/triggers.
    /// </summary>
    Task Disconnect();

    /// <summary>
    /// Observable that fires when connection state changes (true = connected).
    /// </summary>
    IObservableWithValue<bool> ConnectionChanged { get; }

    /// <summary>
    /// Register trigger filtering with optional per-action text transformation.
    /// The action may declare a <see cref="RallaraSystemSettings.TransformType"/>
    /// other than <c>none</c> to scope the action to topics whose message matches
    /// AND will route the trigger through the script VM before reaching the
    /// action runner — see <see cref="RallaraSystemSettings.RegexReplaceHeader"/>.
    /// </summary>
    Task AddTrigger(string address, string startPayload, string stopPayload, TriggerInstance inputTrigger);

    /// <summary>
    /// Register a trigger keyed only on topic address — no payload regex.
    /// Intended for value actions whose transform block owns the payload
    /// inspection on the inbound side.
    /// </summary>
    Task AddValueTrigger(string address, TriggerInstance inputTrigger);

    /// <summary>
    /// Clear all active triggers (keeps the subscription).
    /// </summary>
    Task ClearTriggers();

    /// <summary>
    /// Publish a message. Fire-and-forget (logs errors, does not throw).
    /// </summary>
    Task Publish(string topic, string payload);

    /// <summary>
    /// True when the MQTT client is currently connected to a broker.
    /// </summary>
    bool IsConnected { get; }

    /// <summary>
    /// Publish a message with full options: retain handling and QoS level.
    /// </summary>
    Task Publish(string topic, string payload, bool retain, MqttQualityOfServiceLevel qos = MqttQualityOfServiceLevel.AtMostOnce);

    /// <summary>
    /// Subscribe to an arbitrary topic filter and invoke <paramref name="handler"/>
    /// for every matching inbound message. Returns an IDisposable that, when
    /// disposed, removes the subscription from the wildcard router.
    ///
    /// The handler receives the actual topic, the UTF-8 message body, and a
    /// retained flag. Disposing while still connected to the broker leaves the
    /// broker subscription open but suppresses the callback.
    ///
    /// Used by remote MQTT device drivers to register an inbound subscription
    /// for the lifetime of their active connection.
    /// </summary>
    IDisposable SubscribeTopic(string topicFilter, Func<string, string, bool, Task> handler);

} // interface IMqttManager
