/*
 * Client proxy for the standard org.freedesktop.DBus.Peer interface on one destination and path.
 * Ping sends a call with no arguments and waits only for the reply, while GetMachineId reads a
 * single string from the reply body. Each call builds a new message from the connection's writer.
 */
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace JalneTec.RalriTia.BalenaDBus;

internal sealed class Peer : DBusObject
{
    public const string DBusInterfaceName = "org.freedesktop.DBus.Peer";
    public Peer(DBusConnection connection, string destination, ObjectPath path) : base(connection, destination, path) {}
    public Task PingAsync()
        => Connection.CallMethodAsync(CreatePingMessage());
    public Task<string> GetMachineIdAsync()
        => Connection.CallMethodAsync<string>(CreateGetMachineIdMessage(), static (Message m, object? s) => ReadHelpers.Read_s(m), this);
    private MessageBuffer CreatePingMessage()
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: DBusInterfaceName,
            member: "Ping",
            signature: null);
        return writer.CreateMessage();
    }
    private MessageBuffer CreateGetMachineIdMessage()
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: DBusInterfaceName,
            member: "GetMachineId",
            signature: null);
        return writer.CreateMessage();
    }
}
