/*
 * Finds one plugin entity in a catalog from a user-supplied reference, optionally limited to
 * entities whose code namespace matches a type or prefix. Resolve tries the full code first, then
 * the code after its first dot, then the display name, all case-insensitive. The first tier with
 * any match decides: it returns the entity when there is one match and an error listing every
 * candidate when there are several.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Mcp;

public static class McpEntityResolver
{
    public sealed record ResolveResult(PluginEntity? Entity, string? Error);

    public static ResolveResult Resolve(IReadOnlyList<PluginEntity> catalog, string? typeOrPrefix, string? reference)
    {
        if (string.IsNullOrWhiteSpace(reference))
            return new ResolveResult(null, "Missing reference (code or name).");

        var refTrim = reference.Trim();
        IEnumerable<PluginEntity> scope = catalog;

        if (!string.IsNullOrWhiteSpace(typeOrPrefix))
        {
            // A prefix such as "Vendor." becomes "vendor". Entities whose code has no dot, or
            // starts with one, are kept only when their whole code equals the prefix.
            var prefix = typeOrPrefix.Trim().ToLowerInvariant().TrimEnd('.');
            scope = catalog.Where(e =>
            {
                var dot = e.Code.IndexOf('.');
                if (dot <= 0)
                    return e.Code.Equals(prefix, StringComparison.OrdinalIgnoreCase);
                return e.Code[..dot].Equals(prefix, StringComparison.OrdinalIgnoreCase);
            });
        }

        var byCode = scope.Where(e => e.Code.Equals(refTrim, StringComparison.OrdinalIgnoreCase)).ToList();
        if (byCode.Count == 1)
            return new ResolveResult(byCode[0], null);
        if (byCode.Count > 1)
            return Ambiguous(byCode, refTrim);

        // For example, with codes "vendor.fixture" and "other.fixture", the reference "fixture"
        // finds no full-code match and two bare matches, so it is ambiguous. Adding the prefix
        // "vendor" leaves one match.
        var byBareCode = scope.Where(e =>
        {
            var dot = e.Code.IndexOf('.');
            var bare = dot > 0 ? e.Code[(dot + 1)..] : e.Code;
            return bare.Equals(refTrim, StringComparison.OrdinalIgnoreCase);
        }).ToList();
        if (byBareCode.Count == 1)
            return new ResolveResult(byBareCode[0], null);
        if (byBareCode.Count > 1)
            return Ambiguous(byBareCode, refTrim);

        var byName = scope.Where(e => e.Name.Equals(refTrim, StringComparison.OrdinalIgnoreCase)).ToList();
        if (byName.Count == 1)
            return new ResolveResult(byName[0], null);
        if (byName.Count > 1)
            return Ambiguous(byName, refTrim);

        return new ResolveResult(null, $"No entity matched '{refTrim}'.");
    }

    /// <summary>
    /// Splits a namespace-qualified code (e.g. "vendor.fixture") into its
    /// owning namespace and bare code.
    /// </summary>
    public static string SplitNamespace(string entityCode, out string bareCode)
    {
        var dot = entityCode.IndexOf('.');
        // "a.b.c" gives "a" with bare code "b.c". ".x" and "x." have no namespace, so they return
        // an empty string with the whole code as the bare code.
        if (dot <= 0 || dot == entityCode.Length - 1)
        {
            bareCode = entityCode;
            return string.Empty;
        }

        bareCode = entityCode[(dot + 1)..];
        return entityCode[..dot];
    }

    private static ResolveResult Ambiguous(IReadOnlyList<PluginEntity> matches, string reference)
    {
        var names = string.Join(", ", matches.Select(m => $"{m.Code} ({m.Name})"));
        return new ResolveResult(null, $"Ambiguous reference '{reference}'; matches: {names}");
    }
}
