using System.Collections.Generic;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.StreamIO;

/// <summary>
/// Evaluates digital input triggers against readings from a serial DMX device input pin.
/// </summary>
internal static class DigitalInputTriggerChecker
{
    /// <summary>
    /// Evaluate a set of triggers against raw digital input readings, calling the trigger's
    /// action and updating its triggered state whenever the input crosses its threshold.
    /// </summary>
    public static async Task CheckTriggers(IList<DigitalInputTriggerData> triggerList, bool inputValue)
    {
        foreach (var trigger in triggerList)
        {
            var active = IsActive(trigger, inputValue);

            // Only a change of active state calls the action, so repeated readings at the same
            // level do not fire again.
            if (active != trigger.Instance.IsTriggered)
            {
                await trigger.Instance.Action(trigger.Instance.Id, active);
                // The state is stored after the awaited action, so an action that throws leaves
                // the old state and the trigger fires again on the next reading.
                trigger.Instance.IsTriggered = active;
            }

            // Reported on every reading, fired or not, so a monitor sees the raw input level even
            // when nothing changes.
            Report(trigger, active, inputValue);
        }
    }

    /// <summary>
    /// Apply the current state of the input to a single, newly added trigger: when
    /// <paramref name="fireEdge"/> is set, the trigger's action is called with the current
    /// active state; otherwise the trigger primes its state silently so it only fires on the
    /// next change.
    /// </summary>
    public static async Task ApplyCurrentState(DigitalInputTriggerData trigger, bool inputValue, bool fireEdge)
    {
        var active = IsActive(trigger, inputValue);

        if (fireEdge)
        {
            await trigger.Instance.Action(trigger.Instance.Id, active);
        }

        // Stored whether or not the action ran, so a trigger primed silently on an active input
        // does not fire until the input goes inactive and back.
        trigger.Instance.IsTriggered = active;
        Report(trigger, active, inputValue);
    }

    /// <summary>
    /// The threshold selects how the raw input state maps to active: zero means active when
    /// the input is low, any other value means active when the input is high.
    /// </summary>
    private static bool IsActive(DigitalInputTriggerData trigger, bool inputValue)
    {
        // Example: threshold 0 with the input low gives active; threshold 1 or 255 with the input
        // low gives inactive.
        return trigger.Threshold != 0 ? inputValue : !inputValue;
    }

    private static void Report(DigitalInputTriggerData trigger, bool active, bool inputValue)
    {
        trigger.Instance.InjectReceivedData.OnNext((active, inputValue ? "Active" : "Inactive"));
    }
}
