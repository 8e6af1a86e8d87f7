using System;
using Microsoft.Extensions.DependencyInjection;

namespace JalneTec.RalriTia.Mcp;

/// <summary>
/// Wraps a service provider so that plain tool-argument types (primitives, enums,
/// strings, dates, GUIDs, URIs) are never reported as services and therefore stay
/// bound from client input. Requests for <c>IServiceProviderIsService</c> return
/// this wrapper; everything else is passed to the inner provider.
/// </summary>
internal sealed class McpToolArgumentServiceProvider : IServiceProvider, IServiceProviderIsService
{
    /// <summary>
    /// Service lookups other than IServiceProviderIsService are forwarded unchanged to this
    /// provider.
    /// </summary>
    private readonly IServiceProvider inner;

    public McpToolArgumentServiceProvider(IServiceProvider inner)
    {
        this.inner = inner;
    }

    public object? GetService(Type serviceType)
    {
        // Returning this wrapper makes callers asking "is this a service?" see the argument-type
        // exclusions below.
        if (serviceType == typeof(IServiceProviderIsService))
            return this;

        return inner.GetService(serviceType);
    }

    public bool IsService(Type serviceType)
    {
        if (IsToolArgumentType(serviceType))
            return false;

        // An inner provider that cannot answer the question is treated as having no such service.
        return inner is IServiceProviderIsService probe && probe.IsService(serviceType);
    }

    internal static bool IsToolArgumentType(Type type)
    {
        // int? and similar are judged by their underlying type.
        type = Nullable.GetUnderlyingType(type) ?? type;

        return type.IsPrimitive
            || type.IsEnum
            || type == typeof(string)
            || type == typeof(decimal)
            || type == typeof(DateTime)
            || type == typeof(DateTimeOffset)
            || type == typeof(Guid)
            || type == typeof(Uri);
    }
}
