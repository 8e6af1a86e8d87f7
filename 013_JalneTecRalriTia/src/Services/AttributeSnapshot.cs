/*
 * Turns one monitored device attribute, chosen by a kind and a selector string, into either a JSON
 * snapshot or a status with a detail message. Capture serializes the current value. Evaluate
 * judges it against stored expected JSON in one of three ways: endpoint and firmware kinds by
 * exact text equality with an earlier Capture result, electrical and RDM sensor kinds against
 * min/max thresholds, and RDM presence by looking up a device UID. The private readers parse the
 * selector and walk the device model, returning null when the attribute cannot be found. The
 * threshold evaluators map that null to Missing.
 */
using System;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Captures and compares the value of a single monitored device attribute.
/// </summary>
public static class AttributeSnapshot
{
    /// <returns>The serialized current value of the attribute, or null when the attribute is no longer present
    /// on the device or the value is unknown.</returns>
    public static string Capture(MonitoredAttributeKinds kind, string selector, DeviceDetailsModel model)
    {
        switch (kind)
        {
            case MonitoredAttributeKinds.EndpointMode:
                // Ports are matched by exact, case-sensitive selector equality and the first match
                // wins. No match, or a null Ports list, gives null, which Evaluate reports as a
                // port that is no longer present.
                var port = model.Ports?.FirstOrDefault(p => p.Selector == selector);
                return port == null
                        ? null
                        : JsonConvert.SerializeObject(new
                            {
                                    portKind = port.PortKind, mode = port.Mode, protocol = port.Protocol,
                                    startUniverse = port.StartUniverse, universes = port.Universes,
                                    pixelCount = port.Extras != null && port.Extras.TryGetValue("pixelCount", out var px) ? px : null
                            });

            case MonitoredAttributeKinds.Firmware:
                // A missing firmware version serializes as an empty string rather than null, so
                // this case never returns null. A device that loses its version reads as Changed,
                // not Missing.
                return JsonConvert.SerializeObject(new { version = model.FirmwareVersion ?? string.Empty });

            case MonitoredAttributeKinds.ElectricalRange:
                // Rounding to three decimals applies to the snapshot only; EvaluateElectricalRange
                // checks the unrounded reading against its thresholds.
                var val = ReadElectricalValue(selector, model.ElectricalDetails);
                return val == null
                        ? null
                        : JsonConvert.SerializeObject(new { value = (float)Math.Round(val.Value, 3) });

            case MonitoredAttributeKinds.RdmSensor:
                var sensorVal = ReadRdmSensorValue(selector, model);
                return sensorVal == null
                        ? null
                        : JsonConvert.SerializeObject(new { value = Math.Round(sensorVal.Value, 3) });
        }

        // Kinds with no case above, such as RdmPresence, have no snapshot and give null.
        return null;
    }

    public static (MonitoredAttributeStatuses Status, string Detail) Evaluate(MonitoredAttributeKinds kind,
                                                                               string selector,
                                                                               string expectedJson,
                                                                               DeviceDetailsModel model)
    {
        // Checked first because Capture and the evaluators dereference the model without their own
        // null check.
        if (model == null)
            return (MonitoredAttributeStatuses.Missing, "device not detected");

        // These kinds are routed away from the text comparison because their expectedJson holds
        // limits, or nothing at all, rather than a Capture snapshot.
        if (kind == MonitoredAttributeKinds.ElectricalRange)
            return EvaluateElectricalRange(selector, expectedJson, model);

        if (kind == MonitoredAttributeKinds.RdmSensor)
            return EvaluateRdmSensor(selector, expectedJson, model);

        if (kind == MonitoredAttributeKinds.RdmPresence)
            return EvaluateRdmPresence(selector, model);

        var current = Capture(kind, selector, model);
        // Capture returns null for an EndpointMode port that has gone, and also for a kind it has
        // no case for. Both are reported with this message.
        if (current == null)
            return (MonitoredAttributeStatuses.Changed, "port no longer present");

        // The comparison is ordinal text equality, so expectedJson must match Capture's output
        // exactly, including property order and spacing. For example, a stored {"version":"1.2"}
        // against a current {"version":"1.3"} gives Changed, with both texts in the detail.
        return string.Equals(current, expectedJson, StringComparison.Ordinal)
                ? (MonitoredAttributeStatuses.Ok, null)
                : (MonitoredAttributeStatuses.Changed,
                   $"expected {expectedJson}, got {current}");
    }

    // ── RdmSensor (specific value) ──────────────────────────────────────────────────────────────────────────

    private static (MonitoredAttributeStatuses Status, string Detail) EvaluateRdmSensor(string selector,
                                                                                        string expectedJson,
                                                                                        DeviceDetailsModel model)
    {
        var val = ReadRdmSensorValue(selector, model);
        if (val == null)
            return (MonitoredAttributeStatuses.Missing, "sensor no longer available");

        if (string.IsNullOrEmpty(expectedJson))
            return (MonitoredAttributeStatuses.Unknown, "no thresholds configured");

        JObject thresholds;
        // JObject.Parse also throws for valid JSON that is not an object, so an array or a bare
        // number lands in the catch as well.
        try { thresholds = JObject.Parse(expectedJson); }
        catch { return (MonitoredAttributeStatuses.Unknown, "invalid threshold data"); }

        // An absent min or max leaves that side open, and both bounds are inclusive. For example,
        // {"min":20,"max":40} with a reading of 45.27 gives OutOfRange and "45.3 outside [20.0,
        // 40.0]". With {"max":40} alone, a reading of -5 is Ok.
        var min = thresholds["min"]?.Value<double>() ?? double.MinValue;
        var max = thresholds["max"]?.Value<double>() ?? double.MaxValue;

        if (val >= min && val <= max)
            return (MonitoredAttributeStatuses.Ok, null);

        return (MonitoredAttributeStatuses.OutOfRange,
                $"{val.Value:F1} outside [{min:F1}, {max:F1}]");
    }

    // ── RdmPresence ─────────────────────────────────────────────────────────────────────────────────────────

    private static (MonitoredAttributeStatuses Status, string Detail) EvaluateRdmPresence(string selector,
                                                                                          DeviceDetailsModel model)
    {
        if (string.IsNullOrEmpty(selector))
            return (MonitoredAttributeStatuses.Unknown, "invalid selector");

        // The selector must be rdmdevice:<uid>. A colon index of zero or less rejects both a
        // missing colon and a leading one.
        var colon = selector.IndexOf(':', StringComparison.Ordinal);
        if (colon <= 0 || selector[..colon] != "rdmdevice")
            return (MonitoredAttributeStatuses.Unknown, "invalid selector");

        // Everything after the first colon is the UID, so rdmdevice:ab:12 looks for UID ab:12.
        // UIDs are matched ignoring case.
        var uid = selector[(colon + 1)..];

        // As in ReadRdmSensorValue, a port whose RdmDevices is null is treated as empty. A null
        // Ports list gives a null result, which counts as not found.
        var found = model.Ports?.SelectMany(p => p.RdmDevices ?? Enumerable.Empty<RdmDeviceModel>())
                         .Any(d => string.Equals(d.Uid, uid, StringComparison.OrdinalIgnoreCase));

        if (found != true)
            return (MonitoredAttributeStatuses.RdmDeviceMissing, $"RDM device {uid} not seen");

        return (MonitoredAttributeStatuses.Ok, null);
    }

    // ── Shared readers ──────────────────────────────────────────────────────────────────────────────────────

    private static double? ReadRdmSensorValue(string selector, DeviceDetailsModel model)
    {
        if (string.IsNullOrEmpty(selector))
            return null;

        // A split limit of three keeps any further colons inside the UID: rdmsensor:2:ab:cd gives
        // index 2 and UID ab:cd. Another prefix or a non-numeric index gives null, which
        // EvaluateRdmSensor reports as Missing.
        var parts = selector.Split(':', 3);
        if (parts.Length != 3 || parts[0] != "rdmsensor")
            return null;

        if (!int.TryParse(parts[1], out var index))
            return null;
        var uid = parts[2];

        // Devices carrying the UID are searched across ports in port order, and the first sensor
        // with the index wins. A UID seen on two ports therefore resolves to the earlier port's
        // sensor when both carry that index.
        var sensor = model.Ports?.SelectMany(p => p.RdmDevices ?? Enumerable.Empty<RdmDeviceModel>())
                          .Where(d => string.Equals(d.Uid, uid, StringComparison.OrdinalIgnoreCase))
                          .SelectMany(d => d.Sensors ?? Enumerable.Empty<RdmSensorModel>())
                          .FirstOrDefault(s => s.Index == index);

        return sensor?.Value;
    }

    private static float? ReadElectricalValue(string selector, ElectricalDetailsModel details)
    {
        if (details == null || string.IsNullOrEmpty(selector))
            return null;

        // The selector is <kind>:<index>, split at the first colon. The index must parse even for
        // temp, whose value ignores it: temp:0 reads TemperatureC, while plain temp gives null. An
        // unrecognised kind falls through to null.
        var colon = selector.IndexOf(':');
        if (colon < 0 || !int.TryParse(selector.AsSpan(colon + 1), out var index))
            return null;

        var kind = selector[..colon];

        if (kind == "temp")
            return details.TemperatureC;

        if (kind == "bank")
        {
            // A bank index past the end yields null rather than indexing out of range.
            if (index >= details.Banks.Length)
                return null;
            return details.Banks[index].VoltageV;
        }

        if (kind == "pwr")
        {
            // pwr numbers outputs as one flat list across the banks in order. For example, with
            // banks of 4 and 3 outputs, pwr:5 skips the first bank (5 >= 4, remainder 1) and
            // returns output 1 of the second bank. pwr:7 runs past all 7 outputs and ends in null.
            var remainder = index;
            foreach (var bank in details.Banks)
            {
                if (remainder < bank.Outputs.Length)
                    return bank.Outputs[remainder].CurrentA;
                remainder -= bank.Outputs.Length;
            }
        }

        return null;
    }

    private static (MonitoredAttributeStatuses Status, string Detail) EvaluateElectricalRange(string selector,
                                                                                               string expectedJson,
                                                                                               DeviceDetailsModel model)
    {
        // Gives a distinct detail for a device without electrical data. ReadElectricalValue would
        // return null here too, which would otherwise be reported as a missing measurement.
        if (model.ElectricalDetails == null)
            return (MonitoredAttributeStatuses.Missing, "electrical data unavailable");

        var val = ReadElectricalValue(selector, model.ElectricalDetails);
        if (val == null)
            return (MonitoredAttributeStatuses.Missing, "measurement no longer available");

        if (string.IsNullOrEmpty(expectedJson))
            return (MonitoredAttributeStatuses.Unknown, "no thresholds configured");

        JObject thresholds;
        try { thresholds = JObject.Parse(expectedJson); }
        catch { return (MonitoredAttributeStatuses.Unknown, "invalid threshold data"); }

        // Uses the same open, inclusive bounds as the RDM sensor check, but in float precision,
        // with the detail printed to three decimals.
        var min = thresholds["min"]?.Value<float>() ?? float.MinValue;
        var max = thresholds["max"]?.Value<float>() ?? float.MaxValue;

        if (val >= min && val <= max)
            return (MonitoredAttributeStatuses.Ok, null);

        return (MonitoredAttributeStatuses.OutOfRange,
                $"{val.Value:F3} outside [{min:F3}, {max:F3}]");
    }
}
