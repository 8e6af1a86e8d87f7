#nullable enable
namespace Tmds.DBus.Protocol;
/// <summary>
/// The interfaces a <see cref="DBusHandler"/> knows, as flags; zero is none.
/// </summary>
[Flags]
enum DBusInterface
{
    OrgFreedesktopDBusIntrospectable = 1
}
