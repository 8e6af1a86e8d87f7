using System;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.Common;
using Humanizer;

namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// A row of the <c>InputTrigger</c> table: an external event (an Art-Net universe, a UDP port,
/// OSC, HTTP, MQTT or a TCP line) that fires a <see cref="TriggerActionBase" />.
/// </summary>
public class InputTrigger : DataEntity, IHasCode
{
    public int InputTriggerId { get; set; }
    public bool Enabled { get; set; } = true;

    public string Name { get; set; }
    public string Code { get; set; }

    public TriggerTypes Type { get; set; }

    /// <summary>Momentary or continuous</summary>
    public TriggerModes Mode { get; set; }

    /// <summary>What a continuous trigger does with the value of its input.</summary>
    public ContinuousAction ContinuousAction { get; set; }

    public TriggerActionBase Action { get; set; } = new();

    /// <summary>Bottom of the trigger's range</summary>
    public double InputMin { get; set; }
    /// <summary>Top of the trigger's range</summary>
    public double InputMax { get; set; } = 1;
    /// <summary>
    /// Path into a JSON document that holds the value. Empty takes the whole message.
    /// </summary>
    public string InputJsonPath { get; set; }
    /// <summary>
    /// Script code that transforms the arriving value before it is compared with InputMin and InputMax.
    /// </summary>
    public string ValueTransformScriptCode { get; set; }
    /// <summary>
    /// UDP, TCP: local ip address
    /// OSC, HTTP, MQTT: topic or partial path
    /// UDP, TCP Client: remote ip address with * as wildcard
    /// All: Control Value Address
    /// </summary>
    public string Address { get; set; }
    /// <summary>
    /// UDP, TCP Client: the payload to send to start trigger
    /// TCP: line terminated start
    /// OSC, HTTP, MQTT: value expected at start, or anything when empty
    /// Other types ignore payload completely
    /// </summary>
    public string StartPayload { get; set; }
    /// <summary>
    /// UDP, TCP Client: the payload to send to stop trigger
    /// TCP: line terminated stop
    /// OSC, HTTP, MQTT: value expected to stop, or anything when empty
    /// Other types ignore payload completely
    /// </summary>
    public string StopPayload { get; set; }
    /// <summary>
    /// UDP, TCP: listening port
    /// HTTP: listening port
    /// TCP Client: server port
    /// </summary>
    public int Port { get; set; }
    /// <summary>Art-Net, sACN, DmxSerial: the source universe</summary>
    public int UniverseId { get; set; }
    /// <summary>Art-Net, sACN, DmxSerial: the channel, 1 to 512</summary>
    public int Channel { get; set; }
    /// <summary>Art-Net, sACN, DmxSerial: the value the channel is compared with</summary>
    public byte Threshold { get; set; }
    /// <summary>Art-Net, sACN, DmxSerial: how the threshold is matched</summary>
    public DmxTriggerModes DmxTriggerMode { get; set; }
    /// <summary>Opaque id, owned by whatever created the trigger.</summary>
    public string ExternalId { get; set; }

    /// <summary>
    /// The Satellite Unit's local id a trigger belongs to, for <see cref="TriggerTypes.DigitalInput" />.
    /// Null for one on this machine.
    /// </summary>
    public int? SatelliteUnitApiId { get; set; }

    /// <summary>True for the types whose input is a DMX channel and a threshold</summary>
    public bool HasDmxData => Type is TriggerTypes.ArtNet or TriggerTypes.sACN or TriggerTypes.DmxSerial;

    /// <summary>What the trigger is listening for, readable by the operator who set it up</summary>
    public string DescriptionText
    {
        get
        {
            switch (Type)
            {
                case TriggerTypes.UDP:
                    return $"UDP port {Port}";
                case TriggerTypes.TCP:
                    return $"TCP port {Port}";
                case TriggerTypes.OSC:
                    return $"OSC at {Address}";
                case TriggerTypes.HTTP:
                    return $"HTTP at {Address}";
                case TriggerTypes.MQTT:
                    return $"MQTT at {Address}";
                case TriggerTypes.ArtNet:
                    // Only Art-Net formats the universe for display; sACN shows the raw number.
                    return $"Art-Net {DataFormatting.GetUniverseDisplay(UniverseId, StreamPortTypes.ArtNet)}, chn {Channel}";
                case TriggerTypes.sACN:
                    return $"sACN {UniverseId}, chn {Channel}";
                case TriggerTypes.DmxSerial:
                    return $"DmxSerial port {UniverseId}, chn {Channel}";
                case TriggerTypes.TcpClient:
                    return $"TCP client at {Address}:{Port}";
                case TriggerTypes.DigitalInput:
                    return SatelliteUnitApiId.HasValue ? $"Digital Input {UniverseId} on a Satellite Unit" : $"Digital Input {UniverseId}";
                case TriggerTypes.ControlValue:
                    return $"Control Value {Address}";
                case TriggerTypes.Music:
                {
                    // FromTrigger can yield null when no condition is set, which gives the
                    // fallback text.
                    return MusicTriggerCondition.FromTrigger(this)?.DescriptionText ?? "Music (condition not set)";
                }
                case TriggerTypes.Plugin:
                {
                    return !string.IsNullOrWhiteSpace(Address)
                        ? $"Plugin trigger {Code} ({Address})"
                        : $"Plugin trigger {Code} (any plugin)";
                }
                default:
                    // Any type without its own case falls back to the enum name in readable words.
                    return Type.Humanize() ?? "";
            }
        }
    }

    /// <summary>The trigger's current state, for the table the operator watches</summary>
    public string GetStateText(bool isTriggered, object currentValue)
    {
        if (!Enabled)
            return "Disabled";

        // Null means the listener has received nothing yet, which is not the same as a value of
        // zero.
        if (currentValue == null)
            return "Nothing received";

        var value = GetValueText(currentValue);

        return $"{value} {(isTriggered ? "(TRIGGERED)" : "(not triggered)")}";
    }

    /// <summary>
    /// What the listener last received, as text. For a DMX universe this is the value of the
    /// trigger's channel; every other kind is the value itself.
    /// </summary>
    public string GetValueText(object currentValue)
    {
        if (currentValue == null)
            return null;

        // For a DMX universe the channel is 1-based, so channel 1 reads Data[0]; a channel outside
        // 1 to 512 or past the received data length yields no channel value.
        return DebugDataFormatter.GetText(currentValue, v =>
            v is not IOutputProcessor.UniverseInfo universe || Channel < 1 || Channel > 512 || Channel > (universe.Data?.Length ?? 0)
                ? null
                : universe.Data[Channel - 1].ToString()) ?? currentValue.ToString();
    }
}
