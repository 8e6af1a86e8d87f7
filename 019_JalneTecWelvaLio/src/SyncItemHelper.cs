/*
 * Forwards trigger operations to a sync item, letting the start and start-triggered notifications
 * through only once per helper instance. Two flags keep that state across calls. Reset and
 * pause-release pass on every call, and any exception from the item is logged rather than thrown.
 */
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio;

internal class SyncItemHelper
{
    public void TriggerSyncItem(ILogger log, ISyncItem syncItem, Milliseconds position, TriggerDataOperations operation)
    {
        try
        {
            // Operation values not listed fall through and send nothing.
            switch (operation)
            {
                case TriggerDataOperations.Start:
                    // Only the first Start is forwarded, and the flag is set even when syncItem is
                    // null.
                    if (!triggeredStart)
                    {
                        syncItem?.DataOperation(position, operation);
                        triggeredStart = true;
                    }
                    break;
                case TriggerDataOperations.Reset:
                case TriggerDataOperations.Releasepause:
                    syncItem?.DataOperation(position, operation);
                    break;
            }
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Error in TriggerSyncItem: {Message}", ex.Message);
        }
    }

    public void TriggerSyncItem(ILogger log, ISyncItem syncItem, PlayerStatuses playerStatus)
    {
        try
        {
            // Sends Starttriggered once, at a zero position, the first time the player reports
            // either waiting status.
            if ((playerStatus == PlayerStatuses.WaitingForTrigger || playerStatus == PlayerStatuses.WaitingForCompletion) && !triggeredDone)
            {
                syncItem?.DataOperation(Milliseconds.Zero, TriggerDataOperations.Starttriggered);
                triggeredDone = true;
            }
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Error in TriggerSyncItem: {Message}", ex.Message);
        }
    }

    /// <summary>
    /// Nothing in this class clears these flags.
    /// </summary>
    private bool triggeredStart = false;
    private bool triggeredDone = false;
}
