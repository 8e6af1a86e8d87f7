/*
 * Base class for objects that serve D-Bus method calls on a path. HandleMethodAsync works out the
 * target interface, from the header or, for Properties calls, from the first body string. It then
 * asks SupportsInterface and looks up a handler; only Introspect with no arguments is recognised
 * here. The handler runs either directly or posted to a SynchronizationContext, and any exception
 * it throws becomes a D-Bus error reply unless the context handles it itself. When a call is
 * posted, the method context is disposed only after the handler finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Tmds.DBus.Protocol.IntrospectionXml;
#nullable enable
namespace Tmds.DBus.Protocol;
abstract partial class DBusHandler : IPathMethodHandler
{
    private const DBusInterface OrgFreedesktopDBusIntrospectable = DBusInterface.OrgFreedesktopDBusIntrospectable;
    private const DBusInterface InterfacesWithProperties = 0;
    public string Path { get; }
    public bool HandlesChildPaths { get; }
    public DBusConnection Connection { get; }
    protected SynchronizationContext? SynchronizationContext { get; }
    private readonly SendOrPostCallback? _postDelegate;
    /// <summary>
    /// With handleOnCapturedContext, the SynchronizationContext that is current at construction
    /// time is captured, not the one current when calls arrive.
    /// </summary>
    protected DBusHandler(DBusConnection connection, string path, bool handlesChildPaths, bool handleOnCapturedContext = true) :
        this(connection, path, handlesChildPaths, handleOnCapturedContext ? SynchronizationContext.Current : null)
    { }
    protected DBusHandler(DBusConnection connection, string path, bool handlesChildPaths, SynchronizationContext? synchronizationContext)
    {
        Connection = connection;
        Path = path;
        HandlesChildPaths = handlesChildPaths;
        SynchronizationContext = synchronizationContext;
        if (synchronizationContext is not null)
        {
            // Only the context travels through Post, so the interface and handler are looked up
            // again on the target context before running.
            _postDelegate = state =>
            {
                var context = (MethodContext)state!;
                var dbusInterface = ParseInterface(context);
                var method = FindMethodHandler(context, dbusInterface);
                // The task is discarded: InvokeAsync catches handler exceptions, and
                // InvokeAndDisposeAsync disposes the context when it finishes.
                _ = InvokeAndDisposeAsync(method, context);
            };
        }
    }
    protected virtual async ValueTask InvokeAsync(DBusMethod method, MethodContext context)
    {
        try
        {
            await method.Invoke(context).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            HandleException(context, ex);
        }
    }
    /// <summary>
    /// Order matters: the context gets the first chance to handle the exception. After that, a
    /// DBusErrorReplyException keeps its own error name and message, ArgumentException maps to
    /// InvalidArgs, and anything else maps to Failed.
    /// </summary>
    protected virtual void HandleException(MethodContext context, Exception ex)
    {
        if (context.HandleException(ex))
        {
            return;
        }
        if (ex is DBusErrorReplyException errorReply)
        {
            context.ReplyError(errorReply.ErrorName, errorReply.ErrorMessage);
        }
        else if (ex is ArgumentException)
        {
            context.ReplyError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
        }
        else
        {
            context.ReplyError("org.freedesktop.DBus.Error.Failed", ex.Message);
        }
    }
    /// <summary>
    /// The default accepts every interface. An override can refuse by path, and HandleMethodAsync
    /// then finds no handler for that call.
    /// </summary>
    protected virtual bool SupportsInterface(DBusInterface dbusInterface, ReadOnlySpan<char> path)
        => true;
    protected virtual ValueTask HandleIntrospectAsync(IntrospectContext context)
    {
        var supportedInterfaces = GetSupportedInterfaces(context.MethodContext.Request.PathAsString);
        context.Reply(supportedInterfaces);
        return default;
    }
    private static DBusInterface ParseInterface(MethodContext context)
    {
        string? interfaceName = null;
        if (context.IsPropertiesInterfaceRequest)
        {
            // Properties.* are called with the interface as the first string in the body.
            if (context.Request.Signature.Length > 0 && context.Request.Signature[0] == (byte)'s')
            {
                // A body that cannot be read as a string leaves interfaceName null, so the call
                // resolves to the default interface instead of throwing.
                try
                {
                    var reader = context.Request.GetBodyReader();
                    interfaceName = reader.ReadString();
                }
                catch
                { }
            }
        }
        else
        {
            // Other methods have their interface in the message header.
            interfaceName = context.Request.InterfaceAsString;
        }
        // For example, a Properties.Get call whose first body string names
        // org.freedesktop.DBus.Introspectable resolves to that interface. Any other name, or none,
        // gives default.
        return interfaceName == "org.freedesktop.DBus.Introspectable" ? OrgFreedesktopDBusIntrospectable : default;
    }
    ValueTask IPathMethodHandler.HandleMethodAsync(MethodContext context)
    {
        var dbusInterface = ParseInterface(context);
        // Introspectable bypasses SupportsInterface, so Introspect stays available even when an
        // override refuses every interface.
        var method = dbusInterface == OrgFreedesktopDBusIntrospectable ||
                    SupportsInterface(dbusInterface, context.Request.PathAsString) ?
                    FindMethodHandler(context, dbusInterface) : default;
        // Without a handler, nothing is invoked and a completed ValueTask is returned.
        return method.HasValue ? HandleAsync(method, context) : default;
    }
    private ValueTask HandleAsync(DBusMethod method, MethodContext context)
    {
        var sc = SynchronizationContext;
        if (sc is null)
        {
            return InvokeAsync(method, context);
        }
        // Setting DisposesAsynchronously before posting hands ownership of the context to
        // InvokeAndDisposeAsync, which disposes it after the posted handler completes. The
        // returned ValueTask completes at once.
        context.DisposesAsynchronously = true;
        sc.Post(_postDelegate!, context);
        return default;
    }
    private async ValueTask InvokeAndDisposeAsync(DBusMethod method, MethodContext context)
    {
        try
        {
            await InvokeAsync(method, context).ConfigureAwait(false);
        }
        finally
        {
            context.Dispose();
        }
    }
    private DBusMethod FindMethodHandler(MethodContext context, DBusInterface dbusInterface)
    {
        DBusMethod? method;
        if (dbusInterface == OrgFreedesktopDBusIntrospectable)
        {
            method = FindIntrospectMethodHandler(this, context);
        }
        else
        {
            method = null;
        }
        return method ?? default;
    }
    private static DBusMethod? FindIntrospectMethodHandler(object handler, MethodContext context)
    {
        var request = context.Request;
        // Matches only the member Introspect with an empty signature; any other member or argument
        // list gives null and so no handler.
        return (request.MemberAsString, request.SignatureAsString) switch
        {
            ("Introspect", "") => new DBusMethod((o, c) =>
                ((DBusHandler)o).HandleIntrospectAsync(new IntrospectContext(c)), handler),
            _ => null
        };
    }
    protected DBusInterface GetSupportedInterfaces(ReadOnlySpan<char> path)
        => default;
    protected readonly struct IntrospectContext : IDisposable
    {
        public MethodContext MethodContext { get; }
        public IntrospectContext(MethodContext methodContext)
        {
            MethodContext = methodContext;
        }
        public void Dispose() => MethodContext.Dispose();
        /// <summary>
        /// Only the first index fragments are passed, so an unfilled array slot is never sent. When
        /// childNames is given, it goes to the overload that takes child names.
        /// </summary>
        public void Reply(DBusInterface interfaces, IList<string>? childNames = null)
        {
            ReadOnlyMemory<byte>[] fragments = new ReadOnlyMemory<byte>[1];
            int index = 0;
            if ((interfaces & InterfacesWithProperties) != 0)
            {
                fragments[index++] = DBusProperties;
            }
            if (childNames is not null)
            {
                MethodContext.ReplyIntrospectXml(fragments.AsSpan(0, index), childNames);
            }
            else
            {
                MethodContext.ReplyIntrospectXml(fragments.AsSpan(0, index));
            }
        }
    }
    /// <summary>
    /// Pairs a static delegate with its target object so the handler can be stored without a
    /// closure. A default instance has no delegate, so HasValue is false and Invoke returns a
    /// completed ValueTask.
    /// </summary>
    internal readonly struct DBusMethod
    {
        private readonly Func<object, MethodContext, ValueTask>? _method;
        private readonly object? _target;
        public DBusMethod(Func<object, MethodContext, ValueTask> method, object? target)
        {
            _method = method;
            _target = target;
        }
        public bool HasValue => _method is not null;
        public ValueTask Invoke(MethodContext context)
        {
            return _method?.Invoke(_target!, context) ?? default;
        }
    }
}
