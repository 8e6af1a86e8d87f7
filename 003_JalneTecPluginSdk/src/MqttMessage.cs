/*
 * Carries one MQTT message as a topic, a text payload and a retained flag.
 */
namespace JalneTec.PluginSdk;

public sealed record MqttMessage(string Topic, string Payload, bool Retained);
