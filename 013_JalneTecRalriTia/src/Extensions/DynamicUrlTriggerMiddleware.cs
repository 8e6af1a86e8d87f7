/*
 * Serves registered paths as HTTP triggers and lets every other request pass through. A static,
 * process-wide table maps each lowercased path to a list of triggers. Each trigger is marked as
 * either an edge trigger, which receives a bool, or a value trigger, which receives the raw text.
 * For a matched request, the middleware reads the "v" query value and any POST body, works out one
 * bool for all edge triggers, and calls each trigger's Action and InjectReceivedData. It then
 * answers the request itself.
 */
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Extensions
{
    internal class DynamicUrlTriggerMiddleware
    {
        private readonly RequestDelegate next;
        private readonly ILogger<DynamicUrlTriggerMiddleware> log;

        /// <summary>
        /// Clears the table shared by every middleware instance.
        /// </summary>
        public static void ClearTriggers() => triggers.Clear();

        public static void AddTrigger(string urlPattern, ITriggerInstance inputTrigger)
        {
            AddInternal(urlPattern, inputTrigger, valueMode: false);
        }

        public static void AddValueTrigger(string urlPattern, ITriggerInstance inputTrigger)
        {
            AddInternal(urlPattern, inputTrigger, valueMode: true);
        }

        private static void AddInternal(string urlPattern, ITriggerInstance inputTrigger, bool valueMode)
        {
            if (string.IsNullOrWhiteSpace(urlPattern))
                throw new ArgumentNullException(nameof(urlPattern));
            if (!urlPattern.StartsWith('/'))
                throw new ArgumentException("Must start with `/`");
            // Keys are lowercased, so registration and lookup ignore case. The same path can carry
            // several triggers, which run in the order they were added.
            if (!triggers.TryGetValue(urlPattern.ToLower(), out var triggerInstances))
            {
                triggerInstances = new List<(ITriggerInstance, bool)>();
                triggers.TryAdd(urlPattern.ToLower(), triggerInstances);
            }
            // The bool in the tuple is the value-mode flag: true for value triggers and false for
            // edge triggers.
            triggerInstances.Add((inputTrigger, valueMode));
        }

        public static void RemoveUrlPattern(string pattern)
        {
            // The pattern is lowercased to match the stored key; an unknown pattern is ignored.
            triggers.Remove(pattern.ToLower(), out _);
        }

        /// <summary>
        /// Lookup is an exact match on the whole lowercased path, with no wildcard or prefix
        /// matching.
        /// </summary>
        private static readonly ConcurrentDictionary<string, List<(ITriggerInstance, bool)>> triggers = new ConcurrentDictionary<string, List<(ITriggerInstance, bool)>>();

        public DynamicUrlTriggerMiddleware(RequestDelegate next, Microsoft.Extensions.Logging.ILogger<DynamicUrlTriggerMiddleware> logger)
        {
            this.next = next;
            this.log = logger;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            // Only the path is matched. The query string is not part of Path, so /door?v=1 matches
            // the key /door.
            var path = context.Request.Path.Value?.ToLower();

            if (path != null && triggers.TryGetValue(path, out var triggerInstances))
            {
                log.LogDebug("Dynamic URL matched: {Path}, triggers {TriggerCount}", path, triggerInstances.Count);

                // for 'ev' triggers we accept a raw string value, but also handle JSON bodies as a 
                // convenience for clients that can send a value in a body rather than a query string. (1,0,b'0',"0",true,etc)

                string? rawQueryValue = context.Request.Query.TryGetValue("v", out var queryValue)
                    ? queryValue.ToString()
                    : null;

                string? bodyValueString = null;

                // extract body
                
                if (context.Request.Method == HttpMethods.Post &&
                    context.Request.ContentLength > 0)
                {
                    // leaveOpen keeps the request body stream open after the reader is disposed.
                    using var reader = new StreamReader(
                        context.Request.Body,
                        leaveOpen: true);

                    bodyValueString = await reader.ReadToEndAsync();

                }

                // Here we consider the final value to inject to trigger
                string? rawValue = !string.IsNullOrWhiteSpace(rawQueryValue) ? rawQueryValue : bodyValueString;

                bool? edgeResult = null;

                // only need to be able to convert/parse values if there is an edge trigger.

                if (triggerInstances.Any(t => t.Item2 == false))
                {

                    // An unparseable query value fails the whole request with 422, and none of the
                    // triggers run.
                    if (rawQueryValue != null)
                    {
                        // raw query parsing supports speaking words.
                        edgeResult = BoolParser.Parse(rawQueryValue);

                        if (edgeResult == null)
                        {
                            context.Response.StatusCode = 422;
                            await context.Response.WriteAsync("Invalid value: " + rawQueryValue);
                            return;
                        }
                    }
                    // When a body is present, its parsed result replaces the one from the query.
                    // Plain text that is not JSON, such as on without quotes, throws JsonException
                    // and ends in 422.
                    if (bodyValueString != null)
                    {
                        try
                        {
                            var parsedJsonValue = JsonDocument.Parse(bodyValueString).RootElement;
                            edgeResult = ConvertJsonElementToBool(parsedJsonValue);
                        }
                        catch (JsonException)
                        {
                            edgeResult = null;
                        }

                        if (edgeResult == null)
                        {
                            context.Response.StatusCode = 422;
                            await context.Response.WriteAsync("Invalid value");
                            return;
                        }

                    }

                    // Reaching here with no value means neither the query nor the body supplied
                    // one, so the edge triggers fire as true.
                    if (edgeResult == null)
                    {
                        // optional - if no value is passed for edge triggers, it defaults to true/pulse.
                        edgeResult = true;
                    }
                }

                // Edge triggers are only present in this loop when the parsing block above ran, so
                // edgeResult always has a value when it is read below.
                foreach (var (instance, valueMode) in triggerInstances)
                {
                    // A value trigger is skipped without error when there is no non-blank raw
                    // value.
                    if (valueMode)
                    {
                        // expect a value input
                        if (!string.IsNullOrWhiteSpace(rawValue))
                        {
                            await instance.Action(instance.Id, rawValue);
                            instance.InjectReceivedData.OnNext((true, rawValue));
                        }
                    }
                    else
                    {
                        // edge triggers
                        await instance.Action(instance.Id, edgeResult.Value);
                        // When no raw text exists, the edge triggers report On or Off as the
                        // received text.
                        instance.InjectReceivedData.OnNext((edgeResult.Value,
                            rawValue ?? (edgeResult.Value ? "On" : "Off")));
                    }

                }

                // The middleware answers the request itself and does not call the next middleware
                // for matched paths.
                await context.Response.WriteAsync("Trigger processed successfully");
                return;
            }

            await next(context);
        }


        /// <summary>
        /// Converts a JSON value to a bool. true and false map directly. Numbers that fit in Int32
        /// give true only for 1, so 0 and 2 both give false, while 1.5 gives null. Non-blank
        /// strings are trimmed, lowercased and passed to BoolParser. Null, blank strings, objects
        /// and arrays give null.
        /// </summary>
        public static bool? ConvertJsonElementToBool(JsonElement? bodyValue)
        {
            if (bodyValue == null || bodyValue.Value.ValueKind == JsonValueKind.Null)
                return null;

            var valueElement = bodyValue.Value;

            switch (valueElement.ValueKind)
            {
                case JsonValueKind.True:
                    return true;

                case JsonValueKind.False:
                    return false;

                case JsonValueKind.Number:
                    if (valueElement.TryGetInt32(out int n1))
                    {
                        return n1 == 1;
                    }
                    break;

                case JsonValueKind.String:
                    {
                        string? str = valueElement.GetString();
                        if (string.IsNullOrWhiteSpace(str))
                            return null;

                        str = str.Trim().ToLower();
                        var fromStringParse = BoolParser.Parse(str);
                        if (fromStringParse != null)
                            return fromStringParse;
                    }
                    break;

                default:
                    return null;
            }
            return null;
        }
    }
}
