/*
 * Creates a timedate1 proxy for the well-known org.freedesktop.timedate1 service and object path
 * on the given connection, and awaits its NTPSynchronized value, which may be null.
 */
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace JalneTec.RalriTia.BalenaDBus;

#pragma warning disable CS1591

public static class TimedateClient
{
    public static async Task<bool?> GetNTPStatus(DBusConnection connection)
    {
        var service = new timedate1(connection, "org.freedesktop.timedate1", new ObjectPath("/org/freedesktop/timedate1"));
        return await service.GetNTPSynchronizedAsync();
    }
}

#pragma warning restore CS1591
