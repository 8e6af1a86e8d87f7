/*
 * Declares the typed D-Bus proxies through which the program reads and changes the NetworkManager
 * system service: the manager itself, devices, their IPv4 configuration, active connections,
 * statistics, wireless and wired details, access points and stored connection profiles.
 * Object-typed results such as IDevice or IConnection come back as proxies bound to object paths,
 * so a caller walks from manager to device to settings without handling paths. The extension
 * classes pass property names to GetAsync as strings, and nothing checks those names at compile
 * time. The InternalsVisibleTo attribute lets the proxy assembly that Tmds.DBus generates
 * implement these internal interfaces.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Tmds.DBus;

[assembly: InternalsVisibleTo(Tmds.DBus.Connection.DynamicAssemblyName)]
namespace NetworkManager.DBus
{
    /// <summary>
    /// The D-Bus proxy interfaces of the NetworkManager service that BalenaManager calls.
    /// Tmds.DBus builds each proxy at run time from the interface; properties are read through
    /// GetAsync and the extension classes beside these interfaces.
    /// </summary>
    [DBusInterface("org.freedesktop.NetworkManager")]
    interface INetworkManager : IDBusObject
    {
        /// <summary>
        /// Arguments travel as object paths, so any IDBusObject fits, a RootDevice instance
        /// included; the result is a proxy for the new active connection.
        /// </summary>
        Task<IActive> ActivateConnectionAsync(IDBusObject Connection, IDBusObject Device, IDBusObject SpecificObject);
        Task<IDevice> GetDeviceByIpIfaceAsync(string Iface);
        /// <summary>
        /// Tmds.DBus maps GetAsync and SetAsync to the standard D-Bus Properties Get and Set calls
        /// on this interface.
        /// </summary>
        Task<T> GetAsync<T>(string prop);
        Task SetAsync(string prop, object val);
    }

    /// <summary>
    /// The D-Bus null object path "/", passed where NetworkManager takes "no object" (any device,
    /// no specific object).
    /// </summary>
    class RootDevice : IDBusObject
    {
        public ObjectPath ObjectPath => new ObjectPath("/");
    }

    [DBusInterface("org.freedesktop.NetworkManager.Device")]
    interface IDevice : IDBusObject
    {
        /// <summary>
        /// The outer dictionary is keyed by setting name and the inner one by property, the same
        /// two-level shape that ISettings and IConnection use.
        /// </summary>
        Task<(IDictionary<string, IDictionary<string, object>> connection, ulong versionId)> GetAppliedConnectionAsync(uint Flags);
        Task<T> GetAsync<T>(string prop);
    }

    static class DeviceExtensions
    {
        public static Task<string> GetInterfaceAsync(this IDevice o) => o.GetAsync<string>("Interface");
        public static Task<string> GetDriverAsync(this IDevice o) => o.GetAsync<string>("Driver");
        /// <summary>
        /// The raw uint can be cast to DeviceState.
        /// </summary>
        public static Task<uint> GetStateAsync(this IDevice o) => o.GetAsync<uint>("State");
        /// <summary>
        /// A value with no NmDeviceType member still casts, to an unnamed enum value.
        /// </summary>
        public static Task<uint> GetDeviceTypeAsync(this IDevice o) => o.GetAsync<uint>("DeviceType");
        public static Task<IIP4Config> GetIp4ConfigAsync(this IDevice o) => o.GetAsync<IIP4Config>("Ip4Config");
        public static Task<IActive> GetActiveConnectionAsync(this IDevice o) => o.GetAsync<IActive>("ActiveConnection");
        public static Task<IConnection[]> GetAvailableConnectionsAsync(this IDevice o) => o.GetAsync<IConnection[]>("AvailableConnections");
    }

    [DBusInterface("org.freedesktop.NetworkManager.IP4Config")]
    interface IIP4Config : IDBusObject
    {
        Task<T> GetAsync<T>(string prop);
    }

    [DBusInterface("org.freedesktop.NetworkManager.Connection.Active")]
    interface IActive : IDBusObject
    {
        Task<T> GetAsync<T>(string prop);
    }

    /// <summary>
    /// Offers SetAsync as well as GetAsync, so properties here can be written as well as read.
    /// </summary>
    [DBusInterface("org.freedesktop.NetworkManager.Device.Statistics")]
    interface IStatistics : IDBusObject
    {
        Task<T> GetAsync<T>(string prop);
        Task SetAsync(string prop, object val);
    }

    [DBusInterface("org.freedesktop.NetworkManager.Device.Wireless")]
    interface IWireless : IDBusObject
    {
        Task<IAccessPoint[]> GetAllAccessPointsAsync();
        /// <summary>
        /// Options go out as a D-Bus string-to-variant dictionary.
        /// </summary>
        Task RequestScanAsync(IDictionary<string, object> Options);
        Task<T> GetAsync<T>(string prop);
    }

    static class WirelessExtensions
    {
        public static Task<string> GetPermHwAddressAsync(this IWireless o) => o.GetAsync<string>("PermHwAddress");
        public static Task<IAccessPoint> GetActiveAccessPointAsync(this IWireless o) => o.GetAsync<IAccessPoint>("ActiveAccessPoint");
        public static Task<long> GetLastScanAsync(this IWireless o) => o.GetAsync<long>("LastScan");
    }

    [DBusInterface("org.freedesktop.NetworkManager.Device.Wired")]
    interface IWired : IDBusObject
    {
        Task<T> GetAsync<T>(string prop);
    }

    static class WiredExtensions
    {
        public static Task<string> GetPermHwAddressAsync(this IWired o) => o.GetAsync<string>("PermHwAddress");
    }

    [DBusInterface("org.freedesktop.NetworkManager.AccessPoint")]
    interface IAccessPoint : IDBusObject
    {
        Task<T> GetAsync<T>(string prop);
    }

    static class AccessPointExtensions
    {
        /// <summary>
        /// Raw bytes rather than a string, since an 802.11 SSID is any byte sequence; the caller
        /// chooses how to decode it.
        /// </summary>
        public static Task<byte[]> GetSsidAsync(this IAccessPoint o) => o.GetAsync<byte[]>("Ssid");
        /// <summary>
        /// One byte holding the signal strength in percent.
        /// </summary>
        public static Task<byte> GetStrengthAsync(this IAccessPoint o) => o.GetAsync<byte>("Strength");
        /// <summary>
        /// Read as NmApFlags.
        /// </summary>
        public static Task<uint> GetFlagsAsync(this IAccessPoint o) => o.GetAsync<uint>("Flags");
        /// <summary>
        /// WpaFlags and RsnFlags both read as NmApSecurityFlags.
        /// </summary>
        public static Task<uint> GetWpaFlagsAsync(this IAccessPoint o) => o.GetAsync<uint>("WpaFlags");
        public static Task<uint> GetRsnFlagsAsync(this IAccessPoint o) => o.GetAsync<uint>("RsnFlags");
    }

    [DBusInterface("org.freedesktop.NetworkManager.Settings")]
    interface ISettings : IDBusObject
    {
        Task<IConnection[]> ListConnectionsAsync();
        Task<IConnection> GetConnectionByUuidAsync(string Uuid);
        /// <summary>
        /// Returns a proxy for the profile just stored.
        /// </summary>
        Task<IConnection> AddConnectionAsync(IDictionary<string, IDictionary<string, object>> Connection);
    }

    [DBusInterface("org.freedesktop.NetworkManager.Settings.Connection")]
    interface IConnection : IDBusObject
    {
        Task<IDictionary<string, IDictionary<string, object>>> GetSettingsAsync();
        /// <summary>
        /// Takes a complete settings dictionary in the same two-level shape that GetSettingsAsync
        /// returns.
        /// </summary>
        Task UpdateAsync(IDictionary<string, IDictionary<string, object>> Properties);
        Task DeleteAsync();
    }

    /// <summary>NMDeviceState: the state of a device.</summary>
    enum DeviceState : uint
    {
        Unknown = 0,
        Unmanaged = 10,
        Unavailable = 20,
        Disconnected = 30,
        /// <summary>
        /// Prepare through Secondaries are the steps of an activation in progress, in order, so a
        /// value from 40 to 90 means a connection is still coming up.
        /// </summary>
        Prepare = 40,
        Config = 50,
        NeedAuth = 60,
        IpConfig = 70,
        IpCheck = 80,
        Secondaries = 90,
        Activated = 100,
        Deactivating = 110,
        Failed = 120,
    }

    /// <summary>NMDeviceType: the kind of a device.</summary>
    enum NmDeviceType : uint
    {
        Unknown = 0,
        Ethernet = 1,
        Wifi = 2,
    }

    /// <summary>NM80211ApFlags: the general capabilities of an access point.</summary>
    [System.Flags]
    enum NmApFlags : uint
    {
        None = 0x0,
        /// <summary>
        /// Privacy with WpaFlags and RsnFlags both None marks a WEP network; without Privacy and
        /// with both None the network is open.
        /// </summary>
        Privacy = 0x1,
        Wps = 0x2,
        WpsPbc = 0x4,
        WpsPin = 0x8,
    }

    /// <summary>NM80211ApSecurityFlags: the security of an access point (WpaFlags and RsnFlags).</summary>
    [System.Flags]
    enum NmApSecurityFlags : uint
    {
        /// <summary>
        /// The bits combine, so test them with a mask; for example 0x188 is PairCcmp (0x8) plus
        /// GroupCcmp (0x80) plus KeyMgmtPsk (0x100).
        /// </summary>
        None = 0x0,
        PairWep40 = 0x1,
        PairWep104 = 0x2,
        PairTkip = 0x4,
        PairCcmp = 0x8,
        GroupWep40 = 0x10,
        GroupWep104 = 0x20,
        GroupTkip = 0x40,
        GroupCcmp = 0x80,
        KeyMgmtPsk = 0x100,
        KeyMgmt8021X = 0x200,
        /// <summary>
        /// SAE is the WPA3 personal key exchange.
        /// </summary>
        KeyMgmtSae = 0x400,
        KeyMgmtOwe = 0x800,
        KeyMgmtOweTm = 0x1000,
        KeyMgmtEapSuiteB192 = 0x2000,
    }
}
