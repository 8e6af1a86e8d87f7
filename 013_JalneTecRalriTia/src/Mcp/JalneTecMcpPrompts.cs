/*
 * Supplies one MCP prompt: a fixed instruction text that names the tools to call and the order to
 * use them in, with the operator's goal appended after trimming when one is given.
 */
using System.ComponentModel;
using ModelContextProtocol.Server;

namespace JalneTec.RalriTia.Mcp;

/// <summary>Prompts that set the assistant up to operate the lighting through the tools.</summary>
[McpServerPromptType]
public class JalneTecMcpPrompts
{
    /// <summary>
    /// A null, empty or whitespace goal adds nothing, so the prompt then ends with the instruction
    /// to say what changed after each command.
    /// </summary>
    [McpServerPrompt(Name = "operate_lighting")]
    [Description("Starts a conversation in which the assistant operates the lighting on request.")]
    public static string OperateLighting([Description("What the operator wants to achieve.")] string? goal = null) =>
        "You operate a DMX lighting controller. Call list_entities to see what can be controlled and which commands each "
        + "entity accepts, get_live_status to see what is playing, and get_entity_state before changing something that "
        + "is already on. Use execute_entity to act, naming entities by the code or name that list_entities gave. "
        + "Say what you changed after each command."
        + (string.IsNullOrWhiteSpace(goal) ? string.Empty : $" The operator asks: {goal.Trim()}");
}
