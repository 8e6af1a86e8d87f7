/*
 * Sends a string payload to a named MQTT topic, returning an awaitable task.
 */
namespace JalneTec.WelvaLio.Contract;

public interface IMqttSender
{
    Task SendAsync(string topic, string data);
}
