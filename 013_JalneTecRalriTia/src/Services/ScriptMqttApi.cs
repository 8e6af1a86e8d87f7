using Jint;
using Jint.Native;

namespace JalneTec.RalriTia.Services;

/// <summary>dmx.mqtt — publishes MQTT messages.</summary>
public class ScriptMqttApi
{
    private readonly ScriptApi parent;

    public ScriptMqttApi(ScriptApi parent)
    {
        this.parent = parent;
    }

    /// <summary>
    /// Publishes to a topic. Strings are sent as they are, anything else is
    /// sent as its text form.
    /// </summary>
    public void publish(string topic, JsValue payload)
    {
        // Non-strings use Jint's text form, so an object is sent as its string conversion rather
        // than as JSON.
        string text = payload.IsString() ? payload.AsString() : payload.ToString();
        parent.Await(parent.MqttManager.Publish(topic, text));
    }
}
