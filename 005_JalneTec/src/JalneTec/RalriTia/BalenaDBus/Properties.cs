/*
 * Client proxy for org.freedesktop.DBus.Properties on one destination and path: it reads one
 * property, reads all of an interface's properties as a name-to-variant dictionary, writes one
 * property, and subscribes to the PropertiesChanged signal. Each call builds a message whose body
 * starts with the target interface name, then the property name and, for Set, the value as a
 * variant. The Watch overloads all lead to two that register with the connection's signal matching
 * on this destination, path, interface and member. Each signal body is decoded into the interface
 * name, the changed values and the names of invalidated properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace JalneTec.RalriTia.BalenaDBus;

internal sealed class Properties : DBusObject
{
    public const string DBusInterfaceName = "org.freedesktop.DBus.Properties";
    public Properties(DBusConnection connection, string destination, ObjectPath path) : base(connection, destination, path) {}
    public Task<VariantValue> GetAsync(string interfaceName, string propertyName)
        => Connection.CallMethodAsync<VariantValue>(CreateGetMessage(interfaceName, propertyName), static (Message m, object? s) => ReadHelpers.Read_v(m), this);
    public Task<Dictionary<string, VariantValue>> GetAllAsync(string interfaceName)
        => Connection.CallMethodAsync<Dictionary<string, VariantValue>>(CreateGetAllMessage(interfaceName), static (Message m, object? s) => ReadHelpers.Read_aesv(m), this);
    public Task SetAsync(string interfaceName, string propertyName, VariantValue value)
        => Connection.CallMethodAsync(CreateSetMessage(interfaceName, propertyName, value));
    /// <summary>
    /// The simple handler is passed through as the state object and cast back inside a static
    /// lambda, so no closure is allocated. It receives only the decoded value, not the notification
    /// wrapper.
    /// </summary>
    public ValueTask<IDisposable> WatchPropertiesChangedAsync(Action<(string Interface, Dictionary<string, VariantValue> ChangedProperties, string[] InvalidatedProperties)> handler, bool emitOnCapturedContext = true)
        => WatchPropertiesChangedAsync(
            static n => ((Action<(string Interface, Dictionary<string, VariantValue> ChangedProperties, string[] InvalidatedProperties)>)n.State!).Invoke(n.Value),
            ObserverFlags.None, emitOnCapturedContext, handler);
    public ValueTask<IDisposable> WatchPropertiesChangedAsync(Func<(string Interface, Dictionary<string, VariantValue> ChangedProperties, string[] InvalidatedProperties), ValueTask> handler, bool emitOnCapturedContext = true)
        => WatchPropertiesChangedAsync(
            static n => ((Func<(string Interface, Dictionary<string, VariantValue> ChangedProperties, string[] InvalidatedProperties), ValueTask>)n.State!).Invoke(n.Value),
            ObserverFlags.None, emitOnCapturedContext, handler);
    /// <summary>
    /// Keep the returned IDisposable: disposing it is how the subscription is ended.
    /// </summary>
    public ValueTask<IDisposable> WatchPropertiesChangedAsync(Action<Notification<(string Interface, Dictionary<string, VariantValue> ChangedProperties, string[] InvalidatedProperties)>> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
        => Connection.WatchSignalAsync(
            Destination,
            Path,
            DBusInterfaceName,
            "PropertiesChanged",
            static (Message m, object? _) => ReadHelpers.Read_saesvas(m),
            handler, flags, emitOnCapturedContext, state);
    public ValueTask<IDisposable> WatchPropertiesChangedAsync(Func<Notification<(string Interface, Dictionary<string, VariantValue> ChangedProperties, string[] InvalidatedProperties)>, ValueTask> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
        => Connection.WatchSignalAsync(
            Destination,
            Path,
            DBusInterfaceName,
            "PropertiesChanged",
            static (Message m, object? _) => ReadHelpers.Read_saesvas(m),
            handler, flags, emitOnCapturedContext, state);
    private MessageBuffer CreateGetMessage(string interfaceName, string propertyName)
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: DBusInterfaceName,
            member: "Get",
            signature: "ss");
        writer.WriteString(interfaceName);
        writer.WriteString(propertyName);
        return writer.CreateMessage();
    }
    private MessageBuffer CreateGetAllMessage(string interfaceName)
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: DBusInterfaceName,
            member: "GetAll",
            signature: "s");
        writer.WriteString(interfaceName);
        return writer.CreateMessage();
    }
    private MessageBuffer CreateSetMessage(string interfaceName, string propertyName, VariantValue value)
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: DBusInterfaceName,
            member: "Set",
            signature: "ssv");
        writer.WriteString(interfaceName);
        writer.WriteString(propertyName);
        writer.WriteVariant(value);
        return writer.CreateMessage();
    }
}
