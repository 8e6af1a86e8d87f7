/*
 * Checks each trigger against one channel of received DMX data and calls its action when the
 * on/off state changes. A copy of the universe data is made once per call, wrapped in a
 * UniverseInfo, and pushed with the trigger's current state into the trigger's InjectReceivedData
 * stream on every evaluation.
 */
using System.Collections.Generic;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.StreamIO;
internal static class TriggerChecker
{
    public static async Task CheckTriggers(RawDmxData dmxData, IList<DmxTriggerData> triggerList)
    {
        if (triggerList.Count == 0)
            return;

        IOutputProcessor.UniverseInfo? universeInfo = null;
        if(dmxData.DataOwner != null)
        {
            universeInfo = new IOutputProcessor.UniverseInfo()
            {
                Data = new byte[dmxData.DataOwner.Memory.Length]
            };
            dmxData.DataOwner.Memory.CopyTo(universeInfo.Data);
            universeInfo.Update(dmxData);
        }

        foreach (DmxTriggerData triggerData in triggerList)
        {
            Span<byte> data = dmxData.DataOwner != null ? dmxData.DataOwner.Memory.Span : Span<byte>.Empty;
            int universeSize = data.Length;
            // Channels are 1-based; channel 0 or one past the data length is skipped, and without
            // DataOwner every trigger is skipped.
            if (triggerData.Channel < 1 || triggerData.Channel - 1 >= universeSize)
                continue;

            byte value = data[triggerData.Channel - 1];
            // An UntilInitialHigh trigger stays unarmed while its State is null: a nonzero value
            // reports false and skips, and the first zero sets State so later values are
            // evaluated.
            if(triggerData.Mode == DmxTriggerModes.UntilInitialHigh)
            {
                if (triggerData.Instance.State == null)
                {
                    // check if value is strictly 0 to have a edge detection
                    if (value > 0)
                    {
                        // value is not 0 at engine startup
                        triggerData.Instance.InjectReceivedData.OnNext((false, universeInfo));
                        // skip this trigger
                        continue;
                    }
                    else
                    {
                        // state is valid as no longer null
                        triggerData.Instance.State = 1;
                    }
                }
            }
            // Strictly greater: with Threshold 127, value 127 is off and 128 is on.
            bool checkValue = value > triggerData.Threshold;
            if (checkValue != triggerData.Instance.IsTriggered)
            {
                await triggerData.Instance.Action(triggerData.Instance.Id, checkValue);
                // Set only after the awaited action returns, so if the action throws the old state
                // is kept and the next call retries.
                triggerData.Instance.IsTriggered = checkValue;
            }
            triggerData.Instance.InjectReceivedData.OnNext((checkValue, universeInfo));
        }
    }
}
