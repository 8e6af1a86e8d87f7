using System.Globalization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;
using Jint;
using Jint.Native;

namespace JalneTec.RalriTia.Services;

/// <summary>dmx.controlValue — reads and writes control values by code.</summary>
public class ScriptControlValueApi
{
    private readonly ScriptApi parent;

    public ScriptControlValueApi(ScriptApi parent)
    {
        this.parent = parent;
    }

    /// <summary>
    /// Reads a control value as a number, or null when it has none.
    /// </summary>
    public double? get(string code)
    {
        ControlValueStatus status = FindStatus(code);
        // A control value that doesn't exist and one that has no value both return null.
        if (status == null || !status.HasValue)
        {
            return null;
        }
        // Number takes precedence; Value is used only when Number is null.
        return status.Number ?? status.Value;
    }

    /// <summary>
    /// Writes a control value. A boolean sets it on or off; anything else is
    /// passed on as text, with an optional fade.
    /// </summary>
    public void set(string code, JsValue value, int fadeMs = 0)
    {
        // Booleans go through SetOn, so any fadeMs given with them is ignored.
        if (value.IsBoolean())
        {
            // No fade for booleans.
            parent.Await(parent.ControlValueManager.SetOn(code, value.AsBoolean(), "SCRIPT"));
            return;
        }
        // Numbers are formatted with the invariant culture, so 0.5 is sent as "0.5" whatever the
        // host locale.
        string state = value.IsNumber()
            ? value.AsNumber().ToString(CultureInfo.InvariantCulture)
            : value.ToString();
        parent.Await(parent.ControlValueManager.ProcessOperation(
            code,
            ControlValueOperation.Set,
            state,
            "SCRIPT",
            fadeMs: fadeMs <= 0 ? null : fadeMs));
    }

    /// <summary>
    /// Steps a control value up, by the given amount or, without one, by its
    /// default step.
    /// </summary>
    public void up(string code, JsValue amount = null)
    {
        parent.Await(parent.ControlValueManager.ProcessOperation(
            code, ControlValueOperation.Up, null, "SCRIPT", stepAmount: AmountOf(amount)));
    }

    /// <summary>
    /// Steps a control value down, with the same default and <paramref name="amount"/>
    /// behaviour as <see cref="up"/>.
    /// </summary>
    public void down(string code, JsValue amount = null)
    {
        parent.Await(parent.ControlValueManager.ProcessOperation(
            code, ControlValueOperation.Down, null, "SCRIPT", stepAmount: AmountOf(amount)));
    }

    // null and undefined mean "not given", the same as not passing the argument.
    // Text that doesn't parse as a number is treated as not given too.
    private static double? AmountOf(JsValue amount)
    {
        // A C# null arrives when the argument is omitted entirely.
        if (amount == null || amount.IsUndefined() || amount.IsNull())
        {
            return null;
        }
        if (amount.IsNumber())
        {
            return amount.AsNumber();
        }
        // Numeric text such as "2.5" is accepted, parsed with the invariant culture.
        return Double.TryParse(amount.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed)
            ? parsed
            : (double?)null;
    }

    /// <summary>Toggles a control value.</summary>
    public void toggle(string code)
    {
        parent.Await(parent.ControlValueManager.ProcessOperation(code, ControlValueOperation.Toggle, null, "SCRIPT"));
    }

    /// <summary>Returns the control value's current status, or null when it doesn't exist.</summary>
    public Dictionary<string, object> status(string code)
    {
        var status = FindStatus(code);
        if (status == null)
        {
            return null;
        }
        return new Dictionary<string, object>
        {
            { "kind", status.Kind },
            { "value", status.HasValue ? status.Value : null },
            { "choiceIndex", status.ChoiceIndex },
            { "choiceName", status.ChoiceName },
            { "number", status.Number },
            { "muted", status.Muted }
        };
    }

    private ControlValueStatus FindStatus(string code)
    {
        foreach (var status in parent.ControlValueManager.GetStatuses())
        {
            // Codes match ignoring case; the first match wins if several codes differ only in
            // case.
            if (String.Equals(status.Code, code, StringComparison.OrdinalIgnoreCase))
            {
                return status;
            }
        }
        return null;
    }
}
