/*
 * Panel commands: a trigger command wraps one action plus an optional reverse flag.
 */
namespace JalneTec.RalriTia.Panels;

using JalneTec.RalriTia.BusinessObject;

public abstract record PanelCommand;

public sealed record PanelTriggerCommand(TriggerActionBase Action, bool Reversed = false) : PanelCommand;
