/*
 * The numeric values match MQTT QoS levels 0, 1 and 2.
 */
namespace JalneTec.PluginSdk;

public enum MqttQos
{
    AtMostOnce = 0,
    AtLeastOnce = 1,
    ExactlyOnce = 2
}
