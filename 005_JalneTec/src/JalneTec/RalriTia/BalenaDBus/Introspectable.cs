/*
 * Client proxy that calls org.freedesktop.DBus.Introspectable.Introspect on one destination and
 * object path, and returns the single string in the reply. Under the D-Bus standard, that string
 * is the object's introspection XML.
 */
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace JalneTec.RalriTia.BalenaDBus;

internal sealed class Introspectable : DBusObject
{
    public const string DBusInterfaceName = "org.freedesktop.DBus.Introspectable";
    public Introspectable(DBusConnection connection, string destination, ObjectPath path) : base(connection, destination, path) {}
    public Task<string> IntrospectAsync()
        => Connection.CallMethodAsync<string>(CreateIntrospectMessage(), static (Message m, object? s) => ReadHelpers.Read_s(m), this);
    private MessageBuffer CreateIntrospectMessage()
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: DBusInterfaceName,
            member: "Introspect",
            signature: null);
        return writer.CreateMessage();
    }
}
