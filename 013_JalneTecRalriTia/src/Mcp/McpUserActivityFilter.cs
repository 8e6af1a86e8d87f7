/*
 * Wraps the MCP tool-call handler so that each call to a tool outside the read-only set is
 * recorded as one user activity event. The wrapper builds the event before calling the next
 * handler and writes it afterwards with an outcome. The outcome is Failed when the result reports
 * an error or the handler throws, and Completed otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;
using Microsoft.Extensions.DependencyInjection;
using JalneTec.RalriTia.UserActivities;

using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Mcp;

/// <summary>
/// Writes one User Activity Log event per state-mutating MCP tool call.
/// Read-only tools are passed through without logging.
/// </summary>
public static class McpUserActivityFilter
{
    /// <summary>
    /// Read-only tools, enumerated explicitly; calls to these are not logged.
    /// </summary>
    private static readonly HashSet<string> ReadOnlyTools = new(StringComparer.Ordinal)
    {
        "list_entities",
        "get_entity_state",
        "get_fixture_capabilities",
        "get_live_status",
    };

    public static McpRequestHandler<CallToolRequestParams, CallToolResult> Create(
        McpRequestHandler<CallToolRequestParams, CallToolResult> next)
    {
        return async (request, cancellationToken) =>
        {
            var toolName = request.Params?.Name;
            var log = request.Services?.GetService<IUserActivityLog>();

            // Calls are passed through unlogged when the tool name is missing or when no
            // IUserActivityLog is registered in the request's services.
            if (toolName is null || log is null || ReadOnlyTools.Contains(toolName))
                return await next(request, cancellationToken).ConfigureAwait(false);

            var reference = GetStringArgument(request.Params, "reference");
            // The description is the tool name, or "tool - reference" when a string "reference"
            // argument is present. ApiId is set only when the caller's "api_id" claim parses as an
            // integer.
            var activity = new UserActivityEvent(ActivitySources.McpApi, reference is null
                    ? toolName
                    : $"{toolName} - {reference}")
            {
                Entity = reference,
                Verb = toolName,
                ApiId = int.TryParse(request.User?.FindFirst("api_id")?.Value, out var apiId)
                    ? apiId
                    : null,
            };

            try
            {
                var result = await next(request, cancellationToken).ConfigureAwait(false);
                log.Write(activity with
                {
                    Outcome = result.IsError == true ? ActivityOutcomes.Failed : ActivityOutcomes.Completed,
                });
                return result;
            }
            catch
            {
                // Any exception, cancellation included, is logged as Failed and then rethrown
                // unchanged.
                log.Write(activity with { Outcome = ActivityOutcomes.Failed });
                throw;
            }
        };
    }

    private static string? GetStringArgument(CallToolRequestParams? parameters, string name)
    {
        // A reference given as a non-string JSON value, such as the number 5, yields null, so the
        // event falls back to the tool name alone.
        if (parameters?.Arguments is null ||
            !parameters.Arguments.TryGetValue(name, out var value) ||
            value.ValueKind != System.Text.Json.JsonValueKind.String)
            return null;

        return value.GetString();
    }
}
