/*
 * Sends one OSC message per call: send parses the target into an IP endpoint, turns the optional
 * script value into a single payload, and passes both to the shared OSC server through the parent
 * API, blocking until the send finishes.
 */
using System.Net;
using Jint;
using Jint.Native;

namespace JalneTec.RalriTia.Services;

/// <summary>dmx.osc — send only, there is no OSC receive.</summary>
public class ScriptOscApi
{
    private readonly ScriptApi parent;

    public ScriptOscApi(ScriptApi parent)
    {
        this.parent = parent;
    }

    /// <summary>Sends an OSC message. target is "ip:port", value is optional.</summary>
    public void send(string target, string address, JsValue value = null)
    {
        // A bad target only logs a warning and returns, so the script keeps running.
        if (!IPEndPoint.TryParse(target, out IPEndPoint endPoint))
        {
            parent.Warn($"invalid OSC target {target}, expected ip:port");
            return;
        }
        object payload;
        if (value == null || value.IsUndefined() || value.IsNull())
        {
            payload = String.Empty;
        }
        else if (value.IsNumber())
        {
            // Numbers are narrowed to float, so 0.1 is sent as the nearest single-precision value.
            payload = (float)value.AsNumber();
        }
        else if (value.IsBoolean())
        {
            payload = value.AsBoolean();
        }
        else
        {
            payload = value.ToString();
        }
        parent.Await(parent.OscServer.SendToClient(endPoint, address, payload));
    }
}
